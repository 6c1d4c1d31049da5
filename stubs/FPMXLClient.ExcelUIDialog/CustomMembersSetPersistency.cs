// Stand-in for FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency, part of a library of the product that the repository does not hold.
// A set of custom members as a special copy carries them: per member, its hierarchy (dimension ID and hierarchy code) and
// definition, written as plain XML (XmlSerializer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FPMXLClient.UILayer.CustomMembers;

namespace FPMXLClient.ExcelUIDialog
{
    public partial class CustomMembersSetPersistency
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(CustomMembersSetPersistency));

        [XmlElement("CustomMember")]
        public List<CustomMemberFileEntry> Members { get; set; } = new List<CustomMemberFileEntry>();

        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        // The set that the text holds; null when it holds none.
        public static CustomMembersSetPersistency Read(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                using (var reader = new StringReader(text))
                    return (CustomMembersSetPersistency)Serializer.Deserialize(reader);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
