/*
 * Transfer shape for a tree comment: author id, name and picture bytes, text with image and video
 * bytes, a like count and a row version.
 */
using System;

namespace FamilyTree.Models.DTO
{
    public class FamilyTreeCommentDTO
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public int FamilyTreeId { get; set; }
        public int FamilyMemberUserId { get; set; }
        public string FamilyMemberUserName { get; set; }
        public byte[] FamilyMemberPicture { get; set; }
        public string Comment { get; set; }
        public bool IsReceived { get; set; }
        public byte[] CommentImage { get; set; }
        public byte[] CommentVideo { get; set; }
        public int LikeCount { get; set; }
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// Unlike the id fields, this holds a whole node model.
        /// </summary>
        public virtual FamilyTreeNode FamilyTreeNode { get; set; }
    }
}
