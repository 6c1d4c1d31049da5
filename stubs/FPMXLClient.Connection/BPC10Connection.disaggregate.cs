// Stand-in for FPMXLClient.Connection.BPC10Connection (product library): what makes it a connection to a planning
// server (IBPCConnection). Comments are set per model (element CommentConfig of the environment in LocalServer.xml). A
// disaggregation shares a value of a parent cell among the base members under each parent member of the cell's
// tuple on the report's axes, in proportion to the values they hold (equal parts when they hold none); a percentage
// changes the cell's total by that percentage. The values are written to the local server (LocalServer.Values.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection : IBPCConnection
    {
        public global::FPMXLClient.Common.BPC10CommentConfig CommentConfigOnApplication(object applicationName)
        {
            var element = LocalServer.Instance.GetEnvironment((string)GetAppSetName()).Elements("CommentConfig")
                .FirstOrDefault(c => string.Equals((string)c.Attribute("Model"), Convert.ToString(applicationName), StringComparison.OrdinalIgnoreCase));
            return element == null ? null : new global::FPMXLClient.Common.BPC10CommentConfig { Enabled = (bool?)element.Attribute("Enabled") == true, MaxCommentValueLength = (int?)element.Attribute("MaxLength") ?? 0 };
        }

        private static IEnumerable<Member> BaseMembersUnder(Member member)
        {
            var children = member.Hierarchy?.Members.Where(m => ReferenceEquals(m.Parent, member)).ToList() ?? new List<Member>();
            return children.Count == 0 ? new[] { member } : children.SelectMany(BaseMembersUnder);
        }

        public void Disagreggate(object activeApplication, global::FPMXLClient.UILayer.Observers.BPC10Disaggregation disaggregation)
        {
            var environment = (string)GetAppSetName();
            var model = (activeApplication as OlapApplication)?.ApplicationName ?? (string)GetActiveApplicationName();
            var axisDimensions = ((IEnumerable<Dimension>)disaggregation.AxisDimensions).Select(d => d.ID).ToList();
            var targets = new List<List<Member>> { new List<Member>() };
            foreach (var member in disaggregation.Tuple)
            {
                var under = axisDimensions.Contains(member.Dimension?.ID) ? BaseMembersUnder(member).ToList() : new List<Member> { member };
                targets = targets.SelectMany(t => under.Select(m => t.Concat(new[] { m }).ToList())).ToList();
            }
            var current = targets.Select(t => LocalServer.Instance.GetValue(environment, model, LocalServer.MembersOf(t)) ?? 0m).ToList();
            decimal sum = current.Sum();
            decimal value = disaggregation.Value?.Value ?? 0m;
            decimal total = disaggregation.IsPercentage ? sum * (1m + value / 100m) : value;
            for (int i = 0; i < targets.Count; i++)
                LocalServer.Instance.SetValue(environment, model, LocalServer.MembersOf(targets[i]), sum == 0m ? total / targets.Count : total * current[i] / sum);
        }
    }
}
