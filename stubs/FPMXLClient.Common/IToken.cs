// Stand-in for FPMXLClient.Common.IToken, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface IToken
    {
        dynamic EndOffset { get; }
        bool IsDocumentEnd { get; }
        string Key { get; }
        dynamic Length { get; }
        int StartOffset { get; }
    }
}
