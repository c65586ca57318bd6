/*
 * Loads a rendered family tree image and lets the user share or print it. LoadTreeImage asks the
 * service for the image of FamilyId in the chosen TreeType and keeps it as a Base64 string.
 * ShareTree and PrintTree both decode that string back to bytes. Sharing writes the bytes to a
 * file in the app's local folder and hands it to the platform share sheet, with a message that
 * carries the app link. Printing goes through an IPrintService obtained from the Xamarin.Forms
 * dependency service.
 */
using FamilyTree.Collections;
using FamilyTree.Helpers;
using FamilyTree.RestService;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FamilyTree.ViewModels
{
    class FamilyTreeImageViewModel:ObservableObject
    {
        public FamilyTreeImageViewModel()
        {

        }

        private bool _busy;
        public bool Busy
        {
            get { return _busy; }
            set
            {
                Set(() => Busy, ref _busy, value);
                OnPropertyChanged("Busy");
            }
        }

        private int _familyId;
        public int FamilyId
        {
            get
            {
                return _familyId;
            }
            set
            {
                _familyId = value;
                Set(() => FamilyId, ref _familyId, value);
                OnPropertyChanged("FamilyId"); 
            }
        }
        private int _treeType;
        public int TreeType
        {
            get
            {
                return _treeType;
            }
            set
            {
                _treeType = value;
                Set(() => TreeType, ref _treeType, value);
                OnPropertyChanged("TreeType");
            }
        }
        private string _familyTreeImage;
        public string FamilyTreeImage
        {
            get
            {
                return _familyTreeImage;
            }
            set
            {
                _familyTreeImage = value;
                Set(() => FamilyTreeImage, ref _familyTreeImage, value);
                OnPropertyChanged("FamilyTreeImage");
            }
        }

        public async Task LoadTreeImage()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            FamilyTreeImage = await serviceManager.LoadFamilyTreeImageAsync(FamilyId, TreeType);
        }

        public async Task ShareTree()
        {
            // Nothing is shared until LoadTreeImage has filled the image.
            if (string.IsNullOrEmpty(FamilyTreeImage))
                return;

            string shareAppMessage = Translator.Translate("ShareAppMessage");
            // Maps the running platform onto the app's own DeviceType value, so the service can
            // return the matching app link. Any other platform keeps the value 0.
            int deviceType = 0;
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    deviceType = (int)Helpers.DeviceType.UWP;
                    break;
                case Device.Android:
                    deviceType = (int)Helpers.DeviceType.Android;
                    break;
                case Device.iOS:
                    deviceType = (int)Helpers.DeviceType.iOS;
                    break;
            }

            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            string appLink = await serviceManager.GetAppLink(deviceType);
            // The translated message holds an <AppLink> placeholder, which the returned link
            // replaces.
            shareAppMessage = shareAppMessage.Replace("<AppLink>",appLink);

            // The Base64 text decodes to the image bytes. Text that is not valid Base64 throws a
            // FormatException here.
            byte[] treeImage = Convert.FromBase64String(FamilyTreeImage);
            BaseFolder rootFolder = new LocalRootFolder();
            IFolder photosFolder = await rootFolder.CreateFolderAsync("Photos", CreationCollisionOption.OpenIfExists);
            // The file name is fixed and ReplaceExisting overwrites any earlier share, so only one
            // tree image is kept on disk.
            IFile treeImageFile = await photosFolder.CreateFileAsync("tree.png", CreationCollisionOption.ReplaceExisting);

            // The stream is disposed before the share request, so the file is fully written by the
            // time it is handed to the share sheet.
            using (Stream stream = await treeImageFile.OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
            {
                stream.Write(treeImage, 0, treeImage.Length);
            }
            var request = new ShareFileRequest
            {
                Title = shareAppMessage,
                File = new ShareFile(treeImageFile.Path)
            };
            await Xamarin.Essentials.Share.RequestAsync(request);
        }

        public async Task PrintTree()
        {
            byte[] treeImage = Convert.FromBase64String(FamilyTreeImage);
            IPrintService printService = Xamarin.Forms.DependencyService.Get<IPrintService>();
            // On iOS the print service is given a stream over the saved file; other platforms get
            // the bytes directly.
            if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS)
            {
                BaseFolder rootFolder = new LocalRootFolder();
                IFolder photosFolder = await rootFolder.CreateFolderAsync("Photos", CreationCollisionOption.OpenIfExists);
                IFile treeImageFile = await photosFolder.CreateFileAsync("tree.png", CreationCollisionOption.ReplaceExisting);

                using (Stream stream = await treeImageFile.OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
                {
                    stream.Write(treeImage, 0, treeImage.Length);
                    // Writing leaves the position at the end of the stream; rewinding lets the
                    // print service read the image from the start.
                    stream.Position = 0;
                    printService.PrintImage(stream);
                }
            }
            else
            {
                printService.PrintImageFromByteArray(treeImage);
            }
        }
    }
}
