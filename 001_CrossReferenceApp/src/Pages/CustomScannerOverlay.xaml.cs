/*
 * A scanner overlay grid that re-raises clicks on its back, send and flash buttons as its own
 * events, so a host page subscribes here rather than to the buttons.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomScannerOverlay : Grid
    {
        public event EventHandler<EventArgs> FlashClicked;
        public event EventHandler<EventArgs> BackClicked;
        public event EventHandler<EventArgs> SendClicked;
        public CustomScannerOverlay()
        {
            // Must run before the subscriptions below, since it creates btnBack, btnSend and
            // btnFlash.
            InitializeComponent();
            btnBack.Clicked += (s, e) => {
                // Handlers receive null as sender, not this overlay.
                BackClicked?.Invoke(null, EventArgs.Empty);
            };
            btnSend.Clicked += (s, e) => {
                SendClicked?.Invoke(null, EventArgs.Empty);
            };
            btnFlash.Clicked += (s, e) => {
                FlashClicked?.Invoke(null, EventArgs.Empty);
            };
        }
    }
}
