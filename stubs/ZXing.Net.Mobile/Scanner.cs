// Stand-in for the ZXing.Net.Mobile and ZXing.Net.Mobile.Forms packages, which NuGet does not serve
// here: the Forms scanner view, the full-screen scanner and the Android Init. The phone stand-in's
// camera hands what it sees to the scanner view on screen (RaiseScanResult) and to CameraFeed.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }

        /// <summary>
        /// Called by the platform for each code the camera reads while scanning.
        /// </summary>
        public void RaiseScanResult(Result result)
        {
            OnScanResult?.Invoke(result);
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        /// <summary>
        /// The Android setup; the phone stand-in feeds the views itself.
        /// </summary>
        public static void Init()
        {
        }
    }
}

namespace ZXing.Mobile
{
    /// <summary>
    /// The phone's camera as the full-screen scanner sees it.
    /// </summary>
    public static class CameraFeed
    {
        public static event Action<Result> Seen;

        public static void Show(Result result)
        {
            Seen?.Invoke(result);
        }
    }

    public class MobileBarcodeScanningOptions
    {
    }

    /// <summary>
    /// The full-screen scanner: Scan ends with the first code the camera sees, or null on Cancel.
    /// </summary>
    public class MobileBarcodeScanner
    {
        TaskCompletionSource<Result> scan;

        public string TopText { get; set; }
        public string BottomText { get; set; }
        public string CancelButtonText { get; set; }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            scan = new TaskCompletionSource<Result>();
            CameraFeed.Seen += Seen;
            return scan.Task;
        }

        public void Cancel()
        {
            Seen(null);
        }

        void Seen(Result result)
        {
            CameraFeed.Seen -= Seen;
            scan?.TrySetResult(result);
        }
    }
}
