// Stand-in for FPMXLClient.Common.IntelliPromptMemberList, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class IntelliPromptMemberList
    {
        public void Add(object arg0) { }
        public void Clear() { }
        public void CompleteWord(object startOffset, object length) { }
        public int Count { get; set; }
        public dynamic ImageList { get; set; }
        public void ResetAllowedCharacters() { }
        public void Show() { }
    }
}
