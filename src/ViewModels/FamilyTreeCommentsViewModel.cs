/*
 * Loads the comments for the family set in FamilyId and exposes them as a list for binding, with
 * Result available for messages.
 */
using FamilyTree.Collections;
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.RestService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class FamilyTreeCommentsViewModel:ObservableObject
    {
        private List<FamilyTreeCommentDTO> _comments;
        public List<FamilyTreeCommentDTO> Comments
        {
            get { return _comments; }
            set { Set(() => Comments, ref _comments, value); OnPropertyChanged("Comments"); }
        }

        private string _result;
        public string Result
        {
            get { return _result; }
            set { Set(() => Result, ref _result, value); OnPropertyChanged("Result"); }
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
                Set(() => FamilyId, ref _familyId, value);
                OnPropertyChanged("FamilyId");
            }
        }

        public async Task GetFamilyTreeCommentsAsync()
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            if (Comments != null)
            {
                // Any earlier list instance is emptied in place before the fetch. Comments is then
                // replaced by the list the service returns.
                Comments.Clear();
            }
            var result = await serviceManager.GetFamilyTreeCommentsAsync(FamilyId);
            // Assigning through the setter raises the change notification, so the view picks up
            // the new list.
            Comments = result;
        }
    }
}
