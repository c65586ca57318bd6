/*
 * Declares two models: AgeRange with a Min integer and Device with an Os string.
 */
namespace FamilyTree.Models
{
    public class AgeRange
    {
        public int Min { get; set; }
    }

    public class Device
    {
        public string Os { get; set; }
    }

}
