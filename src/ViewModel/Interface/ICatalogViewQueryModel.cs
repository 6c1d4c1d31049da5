/*
 * Declares the editable name, description and favorite flag of one catalog query.
 */
namespace FPMXLClient.ViewModel.Interface
{
    public interface ICatalogViewQueryModel
    {
        string QueryName { get; set; }
        string Description { get; set; }
        bool IsFavorite { get; set; }
    }
}
