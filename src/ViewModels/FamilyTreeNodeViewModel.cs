/*
 * Backs the page for adding, editing and deleting one person in a family tree. SetBinding prepares
 * CurrentNode in one of two ways: as a blank root, wife or son under a given parent, or by loading
 * an existing node. AddNode, UpdateNode and DeleteNode then send it through a new ServiceManager
 * each time. The death state lives in three places that move together: IsDeceased, the two button
 * colors, and CurrentNode.DeathDate, which the color setters write as a side effect. Adding a node
 * born today, or marking a relative deceased, also posts a translated comment to the family
 * through AddCommentViewModel.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FamilyTree.ViewModels
{
    class FamilyTreeNodeViewModel : ObservableObject
    {
        #region Fields
        bool _busy;
        FamilyTreeNode _currentNode;
        byte[] _nodePhoto;
        string _result;
        bool _showResult;
        bool _isDeceased;
        /// <summary>
        /// Records whether the node had a death date when SetBinding loaded it. It stays false for
        /// a new node, and UpdateNode compares it with IsDeceased to spot a change to deceased.
        /// </summary>
        bool _wasDeceased;
        /// <summary>
        /// Both colors start at the light shade, and IsDeceased darkens one of them to mark the
        /// chosen state.
        /// </summary>
        string _aliveColor = "#9ECC3B";
        string _deceasedColor = "#9ECC3B";
        #endregion

        #region Properties

        public bool Busy
        {
            get { return _busy; }
            set { Set("Busy", ref _busy, value); OnPropertyChanged("Busy"); }
        }

        public FamilyTreeNode CurrentNode
        {
            get { return _currentNode; }
            set { Set("CurrentNode", ref _currentNode, value); OnPropertyChanged("CurrentNode"); }
        }

        public byte[] NodePhoto
        {
            get { return _nodePhoto; }
            set { Set("NodePhoto", ref _nodePhoto, value); OnPropertyChanged("NodePhoto"); }
        }

        public string Result
        {
            get { return _result; }
            set { Set("Result", ref _result, value); OnPropertyChanged("Result"); }
        }

        public bool ShowResult
        {
            get { return _showResult; }
            set { Set("ShowResult", ref _showResult, value); OnPropertyChanged("ShowResult"); }
        }

        /// <summary>
        /// Setting this color to any value also clears the node's death date, so CurrentNode must
        /// be set first.
        /// </summary>
        public string AliveColor
        {
            get { return _aliveColor; }
            set { CurrentNode.DeathDate = null; Set("AliveColor", ref _aliveColor, value); OnPropertyChanged("AliveColor"); }
        }

        /// <summary>
        /// Setting this color also stamps today's date as the death date, replacing any date the
        /// node had.
        /// </summary>
        public string DeceasedColor
        {
            get { return _deceasedColor; }
            set { Set("DeceasedColor", ref _deceasedColor, value); CurrentNode.DeathDate = DateTime.Now.Date; OnPropertyChanged("DeceasedColor"); }
        }

        public bool IsDeceased
        {
            get { return _isDeceased; }
            set
            {
                Set("IsDeceased", ref _isDeceased, value);
                // Both colors are reset before one is darkened. Each color setter writes
                // DeathDate, so the last write wins: setting true runs clear, today, today and
                // leaves today, while setting false runs clear, today, clear and leaves null.
                AliveColor = "#9ECC3B";
                DeceasedColor = "#9ECC3B";
                if (_isDeceased)
                {
                    DeceasedColor = "#4F612B";
                }
                else
                {
                    AliveColor = "#4F612B";
                }
                OnPropertyChanged("IsDeceased");
            }
        }
        #endregion

        #region SubMethods

        public async Task GetPhotoAsync()
        {
            // The picked bytes go to NodePhoto for display and to the node's Photo, so the next
            // add or update sends them.
            NodePhoto = await MediaPlugin.PickPhotoAsync();
            CurrentNode.Photo = NodePhoto;
        }

        public async Task TakePhotoAsync()
        {
            NodePhoto = await MediaPlugin.TakePhotoAsync();
            CurrentNode.Photo = NodePhoto;
        }

        /// <summary>
        /// Loads a node by id without touching IsDeceased or _wasDeceased, unlike the load branch
        /// of SetBinding.
        /// </summary>
        public async Task GetNode(int nodeId)
        {
            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);
            CurrentNode = await serviceManager.GetNode(nodeId);
        }

        public async Task AddNode()
        {
            // A missing name stops the save with a translated prompt before any service call.
            if (string.IsNullOrEmpty(CurrentNode.Name))
            {
                Result = Translator.Translate("EnterName") ?? "";
                ShowResult = true;
                return;
            }

            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);
            // Result takes the service's reply, but ShowResult is not set on this path.
            Result = await serviceManager.AddNode(CurrentNode);
            // BirthDate is read with .Value, so the node must have a birth date; SetBinding gives
            // every new node today's date.
            var birthDate = CurrentNode.BirthDate.Value.Date;

            // A node born today, such as a new node whose default birth date was left unchanged,
            // gets a "NewBorn" comment posted to its family, with <BabyName> replaced by the
            // node's name.
            if (birthDate == DateTime.Now.Date)
            {
                var newBindingContextAC = new AddCommentViewModel();
                newBindingContextAC.SetBinding(CurrentNode.FamilyId);
                var msg = Translator.Translate("NewBorn");
                msg = msg.Replace("<BabyName>", CurrentNode.Name);
                newBindingContextAC.CurrentTreeComment.Comment = msg;
                await newBindingContextAC.AddComment();
                newBindingContextAC.CurrentTreeComment = new FamilyTreeComment();
            }
        }


        public async Task UpdateNode()
        {
            if (string.IsNullOrEmpty(CurrentNode.Name))
            {
                Result = Translator.Translate("EnterName") ?? "";
                ShowResult = true;
                return;
            }

            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);
            Result = await serviceManager.updateNode(CurrentNode);

            // An obituary is posted only when this edit marks the relative deceased.
            if (IsDeceased && !_wasDeceased)
            {
                var newBindingContextAC = new AddCommentViewModel();
                newBindingContextAC.SetBinding(CurrentNode.FamilyId);
                var msg = Translator.Translate("Obituary");
                msg = msg.Replace("<DeseasedName>", CurrentNode.Name);
                newBindingContextAC.CurrentTreeComment.Comment = msg;
                await newBindingContextAC.AddComment();
                newBindingContextAC.CurrentTreeComment = new FamilyTreeComment();
            }
        }

        public async Task DeleteNode()
        {
            var rService = new RestService.RestService();
            var serviceManager = new ServiceManager(rService);
            Result = await serviceManager.DeleteNode(CurrentNode.Id);

            // After the delete, a "RefreshPage" message is sent with this view model as sender,
            // for any subscriber that reloads the tree.
            MessagingCenter.Send<FamilyTreeNodeViewModel>(this, "RefreshPage");
        }

        /// <summary>
        /// An id of 0 means a new node. When parentIsTree is true the node is a root, so IsWife is
        /// forced false even if isWife is passed as true.
        /// </summary>
        public async Task SetBinding(int id, int parentId, int familyId, bool parentIsTree, bool isWife, int level)
        {
            if (id == 0)
            {
                CurrentNode = new FamilyTreeNode
                {
                    ParentId = parentId,
                    FamilyId = familyId,
                    IsWife = isWife && !parentIsTree,
                    IsFamilyTree = false,
                    BirthDate = DateTime.Now.Date,
                    Gender = 0,
                    Level = level
                };
                // The prompt follows the same precedence: root first, then wife, then son.
                if (parentIsTree)
                {
                    Result = Translator.Translate("EnterRoot");
                }
                else if (isWife)
                {
                    Result = Translator.Translate("EnterWife");
                }
                else
                {
                    Result = Translator.Translate("EnterSon");
                }
                ShowResult = true;
            }
            else
            {
                var rService = new RestService.RestService();
                var serviceManager = new ServiceManager(rService);
                CurrentNode = await serviceManager.GetNode(id);
                // The loaded death date is kept aside because setting IsDeceased below rewrites
                // CurrentNode.DeathDate through the color setters.
                var deathDate = CurrentNode.DeathDate;
                _wasDeceased = deathDate.HasValue;
                // Setting false first darkens the alive color even if the value was already false.
                // For a deceased node, the true branch then overwrites DeathDate with today, so
                // the saved date is written back afterwards; without that step, a past death date
                // would become today.
                IsDeceased = false;
                if (deathDate.HasValue)
                {
                    IsDeceased = true;
                    CurrentNode.DeathDate = deathDate;
                }
            }
            // Busy is cleared on both branches once the node is ready.
            Busy = false;
        }
        #endregion
    }
}
