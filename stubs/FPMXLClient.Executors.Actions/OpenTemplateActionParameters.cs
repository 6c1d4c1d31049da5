// Stand-in for FPMXLClient.Executors.Actions.OpenTemplateActionParameters, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Executors.Actions
{
    public partial class OpenTemplateActionParameters : global::FPMXLClient.OlapUtilities.OpenServerFileActionParameters
    {
    }
}
