/*
 * Carries the email, name and message that SendContactUs passes to the service.
 */
namespace FamilyTree.Models
{
    public class ContactUs
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
    }
}
