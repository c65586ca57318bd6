/*
 * Loads the logged-in user's family trees for a list and exposes ShowAll, which is false for guest
 * logins. FamilyTrees starts as an empty list, and GetFamilyTreesAsync replaces it with the
 * service's result.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class ManageFamilyViewModel : ObservableObject
    {
        #region Fields

        bool _busy;
        List<Family> _familyTrees;
        string _result;
        bool _showAll;
        #endregion

        #region Properties

        public bool Busy
        {
            get { return _busy; }
            set { Set("Busy", ref _busy, value); OnPropertyChanged("Busy"); }
        }

        public List<Family> FamilyTrees
        {
            get { return _familyTrees; }
            set { Set("FamilyTrees", ref _familyTrees, value); OnPropertyChanged("FamilyTrees"); }
        }

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }

        public bool ShowAll
        {
            // As in GroupsViewModel, the getter depends only on LoginUser.LoginType and never on
            // the stored field.
            get
            {
                if (LoginUser.LoginType == (int)Helpers.LoginType.GuestUser)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set { Set("ShowAll", ref _showAll, value); OnPropertyChanged("ShowAll"); }
        }
        #endregion

        public ManageFamilyViewModel()
        {
            // An empty list gives the page something to bind to before the first load.
            FamilyTrees = new List<Family>();
        }
        #region SubMethods
        public async Task GetFamilyTreesAsync()
        {
            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);

            // The whole list is replaced, so the change reaches the page through the FamilyTrees
            // property change, not through changes to items.
            FamilyTrees = await serviceManager.GetFamilyTreesAsync(LoginUser.CurrentUser);
        }
        #endregion
    }
}
