/*
 * Declares an asynchronous share action taking a title, a message and a file path.
 */
using System.Threading.Tasks;

namespace FamilyTree
{
    public interface IShare
    {
        Task Show(string title, string message, string filePath);
    }
}
