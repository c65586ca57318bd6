/*
 * A comment on a family tree by one member, optionally carrying image or video bytes and a
 * received flag. CommentLikes starts as an empty HashSet, so likes can be added without a null
 * check.
 */
using System;
using System.Collections.Generic;

namespace FamilyTree.Models
{
    public class FamilyTreeComment
    {
        public FamilyTreeComment()
        {
            CommentLikes = new HashSet<CommentLike>();
        }

        public int Id { get; set; }
        public DateTime Date { get; set; }
        public int FamilyTreeId { get; set; }
        public int FamilyMemberUserId { get; set; }
        public string Comment { get; set; }
        public bool IsReceived { get; set; }
        public byte[] CommentImage { get; set; }
        public byte[] RowVersion { get; set; }
        public byte[] CommentVideo { get; set; }

        public virtual ICollection<CommentLike> CommentLikes { get; set; }
        public virtual Family Family { get; set; }
        public virtual User User { get; set; }
    }
}
