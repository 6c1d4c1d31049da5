/*
 * View model for one catalog query entry. Create fills the name, description and favorite flag and
 * leaves QueryDisplayName null. Only IsFavorite raises change notification, through SetProperty,
 * so bindings to the other properties do not see later changes.
 */
using FPMXLClient.ViewModel.Interface;
using WPFUILayer.ViewModel.Base;

namespace FPMXLClient.ViewModel.QuerySelector
{
    public class CatalogViewQueryModel : EpmModalDialogViewModelBase, ICatalogViewQueryModel
    {
        private bool _isFavorite;

        public static CatalogViewQueryModel Create(string name, string description, bool isFavorite)
        {
            var result = new CatalogViewQueryModel { QueryName = name, Description = description, IsFavorite = isFavorite };
            return result;
        }

        public string QueryName { get; set; }
        public string QueryDisplayName { get; set; }
        public string Description { get; set; }

        public bool IsFavorite
        {
            get { return _isFavorite; }
            set { SetProperty(() => IsFavorite, ref _isFavorite, value); }
        }
    }
}
