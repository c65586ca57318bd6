/*
 * Wraps an injected REST service and exposes the same calls, each awaiting the matching interface
 * method and handing back its result unchanged. No state is kept beyond that one reference, so
 * behaviour, including failures and null results, is whatever the injected service does.
 * Exceptions from the service surface at the caller that awaits the returned task.
 */
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FamilyTree.RestService
{
    public class ServiceManager
    {
        /// <summary>
        /// Assigned only in the constructor and never checked for null; a null service shows up as
        /// a NullReferenceException inside the task of the first call, not at construction.
        /// </summary>
        IRestService restService;
        /// <summary>
        /// Any IRestService implementation can be supplied here; this class never creates one
        /// itself.
        /// </summary>
        public ServiceManager(IRestService service)
        {
            restService = service;
        }

        /// <summary>
        /// Returns the int the service produces for a registration, with no check made on its
        /// value.
        /// </summary>
        public async Task<int> RegisterAsync(User user)
        {
            return await restService.RegisterAsync(user);
        }

        public async Task<LoginResult> LoginAsync(Credential credential)
        {
            return await restService.LoginAsync(credential);
        }

        public async Task<string> LoadAdAsync()
        {
            return await restService.LoadAdAsync();
        }

        /// <summary>
        /// Both parameters are int and passed in the same order, so swapping familyId and treeType
        /// at a call site still compiles.
        /// </summary>
        public async Task<string> LoadFamilyTreeImageAsync(int familyId, int treeType)
        {
            return await restService.LoadFamilyTreeImageAsync(familyId, treeType);
        }

        public async Task<string> GetFamilyTreePdfAsync(int familyId)
        {
            return await restService.GetFamilyTreePdfAsync(familyId);
        }

        /// <summary>
        /// GetNode, AddNode, updateNode and DeleteNode drop the Async suffix but forward to
        /// GetNodeAsync, AddNodeAsync, UpdateNodeAsync and DeleteNodeAsync.
        /// </summary>
        public async Task<FamilyTreeNode> GetNode(int nodeId)
        {
            return await restService.GetNodeAsync(nodeId);
        }

        public async Task<string> AddNode(FamilyTreeNode node)
        {
            return await restService.AddNodeAsync(node);
        }

        /// <summary>
        /// The name starts with a lower-case letter, so callers have to spell it exactly as
        /// updateNode.
        /// </summary>
        public async Task<string> updateNode(FamilyTreeNode node)
        {
            return await restService.UpdateNodeAsync(node);
        }

        public async Task<string> DeleteNode(int nodeId)
        {
            return await restService.DeleteNodeAsync(nodeId);
        }

        public async Task<int> AddFamilyAsync(Family family)
        {
            return await restService.AddFamilyAsync(family);
        }

        /// <summary>
        /// UpdateFamily and GetFamily likewise forward to UpdateFamilyAsync and GetFamilyAsync.
        /// </summary>
        public async Task<string> UpdateFamily(Family family)
        {
            return await restService.UpdateFamilyAsync(family);
        }

        public async Task<Family> GetFamily(int familyId)
        {
            return await restService.GetFamilyAsync(familyId);
        }

        public async Task<List<Family>> GetFamilyTreesAsync(int userId)
        {
            return await restService.GetFamilyTreesAsync(userId);
        }

        public async Task<List<FamilyTreeNode>> GetFamilyTreeNodesAsync(int familyId)
        {
            return await restService.GetFamilyTreeNodesAsync(familyId);
        }

        public async Task<int> GetFamilyTreeIdAsync(int familyId)
        {
            return await restService.GetFamilyTreeIdAsync(familyId);
        }

        /// <summary>
        /// Passes back the byte array the service returns for a new comment without inspecting it.
        /// </summary>
        public async Task<byte[]> AddCommentAsync(FamilyTreeComment comment)
        {
            return await restService.AddCommentAsync(comment);
        }

        /// <summary>
        /// Returns the comment DTOs as given; a null or empty list from the service reaches the
        /// caller as it is.
        /// </summary>
        public async Task<List<FamilyTreeCommentDTO>> GetFamilyTreeCommentsAsync(int familyId)
        {
            return await restService.GetFamilyTreeCommentsAsync(familyId);
        }

        public async Task<string> AddGroupAsync(Group group)
        {
            return await restService.AddGroupAsync(group);
        }

        public async Task<string> DeleteGroupAsync(int groupId)
        {
            return await restService.DeleteGroupAsync(groupId);
        }

        public async Task<List<Group>> GetGroupsAsync(int userId)
        {
            return await restService.GetGroupsAsync(userId);
        }

        public async Task<string> AddGroupMemberAsync(GroupMember groupMember)
        {
            return await restService.AddGroupMemberAsync(groupMember);
        }

        public async Task<string> DeleteGroupMemberAsync(int groupMemberId)
        {
            return await restService.DeleteGroupMemberAsync(groupMemberId);
        }

        public async Task<List<GroupMemberDTO>> GetGroupMembersAsync(int groupId)
        {
            return await restService.GetGroupMembersAsync(groupId);
        }

        public async Task<string> AddPostAsync(GroupPost post)
        {
            return await restService.AddPostAsync(post);
        }

        public async Task<string> DeletePostAsync(int postId)
        {
            return await restService.DeletePostAsync(postId);
        }

        public async Task<GroupPostDTO> GetPostAsync(int postId)
        {
            return await restService.GetPostAsync(postId);
        }

        public async Task<List<GroupPostDTO>> GetPostsAsync(int groupId)
        {
            return await restService.GetPostsAsync(groupId);
        }

        /// <summary>
        /// groupId comes before userId here and in the interface; both are int, so a swapped call
        /// compiles and simply asks about a different pair.
        /// </summary>
        public async Task<int> GetGroupMemberIdAsync(int groupId, int userId)
        {
            return await restService.GetGroupMemberIdAsync(groupId, userId);
        }

        public async Task<string> GetNewFamilyCodeAsync()
        {
            return await restService.GetNewFamilyCodeAsync();
        }

        public async Task<Group> GetGroupAsync(int groupId)
        {
            return await restService.GetGroupAsync(groupId);
        }

        public async Task<User> GetUserByEmailAsync(string email)
        {
            return await restService.GetUserByEmailAsync(email);
        }

        public async Task<string> UpdateProfileAsync(User user)
        {
            return await restService.UpdateProfileAsync(user);
        }

        /// <summary>
        /// Keeps the service's SendContactUs name, the one call without an Async suffix in both
        /// types.
        /// </summary>
        public async Task<string> SendContactUs(ContactUs contactUs)
        {
            return await restService.SendContactUs(contactUs);
        }

        public async Task<User> GetUserAsync(int userId)
        {
            return await restService.GetUserAsync(userId);
        }

        /// <summary>
        /// GetAppLink forwards to GetAppLinkAsync, passing the platform id through unchanged.
        /// </summary>
        public async Task<string> GetAppLink(int platformId)
        {
            return await restService.GetAppLinkAsync(platformId);
        }

        /// <summary>
        /// Sending and receiving a gift both take the whole gift model and return the service's
        /// string.
        /// </summary>
        public async Task<string> GiftTreeAsync(FamilyTreeGift gift)
        {
            return await restService.GiftTreeAsync(gift);
        }

        public async Task<string> AddNotificationAsync(Notification notification)
        {
            return await restService.AddNotificationAsync(notification);
        }

        public async Task<List<Notification>> GetNotificationsAsync(int userId)
        {
            return await restService.GetNotificationsAsync(userId);
        }

        public async Task<string> SeeNotificationAsync(Notification notification)
        {
            return await restService.SeeNotificationAsync(notification);
        }

        public async Task<string> ReceiveGiftAsync(FamilyTreeGift gift)
        {
            return await restService.ReceiveGiftAsync(gift);
        }
        /// <summary>
        /// Nothing is cached here, so each call asks the service again for the current like count.
        /// </summary>
        public async Task<int> GetLikeCountAsync(int commentId)
        {
            return await restService.GetLikeCountAsync(commentId);
        }
        public async Task<string> AddCommentLikeAsync(CommentLike like)
        {
            return await restService.AddCommentLikeAsync(like);
        }
        public async Task<string> DeleteFamilyAsync(int familyId)
        {
            return await restService.DeleteFamilyAsync(familyId);
        }
        /// <summary>
        /// The email is passed straight through with no check here.
        /// </summary>
        public async Task<string> ResetPasswordAsync(string email)
        {
            return await restService.ResetPasswordAsync(email);
        }
    }
}
