using FamilyTree.Collections;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FamilyTree.ViewModels
{
    public class ResetPasswordViewModel : ObservableObject
    {
        private string _email;
        //parameter to hold the result of call
        private string _result;
        public string Email
        {
            get { return _email; }
            // Raises PropertyChanged for Email again after Set.
            set { this.Set(ref _email, value); OnPropertyChanged(nameof(Email)); }
        }
        public string Result { 
            get { return _result; } 
            set { this.Set(ref _result, value); OnPropertyChanged(nameof(Result)); }
        }

        /// <summary>
        /// Each call builds a new ServiceManager and RestService. Result is assigned only after the
        /// awaited call returns, so an exception leaves the previous Result shown.
        /// </summary>
        public async Task ResetPasswordAsync()
        {
            
            // Nothing here checks Email, so a null or empty address goes to the service as is.
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            //get result from service call and set it to variable so it will update in UI
            Result = await serviceManager.ResetPasswordAsync(Email);
            
        }
    }
}
