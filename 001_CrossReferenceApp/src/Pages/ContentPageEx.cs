/*
 * Adds a full-page loading overlay to a ContentPage. It posts the work to the UI thread and puts a
 * LoadingControl into the page's AbsoluteLayout, first wrapping the existing content in a new
 * AbsoluteLayout if the content is not one.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CrossReferenceApp.Pages
{
	public static class ContentPageEx
	{
		public static Task InitLoadingControl (this ContentPage page, object viewModel = null)
		{
			// The returned task finishes once the UI work has been queued, which may be before the
			// overlay is actually in place.
			return Task.Run(() => 
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						AbsoluteLayout absLayout = null;
						CrossReferenceApp.Controls.LoadingControl load = new CrossReferenceApp.Controls.LoadingControl();
						if(viewModel!=null )
						{
							load.BindingContext = viewModel;
						}
						if(page is BasePage)
						{
							absLayout = (page as BasePage).Content as AbsoluteLayout;

							// Repeated calls add only one overlay, and the freshly created control
							// is discarded.
							if (!absLayout.Children.Any(s => s is CrossReferenceApp.Controls.LoadingControl))
								absLayout.Children.Add(load, Rectangle.FromLTRB(0, 0, 1, 1), AbsoluteLayoutFlags.All);
						}
						else
						{
							if(!(page.Content is AbsoluteLayout))
							{
								absLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
								// The original content goes in first so the overlay added next is
								// drawn above it, and both stretch over the whole layout.
								absLayout.Children.Add (page.Content, Rectangle.FromLTRB (0, 0, 1, 1), AbsoluteLayoutFlags.All);
								absLayout.Children.Add(load, Rectangle.FromLTRB(0, 0, 1, 1), AbsoluteLayoutFlags.All);

								page.Content = absLayout;
							}
							else
							{
								//add loading control
								absLayout = page.Content as AbsoluteLayout;
								if (!absLayout.Children.Any(s => s is CrossReferenceApp.Controls.LoadingControl))
								{
									absLayout.Children.Add (load, Rectangle.FromLTRB (0, 0, 1, 1), AbsoluteLayoutFlags.All);
								}
							}
						}
					});
				});
		}
	}
}
