// Stand-in for FPMXLClient.Persistence.SerializeHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class SerializeHelper
    {
        public static global::FPMXLClient.ReportManagement.ReportOptions Clone(object reportOptions) => default;
        public static TItem GetObjectFromXML<TItem>(string actionLinkSetXml) => default;
        public static string GetXmlFromObject(object credentialsForSerialization) => default;
    }
}
