// Stand-in for ActiproSoftware.ComponentModel.DocumentModificationType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace ActiproSoftware.ComponentModel
{
    public partial class DocumentModificationType
    {
        public static dynamic UserTyping { get; set; }
    }
}
