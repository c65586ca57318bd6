/*
 * Creates a new family together with its guest account and its top tree node. SetBinding asks the
 * service for a fresh family code, but only while no family is loaded, and makes the signed-in
 * user the family's admin. The photo methods fill NodePhoto for the root node. AddFamily checks
 * the name and the code, then makes three service calls in order: it registers the guest, adds the
 * family with that guest's id, and adds a level-1 node that carries the family id the service
 * returned.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Helpers;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class AddFamilyViewModel : ObservableObject
    {
        private bool _busy;
        public bool Busy
        {
            get { return _busy; }
            set { Set(() => Busy, ref _busy, value); OnPropertyChanged("Busy"); }
        }

        private Family _currentFamily;
        public Family CurrentFamily
        {
            get { return _currentFamily; }
            set { Set(() => CurrentFamily, ref _currentFamily, value); OnPropertyChanged("CurrentFamily"); }
        }

        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
        }

        private byte[] _nodePhoto;
        public byte[] NodePhoto
        {
            get { return _nodePhoto; }
            set { Set(() => NodePhoto, ref _nodePhoto, value); OnPropertyChanged("NodePhoto"); }
        }

        private bool _showResult;
        public bool ShowResult
        {
            get { return _showResult; }
            set { Set(() => ShowResult, ref _showResult, value); OnPropertyChanged("ShowResult"); }
        }

        public async Task AddFamily()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            // Validation stops at the first missing field, checking the name before the code. The
            // message goes into Result and ShowResult is set so the view displays it. When both
            // fields are present, any earlier message is cleared.
            if (string.IsNullOrEmpty(CurrentFamily.FamilyName))
            {
                Result = Translator.Translate("EnterFamilyName");
                ShowResult = true;
                return;
            }
            else if (string.IsNullOrEmpty(CurrentFamily.FamilyCode))
            {
                Result = Translator.Translate("EnterFamilyCode");
                ShowResult = true;
                return;
            }
            else
            {
                Result = "";
                ShowResult = false;
            }

            // Every family gets a guest user named after it. For family "Smith", both the first
            // name and the e-mail become "Smith - Guest". It has no last name, phone or password,
            // so it is registered with the service directly and not through the form's validation.
            RegisterViewModel model = new RegisterViewModel { RegisterUser = new Models.User { FirstName = CurrentFamily.FamilyName + " - Guest", LanguageId = (int)Languages.Arabic, Email = CurrentFamily.FamilyName + " - Guest" } };
            int guestResult = await serviceManager.RegisterAsync(model.RegisterUser);

            // The family must carry the guest id before it is added, so the guest has to be
            // registered first.
            CurrentFamily.FamilyGuestUserId = guestResult;
            int result = 0;
            // The id the service returns for the new family is what links the root node to that
            // family.
            result = await serviceManager.AddFamilyAsync(CurrentFamily);
            // The root node is marked as the family tree at level 1 and takes the picked or taken
            // photo, which is still null if no photo was chosen.
            FamilyTreeNode node = new FamilyTreeNode
            {
                FamilyId = result,
                Name = CurrentFamily.FamilyName,
                IsFamilyTree = true,
                Level = 1,
                Photo = NodePhoto
            };
            await serviceManager.AddNode(node);
        }

        public async Task SetBinding()
        {
            if (CurrentFamily == null)
            {
                ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
                string code = await serviceManager.GetNewFamilyCodeAsync();
                CurrentFamily = new Family { FamilyCode = code, FamilyAdminUserId = LoginUser.CurrentUser };
            }
        }

        public async Task GetPhotoAsync()
        {
            NodePhoto = await MediaPlugin.PickPhotoAsync();
        }

        public async Task TakePhotoAsync()
        {
            NodePhoto = await MediaPlugin.TakePhotoAsync();
        }
    }
}
