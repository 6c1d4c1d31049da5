// Stand-in for FPMXLClient.Persistence.SerializeHelper, part of a library of the product that the repository does not hold.
// Objects to XML and back with the XmlSerializer (public read/write members; [XmlIgnore] ones are left out).
using System;
using System.IO;
using System.Xml.Serialization;

namespace FPMXLClient.Persistence
{
    public partial class SerializeHelper
    {
        public static global::FPMXLClient.ReportManagement.ReportOptions Clone(object reportOptions) =>
            reportOptions == null ? null : GetObjectFromXML<global::FPMXLClient.ReportManagement.ReportOptions>(GetXmlFromObject(reportOptions));

        public static TItem GetObjectFromXML<TItem>(string actionLinkSetXml)
        {
            using (var reader = new StringReader(actionLinkSetXml))
            {
                return (TItem)new XmlSerializer(typeof(TItem)).Deserialize(reader);
            }
        }

        public static string GetXmlFromObject(object credentialsForSerialization)
        {
            using (var writer = new StringWriter { NewLine = "\r\n" })
            {
                new XmlSerializer(credentialsForSerialization.GetType()).Serialize(writer, credentialsForSerialization);
                return writer.ToString();
            }
        }
    }
}
