// Stand-in for FPMXLClient.Context.TextStream, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Context
{
    public partial class TextStream
    {
        public bool GoToNextTokenWithKey(string arg0) => default;
        public void GoToPreviousToken() { }
        public bool IsAtDocumentStart { get; set; }
        public int Offset { get; set; }
        public dynamic PeekToken() => default;
        public global::FPMXLClient.Common.IToken ReadToken() => default;
    }
}
