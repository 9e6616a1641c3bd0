/*
 * A base page whose only addition is its distributor-search header title.
 */
namespace CrossReferenceApp.Pages
{
    public class DisBasePage : BasePage
    {
        public DisBasePage()
        {
            HeaderTitle = "Find A Distributor";
        }
    }
}
