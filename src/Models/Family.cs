/*
 * A data model for a family: its name, free-text information, a code string, admin and guest user
 * ids, and a RowVersion byte array.
 */
namespace FamilyTree.Models
{
    public class Family
    {
        
        public int Id { get; set; }
        public string FamilyName { get; set; }
        public int FamilyAdminUserId { get; set; }
        public string FamilyInformation { get; set; }
        public string FamilyCode { get; set; }
        public int FamilyGuestUserId { get; set; }
        public byte[] RowVersion { get; set; }

      
    }
}
