// Stand-in for the Xam.Plugin.Media library (camera and gallery), which no registry serves.
// The camera and the gallery are a device: they hand back the file that the setting
// FAMILYTREE_PHOTO (photos) or FAMILYTREE_VIDEO (videos) names, and null, as a cancelled pick,
// when it is not set.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();
    }

    class DeviceMedia : IMedia
    {
        /// <summary>
        /// All availability flags are fixed to true in this stub, while the plugin reports what the
        /// device really offers.
        /// </summary>
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;
        public bool IsTakeVideoSupported => true;
        public bool IsPickVideoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>
        /// The options are ignored, so nothing is resized, compressed, renamed or saved to an
        /// album, unlike the plugin, which applies them.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Chosen("FAMILYTREE_PHOTO");
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Chosen("FAMILYTREE_PHOTO");
        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Chosen("FAMILYTREE_VIDEO");
        public Task<MediaFile> PickVideoAsync() => Chosen("FAMILYTREE_VIDEO");

        static Task<MediaFile> Chosen(string setting)
        {
            var path = Environment.GetEnvironmentVariable(setting);
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new MediaFile(Path.GetFullPath(path)));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        bool IsTakeVideoSupported { get; }
        bool IsPickVideoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
        Task<MediaFile> PickVideoAsync();
    }

    /// <summary>A picked or taken file; each GetStream opens it anew.</summary>
    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        /// <summary>
        /// Dispose does nothing here, so GetStream still works afterwards; the plugin's MediaFile
        /// throws ObjectDisposedException from GetStream once it is disposed.
        /// </summary>
        public void Dispose() { }
    }

    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }
    public enum CameraDevice { Rear, Front }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public int CustomPhotoSize { get; set; } = 100;
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int? MaxWidthHeight { get; set; }
    }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public int CompressionQuality { get; set; } = 100;
        public int CustomPhotoSize { get; set; } = 100;
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int? MaxWidthHeight { get; set; }
        public CameraDevice DefaultCamera { get; set; }
    }

    public class StoreVideoOptions : StoreMediaOptions { }
}
