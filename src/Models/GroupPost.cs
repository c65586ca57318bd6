using System;

namespace FamilyTree.Models
{
    /// <summary>
    /// GroupMemberId is a GroupMember.Id, so the author's user id is GroupMember.GroupMemberUserId.
    /// </summary>
    public class GroupPost
    {
        /// <summary>
        /// Post id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Post Date and time
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// member id
        /// </summary>
        public int GroupMemberId { get; set; }
        /// <summary>
        /// Post Data (Text, Image, Video)
        /// </summary>
        public string PostData { get; set; }
        public byte[] RowVersion { get; set; }

        public bool IsDeleted { get; set; }
        public virtual GroupMember GroupMember { get; set; }
    }
}
