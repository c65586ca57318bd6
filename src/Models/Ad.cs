/*
 * Model holding a single Image value stored as a string.
 */
namespace FamilyTree.Models
{
    public class Ad
    {
        public string Image { get; set; }        
    }  
}
