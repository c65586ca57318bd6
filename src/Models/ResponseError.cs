/*
 * Holds an error code and a message, both as strings.
 */
namespace FamilyTree.Models
{
    public class ResponseError
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
    }
}
