/*
 * Transfer shape tying a user id and name to a group id, with a row version.
 */
namespace FamilyTree.Models.DTO
{
    public class GroupMemberDTO
    {
        public int Id { get; set; }

        public int GroupId { get; set; }

        public int GroupMemberUserId { get; set; }

        public string GroupMemberUserName { get; set; }

        public byte[] RowVersion { get; set; }
    }
}
