/*
 * Loads, edits and saves the signed-in user's profile. SetBinding must run first: it fetches the
 * user and copies the stored password into ConfirmPassword, so an unchanged password passes the
 * match check. It then sets Language, whose setter writes the id into the user and chooses the
 * highlight colour for the three language buttons. The photo methods put the picture on both
 * ProfilePicture and the user. EditProfileAsync checks the required fields in order, then the
 * passwords, and sends the user only when every check passes.
 */
using FamilyTree.Collections;
using FamilyTree.Helpers;
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class EditProfileViewModel : ObservableObject
    {
        private User _user;
        public User CurrentUser
        {
            get { return _user; }
            set { Set(() => CurrentUser, ref _user, value); OnPropertyChanged("CurrentUser"); }
        }

        private int _language;
        public int Language
        {
            get
            {
                return _language;
            }
            set
            {
                Set(() => Language, ref _language, value);
                // This writes through to the user object, so setting Language before CurrentUser
                // is loaded throws.
                _user.LanguageId = _language;
                // All three colours are reset to the first value, and then only the matching
                // language gets the second. An id outside the three cases leaves all three reset.
                EnglishColor = "#9ECC3B";
                KurdishColor = "#9ECC3B";
                ArabicColor = "#9ECC3B";

                switch (_language)
                {
                    case (int)Languages.Arabic:
                        ArabicColor = "#4F612B";
                        break;
                    case (int)Languages.Kurdish:
                        KurdishColor = "#4F612B";
                        break;
                    case (int)Languages.English:
                        EnglishColor = "#4F612B";
                        break;
                }

                OnPropertyChanged("Language");
            }
        }

        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
        }

        private byte[] _profilePicture;
        public byte[] ProfilePicture
        {
            get { return _profilePicture; }
            set { Set(() => ProfilePicture, ref _profilePicture, value); OnPropertyChanged("ProfilePicture"); }
        }

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { Set(() => ConfirmPassword, ref _confirmPassword, value); OnPropertyChanged("ConfirmPassword"); }
        }


        public async Task GetPhotoAsync()
        {
            ProfilePicture = await MediaPlugin.PickPhotoAsync();
            // The picture is kept in both places: ProfilePicture feeds the view, and
            // CurrentUser.ProfilePicture is what gets saved.
            CurrentUser.ProfilePicture = ProfilePicture;
        }

        private string _englishColor = "#9ECC3B";
        public string EnglishColor
        {
            get { return _englishColor; }
            set { Set(() => EnglishColor, ref _englishColor, value); OnPropertyChanged("EnglishColor"); }
        }

        private string _kurdishColor = "#9ECC3B";
        public string KurdishColor
        {
            get { return _kurdishColor; }
            set { Set(() => KurdishColor, ref _kurdishColor, value); OnPropertyChanged("KurdishColor"); }
        }


        private string _arabicColor = "#9ECC3B";

        public string ArabicColor
        {
            get { return _arabicColor; }
            set { Set(() => ArabicColor, ref _arabicColor, value); OnPropertyChanged("ArabicColor"); }
        }

        public async Task TakePhotoAsync()
        {
            ProfilePicture = await MediaPlugin.TakePhotoAsync();
            CurrentUser.ProfilePicture = ProfilePicture;
        }

        public async Task EditProfileAsync()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());

            // The required fields are checked in the order first name, last name, phone. The first
            // empty one ends the save with its translated prompt.
            if (string.IsNullOrEmpty(CurrentUser.FirstName))
            {
                Result = Translator.Translate("EnterFirstName") ?? "";
                return;
            }
            if (string.IsNullOrEmpty(CurrentUser.LastName))
            {
                Result = Translator.Translate("EnterLastName") ?? "";
                return;
            }
            if (string.IsNullOrEmpty(CurrentUser.Phone))
            {
                Result = Translator.Translate("EnterPhoneNumber") ?? "";
                return;
            }
            // Taken as a whole, this condition holds only when Password has text and
            // ConfirmPassword is empty. So typing a new password without confirming it shows a
            // prompt for the password.
            if ((string.IsNullOrEmpty(CurrentUser.Password) || string.IsNullOrEmpty(ConfirmPassword)) && ((!string.IsNullOrEmpty(CurrentUser.Password) && string.IsNullOrEmpty(ConfirmPassword))))
            {
                Result = Translator.Translate("EnterYourPassword") ?? "";
                return;
            }

            // This is a plain string comparison. A new password that differs from its
            // confirmation, or a confirmation typed with no password, reports a mismatch, and
            // nothing is sent.
            if (CurrentUser.Password != ConfirmPassword)
            {
                Result = Translator.Translate("PasswordsNotMatch") ?? "";
            }
            else
            {
                // An empty reply means the update succeeded; any other text is shown as the error.
                Result = await serviceManager.UpdateProfileAsync(CurrentUser);
                // The global login state takes the values that were sent only once the server
                // has saved them.
                if (string.IsNullOrEmpty(Result))
                {
                    LoginUser.ProfilePicture = CurrentUser.ProfilePicture;
                    LoginUser.Language = CurrentUser.LanguageId;
                }
            }

        }

        public async Task SetBinding() 
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            CurrentUser = await serviceManager.GetUserAsync(LoginUser.CurrentUser);
            ConfirmPassword = CurrentUser.Password;
            Language = CurrentUser.LanguageId;
        }
    }
}
