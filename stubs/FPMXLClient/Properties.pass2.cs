// Stand-in for FPMXLClient.Properties, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial class Properties
    {
        public static dynamic IDS_CELLBASED_SHEET { get; set; }
        public static dynamic IDSE_ERR_CONNECTION_NOT_MADE { get; set; }
        public static dynamic IDSE_ERR_TITLE_GENERAL { get; set; }
        public static dynamic InvariantResources { get; set; }
    }
}
