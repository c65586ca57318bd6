/*
 * A gift from one user id to another within a tree, with a date, a comment and a received flag.
 * Both User and User1 navigate to a user, and nothing here says which matches FromUserId or
 * ToUserId.
 */
using System;

namespace FamilyTree.Models
{
    public class FamilyTreeGift
    {
        public int Id { get; set; }
        public int FamilyTreeId { get; set; }
        public DateTime Date { get; set; }
        public int FromUserId { get; set; }
        public int ToUserId { get; set; }
        public string Comment { get; set; }
        public bool IsReceived { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual Family Family { get; set; }
        public virtual User User { get; set; }
        public virtual User User1 { get; set; }
    }
}
