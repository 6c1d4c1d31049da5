// Stand-in for FPMXLClient.Connection.ODBOConnection (the product's connection library, not in the repository): the
// queries of a drill-through to a cube. The local server runs no MDX: a query is read for the members it names on its
// columns, its rows and its slicer (unique names [Dimension].[Hierarchy].[Id] of the target model), each axis gives the
// tuples of its members (one member of each dimension it names), and each cell holds the sum of the model's stored values
// under the members of its row, its column and the slicer (LocalServer.GetValue; empty where the model stores none).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Connection
{
    public partial class ODBOConnection
    {
        private static readonly Regex UniqueName = new Regex(@"\[[^\]]+\](\.\[[^\]]+\])+");

        public ReportResult ExecuteMDXQuery(string mdxQuery, object arg1, IOlapApplication targetAppli)
        {
            var application = targetAppli as OlapApplication ?? GetApplication((object)_activeApplicationName);
            if (application == null || string.IsNullOrEmpty(mdxQuery))
                throw new ReportExecutionFailedException("The query names no model of the server: " + mdxQuery);
            CheckSession();
            int columnsEnd = Find(mdxQuery, @"\bON\s+(COLUMNS|0)\b"), rowsEnd = Find(mdxQuery, @"\bON\s+(ROWS|1)\b"), where = Find(mdxQuery, @"\bWHERE\b");
            var columns = Tuples(application, columnsEnd < 0 ? string.Empty : mdxQuery.Substring(0, columnsEnd));
            var rows = Tuples(application, rowsEnd < 0 ? string.Empty : mdxQuery.Substring(Math.Max(columnsEnd, 0), rowsEnd - Math.Max(columnsEnd, 0)));
            var slicer = where < 0 ? new List<Member>() : MembersOf(application, mdxQuery.Substring(where));
            var data = new SmartArray(rows.Count, columns.Count, false);
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < columns.Count; c++)
                {
                    var members = rows[r].AxisTupleMembers.Concat(columns[c].AxisTupleMembers).Concat(slicer)
                        .GroupBy(m => (string)m.Dimension.ID).ToDictionary(g => g.Key, g => (string)g.First().Code, StringComparer.OrdinalIgnoreCase);
                    var value = LocalServer.Instance.GetValue(EnvironmentName, application.ApplicationName, members);
                    data.SetValue(value.HasValue ? (object)(double)value.Value : null, r, c);
                }
            return new ReportResult { RowAxisTuples = rows, ColAxisTuples = columns, Data = data, IsLargeKeyFigure = false };
        }

        // The members of the model that a text names by their unique names, in the order named.
        private static List<Member> MembersOf(OlapApplication application, string text) =>
            UniqueName.Matches(text).Cast<Match>().Select(m => application.GetMemberFromUniqueName(m.Value)).Where(m => m != null).Distinct().ToList();

        // The tuples of an axis: every combination of one member of each dimension it names; one empty tuple when it names none.
        private static List<AxisTuple> Tuples(OlapApplication application, string axis)
        {
            var tuples = new List<List<Member>> { new List<Member>() };
            foreach (var dimension in MembersOf(application, axis).GroupBy(m => m.Dimension))
                tuples = tuples.SelectMany(t => dimension.Select(m => t.Concat(new[] { m }).ToList())).ToList();
            return tuples.Select(t => new AxisTuple { AxisTupleMembers = t }).ToList();
        }

        private static int Find(string text, string pattern)
        {
            var match = Regex.Match(text, pattern, RegexOptions.IgnoreCase);
            return match.Success ? match.Index : -1;
        }

        // The members of the dimension (of the hierarchy when one is given) whose property (Caption, ID or Code) is one of the
        // texts, keyed by the text they match: exactly, or as the text begins when a search that is not an exact match is asked.
        public Dictionary<string, Member> QueryMembers(List<string> membersToLoad, object extactMatchString, string arg2, Dimension targetDimension, Hierarchy targetHierarchy, object arg5, bool arg6, object arg7, object arg8, IOlapApplication targetApplication, object arg10, bool arg11)
        {
            var result = new Dictionary<string, Member>();
            var hierarchies = targetHierarchy != null ? new List<Hierarchy> { targetHierarchy } : targetDimension?.Hierarchies.Cast<Hierarchy>().ToList() ?? new List<Hierarchy>();
            bool exact = extactMatchString == null || Equals(extactMatchString, SearchOption.ExtactMatchString);
            foreach (var text in membersToLoad ?? new List<string>())
            {
                var member = hierarchies.SelectMany(h => h.Members).FirstOrDefault(m =>
                {
                    string value = string.Equals(arg2, "ID", StringComparison.OrdinalIgnoreCase) ? m.ID : string.Equals(arg2, "Code", StringComparison.OrdinalIgnoreCase) ? (string)m.Code : (string)m.Caption;
                    return value != null && (exact ? string.Equals(value, text, StringComparison.OrdinalIgnoreCase) : value.StartsWith(text ?? string.Empty, StringComparison.OrdinalIgnoreCase));
                });
                if (member != null && !result.ContainsKey(text))
                    result.Add(text, member);
            }
            return result;
        }
    }
}
