using FamilyTree.Models;
using System.Threading.Tasks;

namespace FamilyTree
{
    /// <summary>
    /// The platform's Facebook and Twitter sign-in, from DependencyService. Each returns the
    /// signed-in account, or null when the user cancels.
    /// </summary>
    public interface ISocialLogin
    {
        Task<FacebookProfile> FacebookLoginAsync();
        Task<TwitterProfile> TwitterLoginAsync();
    }
}
