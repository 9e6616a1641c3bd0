/*
 * Shows a full-screen barcode camera view with a button overlay and passes each new scan to a
 * ScanViewModel, which is also the page's binding context. Each result is checked on the main
 * thread while analysis is paused. Overlay buttons toggle the torch, call Send, or pop the page.
 * Appearing and disappearing reset the repeat guard, and on iOS also start or stop the camera.
 */
using System;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using CrossReferenceApp.ViewModels;

namespace CrossReferenceApp.Pages
{
    public class ScannerPage : ContentPage
    {
        ZXingScannerView zxing;
        public Action<Result> OnResult;
        CustomScannerOverlay overlay;
        /// <summary>
        /// A result whose text equals this is ignored until it is reset to empty by the torch
        /// button, appearing or disappearing.
        /// </summary>
        private string lastScannedCode = "";

        public ScannerPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var scanVM = new ScanViewModel();

            zxing = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Options = new MobileBarcodeScanningOptions
                {
                    PossibleFormats = new System.Collections.Generic.List<BarcodeFormat> {
                    BarcodeFormat.CODABAR, BarcodeFormat.CODE_39, BarcodeFormat.CODE_93,
                    BarcodeFormat.CODE_128, BarcodeFormat.EAN_8, BarcodeFormat.EAN_13,
                    BarcodeFormat.ITF, BarcodeFormat.RSS_14, BarcodeFormat.RSS_EXPANDED,
                    BarcodeFormat.UPC_A, BarcodeFormat.UPC_E
                }
                },
                IsScanning = true,
                IsAnalyzing = true,
                AutomationId = "zxingScannerView",
            };

            // While true, further results are dropped, so only one CheckResult runs at a time.
            bool isCheckingResult = false;
            zxing.OnScanResult += (result) =>
            {
                // The guards are only read and written on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!isCheckingResult && result.Text != lastScannedCode)
                    {
                        lastScannedCode = result.Text;
                        isCheckingResult = true;
                        // Analysis stays off until the awaited check completes. If CheckResult
                        // throws, the flag stays true and analysis stays off.
                        zxing.IsAnalyzing = false;
                        await scanVM.CheckResult(result.Text);
                        isCheckingResult = false;
                        zxing.IsAnalyzing = true;
                    }
                });
            };


            overlay = new CustomScannerOverlay();
            overlay.FlashClicked += (s, e) =>
            {
                zxing.ToggleTorch();
                // Clearing the last code lets the same barcode be accepted again.
                lastScannedCode = "";
            };

            overlay.SendClicked += (s, e) => scanVM.Send();

            overlay.BackClicked += (s, e) => Navigation.PopAsync();

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            grid.Children.Add(zxing);
            // Added second, so it sits over the camera view.
            grid.Children.Add(overlay);

            Content = grid;
            lastScannedCode = "";
            this.BindingContext = scanVM;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Scanning is only restarted on iOS. Other platforms just resume analysis.
            if (Device.RuntimePlatform == "iOS")
            {
                zxing.IsScanning = true;
            }
            zxing.IsAnalyzing = true;
            lastScannedCode = "";
        }

        protected override void OnDisappearing()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                zxing.IsScanning = false;
                zxing.IsAnalyzing = false;
            }
            lastScannedCode = "";
        }
    }
}
