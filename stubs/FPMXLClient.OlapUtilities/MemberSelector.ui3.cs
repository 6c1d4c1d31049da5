// Stand-in for FPMXLClient.OlapUtilities.MemberSelector, part of a library of the product that the repository does not hold.
// This part holds the tree set-up that derived selectors call: it keeps the application and the element type it lists.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class MemberSelector
    {
        protected object TreeApplication { get; private set; }
        protected Type TreeElementType { get; private set; }

        protected void InitializeTreeView<TElement>(object application) where TElement : Element
        {
            TreeApplication = application;
            TreeElementType = typeof(TElement);
        }
    }
}
