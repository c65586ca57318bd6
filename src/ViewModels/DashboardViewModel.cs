/*
 * Holds the advertisement text for the dashboard. LoadAd replaces it with whatever the service
 * returns, and OnPropertyChanged tells the binding.
 */
using FamilyTree.Collections;
using FamilyTree.RestService;
using System;
using System.Threading.Tasks;

namespace FamilyTree.ViewModels
{
    class DashboardViewModel : ObservableObject
    {
        private string _ad;
        public string Ad
        {
            get
            {
                return _ad;
            }
            set
            {
                _ad = value;
                Set(() => Ad, ref _ad, value);
                OnPropertyChanged("Ad");
            }
        }
        public DashboardViewModel()
        {
        }

        /// <summary>
        /// The view must call this method; the constructor loads nothing.
        /// </summary>
        public async Task LoadAd() 
        {
            ServiceManager serviceManager = new ServiceManager(new RestService.RestService());
            Ad = await serviceManager.LoadAdAsync();
        }
    }
}
