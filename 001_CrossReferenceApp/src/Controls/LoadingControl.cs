/*
 * A 40% black overlay with a spinner and a white label. It binds to the inherited BindingContext
 * by path: IsBusy controls visibility and LoadingText fills the label.
 */
using Xamarin.Forms;

namespace CrossReferenceApp.Controls
{
    /// <summary>
    /// Overlay shown while the bound view model's IsBusy is true, with its LoadingText.
    /// </summary>
    public class LoadingControl : ContentView
    {
        public LoadingControl()
        {
            // Starts hidden, so the overlay never flashes before the IsBusy binding resolves.
            IsVisible = false;
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.4);
            var label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, "LoadingText");
            Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { new ActivityIndicator { IsRunning = true, Color = Color.White }, label }
            };
            // The fallback keeps the overlay hidden when the context has no IsBusy to read.
            SetBinding(IsVisibleProperty, new Binding("IsBusy") { FallbackValue = false });
        }
    }
}
