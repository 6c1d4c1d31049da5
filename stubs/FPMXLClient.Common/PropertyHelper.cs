// Stand-in for FPMXLClient.Common.PropertyHelper, part of a library of the product that the repository does not hold.
// The name of the property (or field) that a lambda reads: x => x.Prop, or () => Resources.Prop.
using System;
using System.Linq.Expressions;

namespace FPMXLClient.Common
{
    public partial class PropertyHelper
    {
        public static string GetPropertyName<TItem>(Expression<Func<TItem, object>> propertyAccessor) => MemberName(propertyAccessor?.Body);

        public static string GetPropertyName(Expression<Func<object>> resourceAccessor) => MemberName(resourceAccessor?.Body);

        private static string MemberName(Expression body)
        {
            UnaryExpression conversion = body as UnaryExpression;
            MemberExpression member = (conversion != null ? conversion.Operand : body) as MemberExpression;
            return member != null ? member.Member.Name : null;
        }
    }
}
