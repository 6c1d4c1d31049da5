// Stand-in for FPMXLClient.Common.IWordAndPptContainer, part of a library of the product that the repository does not hold.
// Inserting the display-property value of a context member into the Word / PowerPoint document.
namespace FPMXLClient.Common
{
    public partial interface IWordAndPptContainer
    {
        void InsertContextMemberDisplayPropertyValue(object selectedDimension, object selectedProperty, object selectedFavorite, object app);
    }
}
