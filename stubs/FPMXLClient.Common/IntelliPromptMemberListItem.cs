// Stand-in for FPMXLClient.Common.IntelliPromptMemberListItem, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class IntelliPromptMemberListItem
    {
        public IntelliPromptMemberListItem(object pattern, int arg1, string contentText, string contentText2, string empty) {  }
        public IntelliPromptMemberListItem(object pattern, int arg1) {  }
    }
}
