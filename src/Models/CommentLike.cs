/*
 * Records one user liking one comment, holding the comment and user ids alongside navigation
 * properties for both.
 */
using System;

namespace FamilyTree.Models
{
    public class CommentLike
    {
        public int Id { get; set; }
        public int CommentId { get; set; }
        public int UserId { get; set; }
        public DateTime Date { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual FamilyTreeComment FamilyTreeComment { get; set; }
        public virtual User User { get; set; }
    }
}
