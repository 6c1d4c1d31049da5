// Stand-in for FPMXLClient.Persistence.ConversionHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class ConversionHelper
    {
        public static void ValidateAndSaveConversionFile(bool arg0) { }
    }
}
