/*
 * One person in a family tree: name, optional dates, gender, photo bytes and a Level number. A
 * node refers to another node through ParentId and also holds a collection and a single reference
 * of its own type. The constructor makes the gift and node collections empty sets that are ready
 * for adding.
 */
using System;
using System.Collections.Generic;

namespace FamilyTree.Models
{
    public class FamilyTreeNode
    {
        public FamilyTreeNode()
        {
            FamilyTreeGifts = new HashSet<FamilyTreeGift>();
            FamilyTreeNodes1 = new HashSet<FamilyTreeNode>();
        }

        public int Id { get; set; }
        public int FamilyId { get; set; }
        public string Name { get; set; }
        public DateTime? BirthDate { get; set; }
        public DateTime? DeathDate { get; set; }
        /// <summary>
        /// Gender and IsWife are nullable, so either may be left unset.
        /// </summary>
        public int? Gender { get; set; }
        public bool? IsWife { get; set; }
        public bool IsFamilyTree { get; set; }
        /// <summary>
        /// Nullable, so a node may carry no parent id at all.
        /// </summary>
        public int? ParentId { get; set; }
        public byte[] Photo { get; set; }
        public int Level { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual Family Family { get; set; }
        public virtual ICollection<FamilyTreeGift> FamilyTreeGifts { get; set; }
        public virtual ICollection<FamilyTreeNode> FamilyTreeNodes1 { get; set; }
        public virtual FamilyTreeNode FamilyTreeNode1 { get; set; }
    }
}
