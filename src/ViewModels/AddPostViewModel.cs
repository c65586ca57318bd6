/*
 * Composes a group post from text and an optional picture, and sends or deletes it. SetBinding
 * must run first: it looks up the signed-in user's membership id in the group and creates Post
 * with that id and the current time. The text and the picture are kept apart in PostText and
 * PostPicture, and are packed together as JSON into Post.PostData. AddPost and DeletePost put the
 * service's reply in Result.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Helpers;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class AddPostViewModel:ObservableObject
    {
        private GroupPost _post;
        public GroupPost Post
        {
            get
            {
                return _post;
            }
            set
            {
                Set(() => Post, ref _post, value);
                OnPropertyChanged("Post");
            }
        }

        private string _postText;
        public string PostText
        {
            get { return _postText; }
            set { Set(() => PostText, ref _postText, value); OnPropertyChanged("PostText"); }
        }

        private byte[] _postPicture;
        public byte[] PostPicture
        {
            get { return _postPicture; }
            set { Set(() => PostPicture, ref _postPicture, value); OnPropertyChanged("PostPicture"); }
        }

        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
        }

        public async Task GetPhotoAsync()
        {
            PostPicture = await MediaPlugin.PickPhotoAsync();
            // PostData is rebuilt from both fields each time, so the stored JSON holds the text
            // typed so far and the new picture. If the picker returns null, PostImage is null in
            // the JSON.
            var vm = JsonConvert.SerializeObject(new PostDataDTO { PostString = PostText, PostImage = PostPicture });
            Post.PostData = vm;
        }

        public async Task TakePhotoAsync()
        {
            PostPicture = await MediaPlugin.TakePhotoAsync();
            var vm = JsonConvert.SerializeObject(new PostDataDTO { PostString = PostText, PostImage = PostPicture });
            Post.PostData = vm;
        }

        public async Task AddPost()
        {
            // Packing again right before sending picks up any text edited after the last photo was
            // chosen.
            var vm = JsonConvert.SerializeObject(new PostDataDTO { PostString = PostText, PostImage = PostPicture });
            Post.PostData = vm;
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            Result = await serviceManager.AddPostAsync(Post);
        }

        public async Task DeletePost()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            // The delete sends only Post.Id to the service.
            Result = await serviceManager.DeletePostAsync(Post.Id);
        }

        public async Task SetBinding(int groupId) 
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            int memberId = await serviceManager.GetGroupMemberIdAsync(groupId,LoginUser.CurrentUser);
            Post = new GroupPost { Date = DateTime.Now, GroupMemberId = memberId };
        }
    }
}
