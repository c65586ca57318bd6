/*
 * Links one user id to one family id, with navigation properties for both ends of the link.
 */
namespace FamilyTree.Models
{
    public class FamilyMember
    {
        public int Id { get; set; }
        public int FamilyId { get; set; }
        public int FamilyMemberUserId { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual Family Family { get; set; }
        public virtual User User { get; set; }
    }
}
