namespace FamilyTree.Models
{
    /// <summary>
    /// Represents a user credential.
    /// </summary>
    public class Credential
    {
        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password</value>
        public string Password { get; set; }

        /// <summary>
        /// SocialType is nullable, so a credential can leave it unset.
        /// </summary>
        public string SocialId { get; set; }

        public int? SocialType { get; set; }
        public string TreeCode { get; set; }
    }
}
