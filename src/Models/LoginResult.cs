namespace FamilyTree.Models
{
    /// <summary>
    /// The backend's answer to a sign-in. An empty Result means success; any other text is the
    /// error to show.
    /// </summary>
    public class LoginResult
    {
        public string Result { get; set; }
        public int UserId { get; set; }
        public int LanguageId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public byte[] ProfilePciture { get; set; }
    }

    /// <summary>The account the Facebook sign-in hands back.</summary>
    public class FacebookProfile
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    /// <summary>The account the Twitter sign-in hands back.</summary>
    public class TwitterProfile
    {
        public string id_str { get; set; }
        public string name { get; set; }
    }
}
