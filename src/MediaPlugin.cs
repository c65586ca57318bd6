/*
 * Wraps the cross-platform media plugin to capture or pick photos and videos. The photo methods
 * initialize the plugin, check device support and return the image as a byte array read through
 * ReadFully. They return null when the device lacks support or no file comes back. The video
 * methods return the plugin's MediaFile object itself rather than bytes.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Threading.Tasks;

namespace FamilyTree
{
    public static class MediaPlugin
    {
        public static async Task<byte[]> TakePhotoAsync()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return null;
            }

            // The longer side of the photo is held to at most 2000 pixels and compression quality
            // is 75. The photo is also saved to the device album, and the front camera is the
            // default.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "Test",
                SaveToAlbum = true,
                CompressionQuality = 75,
                CustomPhotoSize = 50,
                PhotoSize = PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 2000,
                DefaultCamera = CameraDevice.Front
            });


            // A null file from the plugin gives the caller null, the same result as an unsupported
            // device, so callers can't tell the two apart.
            if (file == null)
                return null;

            using (Stream stream = file.GetStream())
            {
                file.Dispose();
                return ReadFully(stream);
            }
        }


        public static async Task<byte[]> PickPhotoAsync()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return null;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                CompressionQuality = 75,
                CustomPhotoSize = 50,
                PhotoSize = PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 2000
            });


            if (file == null)
                return null;

            using (Stream stream = file.GetStream())
            {
                file.Dispose();
                return ReadFully(stream);
            }
        }


        /// <summary>
        /// Returns null when there is no camera, video capture is unsupported or no file comes
        /// back; otherwise the caller receives the MediaFile.
        /// </summary>
        public static async Task<MediaFile> TakeVideo()
        {
            if (!CrossMedia.Current.IsCameraAvailable ||
                !CrossMedia.Current.IsTakeVideoSupported)
            {
                return null;
            }
            var file = await CrossMedia.Current.TakeVideoAsync(new Plugin.Media.Abstractions.StoreVideoOptions
            {
                Name = "video.mp4",
                Directory = "DefaultVideos",
            });

            if (file == null)
                return null;

            return file;

        }

        public static async Task<MediaFile> PickVideo()
        {
            if (!CrossMedia.Current.IsPickVideoSupported)
            {
                return null;
            }
            var file = await CrossMedia.Current.PickVideoAsync();

            if (file == null)
                return null;

            return file;

        }

        /// <summary>
        /// Copies the stream from its current position to the end in 16 KB chunks, stopping when
        /// Read returns 0. A 40 KB stream takes reads of 16, 16 and 8 KB plus a final zero read.
        /// The input stream itself is not disposed here.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream outputm = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outputm.Write(buffer, 0, read);
                }
                return outputm.ToArray();
            }
        }

    }
}
