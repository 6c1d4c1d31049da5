// Stand-in for FPMXLClient.UILayer.Publication.Classes.BookTemplate, part of a library of the product that the repository does not hold:
// a book template or distribution list as a table of text (see PublicationManagerBase for what its rows hold): a book
// template by rows of a key and its value ("Name", "Report", dimensions); a distribution list by a header row ("Recipient",
// then dimensions) and a row a recipient.
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.UILayer.Publication.Classes
{
    public partial class BookTemplate
    {
        public bool IsDistributionList { get; set; }
        public List<string[]> Rows { get; set; } = new List<string[]>();

        public string Name => IsDistributionList ? null : Rows.FirstOrDefault(r => r.Length > 1 && r[0] == "Name")?[1];

        // A new template over the dimensions of a model.
        public static BookTemplate New(bool isDistributionList, IEnumerable<string> dimensions)
        {
            var template = new BookTemplate { IsDistributionList = isDistributionList };
            if (isDistributionList)
                template.Rows.Add(new[] { "Recipient" }.Concat(dimensions).ToArray());
            else
                template.Rows.AddRange(new[] { "Name", "Report" }.Concat(dimensions).Select(key => new[] { key, string.Empty }));
            return template;
        }
    }
}
