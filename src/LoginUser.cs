/*
 * Process-wide static state for the signed-in user: id, name, email, picture, language,
 * social-login details and tree code. Every property is a plain settable static, so a value
 * persists until overwritten. Translator reads Language on each call.
 */
using FamilyTree.Models;

using Newtonsoft.Json.Linq;


namespace FamilyTree
{
    public static class LoginUser
    {
        public static int CurrentUser { get; set; }
        public static string UserName { get; set; }
        public static string Email { get; set; }
        public static byte[] ProfilePicture { get; set; }

        public static int Language { get; set; }

        public static bool IsSocialLogin { get; set; }
        public static int SocialLoginType { get; set; }

        public static FacebookProfile FbProfile { get; set; }
        public static TwitterProfile TProfile { get; set; }

        public static string TreeCode { get; set; }

        public static int LoginType { get; set; }
    }
}
