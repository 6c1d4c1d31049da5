// Stand-in for the planning server's documents kept for a context (a cell's members): a file of the documents with a
// <Context Model Type SubType> of <Member Dimension Id>, seen by the user as the other files are.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        public sealed partial class Store
        {
            public List<DocumentInfo> GetContextDocuments() =>
                Part("Documents").Elements("File").Where(f => f.Element("Context") != null
                        && (!string.IsNullOrEmpty((string)f.Attribute("Team")) || f.Attribute("Owner") == null || Same((string)f.Attribute("Owner"), User)))
                    .Select(f => new DocumentInfo
                    {
                        Id = (string)f.Attribute("Id"),
                        Name = (string)f.Attribute("Name"),
                        ApplicationID = (string)f.Element("Context").Attribute("Model"),
                        Type = (string)f.Element("Context").Attribute("Type") ?? string.Empty,
                        SubType = (string)f.Element("Context").Attribute("SubType") ?? string.Empty,
                        Context = f.Element("Context").Elements("Member").ToDictionary(m => (string)m.Attribute("Dimension"), m => (string)m.Attribute("Id"), System.StringComparer.OrdinalIgnoreCase),
                    }).ToList();

            // Keeps a copy of a workbook in the user's own folder for the context given.
            public void AttachDocument(string model, IDictionary<string, string> context, string name, byte[] content)
            {
                var id = WriteFile("Outlook", "Document", string.Empty, "Cell documents", name, content);
                var file = Part("Documents").Elements("File").First(f => Same((string)f.Attribute("Id"), id));
                file.Element("Context")?.Remove();
                file.AddFirst(new XElement("Context", new XAttribute("Model", model ?? string.Empty),
                    context.Select(c => new XElement("Member", new XAttribute("Dimension", c.Key), new XAttribute("Id", c.Value)))));
            }
        }
    }
}
