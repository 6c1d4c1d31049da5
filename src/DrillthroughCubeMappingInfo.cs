using FPMXLClient.OlapUtilities;
using System.Xml.Serialization;

namespace FPMXLClient
{
    /// <summary>
    /// This class stores cube mapping info
    /// </summary>
    public class DrillThroughCubeMappingInfo : IDrillThroughMappingInfo
    {
        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        public string param { get; set; }
        /// <summary>
        /// Gets or sets the target dimension.
        /// </summary>
        public Dimension TargetDimension { get; set; }
        /// <summary>
        /// Gets or sets the target hierarchy.
        /// </summary>
        public Hierarchy TargetHierarchy { get; set; }
        /// <summary>
        /// Gets or sets the source member.
        /// </summary>
        public Member SourceMember { get; set; }

        /// <summary>
        /// Create a new DrillThroughCubeMappingInfo object
        /// </summary>
        public DrillThroughCubeMappingInfo()
        {
        }

        /// <summary>
        /// Create a new DrillThroughCubeMappingInfo object for the given target dimension and hierarchy
        /// </summary>
        /// <param name="targetDimension">The target dimension</param>
        /// <param name="targetHierarchy">The target hierarchy</param>
        public DrillThroughCubeMappingInfo(Dimension targetDimension, Hierarchy targetHierarchy)
        {
            TargetDimension = targetDimension;
            TargetHierarchy = targetHierarchy;
        }
    }
}
