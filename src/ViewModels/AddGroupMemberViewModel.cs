using FamilyTree.Collections;
using FamilyTree.Helpers;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    /// <summary>
    /// Adds a user, found by e-mail, to a group and notifies that user.
    /// </summary>
    class AddGroupMemberViewModel:ObservableObject
    {
        private string _email;
        public string Email
        {
            get { return _email; }
            set { Set(() => Email, ref _email, value); OnPropertyChanged("Email"); }
        }

        private int _groupId;
        public int GroupId
        {
            get { return _groupId; }
            set { Set(() => GroupId, ref _groupId, value); OnPropertyChanged("GroupId"); }
        }

        private string _groupName;
        public string GroupName
        {
            get { return _groupName; }
            set { Set(() => GroupName, ref _groupName, value); OnPropertyChanged("GroupName"); }
        }

        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
        }

        public async Task AddMember()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            var user = await serviceManager.GetUserByEmailAsync(Email);
            // If no user has this e-mail, the member is still sent with user id 0.
            int userId = 0;
            if (user != null)
                userId = user.Id;

            Models.GroupMember member = new Models.GroupMember { GroupId = GroupId, GroupMemberUserId = userId };
            Result = await serviceManager.AddGroupMemberAsync(member);

            // Add Notification For User
            string mes = Translator.Translate("AddGroupMemberMessage");
            string title = Translator.Translate("AddGroupMemberTitle");
            // The translated template has the placeholders <UserName> and <GroupName>, and both
            // are replaced here.
            mes = mes.Replace("<UserName>", LoginUser.UserName).Replace("<GroupName>", GroupName);
            // The notification is sent even when the add fails or the user was not found.
            await serviceManager.AddNotificationAsync(new Models.Notification { UserId = member.GroupMemberUserId, Message = mes, Title = title, Seen = false });


        }
    }
}
