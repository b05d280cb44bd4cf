/*
 * Runs a camera QR scanner that turns a scanned code's dash-separated year and period into a date,
 * using LottoManager.GetPeriodDate and the dates list passed in at construction. It then replaces
 * the app's main page with a MainPage built from that date and the code's fourth field. Scanning
 * runs only while the page is visible and pauses while a result is handled. Scanning resumes after
 * an error alert. OnScanResult subscribers receive every raw result before this handling.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using App2.Utils;

namespace App2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(ZXing.Result result);
        public event ScanResultDelegate OnScanResult;
        List<string> dates;
        public QRScannerPage(List<string> dates)
        {
            InitializeComponent();
            this.dates = dates;
        }

        private void Button_Back_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxing_scanner_view.IsScanning = true;
            // Makes the camera frame square, using the page width at the moment the page appears.
            stack_camera_center.HeightRequest = stack_camera_center.Width;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            zxing_scanner_view.IsScanning = false;
        }

        private async void ZXingScannerView_OnScanResult(ZXing.Result result)
        {
            try
            {
                // Subscribers are notified before the main-thread work, so they also see reads
                // that are rejected later.
                OnScanResult?.Invoke(result);
                Log.Warning("QR result", result.Text);
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Scanning pauses while this code is handled, so a code held before the
                        // camera does not queue an alert on every read; it resumes after the alert.
                        zxing_scanner_view.IsScanning = false;
                        // Only 15-character texts are parsed: part 0 becomes the year, part 1 the
                        // period, and part 3 goes to MainPage. Too few parts or a non-numeric
                        // field throws and lands in the catch below, which shows the alert and
                        // resumes scanning.
                        if (result.Text.Length == 15)
                        {
                            string[] datas = result.Text.Split('-');
                            int period = int.Parse(datas[1]);
                            int year = int.Parse(datas[0]);
                            string date = LottoManager.GetPeriodDate(period, year, dates);
                            zxing_scanner_view.IsScanning = false;
                            // This replaces the whole navigation stack instead of pushing, so Back
                            // cannot return to the scanner, and scanning stays off.
                            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new MainPage(2, dates, date, datas[3]));
                        }
                        else
                        {
                            await DisplayAlert("ผิดพลาด", "ไม่สามารถอ่าน QR Code ได้ กรุณาลองใหม่อีกครั้ง", "ตกลง");
                            zxing_scanner_view.IsScanning = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("ผิดพลาด", "ไม่สามารถอ่าน QR Code ได้ กรุณาลองใหม่อีกครั้ง", "ตกลง");
                        zxing_scanner_view.IsScanning = true;
                        Log.Warning("Error qr scanner", ex.ToString());
                    }
                });
            }
            catch (Exception e)
            {
                // Only failures before the main-thread dispatch reach here, such as a throwing
                // subscriber, and scanning is not restarted.
                await DisplayAlert("ผิดพลาด", "ไม่สามารถอ่าน QR Code ได้ กรุณาลองใหม่อีกครั้ง", "ตกลง");
                Log.Warning("Error qr scanner", e.ToString());
            }
        }

        private void Zxing_scanner_view_AutoFocusRequested(int arg1, int arg2)
        {

        }
    }
}
