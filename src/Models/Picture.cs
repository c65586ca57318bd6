/*
 * Wraps a Data object holding a silhouette flag and a url.
 */
namespace FamilyTree.Models
{
    public class Picture
    {
        public Data Data { get; set; }
    }

    public class Data
    {
        public bool IsSilhouette { get; set; }
        public string Url { get; set; }
    }
}
