using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using System.Xml.Serialization;

namespace FPMXLClient
{
    /// <summary>
    /// Defines a class containing all Drillthrough Queries to Cube information.
    /// </summary>
    public class DrillThroughToCube : IDrillThrough
    {
        static int numDrillThrough;
        /// <summary>
        /// Gets or sets name of the Drillthrough query.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets IsEPMSheet value for the drillthrough query.
        /// </summary>
        public bool IsEPMSheet { get; set; }
        /// <summary>
        /// Gets or sets the query template of the drillthrough query
        /// </summary>
        public string Query { get; set; }
        /// <summary>
        /// Gets or sets the connection information.
        /// </summary>
        public DrillThroughConnectionInfo ConnectionInfo { get; set; }
        /// <summary>
        /// Gets the unique ID for this object
        /// </summary>
        public string ID { get; private set; }
        /// <summary>
        /// Gets or sets the VBAbefore.
        /// </summary>
        public string VBABefore { get; set; }

        /// <summary>
        /// Gets or sets the VBAAfter.
        /// </summary>
        public string VBAAfter { get; set; }

        /// <summary>
        /// Gets or Sets IsMonoServer value for the drillthrough query
        /// </summary>
        public bool IsMonoServer { get; set; }
        /// <summary>
        /// Gets or sets the Drillthrough option at the time of drilling
        /// </summary>
        public bool DisplayProperty { get; set; }
        /// <summary>
        /// Gets or sets the Drillthrough option at the time of drilling
        /// </summary>
        public bool DisplayDescription { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="DrillThroughToCube"/> class using the specified Name and Query.
        /// </summary>
        /// <param name="name">The name og the Drillthrough Query</param>
        /// <param name="query">The query template of the drillthrough query</param>
        public DrillThroughToCube(string name, string query)
        {
            Name = name;
            Query = query;
            ConnectionInfo = new DrillThroughConnectionInfo();
            VBABefore = string.Empty;
            VBAAfter = string.Empty;
            IsMonoServer = true;
            IsEPMSheet = true;
            DisplayProperty = true;
            DisplayDescription = true;
            numDrillThrough++;
            ID = "DrillCubeID" + numDrillThrough;
        }
        internal static void ResetDrillThroughId()
        {
            numDrillThrough = 0;
        }
    }
}
