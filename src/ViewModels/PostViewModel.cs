/*
 * Shows one group post and can delete it. Setting CurrentPost parses its PostData JSON into a
 * PostDataDTO and copies the text and image into PostText and PostPicture for binding.
 */
using FamilyTree.Collections;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class PostViewModel : ObservableObject
    {
        #region Fields

        GroupPostDTO _currentPost;
        byte[] _postPicture;
        byte[] _userPicture;
        string _postText;
        #endregion

        #region Properties

        public GroupPostDTO CurrentPost
        {
            get { return _currentPost; }
            set {
                Set("CurrentPost", ref _currentPost, value);
                // CurrentPost must be non-null, with PostData holding JSON in the PostDataDTO
                // shape, because it is parsed on every assignment.
                var post = JsonConvert.DeserializeObject<PostDataDTO>(CurrentPost.PostData);
                this.PostText = post.PostString;
                this.PostPicture = post.PostImage;
                OnPropertyChanged("CurrentPost");
            }
        }

        public byte[] PostPicture
        {
            get { return _postPicture; }
            set
            { Set("PostPicture", ref _postPicture, value); OnPropertyChanged("PostPicture"); }
        }

        public byte[] UserPicture
        {
            get { return _userPicture; }
            set
            { Set("UserPicture", ref _userPicture, value); OnPropertyChanged("UserPicture"); }
        }

        public string PostText
        {
            get { return _postText; }
            set
            { Set("PostText", ref _postText, value); OnPropertyChanged("PostText"); }
        }
        #endregion


        #region SubMethods

        public async Task DeletePost()
        {
            var serviceManager = new ServiceManager(new RestService.RestService());

            // Deletes the post by its id on the server only; the bound properties still hold the
            // deleted post.
            await serviceManager.DeletePostAsync(this.CurrentPost.Id);
        }
        #endregion
    }
}
