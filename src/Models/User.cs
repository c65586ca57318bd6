namespace FamilyTree.Models
{
    /// <summary>
    /// Account record. SocialType is nullable and stays null when no social type is set.
    /// </summary>
    public class User
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Password { get; set; }
        public int LanguageId { get; set; }

        /// <summary>
        /// Image of user.
        /// </summary>
        public byte[] ProfilePicture { get; set; }

        /// <summary>
        /// ID of the user in social media account.
        /// </summary>
        public string SocialId { get; set; }

        /// <summary>
        /// User social network type e.g. Facebook or Twitter.
        /// </summary>
        public int? SocialType { get; set; }
        public byte[] RowVersion { get; set; }
    }
}
