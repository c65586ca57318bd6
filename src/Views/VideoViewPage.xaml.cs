/*
 * Shows a comment's video by handing it to the device. The bytes passed to the constructor are
 * kept in currentVideo. When the page appears, they are copied into a fixed file in a local Videos
 * folder, and that file's path is opened as a URI.
 */
using System;
using System.IO;
using FamilyTree.Helpers;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoViewPage : ContentPage
    {
        byte[] currentVideo;
        public VideoViewPage()
        {
            InitializeComponent();
        }

        public VideoViewPage(byte[] video)
        {
            InitializeComponent();
            currentVideo = video;
        }

        private Stream GetStream()
        {
            // Each call wraps the same array in a new stream that starts at position 0.
            return new MemoryStream(this.currentVideo); ;
        }

        /// <summary>
        /// The phone's own player plays the video: it is written to the local folder and opened.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            IFolder videosFolder = await new LocalRootFolder().CreateFolderAsync("Videos", CreationCollisionOption.OpenIfExists);
            // ReplaceExisting means each viewing overwrites the previous video file.
            IFile videoFile = await videosFolder.CreateFileAsync("video.mp4", CreationCollisionOption.ReplaceExisting);
            using (Stream stream = await videoFile.OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
            {
                GetStream().CopyTo(stream);
            }
            Device.OpenUri(new Uri(videoFile.Path));
        }

        private async void PlayTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            
        }
    }
}
