/*
 * Looks up the id of a family's tree through the service and keeps it in TreeId. Unlike the other
 * properties in these view models, TreeId raises no change notification.
 */
using FamilyTree.Collections;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class BuildTreeViewModel : ObservableObject
    {
        public int TreeId { get; set; }
        public async Task GetFamilyTreeAsync(int familyId)
        {
            ServiceManager service = new ServiceManager(new RestService.RestService());
            TreeId = await service.GetFamilyTreeIdAsync(familyId);
        }
    }
}
