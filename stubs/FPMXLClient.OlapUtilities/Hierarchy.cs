// Stand-in for FPMXLClient.OlapUtilities.Hierarchy, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class Hierarchy
    {
        public dynamic Code { get; set; }
        public dynamic DefaultMember { get; set; }
        public System.Collections.Generic.List<Member> GetAllMembers(IOlapApplication olapApp) => new System.Collections.Generic.List<Member>(Members);
        // The members of the hierarchy, parents before their children (the server fills them).
        public System.Collections.Generic.List<Member> Members { get; } = new System.Collections.Generic.List<Member>();
        public bool IsPhysical { get; set; }
        public Dimension Parent { get => base.Parent; set => base.Parent = value; }
    }
}
