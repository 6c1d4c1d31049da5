// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// This part answers the drill-throughs of a model from the local server (LocalServer.xml): the URL drills of the model
// (element DrillThroughToUrl: its address with a {Dimension} place for the id of the member of each dimension, and
// whether the address takes the user's single sign-on in a post), and the page of a drill key for a tuple: the model's
// values at the tuple's members, as a table (one line a value, the dimensions then the amount) or as an address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using FPMXLClient.BPCProxy.DrillThrough.ToPage;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection
    {
        private XElement DrillModel(object applicationId) => LocalServer.Instance.GetModel((string)GetAppSetName(), applicationId as string);

        public List<DrillThroughToUrl> GetAllDrillThroughsToUrl(object appId) =>
            (DrillModel(appId)?.Elements("DrillThroughToUrl") ?? Enumerable.Empty<XElement>())
                .Select(d => new DrillThroughToUrl { Id = (string)d.Attribute("Id"), Description = (string)d.Attribute("Description") }).ToList();

        // The address with the id of the tuple's member of each {Dimension} (escaped); a dimension that the tuple lacks stays empty.
        private static string FillAddress(string address, IEnumerable<Member> members) =>
            Regex.Replace(address ?? string.Empty, @"\{([^}]+)\}", place =>
                Uri.EscapeDataString((string)members?.FirstOrDefault(m => string.Equals((string)m.Dimension?.ID, place.Groups[1].Value, StringComparison.OrdinalIgnoreCase))?.Code ?? string.Empty));

        public string GetDrillThroughUrl(string applicationId, string drillThroughToURLId, List<Member> members, out bool isReverseMode)
        {
            var drill = DrillModel(applicationId)?.Elements("DrillThroughToUrl").FirstOrDefault(d => string.Equals((string)d.Attribute("Id"), drillThroughToURLId, StringComparison.OrdinalIgnoreCase));
            isReverseMode = (bool?)drill?.Attribute("ReverseMode") ?? false;
            return drill == null ? null : FillAddress((string)drill.Attribute("Url"), members);
        }

        public string GetDrillThroughPageForURL(string applicationId, string drillKey, EpmTuple pageAxisTuple)
        {
            var page = DrillModel(applicationId)?.Elements("DrillThroughPage").FirstOrDefault(d => string.Equals((string)d.Attribute("Key"), drillKey, StringComparison.OrdinalIgnoreCase));
            return page == null ? null : FillAddress((string)page.Attribute("Url"), pageAxisTuple);
        }

        public ExcelData GetDrillThroughPageForExcel(string applicationId, string drillKey, EpmTuple tuple)
        {
            var model = DrillModel(applicationId);
            var dimensions = (model?.Elements("Dimension") ?? Enumerable.Empty<XElement>()).Select(d => (string)d.Attribute("Name")).ToList();
            var at = (tuple ?? new EpmTuple()).Where(m => m.Dimension != null).ToDictionary(m => (string)m.Dimension.ID, m => (string)m.Code, StringComparer.OrdinalIgnoreCase);
            var lines = (model?.Element("Data")?.Elements("Value") ?? Enumerable.Empty<XElement>())
                .Where(v => v.Attributes().All(a => !at.TryGetValue(a.Name.LocalName, out var id) || string.Equals(id, a.Value, StringComparison.OrdinalIgnoreCase)))
                .Select(v => string.Join(";", dimensions.Select(d => (string)v.Attribute(d) ?? string.Empty).Concat(new[] { v.Value })));
            return new ExcelData { title = drillKey, columns = string.Join(";", dimensions.Concat(new[] { "Amount" })), datas = lines.ToArray() };
        }
    }
}
