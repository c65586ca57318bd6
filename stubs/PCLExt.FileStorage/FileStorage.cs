// Stand-in for the PCLExt.FileStorage library, which no registry serves: a small working
// replacement over System.IO. The local root folder is the app's own folder: the one the
// setting FAMILYTREE_HOME names, else FamilyTree under the user's local application data.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLExt.FileStorage
{
    public enum CreationCollisionOption { ReplaceExisting, OpenIfExists }

    public enum FileAccess { ReadAndWrite }

    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
    }

    public interface IFolder
    {
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
    }

    public class BaseFolder : IFolder
    {
        public BaseFolder(string path) { Path = path; }

        public string Path { get; }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new BaseFolder(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            Directory.CreateDirectory(Path);
            if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(path))
                File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult<IFile>(new BaseFile(path));
        }
    }

    public class BaseFile : IFile
    {
        public BaseFile(string path) { Path = path; }

        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            // The fileAccess argument is ignored and the file always opens for reading and
            // writing, whereas in the library the argument chooses between read-only and
            // read-write access.
            return Task.FromResult<Stream>(File.Open(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));
        }
    }
}

namespace PCLExt.FileStorage.Folders
{
    public class LocalRootFolder : BaseFolder
    {
        public LocalRootFolder() : base(Root()) { }

        static string Root()
        {
            var home = Environment.GetEnvironmentVariable("FAMILYTREE_HOME");
            if (string.IsNullOrEmpty(home))
                home = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FamilyTree");
            Directory.CreateDirectory(home);
            return home;
        }
    }
}
