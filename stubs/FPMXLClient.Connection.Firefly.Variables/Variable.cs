// Stand-in for FPMXLClient.Connection.Firefly.Variables.Variable, part of a library of the product that the repository does not hold:
// a query variable with the value a caller gives and the member selections made from it.
using System;
using System.Collections.Generic;
using FPMXLClient.OlapUtilities.Variables;

namespace FPMXLClient.Connection.Firefly.Variables
{
    public partial class Variable : IVariable
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public dynamic Values { get; set; } = new List<IVariableMemberSelection>();
        public bool IsMandatory { get; set; }
        public string DisplayedValue
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
