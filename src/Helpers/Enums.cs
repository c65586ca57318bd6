namespace FamilyTree.Helpers
{
    /// <summary>How the session signed in; GuestUser is the tree-code sign-in.</summary>
    public enum LoginType
    {
        GuestUser = 2
    }

    /// <summary>Platform ids as the backend's app links number them.</summary>
    public enum DeviceType
    {
        UWP = 1,
        Android = 2,
        iOS = 3
    }
}

namespace FamilyTree
{
    /// <summary>Language ids as LoginUser.Language and Translator use them.</summary>
    public enum Languages
    {
        Arabic = 0,
        Kurdish = 1,
        English = 2
    }
}
