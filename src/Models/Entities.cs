/*
 * Nests a Description holding an untyped url list inside an Entities object.
 */
using System.Collections.Generic;

namespace FamilyTree.Models
{
    public class Description
    {
        public List<object> urls { get; set; }
    }

    public class Entities
    {
        public Description description { get; set; }
    }
}
