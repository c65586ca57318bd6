/*
 * Groups families under a clan name and image. The constructor starts Families as an empty
 * HashSet, so code can add to it without a null check.
 */
using System.Collections.Generic;

namespace FamilyTree.Models
{
    public class FamilyClan
    {
        public FamilyClan()
        {
            Families = new HashSet<Family>();
        }

        public int Id { get; set; }
        public string ClanName { get; set; }
        public byte[] ClanImage { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<Family> Families { get; set; }
    }
}
