// Stand-in for FPMXLClient.BOEIntegration.BOEData, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BOEIntegration
{
    public partial class BOEData
    {
        public static string ApplicationLanguage { get; set; }
        public static string DocumentUrl { get; set; }
        public static bool HasPublisReportRight { get; set; }
        public static bool IsNewDocument { get; set; }
        public static bool ReferenceIsValid { get; set; }
        public static void SetContext(string encryptedXmlContext) { }
        public static dynamic BoeSessionReferenceForLocalLogon { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
    }
}
