/*
 * Adds a user, found by e-mail, to a group and tells that user about it. GroupId and GroupName
 * must be set before AddMember runs. The lookup, the add and the notification go through one
 * ServiceManager in sequence. Result ends up holding a translated failure message, the service's
 * error text, or nothing on success.
 */
using FamilyTree.Collections;
using FamilyTree.Helpers;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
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
            // If no user has this e-mail, the service hands back an empty user (id 0): nothing is
            // added and no one is notified.
            int userId = 0;
            // A null user is handled the same way as an unknown e-mail.
            if (user != null)
                userId = user.Id;
            if (userId == 0)
            {
                Result = Translator.Translate("MemberNotAdded");
                return;
            }

            Models.GroupMember member = new Models.GroupMember { GroupId = GroupId, GroupMemberUserId = userId };
            // The service's answer also serves as the outcome: any non-empty text is shown as an
            // error and stops the method before the notification is sent.
            Result = await serviceManager.AddGroupMemberAsync(member);
            if (!string.IsNullOrEmpty(Result))
                return;

            // Add Notification For User
            string mes = Translator.Translate("AddGroupMemberMessage");
            string title = Translator.Translate("AddGroupMemberTitle");
            // The translated template holds <UserName> and <GroupName> placeholders. With user
            // "Sam" and group "Cousins", these become "Sam" and "Cousins" in the message.
            mes = mes.Replace("<UserName>", LoginUser.UserName).Replace("<GroupName>", GroupName);
            await serviceManager.AddNotificationAsync(new Models.Notification { UserId = member.GroupMemberUserId, Message = mes, Title = title, Seen = false });


        }
    }
}
