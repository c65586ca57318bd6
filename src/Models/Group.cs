/*
 * A named group within a family, with one admin user id. GroupMembers starts as an empty HashSet
 * so members can be added at once, and User is the group's single user navigation.
 */
using System.Collections.Generic;

namespace FamilyTree.Models
{
    public class Group
    {
        public Group()
        {
            GroupMembers = new HashSet<GroupMember>();
        }

        public int Id { get; set; }
        public int FamilyId { get; set; }
        public string GroupName { get; set; }
        public int GroupAdminUserId { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual Family Family { get; set; }
        public virtual ICollection<GroupMember> GroupMembers { get; set; }
        public virtual User User { get; set; }
    }
}
