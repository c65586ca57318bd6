/*
 * Adds, updates, deletes and loads a family record through the service, putting the service's
 * reply in Result for every action except add. Adding a family first registers a guest user for it
 * and stores that user's id on the family before the family itself is sent.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class FamilyViewModel: ObservableObject
    {
        #region Fields

        Family _family;
        string _result;
        #endregion

        #region Properties

        public Family Family
        {
            get { return _family; }
            set { Set("Family", ref _family, value); OnPropertyChanged("Family"); }
        }

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }
        #endregion
        #region SubMethods

        public async Task AddFamilyAsync()
        {
            // RegisterViewModel serves only to build the guest User, which is named after the
            // family with a " - Guest" suffix and given Arabic as its language. For example, a
            // family named "X" gets a guest named "X - Guest".
            var viewModel = new RegisterViewModel() {
                RegisterUser = new User
                {
                    FirstName = Family.FamilyName + " - Guest",
                    LanguageId = (int)Languages.Arabic
                }
            };

            // The guest has no last name, email, phone or password, so it is registered with the
            // service directly and not through the form's validation.
            var serviceManager = new ServiceManager(new RestService.RestService());
            var guestUserId = await serviceManager.RegisterAsync(viewModel.RegisterUser);
            // The guest id must be on Family before AddFamilyAsync runs, because the whole Family
            // object is what gets sent.
            Family.FamilyGuestUserId = guestUserId;

            var result = await serviceManager.AddFamilyAsync(this.Family);
        }

        public async Task UpdateFamilyAsync()
        {
            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);
            // Sends the current Family as it stands and stores the service's reply in Result.
            Result = await serviceManager.UpdateFamily(Family);
        }

        public async Task DeleteFamilyAsync(int familyId)
        {
            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);

            Result = await serviceManager.DeleteFamilyAsync(familyId);
        }

        public async Task GetFamilyAsync(int familyId)
        {
            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);
            // Replaces Family with the record loaded by id.
            Family = await serviceManager.GetFamily(familyId);
        }
        #endregion
    }
}
