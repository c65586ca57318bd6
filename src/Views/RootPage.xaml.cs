/*
 * Provides the app's master-detail shell, where picking an entry in the master page's menu does
 * one of three things: share an app link, log out after confirmation, or create the entry's target
 * page and show it inside a navigation page as the detail. The second constructor chains to the
 * first, so the menu handler is wired before any initial detail page is set. Logout clears the
 * static login state and the persisted credentials, then returns to the login page.
 */
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : MasterDetailPage
    {

        public RootPage()
        {
            InitializeComponent();
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
        }

        public RootPage(Page detail):this()
        {
            Detail = detail;

        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Ids 4 and 10 are handled as actions, not pages. Any other item needs a TargetType
            // with a public parameterless constructor, or Activator.CreateInstance throws.
            var item = e.SelectedItem as RootPageMenuItem;
            if (item == null)
                return;
            if (item.Id == 4)
            {
                await ShareApp();
            } else if (item.Id == 10)
            {
                await Logout();
            }
            else
            {
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;

                Detail = new NavigationPage(page);
                // Closes the menu drawer after navigating.
                IsPresented = false;
            }
            // Clearing the selection lets the same item be picked again, because ItemSelected only
            // fires when the selection changes. The event raised by this reset carries null and is
            // ignored by the check above.
            MasterPage.ListView.SelectedItem = null;
        }

        async Task ShareApp()
        {
            string message = Translator.Translate("ShareAppMessage");
            // Stays 0 on any platform other than the three matched, and that 0 is still passed to
            // GetAppLink.
            int platform = 0;
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    platform = (int)Helpers.DeviceType.UWP;
                    break;
                case Device.Android:
                    platform = (int)Helpers.DeviceType.Android;
                    break;
                case Device.iOS:
                    platform = (int)Helpers.DeviceType.iOS;
                    break;
            }
            var serviceManager = new ServiceManager(new RestService.RestService());
            var appLink = await serviceManager.GetAppLink(platform);
            // Any <AppLink> placeholder in the translated message is replaced with the link
            // returned for this platform.
            message = message.Replace("<AppLink>", appLink);
            await DependencyService.Get<IShare>().Show("", message, "");
        }
        async Task Logout()
        {
            var resp = await this.DisplayAlert(Translator.Translate("LogOut"), Translator.Translate("LogoutMessage"), Translator.Translate("Yes"), Translator.Translate("No"));
            if (resp)
            {
                LoginUser.CurrentUser = 0;
                LoginUser.Email = "";

                LoginUser.FbProfile = null;
                LoginUser.IsSocialLogin = false;
                LoginUser.LoginType = 0;

                LoginUser.ProfilePicture = null;
                LoginUser.SocialLoginType = 0;
                LoginUser.TProfile = null;
                LoginUser.TreeCode = "";
                LoginUser.UserName = "";

                // Setting the stored email and password to null and persisting them with
                // SavePropertiesAsync keeps them cleared across app restarts.
                Xamarin.Forms.Application.Current.Properties["loggedUserEmail"] = null;
                Xamarin.Forms.Application.Current.Properties["Password"] = null;
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();

                Device.BeginInvokeOnMainThread(() =>
                {
                    Xamarin.Forms.Application.Current.MainPage = new LoginPage();
                });
            }

        }

        private void MasterDetailPage_Appearing(object sender, EventArgs e)
        {

        }
    }
}
