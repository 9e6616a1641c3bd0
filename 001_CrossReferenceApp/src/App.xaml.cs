/*
 * Restores a saved user from settings, makes a navigation page the root, and checks for data
 * updates on start and on resume. Resume checks run only while the main view model's page is at
 * the bottom of the navigation stack.
 */
using System.Linq;
using CrossReferenceApp.Models;
using CrossReferenceApp.Pages;
using CrossReferenceApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using Newtonsoft.Json;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace CrossReferenceApp
{
    public partial class App
    {
        public App()
        {
            InitializeComponent();

            // if user cookie exits, set current user
            var userCookie = CrossSettings.Current.GetValueOrDefault(Constants.USER_COOKIE_KEY, string.Empty);
            // The settings default is empty when nothing was saved, so the user stays unset.
            // Otherwise the JSON is turned into a UserData object, and its token is copied into
            // VMLocator as well.
            if (!string.IsNullOrEmpty(userCookie))
            {
                VMLocator.CurrentUser = JsonConvert.DeserializeObject<UserData>(userCookie);
                VMLocator.CurrentToken = VMLocator.CurrentUser.Token;
            }

			MainPage = new NavigationPage(new MainPage());
        }

        protected override void OnStart()
        {
            MainViewModel.Current.CheckDataUpdates();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // First() compares the view model's page with the root page of the stack.
            if (MainViewModel.Current.Page == Current.MainPage.Navigation.NavigationStack.First())
            {
                // Handle when your app resumes
                MainViewModel.Current.CheckDataUpdates();
                MainViewModel.Current.CheckNewItems();
            }
        }
    }
}
