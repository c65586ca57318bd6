/*
 * Holds the REST service base address and route templates as static strings. None is const or
 * readonly, so any code can read or reassign them at runtime.
 */
namespace FamilyTree
{
    public static class Constants
    {
        /// <summary>
        /// The base address ends in a slash, so a route appended to it needs no separator. For
        /// example, RestUrl plus loginService/5 gives a path ending in api/loginService/5.
        /// </summary>
        public static string RestUrl = "https://api.familytree.example/api/";

        /// <summary>
        /// Each template below holds one {0} slot: string.Format(RegisterRestUrl, 7) yields
        /// registerService/7. Casing differs between routes (ContactUs and CommentLikeService begin
        /// upper-case), and the text is used exactly as written.
        /// </summary>
        public static string RegisterRestUrl = "registerService/{0}";
        public static string ContactUsRestUrl = "ContactUs/{0}";
        public static string LoginRestUrl = "loginService/{0}";
        public static string AdRestUrl = "adService/{0}";

        public static string FamilyTreeNodeRestUrl = "familyTreeNodeService/{0}";

        public static string FamilyTreeRestUrl = "familyTreeService/{0}";
        public static string FamilyRestUrl = "familyService/{0}";
        public static string FamilyTreesRestUrl = "familyTreesService/{0}";
        public static string FamilyTreeWithoutPhotoRestUrl = "familyTreeWithoutPhotoService/{0}";
        public static string FamilyTreeIdRestUrl = "familyTreeIdService/{0}";
        public static string FamilyTreeImageRestUrl = "familyTreeImageService/{0}";
        public static string FamilyTreePDFRestUrl = "familyTreePDFService/{0}";

        
        public static string FamilyTreeCommentsRestUrl = "familyTreeCommentsService/{0}";

        public static string FamilyTreeGroupRestUrl = "familyTreeGroupService/{0}";
        public static string FamilyTreeGroupsRestUrl = "familyTreeGroupsService/{0}";
        public static string FamilyTreeGroupMemberRestUrl = "familyTreeGroupMemberService/{0}";
        public static string FamilyTreeGroupMembersRestUrl = "familyTreeGroupMembersService/{0}";
        public static string FamilyTreePostRestUrl = "familyTreePostService/{0}";
        public static string FamilyTreePostsRestUrl = "familyTreePostsService/{0}";
        public static string FamilyTreeCodeRestUrl = "familyTreeCodeService/{0}";
        public static string AppLinkRestUrl = "appLinkService/{0}";

        public static string UserRestUrl = "userService/{0}";
        public static string FamilyTreeGiftRestUrl = "familyTreeGiftService/{0}";
        public static string FamilyTreeNotificationRestUrl = "familyTreeNotificationService/{0}";
        public static string CommentLikeRestUrl = "CommentLikeService/{0}";

        /// <summary>
        /// Username and Password form a static credential pair, and like the routes they are plain
        /// writable fields.
        /// </summary>
        public static string Username = "Xamarin";
        public static string Password = "YOUR_PASSWORD";
        /// <summary>
        /// A writable static flag that starts false.
        /// </summary>
        public static bool developmentMode = false;
      
    }
}
