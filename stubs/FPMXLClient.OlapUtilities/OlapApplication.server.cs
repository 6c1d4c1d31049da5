// Stand-in for FPMXLClient.OlapUtilities.OlapApplication, part of a library of the product that the repository does not hold.
// This part keeps the dimensions the server answers with (FPMXLClient.Connection.LocalServer) and finds dimensions,
// hierarchies and members among them by id or code (case-insensitive).
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        private readonly List<Dimension> _dimensions = new List<Dimension>();

        public void AddDimension(Dimension dimension)
        {
            if (dimension != null && !_dimensions.Contains(dimension))
                _dimensions.Add(dimension);
        }

        private static bool Same(object left, string right) => string.Equals(left as string, right, StringComparison.OrdinalIgnoreCase);

        private Dimension FindDimension(string name) => name == null ? null : _dimensions.FirstOrDefault(d => Same(d.ID, name) || Same(d.Caption, name));

        private Hierarchy FindHierarchy(string name) => name == null ? null : _dimensions.SelectMany(d => d.Hierarchies).FirstOrDefault(h => Same(h.ID, name) || Same(h.Code, name));

        // A hierarchy of the dimension of that name (by id or caption), by its id or code.
        private Hierarchy FindHierarchy(string name, string dimensionName) =>
            name == null ? null : FindDimension(dimensionName)?.Hierarchies.FirstOrDefault(h => Same(h.ID, name) || Same(h.Code, name));

        // The members a text names: by unique name, id or caption.
        private List<Member> MembersOfName(string name) =>
            string.IsNullOrWhiteSpace(name) ? new List<Member>()
                : _dimensions.SelectMany(d => d.Hierarchies).SelectMany(h => h.Members).Where(m => Same(m.ID, name.Trim()) || Same(m.Code, name.Trim()) || Same(m.Caption, name.Trim())).ToList();

        // A member by its unique name ([Dim].[Hierarchy].[Id]) or by its id, in the dimension when one is given.
        private Member FindMember(string name, Dimension dimension)
        {
            if (name == null)
                return null;
            var members = (dimension == null ? _dimensions : new List<Dimension> { dimension }).SelectMany(d => d.Hierarchies).SelectMany(h => h.Members);
            return members.FirstOrDefault(m => Same(m.ID, name)) ?? members.FirstOrDefault(m => Same(m.Code, name));
        }
    }
}
