/*
 * Backs the display of one family-tree comment and its likes. Setting CurrentComment copies its
 * text and like count into the bound string properties, so it must not be set to null. Like
 * records a like for the signed-in user and raises the shown count locally without fetching it
 * again. GetLikeCount refreshes the count from the service.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    internal class CommentViewModel : ObservableObject
    {

        private FamilyTreeCommentDTO _currentComment;
        public FamilyTreeCommentDTO CurrentComment
        {
            get { return _currentComment; }
            set
            {
                Set(() => CurrentComment, ref _currentComment, value);
                CommentText = _currentComment.Comment;
                LikeCount = _currentComment.LikeCount.ToString();
                OnPropertyChanged("CurrentComment");
            }
        }

        private byte[] _commentPicture;
        public byte[] CommentPicture
        {
            get { return _commentPicture; }
            set { Set(() => CommentPicture, ref _commentPicture, value); OnPropertyChanged("CommentPicture"); }
        }

        private string _commentText;
        public string CommentText
        {
            get { return _commentText; }
            set { Set(() => CommentText, ref _commentText, value); OnPropertyChanged("CommentText"); }
        }

        private string _likeCount;
        public string LikeCount
        {
            get { return _likeCount; }
            set { Set(() => LikeCount, ref _likeCount, value); OnPropertyChanged("LikeCount"); }
        }

        public async Task Like()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            await serviceManager.AddCommentLikeAsync(new CommentLike { CommentId = CurrentComment.Id, UserId = LoginUser.CurrentUser, Date = DateTime.Now });
            // An empty count is shown as 1. Otherwise the text is parsed and raised by one, so "4"
            // becomes "5".
            if (LikeCount == "")
            {
                LikeCount = "1";
            }
            else
            {
                LikeCount = (int.Parse(LikeCount) + 1).ToString();
            }
        }

        public async Task GetLikeCount()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            var count = await serviceManager.GetLikeCountAsync(CurrentComment.Id);
            // A count of zero or less leaves the shown value as it was, so a comment with no likes
            // keeps the count copied from CurrentComment.
            if (count > 0)
            {
                LikeCount = count.ToString();
            }
        }
    }
}
