/*
 * Signs a user in by email and password, by social profile, or by tree code, each through
 * ServiceManager.LoginAsync with a different Credential. After each call, the reply's user id,
 * language, name, email and picture are copied into the static LoginUser, which other view models
 * read, for example CurrentUser. Result carries the reply's message. Only the password login sets
 * ShowResult, and editing the name or password hides it again.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.RestService;
using FamilyTree.Views;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FamilyTree.ViewModels
{
    public class LoginViewModel : ObservableObject
    {
        #region Fields
        /// <summary>
        /// These are the dark and light shades also used as the selected and unselected colors on
        /// the tree-node page.
        /// </summary>
        string _onColor = "#4F612B";
        string _offColor = "#9ECC3B";
        bool _busy;
        string _loginName;
        string _password;
        string _result;
        bool _showResult;
        #endregion

        #region Properties

        public bool Busy
        {
            get { return _busy; }
            set { Set("Busy", ref _busy, value); OnPropertyChanged("Busy"); }
        }

        public string LoginName
        {
            get { return _loginName; }
            // Typing in either field clears the message on show.
            set { ShowResult = false;  Set("LoginName", ref _loginName, value); OnPropertyChanged("LoginName"); }
        }

        public string Password
        {
            get { return _password; }
            set { ShowResult = false; Set("Password", ref _password, value); OnPropertyChanged("Password"); }
        }

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }

        public string OnColor
        {
            get { return _onColor; }
            set
            { 
                Set("OnColor", ref _onColor, value); OnPropertyChanged("OnColor");
            }
        }

        public string OffColor
        {
            get { return _offColor; }
            set { Set("OffColor", ref _offColor, value); OnPropertyChanged("OffColor"); }
        }

        public bool ShowResult
        {
            get { return _showResult; }
            set {Set("ShowResult", ref _showResult, value); OnPropertyChanged("ShowResult"); }
        }
        #endregion

        #region submethodes

      

        public async Task LoginAsync()
        {
            // An empty email or password stops before the service call with a translated prompt.
            if (string.IsNullOrEmpty(LoginName))
            {
                Result = Translator.Translate("EnterYourEmail");
                ShowResult = true;
                return;
            }
            if (string.IsNullOrEmpty(Password))
            {
                Result = Translator.Translate("EnterYourPassword");
                ShowResult = true;
                return;
            }

            var serviceManager = new ServiceManager(new RestService.RestService());
            var result = await serviceManager.LoginAsync(new Credential
            {
                UserName = LoginName,
                Password = Password
            });
            Result = result.Result;
            
            // The message is shown only when the reply carries one.
            if (!string.IsNullOrEmpty(Result))
            {
                ShowResult = true;
            }

            // LoginUser is overwritten from the reply whether or not Result holds a message.
            LoginUser.CurrentUser = result.UserId;
            LoginUser.Language = result.LanguageId;
            LoginUser.UserName = result.UserName;
            LoginUser.Email = result.Email;
            LoginUser.ProfilePicture = result.ProfilePciture;
        }

        public async Task SocialLoginAsync()
        {
            var serviceManager = new ServiceManager(new RestService.RestService());
            LoginResult result = new LoginResult();

            // SocialLoginType 1 sends FbProfile.Id and 2 sends TProfile.id_str, each with a
            // matching SocialType. Any other value skips the call, and the defaults of the empty
            // LoginResult are copied into LoginUser.
            switch (LoginUser.SocialLoginType)
            {
                case 1:

                    result = await serviceManager.LoginAsync(new Credential
                    {
                        SocialId = LoginUser.FbProfile.Id,
                        SocialType = 1
                    });
                    break;
                case 2:

                    result = await serviceManager.LoginAsync(new Credential
                    {
                        SocialId = LoginUser.TProfile.id_str,
                        SocialType = 2
                    });
                    break;
            }

            this.Result = result.Result;
            LoginUser.CurrentUser = result.UserId;
            LoginUser.Language = result.LanguageId;
            LoginUser.UserName = result.UserName;
            LoginUser.Email = result.Email;
            LoginUser.ProfilePicture = result.ProfilePciture;


        }

        public async Task TreeCodeLoginAsync()
        {
            var serviceManager = new ServiceManager(new RestService.RestService());
            // Only the TreeCode already held in LoginUser is sent; LoginWithCodeViewModel.Login is
            // what stores it there.
            var result = await serviceManager.LoginAsync(new Credential
            {
                TreeCode = LoginUser.TreeCode,
            });

            Result = result.Result;

            LoginUser.CurrentUser = result.UserId;
            LoginUser.Language = result.LanguageId;
            LoginUser.UserName = result.UserName;
            LoginUser.Email = result.Email;
            LoginUser.ProfilePicture = result.ProfilePciture;
        }

        #endregion
    }
}
