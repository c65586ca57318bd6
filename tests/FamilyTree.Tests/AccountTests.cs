// Account jobs: start, register, sign in (password, stored, code, social), reset password,
// dashboard, menu, profile, language, privacy policy, share app and log out.
using System.Linq;
using FamilyTree.Models;
using FamilyTree.ViewModels;
using FamilyTree.Views;
using Xamarin.Forms;
using Xunit;

namespace FamilyTree.Tests
{
    public class AccountTests : AppTest
    {
        [Fact]
        public void StartShowsTheSplashThenTheSignInPage()
        {
            Page first = null;
            // OnUi builds the App on the UI side; first keeps the page the constructor set, the
            // splash MainPage, while ShownPages is read afterwards and must hold only the sign-in
            // page.
            Phone.OnUi(() => first = new App().MainPage);
            Assert.IsType<MainPage>(first);
            Assert.IsType<LoginPage>(Phone.ShownPages.Single());
        }

        [Fact]
        public void RegisterCreatesAnAccountThatSignsIn()
        {
            // Each string is one script step for the phone: tap and type name a control, and the
            // closing yes answers the prompt that the Register tap brings up.
            Run("tap lblSignUp", "type FirstName Ann", "type LastName Lee", "type Email ann@family.example",
                "type Phone 555", "type Password pw1", "type ConfirmPassword pw1", "tap RegisterButton", "yes");
            // A second tap repeats the registration with the same email; it must be refused with
            // Registration failed, so one email cannot hold two accounts.
            Run("tap RegisterButton");
            Assert.Equal("Registration failed", AlertMessage());

            // Success is an empty Result, and UserName joins first and last name with a space, so
            // Ann and Lee give Ann Lee.
            var result = Call(s => s.LoginAsync(new Credential { UserName = "ann@family.example", Password = "pw1" }));
            Assert.Equal("", result.Result);
            Assert.Equal("Ann Lee", result.UserName);
        }

        [Fact]
        public void RegisterRefusesAMissingFirstNameAndDifferingPasswords()
        {
            Run("tap lblSignUp", "type LastName Lee", "type Email ann@family.example", "type Phone 555",
                "type Password pw1", "type ConfirmPassword pw2", "tap RegisterButton");
            Assert.Equal(Translator.Translate("EnterFirstName"), AlertMessage());

            // With the first name now filled, the next check surfaces: names are validated before
            // the two passwords are compared.
            Run("type FirstName Ann", "tap RegisterButton");
            Assert.Equal(Translator.Translate("PasswordsNotMatch"), AlertMessage());
            // An unknown email gives a user whose Id is 0 rather than null, which shows that
            // neither refused attempt stored an account.
            Assert.Equal(0, Call(s => s.GetUserByEmailAsync("ann@family.example")).Id);
        }

        [Fact]
        public void SignInShowsTheRootPageAndKeepsTheUser()
        {
            // Register returns the new account id, which sign-in must copy into
            // LoginUser.CurrentUser along with name and email; Language is 0 right after this
            // sign-in.
            var id = Register("ann@family.example");
            SignIn("ann@family.example");

            Assert.IsType<RootPage>(Phone.App.MainPage);
            Assert.Equal(id, LoginUser.CurrentUser);
            Assert.Equal("Ann Lee", LoginUser.UserName);
            Assert.Equal("ann@family.example", LoginUser.Email);
            Assert.Equal(0, LoginUser.Language);
        }

        [Fact]
        public void SignInShowsWhatIsMissingOrWrong()
        {
            Register("ann@family.example");
            var login = ViewModel<LoginViewModel>(Shown<LoginPage>());

            // Checks run in order: email, then password, then the credentials. Each message shows
            // both in ResultLabel and in the view model's Result, and a failure never leaves the
            // sign-in page.
            Run("tap LoginButton");
            Assert.Equal(Translator.Translate("EnterYourEmail"), Phone.Find<Label>("ResultLabel").Text);
            Run("type Email ann@family.example", "tap LoginButton");
            Assert.Equal(Translator.Translate("EnterYourPassword"), login.Result);
            Run("type Password wrong", "tap LoginButton");
            Assert.Equal("Wrong email, password or code.", Phone.Find<Label>("ResultLabel").Text);
            Assert.IsType<LoginPage>(Phone.App.MainPage);
        }

        [Fact]
        public void ASignedInUserStaysSignedInUntilLogOut()
        {
            var id = SignedIn();
            // A relaunch must lead straight back to the root page with the same user still signed
            // in.
            Phone.Launch();
            Assert.IsType<RootPage>(Phone.App.MainPage);
            Assert.Equal(id, LoginUser.CurrentUser);

            // Menu item 10 is log out, which asks first; answering yes ends the session, so the
            // next launch opens sign-in with CurrentUser back at 0.
            OpenMenu(10);
            Phone.Answer(true);
            Phone.Launch();
            Assert.IsType<LoginPage>(Phone.App.MainPage);
            Assert.Equal(0, LoginUser.CurrentUser);
        }

        [Fact]
        public void ResetPasswordReturnsToSignInAndTheOldPasswordFails()
        {
            Register("ann@family.example");
            Run("tap lblForgetPassword");
            // Entries without a name are found by their translated text, quoted because that text
            // may contain spaces.
            Run($"type \"{Translator.Translate("EnterYourEmail")}\" ann@family.example", "tap SendButton");

            Assert.IsType<LoginPage>(Phone.App.MainPage);
            // Password secret is taken here as the one Register gave the account; after the reset
            // it must no longer sign in, and any non-empty Result counts as a failure.
            Assert.NotEqual("", Call(s => s.LoginAsync(new Credential { UserName = "ann@family.example", Password = "secret" })).Result);
        }

        [Fact]
        public void SignInWithCodeShowsTheGuestMenuAndTheFamily()
        {
            var admin = Register("admin@family.example");
            // The family carries the code FT100, which is what the guest types to sign in without
            // an account.
            var familyId = Call(s => s.AddFamilyAsync(new Family { FamilyName = "Lee", FamilyCode = "FT100", FamilyAdminUserId = admin }));

            // Tapping sign-in with the code field empty raises an alert whose text is the
            // translated word Code.
            Run("tap CodeButton", "tap LoginButton");
            Assert.Equal(Translator.Translate("Code"), AlertMessage());
            Run("type CodeText FT100", "tap LoginButton");

            Assert.IsType<RootPage>(Phone.App.MainPage);
            var menu = Shown<RootPageMaster>().ListView.ItemsSource.Cast<RootPageMenuItem>().Select(i => i.Id);
            // A guest sees only items 2, 3, 5, 7, 9 and 10; the others, profile (0) and share (4)
            // among them, are left out.
            Assert.Equal(new[] { 2, 3, 5, 7, 9, 10 }, menu);
            OpenMenu(2);
            // Item 2 lists family trees; for the guest it holds only the family that the code
            // belongs to.
            Assert.Equal(familyId, ViewModel<ManageFamilyViewModel>(Shown<ManageFamilyPage>()).FamilyTrees.Single().Id);
        }

        [Fact]
        public void SocialSignInRegistersTheAccountFirstAndIsCancelledWithoutOne()
        {
            // With FAMILYTREE_FACEBOOK unset the provider returns no account, so the tap counts as
            // cancelled and sign-in stays.
            Run("tap FacebookButton");
            Assert.IsType<LoginPage>(Phone.App.MainPage);

            System.Environment.SetEnvironmentVariable("FAMILYTREE_FACEBOOK", "fb-7|Ann|Lee");
            // The setting holds id, first and last name split by |. The first tap only registers
            // the account, so sign-in stays; the second tap signs in as Ann Lee.
            Run("tap FacebookButton");
            Assert.IsType<LoginPage>(Phone.App.MainPage);
            Run("tap FacebookButton");
            Assert.IsType<RootPage>(Phone.App.MainPage);
            Assert.Equal("Ann Lee", LoginUser.UserName);

            Phone.Launch();
            System.Environment.SetEnvironmentVariable("FAMILYTREE_TWITTER", "tw-9|annlee");
            // For Twitter the setting holds an id and one name, which becomes UserName as it
            // stands; again the first tap registers and the second signs in.
            Run("tap TwitterButton", "tap TwitterButton");
            Assert.IsType<RootPage>(Phone.App.MainPage);
            Assert.Equal("annlee", LoginUser.UserName);
        }

        [Fact]
        public void DashboardShowsTheAdAndOpensBuyTree()
        {
            SignedIn();
            // LoadAdAsync returns the ad as base64; its decoded length must equal the byte count
            // behind AdImage, so the image shown is the one the service returned.
            var ad = System.Convert.FromBase64String(Call(s => s.LoadAdAsync()));
            Assert.Equal(ad.Length, FamilyTree.Phone.Phone.ImageBytes(Phone.Find<Image>("AdImage").Source));

            Run("tap GiftButton");
            // The gift button pushes BuyTreePage inside a NavigationPage rather than replacing the
            // root page.
            Assert.IsType<BuyTreePage>(Shown<NavigationPage>().CurrentPage);
        }

        [Fact]
        public void MenuItemsOpenTheirPagesUnderTheUsersHeader()
        {
            SignedIn();
            Assert.Equal("Ann Lee", Phone.Find<Label>("FullName").Text);
            Assert.Equal("ann@family.example", Phone.Find<Label>("Email").Text);

            // Items that target the dashboard page are skipped, as are 4 (share, which shares
            // instead of opening a page) and 10 (log out, which asks first); every other item must
            // make its TargetType the current page of the detail's NavigationPage.
            var items = Shown<RootPageMaster>().ListView.ItemsSource.Cast<RootPageMenuItem>().Where(i => i.TargetType != typeof(RootPageDetail)).ToList();
            foreach (var item in items.Where(i => i.Id != 4 && i.Id != 10))
            {
                OpenMenu(item.Id);
                Assert.IsType(item.TargetType, ((NavigationPage)Shown<RootPage>().Detail).CurrentPage);
            }
        }

        [Fact]
        public void EditProfileSavesPhoneAndLanguage()
        {
            var id = SignedIn();
            OpenMenu(0);
            // lblEnglish picks language 2; saving returns to the root page, and both the stored
            // user and LoginUser must carry the new language.
            Run("type Phone 777", "tap lblEnglish", "tap SaveButton");

            Assert.IsType<RootPage>(Phone.App.MainPage);
            var user = Call(s => s.GetUserAsync(id));
            Assert.Equal("777", user.Phone);
            Assert.Equal(2, user.LanguageId);
            Assert.Equal(2, LoginUser.Language);
        }

        [Fact]
        public void EditProfileRefusesAnEmptyLastNameAndDifferingPasswords()
        {
            SignedIn();
            OpenMenu(0);
            // The quoted empty string clears the entry; the last name is checked before the
            // password match, as the second save shows.
            Run("type LastName \"\"", "tap SaveButton");
            Assert.Equal(Translator.Translate("EnterLastName"), AlertMessage());

            Run("type LastName Lee", "type ConfirmPassword other", "tap SaveButton");
            Assert.Equal(Translator.Translate("PasswordsNotMatch"), AlertMessage());
        }

        [Fact]
        public void ChangeLanguageShowsTheMenuInEnglish()
        {
            SignedIn();
            OpenMenu(5);
            Run("pick Language 2", "tap DoneButton");

            var titles = Shown<RootPageMaster>().ListView.ItemsSource.Cast<RootPageMenuItem>().Select(i => i.Title).ToList();
            // Titles are compared with the English resource set read directly, not through
            // Translator, so a menu left in the previous language fails the test.
            var english = new System.Resources.ResourceManager("FamilyTree.Resx.English", typeof(App).Assembly);
            Assert.Equal(english.GetString("Editprofile"), titles[0]);
            Assert.Equal(english.GetString("LogOut"), titles.Last());
        }

        [Fact]
        public void PrivacyPolicyShowsItsText()
        {
            SignedIn();
            OpenMenu(7);
            // The page content must contain a Label whose text is exactly the translated privacy
            // text.
            Assert.Contains(Phone.ShownPages.OfType<PrivacyPolicyPage>().Single().Content.LogicalChildren.OfType<Label>(),
                label => label.Text == Translator.Translate("PrivacyPolicyText"));
        }

        [Fact]
        public void ShareAppSharesTheMessageWithTheAndroidLink()
        {
            SignedIn();
            OpenMenu(4);
            var link = Call(s => s.GetAppLink(2));
            // The translated message carries an <AppLink> placeholder, replaced by the link
            // GetAppLink(2) returns; Phone.Lines must record a SHARE line with an empty first
            // argument, the quoted message and a trailing space.
            var message = Translator.Translate("ShareAppMessage").Replace("<AppLink>", link);
            Assert.Contains($"SHARE \"\" \"{message}\" ", Phone.Lines);
        }

        [Fact]
        public void LogOutAsksAndClearsTheSession()
        {
            SignedIn();
            OpenMenu(10);
            // Answering no keeps the root page, so log out acts only after a yes.
            Phone.Answer(false);
            Assert.IsType<RootPage>(Phone.App.MainPage);

            OpenMenu(10);
            Phone.Answer(true);
            Assert.IsType<LoginPage>(Phone.App.MainPage);
            Assert.Equal(0, LoginUser.CurrentUser);
            // Besides CurrentUser, the app property loggedUserEmail must be cleared to null.
            Assert.Null(Phone.App.Properties["loggedUserEmail"]);
        }
    }
}
