/*
 * Builds the menu side of the app's root page and shows pending notifications. A nested view model
 * picks the menu entries by login type and gives each one an icon path with a platform prefix, and
 * the page binds to it. Each time the page appears, it fetches the current user's notifications,
 * fills the profile header from LoginUser, and shows each notification in an alert. A notification
 * is marked seen only after its alert is dismissed. The public ListView field exposes the XAML
 * menu list to other code.
 */
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPageMaster : ContentPage
    {
        /// <summary>
        /// View model for the menu list; it also wraps the two notification service calls used by
        /// the page.
        /// </summary>
        private class RootPageMasterViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            public System.Collections.ObjectModel.ObservableCollection<RootPageMenuItem> MenuItems { get; set; }

            public RootPageMasterViewModel()
            {
                // Guest users get six entries (ids 2, 3, 5, 7, 9, 10). Profile editing, buying,
                // sharing and gifting are left out. The list is fixed when the view model is
                // built, so a later login change does not alter it.
                if (LoginUser.LoginType == (int)Helpers.LoginType.GuestUser)
                {
                    MenuItems = new System.Collections.ObjectModel.ObservableCollection<RootPageMenuItem>(new[]
                    {
                        new RootPageMenuItem { Id = 2, TargetType=typeof(ManageFamilyPage), Title=Translator.Translate("ManageTrees"), Icon = GetIcon(2) },
                        new RootPageMenuItem { Id = 3, TargetType=typeof(FamilyTreeGroupsPage), Title=Translator.Translate("Postings"), Icon = GetIcon(3) },
                        new RootPageMenuItem { Id = 5, TargetType=typeof(ChangeLanguagePage), Title=Translator.Translate("ChangeLanguage"), Icon = GetIcon(5) },
                        new RootPageMenuItem { Id = 7, TargetType=typeof(PrivacyPolicyPage), Title=Translator.Translate("PrivacyPolicy"), Icon = GetIcon(7) },
                        new RootPageMenuItem { Id = 9, TargetType=typeof(ContactUsPage), Title=Translator.Translate("ContactUs"), Icon = GetIcon(9) },
                        new RootPageMenuItem { Id = 10, Title=Translator.Translate("LogOut"), Icon = GetIcon(10) }
                    });
                }
                else
                {
                    // Full list of ten entries, with ids 0 to 5 and 7 to 10; id 6 is not used. Ids
                    // 4 and 10 carry no TargetType, so they are not tied to a page type here. Each
                    // Id is also passed to GetIcon, which keeps the icon matched to the entry.
                    MenuItems = new System.Collections.ObjectModel.ObservableCollection<RootPageMenuItem>(new[]
                    {
                        new RootPageMenuItem { Id = 0, TargetType=typeof(EditProfilePage), Title=Translator.Translate("Editprofile"), Icon = GetIcon(0) },
                        new RootPageMenuItem { Id = 1, TargetType=typeof(BuyTreePage), Title=Translator.Translate("BuyNewTree"), Icon = GetIcon(1) },
                        new RootPageMenuItem { Id = 2, TargetType=typeof(ManageFamilyPage), Title=Translator.Translate("ManageTrees"), Icon = GetIcon(2) },
                        new RootPageMenuItem { Id = 3, TargetType=typeof(FamilyTreeGroupsPage), Title=Translator.Translate("Postings"), Icon = GetIcon(3) },
                        new RootPageMenuItem { Id = 4, Title=Translator.Translate("ShareApp"), Icon = GetIcon(4) },
                        new RootPageMenuItem { Id = 5, TargetType=typeof(ChangeLanguagePage), Title=Translator.Translate("ChangeLanguage"), Icon = GetIcon(5) },
                        new RootPageMenuItem { Id = 7, TargetType=typeof(PrivacyPolicyPage), Title=Translator.Translate("PrivacyPolicy"), Icon = GetIcon(7) },
                        new RootPageMenuItem { Id = 8, TargetType=typeof(GiftTreePage), Title=Translator.Translate("GiftTree"), Icon = GetIcon(8) },
                        new RootPageMenuItem { Id = 9, TargetType=typeof(ContactUsPage), Title=Translator.Translate("ContactUs"), Icon = GetIcon(9) },
                        new RootPageMenuItem { Id = 10, Title=Translator.Translate("LogOut"), Icon = GetIcon(10) }
                    });
                }
            }

            /// <summary>
            /// Joins a platform folder prefix with a file name picked by id. For example, id 8 on
            /// Android gives "drawable/gift.png". An id outside 0 to 10 gives only the prefix, such
            /// as "Assets/" on UWP.
            /// </summary>
            private string GetIcon(int id)
            {
                string path = "";
                string file = "";
                // Platforms other than UWP and Android keep the empty prefix and use the bare file
                // name.
                switch (Device.RuntimePlatform)
                {
                    case Device.UWP:
                        path = "Assets/";
                        break;
                    case Device.Android:
                        path = "drawable/";
                        break;
                }

                switch (id)
                {
                    case 0:
                        file = "profile.png";
                        break;
                    case 1:
                        file = "buy.png";
                        break;
                    case 2:
                        file = "mange_tree.png";
                        break;
                    case 3:
                        file = "post.png";
                        break;
                    case 4:
                        file = "share.png";
                        break;
                    case 5:
                        file = "languages.png";
                        break;
                    case 6:
                        file = "print.png";
                        break;
                    case 7:
                        file = "privacy_policy.png";
                        break;
                    case 8:
                        file = "gift.png";
                        break;
                    case 9:
                        file = "contact.png";
                        break;
                    case 10:
                        file = "logout.png";
                        break;
                    default:
                        break;
                }
                file = path + file;
                return file;
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises PropertyChanged for the calling member's name, unless no handler is attached.
            /// </summary>
            private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                if (PropertyChanged == null)
                    return;

                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Creates a new ServiceManager on every call and asks for the notifications of
            /// LoginUser.CurrentUser.
            /// </summary>
            public async System.Threading.Tasks.Task<List<Notification>> GetNotifications()
            {
                ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
                return await serviceManager.GetNotificationsAsync(LoginUser.CurrentUser);
            }

            public async System.Threading.Tasks.Task SeeNotification(Notification notification)
            {
                ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
                await serviceManager.SeeNotificationAsync(notification);
            }
        }

        /// <summary>
        /// Set in the constructor to the XAML list, so other code can reach the menu list through
        /// this field.
        /// </summary>
        public ListView ListView;
        public RootPageMaster()
        {
            InitializeComponent();

            // Created after InitializeComponent, so the XAML bindings resolve against this view
            // model. Menu titles are translated at that moment.
            BindingContext = new RootPageMasterViewModel();
            ListView = MenuItemsListView;
        }

        /// <summary>
        /// Runs on every appearance, so notifications are fetched again each time the page is
        /// shown. As an async void handler, it returns to the caller at the first await.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            RootPageMasterViewModel viewModel = (RootPageMasterViewModel)BindingContext;
            List<Notification> notifications = await viewModel.GetNotifications();

            // The factory creates a new MemoryStream over the same byte array each time the image
            // source is read.
            ProfilePicture.Source = ImageSource.FromStream(
                    () => new System.IO.MemoryStream(LoginUser.ProfilePicture));
            FullName.Text = LoginUser.UserName;
            Email.Text = LoginUser.Email;

            // A null result is treated as having no notifications.
            if (notifications != null)
            {
                foreach (Notification notification in notifications)
                {
                    // Awaiting the alert before marking the notification seen shows the alerts one
                    // at a time, in list order. A notification is marked seen only after the user
                    // dismisses it.
                    await DisplayAlert(notification.Title, notification.Message, Translator.Translate("OK"));
                    await viewModel.SeeNotification(notification);
                }
            }
        }
    }
}
