/*
 * Pairs a text string with image bytes for a post.
 */
namespace FamilyTree.Models.DTO
{    
    public class PostDataDTO
    {
        public string PostString { get; set; }
        public byte[] PostImage { get; set; }
    }
}
