/*
 * Opens the full-screen barcode scanner for the shared code through the DependencyService and
 * returns the text of the scanned code.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Views.InputMethods;
using App2.Services;
using ZXing.Mobile;

[assembly: Xamarin.Forms.Dependency(typeof(App2.Droid.Services.QrScanningService))]

namespace App2.Droid.Services
{
    public class QrScanningService : IQrScanningService
    {
        public async Task<string> ScanAsync()
        {
            var optionCustom = new MobileBarcodeScanningOptions();

            var scanner = new MobileBarcodeScanner();

            scanner.TopText = "แสกน QR โค้ด";
            scanner.BottomText = "กรุณารอ";
            scanner.CancelButtonText = "กลับ";

            var scanResult = await scanner.Scan(optionCustom);

            scanner.Cancel();
            // A cancelled scan gives no result, so the null-conditional returns null to the caller
            // instead of text.
            return scanResult?.Text;
        }
    }
}
