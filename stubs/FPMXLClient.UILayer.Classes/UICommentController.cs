// Stand-in for FPMXLClient.UILayer.Classes.UICommentController, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Classes
{
    public partial class UICommentController
    {
        public UICommentController() {  }
        public void AddNewComment() { }
        public void FindComments() { }
    }
}
