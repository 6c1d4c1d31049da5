// Stand-in for the file of custom members that the export wizard (FPMXLClient.Custom_Actions.EV.CustomMemberExportWizardForm)
// writes and CustomMemberImportExportManager reads: a plain XML file (XmlSerializer) with the sources (connection and
// worksheet) the members were exported from and, per member, its hierarchy (dimension ID and hierarchy code) and definition.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FPMXLClient.UILayer.CustomMembers
{
    [XmlRoot("CustomMemberFile")]
    public class CustomMemberFile
    {
        [XmlElement("Source")]
        public List<CustomMemberFileSource> Sources { get; set; } = new List<CustomMemberFileSource>();

        [XmlElement("CustomMember")]
        public List<CustomMemberFileEntry> Members { get; set; } = new List<CustomMemberFileEntry>();

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(CustomMemberFile));

        public void Write(string fileName)
        {
            using (var stream = File.Create(fileName))
                Serializer.Serialize(stream, this);
        }

        // The file read, or null when it is no such file (another XML root, not XML at all).
        public static CustomMemberFile Read(string fileName)
        {
            try
            {
                using (var stream = File.OpenRead(fileName))
                    return (CustomMemberFile)Serializer.Deserialize(stream);
            }
            catch (System.InvalidOperationException)
            {
                return null;
            }
        }
    }

    public class CustomMemberFileSource
    {
        [XmlAttribute] public string Key { get; set; }
        [XmlAttribute] public string Connection { get; set; }
        [XmlAttribute] public string WorksheetFullPath { get; set; }
    }

    public class CustomMemberFileEntry
    {
        [XmlAttribute] public string SourceConnectionInfoKey { get; set; }
        [XmlAttribute] public string Dimension { get; set; }
        [XmlAttribute] public string Hierarchy { get; set; }
        [XmlAttribute] public string ID { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Caption { get; set; }
        [XmlAttribute] public bool IsEnabled { get; set; } = true;
        public string Expression { get; set; }
    }
}
