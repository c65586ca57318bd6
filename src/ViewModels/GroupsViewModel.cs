/*
 * Backs the page that creates a group for one of the user's families, or shows an existing group
 * and its members. SetBinding loads the user's families, then either prepares a blank, editable
 * group or loads the group, its members and its matching family with Enabled off. SaveGroup
 * validates and adds a new group, and DeleteMember removes a member both on the server and from
 * the bound Members collection. SelectedFamily writes straight into CurrentGroup, so CurrentGroup
 * must exist before a family is picked.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class GroupsViewModel : ObservableObject
    {
        #region Fields

        Group _currentGroup;
        ObservableCollection<GroupMemberDTO> _members;
        List<Family> _families;
        Family _selectedFamily;
        bool _enabled;
        string _result;
        bool _showResult;
        /// <summary>
        /// Starts true and is turned off once a new group has been saved.
        /// </summary>
        bool _showSaveGroupButton = true;
        bool _showAll;
        #endregion

        #region Properties

        public Group CurrentGroup
        {
            get { return _currentGroup; }
            set
            {
                Set("CurrentGroup", ref _currentGroup, value);
                OnPropertyChanged("CurrentGroup");
            }
        }

        public ObservableCollection<GroupMemberDTO> Members
        {
            get { return _members; }
            set
            {
                Set("Members", ref _members, value);
                OnPropertyChanged("Members");
            }
        }

        public List<Family> Families
        {
            get { return _families; }
            set
            {
                Set("Families", ref _families, value);
                OnPropertyChanged("Families");
            }
        }

        public Family SelectedFamily
        {
            get { return _selectedFamily; }
            set
            {
                Set("SelectedFamily", ref _selectedFamily, value);

                // Selecting a family sets the group's FamilyId. A null selection leaves FamilyId
                // unchanged, so a new group keeps 0 until a family is chosen.
                if (_selectedFamily != null)
                {
                    CurrentGroup.FamilyId = _selectedFamily.Id;
                }
                OnPropertyChanged("SelectedFamily");
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { Set("Enabled", ref _enabled, value); OnPropertyChanged("Enabled"); }
        }

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }

        public bool ShowResult
        {
            get { return _showResult; }
            set { Set("ShowResult", ref _showResult, value); OnPropertyChanged("ShowResult"); }
        }

        public bool ShowSaveGroupButton
        {
            get { return _showSaveGroupButton; }
            set { Set("ShowSaveGroupButton", ref _showSaveGroupButton, value); OnPropertyChanged("ShowSaveGroupButton"); }
        }

        public bool ShowAll
        {
            // The getter reads only the login type, returning false for a guest user and true
            // otherwise; the value passed to the setter does not change what it returns.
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

        /// <summary>
        /// Members starts empty so a bound list has a collection before SetBinding replaces it.
        /// </summary>
        public GroupsViewModel()
        {
            Members = new ObservableCollection<GroupMemberDTO>();
        }

        #region SubMethods

        public async Task SaveGroup()
        {
            // Validation stops at the first failure with a translated prompt: first an empty name,
            // then a FamilyId of 0, which means no family was chosen.
            if (string.IsNullOrEmpty(CurrentGroup.GroupName))
            {
                Result = Translator.Translate("EnterGroupName") ?? "";
                ShowResult = true;
                return;
            }
            if (CurrentGroup.FamilyId == 0)
            {
                Result = Translator.Translate("SelectFamily") ?? "";
                ShowResult = true;
                return;
            }

            var serviceManager = new ServiceManager(new RestService.RestService());

            // Only a group with Id 0 is added; for a loaded group the method does nothing after
            // validation.
            if (CurrentGroup.Id == 0)
            {
                await serviceManager.AddGroupAsync(CurrentGroup);
                var newBindingContextAGM = new AddGroupMemberViewModel();

                Result = Translator.Translate("GroupSaved");
                ShowResult = true;
                // Hiding the save button afterwards stops the same new group from being added a
                // second time through it.
                ShowSaveGroupButton = false;
            }
        }

        public async Task DeleteMember(int memberId)
        {
            var serviceManeger = new ServiceManager(new RestService.RestService());

            // The server delete runs first, and the local list changes only after it completes.
            await serviceManeger.DeleteGroupMemberAsync(memberId);
            Result = Translator.Translate("MemberDeleted");

            // Removing the member from the ObservableCollection drops it from the bound list. If
            // no member has that id, FirstOrDefault gives null and Remove finds nothing to remove.
            var memberToDelete = this.Members.Where(m => m.Id == memberId).FirstOrDefault();
            this.Members.Remove(memberToDelete);

            this.ShowResult = true;
        }

        public async Task SetBinding(int groupId)
        {
            var serviceManager = new ServiceManager(new RestService.RestService());
            // Families is loaded before either branch because the existing-group branch searches
            // it for the group's family.
            Families = await serviceManager.GetFamilyTreesAsync(LoginUser.CurrentUser);

            if (groupId == 0)//new group
            {
                // A new group starts with FamilyId 0, so SaveGroup rejects it until a family is
                // picked, and with the current user as its admin.
                CurrentGroup = new Group { FamilyId = 0, GroupName = "", GroupAdminUserId = LoginUser.CurrentUser };
                Enabled = true;
                return;
            }
            CurrentGroup = await serviceManager.GetGroupAsync(groupId);
            var members = await serviceManager.GetGroupMembersAsync(groupId);
            Members = new ObservableCollection<GroupMemberDTO>(members);

            // The group's family is selected only if it is among the current user's families.
            // Otherwise SelectedFamily becomes null and FamilyId keeps the loaded value.
            var matchedFamilies = Families.Where(f => f.Id == CurrentGroup.FamilyId);

            SelectedFamily = matchedFamilies.FirstOrDefault();
            // Enabled is false for an existing group and true for a new one.
            Enabled = false;

        }

        /// <summary>
        /// Returns the user name of the member with that id, or null when no member matches.
        /// </summary>
        public string GetMemberName(int memberId)
        {
            var memberName = this.Members.Where(m => m.Id == memberId).Select(m => m.GroupMemberUserName).FirstOrDefault();
            return memberName;
        }
        #endregion
    }
}
