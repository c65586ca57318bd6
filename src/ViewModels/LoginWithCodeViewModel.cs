/*
 * Stores the entered tree code in LoginUser and marks the login as a guest one, ready for
 * LoginViewModel.TreeCodeLoginAsync to send the code.
 */
using FamilyTree.Collections;

namespace FamilyTree.ViewModels
{
    public class LoginWithCodeViewModel : ObservableObject
    {
        string _code;

        public string Code
        {
            get { return _code; }
            set { Set("Code", ref _code, value); OnPropertyChanged("Code"); }
        }

        public void Login()
        {
            LoginUser.TreeCode = Code;
            LoginUser.LoginType = (int)Helpers.LoginType.GuestUser;
        }
    }
}
