/*
 * Lists the signed-in user's groups and tells the view whether to show all options. The
 * constructor starts with an empty list, so the view has something to bind before GetGroupsAsync
 * replaces it with the service's list for LoginUser.CurrentUser.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class FamilyTreeGroupsViewModel:ObservableObject
    {
        private List<Group> _groups;
        public List<Group> Groups
        {
            get { return _groups; }
            set { Set(() => Groups, ref _groups, value); OnPropertyChanged("Groups"); }
        }

        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
        }

        public bool ShowAll
        {
            get
            {
                // The value is computed from the login type on each read: a guest login gives
                // false, and every other type gives true.
                if (LoginUser.LoginType != (int)Helpers.LoginType.GuestUser)
                    return true;
                else
                    return false;
            }
            set
            {
                Set(() => ShowAll, ref _showAll, value);
                OnPropertyChanged("ShowAll");
            }
        }

        private bool _showAll;

        public FamilyTreeGroupsViewModel()
        {
            Groups = new List<Group>();
            
        }

        public async Task GetGroupsAsync()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            Groups = await serviceManager.GetGroupsAsync(LoginUser.CurrentUser);
        }
    }
}
