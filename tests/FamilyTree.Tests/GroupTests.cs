// Group, post, gift, notification and contact jobs.
using System;
using System.IO;
using System.Linq;
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.ViewModels;
using FamilyTree.Views;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace FamilyTree.Tests
{
    public class GroupTests : AppTest
    {
        /// <summary>
        /// Both stay 0 until the first Group call fills them; xUnit builds a new instance for each
        /// test, so every test starts without a user or a family.
        /// </summary>
        int user;
        int family;

        /// <summary>Signs in with a family; returns the id of a group named so, administered by admin (default: the user).</summary>
        int Group(string name = "Cousins", int admin = 0)
        {
            // Only the first call signs in and creates family Lee with code C1, so later calls add
            // their groups to that same family.
            if (user == 0)
            {
                user = SignedIn();
                family = Call(s => s.AddFamilyAsync(new Family { FamilyName = "Lee", FamilyCode = "C1", FamilyAdminUserId = user }));
            }
            // An admin of 0 stands for the signed-in user. The group is then found among its
            // admin's groups by name, so Single throws if that admin already has a group of that
            // name; Group("Friends", other) makes other the admin and searches other's groups.
            Call(s => s.AddGroupAsync(new Group { FamilyId = family, GroupName = name, GroupAdminUserId = admin == 0 ? user : admin }));
            return Call(s => s.GetGroupsAsync(admin == 0 ? user : admin)).Single(g => g.GroupName == name).Id;
        }

        /// <summary>
        /// Adds a membership straight through the service, without opening any page.
        /// </summary>
        void AddMember(int groupId, int userId) => Call(s => s.AddGroupMemberAsync(new GroupMember { GroupId = groupId, GroupMemberUserId = userId }));

        [Fact]
        public void GroupListShowsMembersButtonOnlyToTheAdmin()
        {
            Group("Cousins");
            var other = Register("other@family.example");
            // The user now administers Cousins and is only a member of Friends, whose admin is
            // other.
            AddMember(Group("Friends", other), user);
            OpenMenu(3);

            Assert.Equal(new[] { "Cousins", "Friends" }, ViewModel<FamilyTreeGroupsViewModel>(Shown<FamilyTreeGroupsPage>()).Groups.Select(g => g.GroupName));
            Assert.NotNull(Phone.Find<Button>("btnMembers", 0));
            // Phone.Find throws ArgumentException when nothing matches, so row 1, Friends, must
            // have no members button.
            Assert.Throws<ArgumentException>(() => Phone.Find<Button>("btnMembers", 1));
            Assert.NotNull(Phone.Find<Button>("AddGroupButton"));
        }

        [Fact]
        public void GuestsCannotAddGroups()
        {
            var admin = Register("admin@family.example");
            Call(s => s.AddFamilyAsync(new Family { FamilyName = "Lee", FamilyCode = "FT1", FamilyAdminUserId = admin }));
            Run("tap CodeButton", "type CodeText FT1", "tap LoginButton");
            OpenMenu(3);
            // Signing in by code makes a guest, whose groups page must lack the add button.
            Assert.Throws<ArgumentException>(() => Phone.Find<Button>("AddGroupButton"));
        }

        [Fact]
        public void NewGroupNeedsNameAndFamilyAndMakesTheUserItsAdmin()
        {
            Group("Cousins");
            OpenMenu(3);
            // Saving with nothing filled in shows EnterGroupName; once the group is named,
            // SelectFamily follows, so the name is checked before the family.
            Run("tap AddGroupButton", "tap SaveButton");
            var groups = ViewModel<GroupsViewModel>(Phone.ShownPages.OfType<GroupsPage>().Single());
            Assert.Equal(Translator.Translate("EnterGroupName"), groups.Result);
            Run($"type \"{Translator.Translate("GroupName")}\" Uncles", "tap SaveButton");
            Assert.Equal(Translator.Translate("SelectFamily"), groups.Result);
            // Picking entry 0, the user's only family Lee, lets the save succeed.
            Run($"pick \"{Translator.Translate("SelectFamily")}\" 0", "tap SaveButton");

            Assert.Equal(Translator.Translate("GroupSaved"), groups.Result);
            // After a successful save the form is gone, so no SaveButton can be found.
            Assert.Throws<ArgumentException>(() => Phone.Find<Button>("SaveButton"));
            var group = Call(s => s.GetGroupsAsync(user)).Single(g => g.GroupName == "Uncles");
            Assert.Equal((family, user), (group.FamilyId, group.GroupAdminUserId));
            // The creator becomes the group's admin and also its only member.
            Assert.Equal(user, Call(s => s.GetGroupMembersAsync(group.Id)).Single().GroupMemberUserId);
        }

        [Fact]
        public void AddMemberStoresListsAndNotifiesTheMember()
        {
            var groupId = Group();
            var member = Register("sam@family.example", first: "Sam");
            OpenMenu(3);
            Run("tap btnMembers 0", "tap AddMemberButton");
            Run($"type \"{Translator.Translate("Email")}\" nobody@family.example", "tap SaveButton");
            // An email with no account is refused, and no notification is stored for user id 0,
            // the id an unknown email resolves to.
            Assert.Equal(Translator.Translate("MemberNotAdded"), AlertMessage());
            Assert.Empty(Call(s => s.GetNotificationsAsync(0)));
            Run($"type \"{Translator.Translate("Email")}\" sam@family.example", "tap SaveButton");
            Assert.Equal(Translator.Translate("MemberAdded"), AlertMessage());
            // Adding the same member a second time is refused with MemberNotAdded as well.
            Run("tap AddMemberButton", $"type \"{Translator.Translate("Email")}\" sam@family.example", "tap SaveButton");
            Assert.Equal(Translator.Translate("MemberNotAdded"), AlertMessage());
            // Back returns to the groups page, whose member list must already show Sam; the added
            // member also receives exactly one AddGroupMemberTitle notification.
            Run("tap BackButton");

            Assert.IsType<GroupsPage>(Phone.ShownPages.Last());
            Assert.Contains("Sam Lee", ViewModel<GroupsViewModel>(Phone.ShownPages.Last()).Members.Select(m => m.GroupMemberUserName));
            Assert.Contains(member, Call(s => s.GetGroupMembersAsync(groupId)).Select(m => m.GroupMemberUserId));
            Assert.Equal(Translator.Translate("AddGroupMemberTitle"), Call(s => s.GetNotificationsAsync(member)).Single().Title);
        }

        [Fact]
        public void RemoveMemberAsksFirst()
        {
            var groupId = Group();
            AddMember(groupId, Register("sam@family.example"));
            OpenMenu(3);
            // Row 1 is Sam, because the admin became the first member when the group was created;
            // no at the prompt leaves both memberships.
            Run("tap btnMembers 0", "tap DeleteMemberButton 1", "no");
            Assert.Equal(2, Call(s => s.GetGroupMembersAsync(groupId)).Count);

            // yes removes the membership from the store and from the page's list, and Result
            // reports MemberDeleted.
            Run("tap DeleteMemberButton 1", "yes");
            Assert.Single(Call(s => s.GetGroupMembersAsync(groupId)));
            var groups = ViewModel<GroupsViewModel>(Phone.ShownPages.Last());
            Assert.Single(groups.Members);
            Assert.Equal(Translator.Translate("MemberDeleted"), groups.Result);
        }

        [Fact]
        public void NotificationsShowOnceAtSignIn()
        {
            var id = Register("sam@family.example");
            Call(s => s.AddNotificationAsync(new Notification { UserId = id, Title = "T1", Message = "M1" }));
            Call(s => s.AddNotificationAsync(new Notification { UserId = id, Title = "T2", Message = "M2" }));
            SignIn("sam@family.example");
            // Pending notifications show as alerts at sign-in, one per notification, in the order
            // they were added.
            Assert.Equal("M1", AlertMessage());
            Assert.Equal("M2", AlertMessage());

            // They show only once: a relaunch stays signed in yet raises no alert, and the store
            // holds none for the user.
            Phone.Launch();
            Assert.IsType<RootPage>(Phone.App.MainPage);
            Assert.Null(Phone.Alert);
            Assert.Empty(Call(s => s.GetNotificationsAsync(id)));
        }

        [Fact]
        public void GroupPostsAreListedAndNewOnesStored()
        {
            var groupId = Group();
            var memberId = Call(s => s.GetGroupMemberIdAsync(groupId, user));
            // PostData is the JSON of a PostDataDTO; its two image bytes must reach PostImage
            // unchanged.
            Call(s => s.AddPostAsync(new GroupPost { GroupMemberId = memberId, Date = DateTime.Now, PostData = JsonConvert.SerializeObject(new PostDataDTO { PostString = "First", PostImage = new byte[] { 1, 2 } }) }));
            OpenMenu(3);
            Run("select FamilyTreesListView 0");
            Assert.Equal("First", Phone.Find<Label>("TextLabel").Text);
            Assert.Equal(2, FamilyTree.Phone.Phone.ImageBytes(Phone.Find<Image>("PostImage").Source));

            // DeviceFile("FAMILYTREE_PHOTO", 3) prepares the photo the camera returns, since the
            // media stub reads that setting; the second post must then hold 3 image bytes.
            DeviceFile("FAMILYTREE_PHOTO", 3);
            Run("tap CameraTapGestureRecognizer", "type Post Second", "tap SendTapGestureRecognizer");

            var posts = Call(s => s.GetPostsAsync(groupId));
            var second = JsonConvert.DeserializeObject<PostDataDTO>(posts.Last().PostData);
            Assert.Equal(("Second", 3), (second.PostString, second.PostImage.Length));
            // The page must list both posts, so sending also adds the new post to PostStack.
            Assert.Equal(2, Shown<FamilyTreePostsPage>().FindByName<StackLayout>("PostStack").Children.Count);
        }

        [Fact]
        public void LeaveGroupEndsMembershipAndNotifiesTheAdmin()
        {
            var admin = Register("admin@family.example");
            var groupId = Group("Friends", admin);
            // Here the user is only a member, and the other account is the admin.
            AddMember(groupId, user);
            OpenMenu(3);
            Run("select FamilyTreesListView 0", "tap LeaveButton");

            // After leaving, GetGroupMemberIdAsync gives 0, its value when there is no membership,
            // and the admin receives a LeaveGroupTitle notification.
            Assert.Equal(0, Call(s => s.GetGroupMemberIdAsync(groupId, user)));
            Assert.Equal(Translator.Translate("LeaveGroupTitle"), Call(s => s.GetNotificationsAsync(admin)).Single().Title);
        }

        [Fact]
        public void GiftTreeGivesTheFamilyToTheRecipient()
        {
            Group();
            var recipient = Register("sam@family.example");
            OpenMenu(8);
            var email = $"\"{Translator.Translate("Username")}\"";
            // Checks run in order: recipient email, family choice, then whether both exist; an
            // unknown email gives Unknown recipient or family., and success shows an empty alert.
            Run("tap GiftButton");
            Assert.Equal(Translator.Translate("EnterName"), AlertMessage());
            Run($"type {email} sam@family.example", "tap GiftButton");
            Assert.Equal(Translator.Translate("SelectFamily"), AlertMessage());
            Run($"pick \"{Translator.Translate("SelectFamily")}\" 0", $"type {email} nobody@family.example", "tap GiftButton");
            Assert.Equal("Unknown recipient or family.", AlertMessage());
            Run($"type {email} sam@family.example", "tap GiftButton");
            Assert.Equal("", AlertMessage());

            // The family must now be the recipient's only tree, and the recipient is notified with
            // GiftTreeTitle.
            Assert.Equal(family, Call(s => s.GetFamilyTreesAsync(recipient)).Single().Id);
            Assert.Equal(Translator.Translate("GiftTreeTitle"), Call(s => s.GetNotificationsAsync(recipient)).Single().Title);
        }

        [Fact]
        public void ContactUsNeedsEmailAndNameThenSends()
        {
            SignedIn();
            OpenMenu(9);
            var contact = ViewModel<ContactUsViewModel>(Phone.ShownPages.OfType<ContactUsPage>().Single());
            // The email is checked before the name, and after a failed check the contact page
            // stays current.
            Run("tap SendButton");
            Assert.Equal(Translator.Translate("EnterEmail"), contact.Result);
            Run($"type \"{Translator.Translate("Email")}\" ann@family.example", "tap SendButton");
            Assert.Equal(Translator.Translate("EnterName"), contact.Result);
            Assert.IsType<ContactUsPage>(((NavigationPage)Shown<RootPage>().Detail).CurrentPage);
            Run($"type \"{Translator.Translate("Name")}\" Ann", $"type \"{Translator.Translate("Message")}\" Hello", "tap SendButton");

            // After a successful send the detail returns to the dashboard, and the backend store
            // must hold the message text.
            Assert.IsType<RootPageDetail>(((NavigationPage)Shown<RootPage>().Detail).CurrentPage);
            Assert.Equal("Hello", Phone.Backend.Store.Messages.Single().Message);
        }

        [Fact]
        public void GroupPostAndGiftCallsThatNoPageUses()
        {
            var groupId = Group();
            var memberId = Call(s => s.GetGroupMemberIdAsync(groupId, user));
            // These service calls have no page; PostData here is the plain string {} and is stored
            // as given.
            Call(s => s.AddPostAsync(new GroupPost { GroupMemberId = memberId, PostData = "{}" }));
            var post = Call(s => s.GetPostsAsync(groupId)).Single();
            Assert.Equal(("Ann Lee", "{}"), (Call(s => s.GetPostAsync(post.Id)).GroupMemberName, post.PostData));

            var recipient = Register("sam@family.example");
            Call(s => s.GiftTreeAsync(new FamilyTreeGift { FamilyTreeId = family, FromUserId = user, ToUserId = recipient }));
            // Id 1 names the gift just made, the first in the store; receiving it returns an empty
            // string and marks it IsReceived.
            Assert.Equal("", Call(s => s.ReceiveGiftAsync(new FamilyTreeGift { Id = 1 })));
            Assert.True(Phone.Backend.Store.Gifts.Single().IsReceived);

            // Deleting the user's only group returns an empty string for success and leaves
            // GetGroupsAsync empty.
            Assert.Equal("", Call(s => s.DeleteGroupAsync(groupId)));
            Assert.Empty(Call(s => s.GetGroupsAsync(user)));
        }
    }
}
