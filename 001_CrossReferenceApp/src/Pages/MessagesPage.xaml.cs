/*
 * Code-behind for a compiled XAML page whose HasPagePadding override answers false to its base
 * page, and whose list clears its selection after every tap.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CrossReferenceApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : BasePage
    {
        public MessagesPage()
        {
            InitializeComponent();
        }

		public override bool HasPagePadding
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Tapped rows never stay highlighted.
        /// </summary>
        void lv_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Manually deselect item.
            lv.SelectedItem = null;
        }
    }
}
