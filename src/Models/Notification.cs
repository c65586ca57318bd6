/*
 * A titled message for one user. Its Seen flag is false on a new instance until it is set.
 */
namespace FamilyTree.Models
{
    public class Notification
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public bool Seen { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual User User { get; set; }
    }
}
