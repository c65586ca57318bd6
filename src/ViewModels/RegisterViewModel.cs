/*
 * Collects a new account's details and photo and registers it through the service. The constructor
 * creates an empty User, so bindings and the checks in RegisterAsync always have an object to
 * read. A picked or taken photo is kept in ProfilePicture for display and copied onto RegisterUser
 * so it is sent with it. FamilyViewModel also uses this class only to hold a guest User, which it
 * registers directly.
 */
using System;
using System.Threading.Tasks;
using FamilyTree.RestService;
using FamilyTree.Collections;
using FamilyTree.Models;

namespace FamilyTree.ViewModels
{
    public class RegisterViewModel : ObservableObject
    {
        #region Fields
        User _user;
        byte[] _profilePicture;
        string _result;
        /// <summary>
        /// Compared with RegisterUser.Password only for accounts without a SocialId.
        /// </summary>
        string _confirmPassword;
        #endregion

        #region Properties
        public User RegisterUser
        {
            get { return _user; }
            set { Set("RegisterUser", ref _user, value); OnPropertyChanged("RegisterUser"); }
        }

        public byte[] ProfilePicture
        {
            get { return _profilePicture; }
            set { Set("ProfilePicture", ref _profilePicture, value); OnPropertyChanged("ProfilePicture"); }
        }

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { Set("ConfirmPassword", ref _confirmPassword, value); OnPropertyChanged("ConfirmPassword"); }
        }

        public RegisterViewModel()
        {
            RegisterUser = new User();
        }
        #endregion

        #region New

        public async Task GetPhotoAsync()
        {
            // The photo bytes are set on both properties so the preview and the registered user
            // match.
            ProfilePicture = await MediaPlugin.PickPhotoAsync();
            this.RegisterUser.ProfilePicture = ProfilePicture;
        }

        public async Task TakePhotoAsync()
        {
            ProfilePicture = await MediaPlugin.TakePhotoAsync();
            this.RegisterUser.ProfilePicture = ProfilePicture;
        }

        /// <summary>
        /// Returns 0 and sets Result on the first empty field, checked in order: first name, last
        /// name, email, phone, password. A social account (with a SocialId) needs the first name
        /// only, since its profile gives nothing else.
        /// </summary>
        public async Task<int> RegisterAsync()
        {
            // result stays 0 whenever a check fails, and only Result says which check it was.
            int result = 0;
            // social decides which checks apply. For example, a user with a SocialId and only a
            // first name passes every check and goes straight to the service.
            bool social = !string.IsNullOrEmpty(RegisterUser.SocialId);
            if (string.IsNullOrEmpty(this.RegisterUser.FirstName))
            {
                Result = Translator.Translate("EnterFirstName") ?? "";
            }
            else if (!social && string.IsNullOrEmpty(this.RegisterUser.LastName))
            {
                Result = Translator.Translate("EnterLastName") ?? "";
            }
            else if (!social && string.IsNullOrEmpty(this.RegisterUser.Email))
            {
                Result = Translator.Translate("EnterYourEmail") ?? "";
            }
            else if (!social && string.IsNullOrEmpty(this.RegisterUser.Phone))
            {
                Result = Translator.Translate("EnterPhoneNumber") ?? "";
            }
            else if (!social && string.IsNullOrEmpty(this.RegisterUser.Password))
            {
                Result = Translator.Translate("EnterYourPassword") ?? "";
            }
            else if (this.RegisterUser.Password != ConfirmPassword && string.IsNullOrEmpty(RegisterUser.SocialId))
            {
                Result = Translator.Translate("PasswordsNotMatch") ?? "";
            }
            else
            {

                var rService = new RestService.RestService();
                var serviceManager = new ServiceManager(rService);

                // The service returns 0 when the registration fails.
                result = await serviceManager.RegisterAsync(this.RegisterUser);
                // Unlike the validation prompts, these two messages are fixed English text and are
                // not translated.
                Result = result != 0 ? "User registered successfully" : "Registration failed";
            }
            return result;
        }
        #endregion
    }
}
