/*
 * Builds one family-tree comment for the signed-in user and sends it to the service. SetBinding
 * must run first, because it creates CurrentTreeComment with the family id, the current time and
 * the current user. The photo and video pickers then fill that object's image and video fields,
 * and AddComment posts it through a new ServiceManager over a RestService. Result is exposed for
 * binding, but none of these methods sets it.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Helpers;
using FamilyTree.RestService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class AddCommentViewModel:ObservableObject
    {
        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
        }

        private FamilyTreeComment _currentTreeComment;
        public FamilyTreeComment CurrentTreeComment
        {
            get { return _currentTreeComment; }
            set { Set(() => CurrentTreeComment, ref _currentTreeComment, value); OnPropertyChanged("CurrentTreeComment"); }
        }

        public async Task GetPhotoAsync()
        {
            // SetBinding must have run first; otherwise CurrentTreeComment is null here.
            CurrentTreeComment.CommentImage = await MediaPlugin.PickPhotoAsync();
        }
        public async Task GetVideoAsync()
        {
            try
            {
                // The picked video is copied into memory in full and then disposed, so the comment
                // holds its own bytes and not an open file stream. A cancelled pick leaves no video.
                MemoryStream ms = new MemoryStream();
                var video = await MediaPlugin.PickVideo();
                if (video == null)
                    return;
                using (video)
                using (Stream stream = video.GetStream())
                    stream.CopyTo(ms);
                CurrentTreeComment.CommentVideo = ms.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void SetBinding(int familyId)
        {
            // Date takes the device's local time at the moment the comment form is bound, not the
            // time the comment is posted.
            CurrentTreeComment = new FamilyTreeComment { FamilyTreeId = familyId, Date = DateTime.Now, FamilyMemberUserId = LoginUser.CurrentUser };
        }

        public async Task AddComment()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            CurrentTreeComment.CommentImage = await serviceManager.AddCommentAsync(CurrentTreeComment);
        }
    }
}
