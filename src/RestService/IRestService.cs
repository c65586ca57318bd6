/*
 * Declares every asynchronous backend call the app makes: registration, login and password reset,
 * family trees and their nodes, comments and likes, groups with members and posts, users,
 * notifications, gifts and app links. Results come back as models, lists, ids or bytes, and many
 * write calls return a string whose content this contract leaves undefined.
 */
using FamilyTree.Models.DTO;
using FamilyTree.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FamilyTree.RestService
{
    public interface IRestService
    {
        /// <summary>
        /// Registration returns an int, as do AddFamilyAsync and GetFamilyTreeIdAsync, while most
        /// other writes return a string.
        /// </summary>
        Task<int> RegisterAsync(User user);

        Task<string> ResetPasswordAsync(string email);

        Task<LoginResult> LoginAsync(Credential credential);

        Task<string> LoadAdAsync();

        /// <summary>
        /// treeType is a plain int rather than an enum, so its valid values are not fixed by this
        /// contract.
        /// </summary>
        Task<string> LoadFamilyTreeImageAsync(int familyId, int treeType);

        Task<string> GetFamilyTreePdfAsync(int familyId);

        Task<FamilyTreeNode> GetNodeAsync(int nodeId);

        Task<string> AddNodeAsync(FamilyTreeNode node);

        Task<string> UpdateNodeAsync(FamilyTreeNode node);

        Task<string> SendContactUs(ContactUs contactUs);

        Task<string> DeleteNodeAsync(int nodeId);

        Task<int> AddFamilyAsync(Family family);

        Task<string> UpdateFamilyAsync(Family family);

        Task<Family> GetFamilyAsync(int familyId);

        Task<List<Family>> GetFamilyTreesAsync(int userId);

        Task<List<FamilyTreeNode>> GetFamilyTreeNodesAsync(int familyId);

        Task<int> GetFamilyTreeIdAsync(int familyId);

        /// <summary>
        /// Adding a comment yields a byte array rather than a string or an id.
        /// </summary>
        Task<byte[]> AddCommentAsync(FamilyTreeComment comment);
        /// <summary>
        /// Comments, group members and posts come back as DTO types, while families, nodes and
        /// groups come back as full models.
        /// </summary>
        Task<List<FamilyTreeCommentDTO>> GetFamilyTreeCommentsAsync(int familyId);
        Task<string> AddGroupAsync(Group group);
        Task<string> DeleteGroupAsync(int groupId);
        Task<List<Group>> GetGroupsAsync(int userId);
        Task<string> AddGroupMemberAsync(GroupMember groupMember);
        Task<string> DeleteGroupMemberAsync(int groupMemberId);
        Task<List<GroupMemberDTO>> GetGroupMembersAsync(int groupId);
        Task<string> AddPostAsync(GroupPost post);
        Task<string> DeletePostAsync(int postId);
        Task<GroupPostDTO> GetPostAsync(int postId);
        Task<List<GroupPostDTO>> GetPostsAsync(int groupId);
        Task<int> GetGroupMemberIdAsync(int groupId, int userId);
        Task<string> GetNewFamilyCodeAsync();
        Task<Group> GetGroupAsync(int groupId);
        Task<User> GetUserByEmailAsync(string email);
        Task<string> UpdateProfileAsync(User user);
        Task<User> GetUserAsync(int userId);
        Task<string> GetAppLinkAsync(int platformId);
        Task<string> GiftTreeAsync(FamilyTreeGift gift);
        Task<string> AddNotificationAsync(Notification notification);
        Task<List<Notification>> GetNotificationsAsync(int userId);
        Task<string> SeeNotificationAsync(Notification notification);
        Task<string> ReceiveGiftAsync(FamilyTreeGift gift);
        Task<int> GetLikeCountAsync(int commentId);
        Task<string> AddCommentLikeAsync(CommentLike like);
        Task<string> DeleteFamilyAsync(int familyId);
    }
}
