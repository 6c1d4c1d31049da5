// Stand-in for FPMXLClient.Common.IWordAndPptContainer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface IWordAndPptContainer
    {
        void ChangeContextMember(object selectedDimension, object selectedProperty, object selectedFavorite, object app);
        dynamic ChangeDataOrComment(object currentFavorite);
        ConnectionDescriptor ConnectionDescrForSelectedComment();
        dynamic ConnectionDescrForSelectedContext();
        dynamic ConnectionDescrForSelectedData();
        void InsertDataOrComment(object members, bool arg1);
    }
}
