/*
 * Defines a drill-through to an SAP table and the mapping entries used with it. The table type
 * builds its query and connection info on construction and takes a sequential ID from a shared
 * counter. The mapping type carries a target dimension, hierarchy and display setting, plus a
 * source member and property that callers assign later.
 */
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;

namespace FPMXLClient
{
    public class DrillThroughToSAPTable : IDrillThrough
    {


        public string Name { get; set; }

        public DrillThroughSAPQuery Query { get; set; }

        public DrillThroughConnectionInfo ConnectionInfo { get; set; }

        public string ID { get; private set; }

        /// <summary>
        /// Shared by every instance and incremented once per construction, so IDs follow creation
        /// order for the life of the process.
        /// </summary>
        private static int numDrillThrough = 0;


        /// <summary>
        /// Delegates with -1 as the row limit passed to the query.
        /// </summary>
        public DrillThroughToSAPTable(string name, string table)
            : this(name, table, -1)
        {}

        public DrillThroughToSAPTable(string name, string table, int nbRowsMax)
        {
            Name = name;

            Query = new DrillThroughSAPQuery(table, nbRowsMax);
            ConnectionInfo = new DrillThroughConnectionInfo();

            IsMonoServer = true;
            IsEPMSheet = true;

            // The counter is incremented before use, so the first table gets DrillSAPTableID1 and
            // the second DrillSAPTableID2.
            numDrillThrough++;

            ID = "DrillSAPTableID" + numDrillThrough;
        }

        public string VBABefore { get; set; }

        public string VBAAfter { get; set; }

        public bool IsMonoServer { get; set; }

        public bool IsEPMSheet { get; set; }

        /// <summary>
        /// Method called only when we are in test mode.
        /// </summary>
        internal static void ResetDrillThroughId()
        {
            // After a reset the next instance is numbered 1 again, so IDs repeat ones handed out
            // earlier.
            numDrillThrough = 0;
        }

    }

    public class DrillThroughSAPMappingInfo : IDrillThroughMappingInfo
    {
        public string param { get; set; }

        public DisplayInfo InfoToDisplay { get; set; }

        /// <summary>
        /// Gets or sets the element dimension.
        /// </summary>
        /// <value>
        /// The element dimension.
        /// </value>
        public Dimension TargetDimension { get; set; }

        /// <summary>
        /// Gets or sets the hierarchy.
        /// </summary>
        /// <value>
        /// The hierarchy.
        /// </value>
        public Hierarchy TargetHierarchy { get; set; }

        public Member SourceMember { get; set; }

        public string Property { get; set; }

        /// <summary>
        /// Only the three targets are set here; param, SourceMember and Property stay null until
        /// assigned.
        /// </summary>
        public DrillThroughSAPMappingInfo(Dimension targetDimension, Hierarchy targetHierarchy,
            DisplayInfo infoToDisplay)
        {
            InfoToDisplay = infoToDisplay;
            TargetHierarchy = targetHierarchy;
            TargetDimension = targetDimension;
        }
    }


}
