/*
 * Transfer shape for one tree node: name, optional birth and death dates, optional gender and wife
 * flag, an optional parent id, photo bytes and a row version.
 */
using System;

namespace FamilyTree.Models.DTO
{
    public class FamilyTreeNodeDTO
    {
        public int Id { get; set; }
        public int FamilyId { get; set; }
        public string Name { get; set; }
        public Nullable<DateTime> BirthDate { get; set; }
        public Nullable<DateTime> DeathDate { get; set; }
        public Nullable<int> Gender { get; set; }
        public Nullable<bool> IsWife { get; set; }
        public bool IsFamilyTree { get; set; }
        public Nullable<int> ParentId { get; set; }
        public byte[] Photo { get; set; }
        public byte[] RowVersion { get; set; }
    }
}
