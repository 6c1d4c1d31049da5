// Stand-in for FPMXLClient.OlapUtilities.Utilities.FilteringRule, part of a library of the product that the repository does not hold.
// A rule on a property of a dimension's members (property, comparison operator, value, a second value for a range). The
// filter of EPMContextMember and of the member selector API is one rule or several joined by ';', each written
// PROPERTY OPERATOR VALUE with one of the comparison operators (PARENTH1=WORLD;ID<>US); a member passes a filter when it
// passes every rule.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FPMXLClient.OlapUtilities.Utilities
{
    public partial class FilteringRule
    {
        public FilteringRule() {  }
        public dynamic DimName { get; set; }
        public dynamic HierarchyName { get; set; }
        public dynamic HighValue { get; set; }
        public dynamic LowValue { get; set; }
        public dynamic Operator { get; set; }
        public dynamic Property { get; set; }
        public dynamic PropertyId { get; set; }

        // The rules of a filter on the dimension's properties; none, with the message that says why, for a filter that is not
        // written as above or that names a property the dimension does not have.
        public static List<FilteringRule> FromEPMContextMemberFilter(object takedDimension, string newFilter, out string errorMsg, object applicationFromEVCVW)
        {
            errorMsg = null;
            var dimension = takedDimension as global::FPMXLClient.OlapUtilities.Dimension;
            if (dimension == null || string.IsNullOrWhiteSpace(newFilter))
                return null;
            var rules = new List<FilteringRule>();
            foreach (var text in newFilter.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()))
            {
                var found = ComparisonOperators.OrderByDescending(o => o.Length).Select(o => new { Operator = o, At = text.IndexOf(o, StringComparison.Ordinal) })
                    .Where(f => f.At > 0).OrderBy(f => f.At).FirstOrDefault();
                if (found == null)
                {
                    errorMsg = "The filter \"" + text + "\" is not written PROPERTY OPERATOR VALUE with one of " + string.Join(" ", ComparisonOperators) + ".";
                    return null;
                }
                var name = text.Substring(0, found.At).Trim();
                var property = dimension.FindProperty(name) as global::FPMXLClient.OlapUtilities.Property;
                if (property == null)
                {
                    errorMsg = "The filter \"" + text + "\" names no property of the dimension " + dimension.ID + ": " + name + ".";
                    return null;
                }
                rules.Add(new FilteringRule
                {
                    Dimension = dimension, DimName = dimension.ID, Property = property, PropertyId = property.Name,
                    Operator = found.Operator, LowValue = text.Substring(found.At + found.Operator.Length).Trim().Trim('"'),
                });
            }
            return rules;
        }

        // Whether the member's value of the rule's property compares with the rule's value as its operator says (as numbers
        // when both are numbers, else as texts, case-insensitively); between the two values for a range.
        internal bool Accepts(global::FPMXLClient.OlapUtilities.Member member, object application)
        {
            string value = Convert.ToString(member.GetPropertyValue(Property, application), CultureInfo.InvariantCulture) ?? string.Empty;
            int low = Compare(value, Convert.ToString(LowValue));
            if (HighValue != null && !string.IsNullOrEmpty((string)Convert.ToString(HighValue)))
                return low >= 0 && Compare(value, Convert.ToString(HighValue)) <= 0;
            switch ((string)Operator)
            {
                case "=": return low == 0;
                case "<>": case "!=": return low != 0;
                case "<": return low < 0;
                case ">": return low > 0;
                case "<=": return low <= 0;
                case ">=": return low >= 0;
                default: return false;
            }
        }

        private static int Compare(string left, string right)
        {
            double a, b;
            if (double.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out a) && double.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                return a.CompareTo(b);
            return string.Compare(left, right, StringComparison.OrdinalIgnoreCase);
        }
    }
}
