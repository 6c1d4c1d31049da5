// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the
// serialization of a report that a special copy puts on the clipboard (its name, where its axes lie, the member ids of the
// tuples of its axes, an empty line's id empty, and of its page axis, and its local members: their formulas, each reference
// as the member ids of its tuple), and the report made back from it, whose members the paste then finds in the application
// of its connection, its local members made again from their formulas. The report kept in its workbook is that
// serialization too: its cell links (HotShapeList) are found again when it is opened; a paste leaves them out.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FPMXLClient.Common;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        public class ReportSerialization
        {
            public string Name { get; set; }
            public int AcrossRow { get; set; }
            public int AcrossColumn { get; set; }
            public int DownRow { get; set; }
            public int DownColumn { get; set; }
            public int OffsetRow { get; set; }
            public int OffsetColumn { get; set; }
            public List<List<string>> Rows { get; set; }
            public List<List<string>> Columns { get; set; }
            public List<string> Page { get; set; }
            public List<LocalMemberSerialization> LocalMembers { get; set; }
            public List<HotShape> HotShapes { get; set; }
        }

        public class LocalMemberSerialization
        {
            public string ID { get; set; }
            public string Caption { get; set; }
            public bool IsColFormula { get; set; }
            public string Formula { get; set; }
            public List<List<string>> References { get; set; }
        }

        // The copied definition of a report made from a serialization, until the paste lays it out.
        private ReportSerialization _copied;

        private static List<List<string>> TupleIds(Axis axis) =>
            axis.MembersDefinition.Select(t => t.AxisTupleMembers.Select(c => c.GetMemberInfo()?.ID).ToList()).ToList();

        string IDynamicReport.GetSerialisation()
        {
            var serialization = new ReportSerialization
            {
                Name = Name,
                AcrossRow = AcrossAxis.Top, AcrossColumn = AcrossAxis.Left,
                DownRow = DownAxis.Top, DownColumn = DownAxis.Left,
                OffsetRow = OffsetRow, OffsetColumn = OffsetColumn,
                Rows = TupleIds(DownAxis), Columns = TupleIds(AcrossAxis),
                Page = FilterAxis.Select(h => h.CellInfo?.GetMemberInfo()?.ID).ToList(),
                LocalMembers = LocalMembers.Values.Select(l => new LocalMemberSerialization
                {
                    ID = l.ID, Caption = l.Caption, IsColFormula = l.IsColFormula, Formula = l.Formula,
                    References = l.References.Select(t => t.Select(m => m.ID).ToList()).ToList(),
                }).ToList(),
                HotShapes = HotShapeList,
            };
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(ReportSerialization)).Serialize(writer, serialization);
                return writer.ToString();
            }
        }

        internal static DynamicReport FromSerialisation(string text)
        {
            ReportSerialization serialization;
            using (var reader = new StringReader(text))
                serialization = (ReportSerialization)new XmlSerializer(typeof(ReportSerialization)).Deserialize(reader);
            return new DynamicReport { Name = serialization.Name, OffsetRow = serialization.OffsetRow, OffsetColumn = serialization.OffsetColumn, _copied = serialization };
        }

        // Puts the members of a report kept in its workbook back on its axes, at the place where it lay, with its cell links.
        internal void PlaceSaved(global::FPMXLClient.OlapUtilities.OlapApplication application)
        {
            if (_copied == null)
                return;
            HotShapeList = _copied.HotShapes ?? new List<HotShape>();
            PlaceCopy(application, new Cell(_copied.AcrossRow, _copied.DownColumn));
        }

        // Puts the copied report's members (its local members, and those the application knows, and the custom members of its
        // document) on its axes, its top-left corner at the cell.
        internal void PlaceCopy(global::FPMXLClient.OlapUtilities.OlapApplication application, Cell topLeft)
        {
            var copied = _copied;
            if (copied == null || application == null)
                return;
            // A local member is made once those it refers to are made (the list may name it before them).
            for (int made = -1; made != LocalMembers.Count;)
            {
                made = LocalMembers.Count;
                foreach (var saved in (copied.LocalMembers ?? new List<LocalMemberSerialization>()).Where(l => !LocalMembers.ContainsKey(l.ID ?? string.Empty)))
                {
                    var references = (saved.References ?? new List<List<string>>()).Select(t => t.Select(id => LocalMembers.TryGetValue(id ?? string.Empty, out var local) ? local : application.TryGetMemberInfo(id, Document)).ToList()).ToList();
                    if (references.Count > 0 && references.All(t => t.Count > 0 && t.All(m => m != null)))
                        LocalMembers[saved.ID] = new LocalMember
                        {
                            ID = saved.ID, Caption = saved.Caption, Activate = true, IsColFormula = saved.IsColFormula, Formula = saved.Formula,
                            References = references, Dimension = references[0].Last().Dimension, Hierarchy = references[0].Last().Hierarchy,
                        };
                }
            }
            List<List<CellInfo>> Resolve(List<List<string>> tuples) =>
                (tuples ?? new List<List<string>>()).Select(t => t.Select(id => id == string.Empty ? EmptyLine() : LocalMembers.TryGetValue(id ?? string.Empty, out var local) ? local : application.TryGetMemberInfo(id, Document)).ToList())
                    .Where(t => t.Count > 0 && t.All(m => m != null)).Select(t => t.Select(m => new CellInfo(m)).ToList()).ToList();
            DownAxis.InitFromTupleList(Resolve(copied.Rows));
            AcrossAxis.InitFromTupleList(Resolve(copied.Columns));
            int rowShift = topLeft.GetRow() - copied.AcrossRow, columnShift = topLeft.GetCol() - copied.DownColumn;
            AcrossAxis.TopLeft = new Cell(copied.AcrossRow + rowShift, copied.AcrossColumn + columnShift);
            DownAxis.TopLeft = new Cell(copied.DownRow + rowShift, copied.DownColumn + columnShift);
            FilterAxis = (copied.Page ?? new List<string>()).Select(id => application.TryGetMemberInfo(id, null)).Where(m => m != null)
                .Select((m, i) => new Header(new CellInfo(m), new Cell(1, i + 1), this)).ToList();
            _copied = null;
        }
    }
}
