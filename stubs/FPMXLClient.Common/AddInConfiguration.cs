// Stand-in for FPMXLClient.Common.AddInConfiguration, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class AddInConfiguration
    {
        public static string ApplicationLanguage { get; set; }
        public static bool IsApplicationLanguageRightToLeft { get; set; }
        public static bool IsEditingUDF { get; set; }
        public static bool LaunchedFromExternalComponent { get; set; }
        public static bool RunningEmbedded { get; set; }
    }
}
