/*
 * Transfer shape for a group post: author id, name and picture bytes, the post content as one
 * string, a deletion flag and a row version.
 */
using System;

namespace FamilyTree.Models.DTO
{
    public class GroupPostDTO
    {
        public int Id { get; set; }

        public DateTime Date { get; set; }

        public int GroupMemberId { get; set; }

        public string GroupMemberName { get; set; }

        public byte[] GroupMemberPicture { get; set; }

        public string PostData { get; set; }

        public byte[] RowVersion { get; set; }

        public bool IsDeleted { get; set; }
    }
}
