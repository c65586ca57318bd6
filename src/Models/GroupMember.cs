/*
 * Links a user id to a group id, with navigation properties for the group and the user.
 */
namespace FamilyTree.Models
{
    public class GroupMember
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public int GroupMemberUserId { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual Group Group { get; set; }
        public virtual User User { get; set; }
    }
}
