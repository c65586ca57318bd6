/*
 * Holds one group's post feed and lets the logged-in user leave that group. Both methods read
 * Group, so it must be set before either is called. Leaving deletes the user's membership record,
 * then notifies the group's admin with a translated message.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using FamilyTree.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class FamilyTreePostsViewModel: ObservableObject
    {
        #region Fields

        List<GroupPostDTO> _posts;
        List<PostView> _postViews;
        string _result;
        Group _group;
        #endregion

        #region Properties

        public List<GroupPostDTO> Posts
        {
            get { return _posts; }
            set
            {
                Set("Posts", ref _posts , value);
                OnPropertyChanged("Posts");
            }
        }

        public List<PostView> PostViews
        {
            get { return _postViews; }
            set
            {
                Set("PostViews", ref _postViews, value);
                OnPropertyChanged("PostViews");
            }
        }

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }

        public Group Group
        {
            get { return _group; }
            set { Set("GroupId", ref _group, value); OnPropertyChanged("Group"); }
        }



        #endregion
        #region SubMethods

        public async Task GetGroupPostsAsync()
        {
            var serviceManager = new ServiceManager(new RestService.RestService());

            // Replaces Posts with the group's posts, looked up by group id, and the property
            // change updates the bound list.
            Posts = await serviceManager.GetPostsAsync(Group.Id);

        }

        public async Task LeaveGroupAsync()
        {
            var serviceManager = new ServiceManager(new RestService.RestService());
            // The membership record id is looked up from the group id and the current user,
            // because the delete call takes that id rather than the pair.
            var memberId = await serviceManager.GetGroupMemberIdAsync(Group.Id, LoginUser.CurrentUser);
            await serviceManager.DeleteGroupMemberAsync(memberId);

            var msg = Translator.Translate("LeaveGroupMessage");

            var subj = Translator.Translate("LeaveGroupTitle");

            // The placeholders <UserName> and <GroupName> are filled with the leaving user's name
            // and the group name. The message then goes to the group admin as an unseen
            // notification.
            msg = msg.Replace("<UserName>", LoginUser.UserName)
                                .Replace("<GroupName>", Group.GroupName);

            await serviceManager.AddNotificationAsync(new Notification
            {
                UserId = Group.GroupAdminUserId,
                Message = msg,
                Title = subj,
                Seen = false
            });
        }


        #endregion
    }
}
