// Stand-in for FPMXLClient.Common.DrillThroughSAPQuery (the product's drill-through library, not in the
// repository): the query of a drill-through to an SAP table, as DrillThrough.xml defines it.
using System.Collections.Generic;

namespace FPMXLClient.Common
{
    public partial class DrillThroughSAPQuery
    {
        public DrillThroughSAPQuery(string table, int nbRowsMax)
        {
            Table = table;
            NbRowsMax = nbRowsMax;
        }

        public string Table { get; private set; }

        /// <summary>The most rows the query returns; -1 for no limit.</summary>
        public int NbRowsMax { get; private set; }

        public List<string> Fields { get; } = new List<string>();

        public string Filter { get; set; }
    }
}
