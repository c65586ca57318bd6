/*
 * Lets the logged-in user give one of their family trees to another user found by email.
 * SetBinding must run first: it loads the user's trees into Families and creates the Gift that
 * SelectedFamily and GiftTree fill in. GiftTree checks the inputs, resolves the recipient, records
 * the gift through the service, then sends the recipient a translated notification.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class GiftTreeViewModel : ObservableObject
    {
        #region Fields

        string _result;
        FamilyTreeGift _gift;
        List<Family> _families;
        Family _selectedFamily;
        string _email;

        #endregion

        #region Properties

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }

        public FamilyTreeGift Gift
        {
            get { return _gift; }
            set { Set("Gift", ref _gift, value); OnPropertyChanged("Gift"); }
        }

        public List<Family> Families
        {
            get { return _families; }
            set { Set("Families", ref _families, value); OnPropertyChanged("Families"); }
        }

        public Family SelectedFamily
        {
            get { return _selectedFamily; }
            set
            {
                Set("SelectedFamily", ref _selectedFamily, value);
                // Picking a family copies its id into Gift at once, which needs the Gift created
                // by SetBinding. Clearing the selection leaves the last id in place.
                if (_selectedFamily != null)
                {
                    Gift.FamilyTreeId = _selectedFamily.Id;
                }
                OnPropertyChanged("SelectedFamily");
            }
        }

        public string Email
        {
            get { return _email; }
            set { Set("Email", ref _email, value); OnPropertyChanged("Email"); }
        }
        #endregion

        #region SubMethods

        public async Task GiftTree()
        {
            // The checks run in order and stop at the first failure, with Result as the only
            // feedback: first an empty email, then no selected family.
            if (string.IsNullOrEmpty(Email))
            {
                Result = Translator.Translate("EnterName");
            }
            else if (SelectedFamily == null)
            {
                Result = Translator.Translate("SelectFamily");
            }
            else
            {

                var rService = new RestService.RestService();
                var serviceManager = new ServiceManager(rService);

                // The recipient is resolved from the entered email, and their Id becomes the
                // gift's ToUserId.
                var user = await serviceManager.GetUserByEmailAsync(Email);

                Gift.ToUserId = user.Id;
                // FamilyTreeId is copied again from SelectedFamily, so it matches the selection at
                // the moment of sending.
                Gift.FamilyTreeId = SelectedFamily.Id;
                Result = await serviceManager.GiftTreeAsync(Gift);

                var msg = Translator.Translate("GiftTreeMessage");

                var subj = Translator.Translate("GiftTreeTitle");

                // Only <UserName> is replaced, with the giver's name. The notification goes to the
                // recipient, marked unseen.
                msg = msg.Replace("<UserName>", LoginUser.UserName);

                await serviceManager.AddNotificationAsync(new Notification
                {
                    Title = subj,
                    Message = msg,
                    Seen = false,
                    UserId = Gift.ToUserId
                });
            }
        }

        public async Task SetBinding()
        {
            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);
            // Families holds only the trees returned for the current user, so a user can only pick
            // from those.
            this.Families = await serviceManager.GetFamilyTreesAsync(LoginUser.CurrentUser);

            // The Gift starts from the current user, stamped with the current local time and
            // marked as not yet received.
            Gift = new FamilyTreeGift
            {
                FromUserId = LoginUser.CurrentUser,
                Date = DateTime.Now,
                IsReceived = false
            };
        }

        #endregion

    }
}
