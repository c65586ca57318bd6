/*
 * Collects a contact message in ContactUsObj, which the constructor creates empty, and sends it
 * through the service. The e-mail is checked before the name, and the first missing one puts a
 * translated prompt in Result and stops. Otherwise Result takes the service's reply.
 */
using FamilyTree.Collections;
using FamilyTree.Helpers;
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    public class ContactUsViewModel : ObservableObject
    {
        public ContactUsViewModel()
        {
            ContactUsObj = new ContactUs();
        }

        private ContactUs _contactUsObj;
        public ContactUs ContactUsObj
        {
            get { return _contactUsObj; }
            set { Set(() => ContactUsObj, ref _contactUsObj, value); OnPropertyChanged("ContactUsObj"); }
        }

        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
        }

        public async Task SendContactUs()
        {
            if (string.IsNullOrEmpty(ContactUsObj.Email))
            {
                // A missing translation falls back to an empty string, so Result is not set to
                // null here.
                Result = Translator.Translate("EnterEmail") ?? "";
                return;
            }
            if (string.IsNullOrEmpty(ContactUsObj.Name))
            {
                Result = Translator.Translate("EnterName") ?? "";
                return;
            }
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            Result =  await serviceManager.SendContactUs(ContactUsObj);

        }
    }
}
