// Stand-in for ActiproSoftware.ComponentModel.DocumentModificationEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace ActiproSoftware.ComponentModel
{
    public partial class DocumentModificationEventArgs
    {
        public bool IsProgrammaticTextReplacement { get; set; }
    }
}
