/*
 * Loads the photo of a family's root tree node for display. FamilyId must be set first. The node
 * list is fetched, the first node marked IsFamilyTree supplies its id, and that node is then
 * fetched on its own so its Photo can be read.
 */
using FamilyTree.Collections;
using FamilyTree.RestService;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class ClanViewModel : ObservableObject
    {
        private byte[] _photo;
        public byte[] Photo
        {
            get { return _photo; }
            set { Set(() => Photo, ref _photo, value); OnPropertyChanged("Photo"); }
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

        public async Task GetClanImageAsync() 
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            // If no node is marked, FirstOrDefault yields 0, and the id 0 is what gets requested.
            var nodes = (await serviceManager.GetFamilyTreeNodesAsync(FamilyId)).Where(n => n.IsFamilyTree).Select(n => n.Id).FirstOrDefault();
            var node = await serviceManager.GetNode(nodes);
            Photo = node.Photo;
        }
    }
}
