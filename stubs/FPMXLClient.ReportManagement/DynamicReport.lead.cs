// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the
// repository): the report's OLAP application as the report interface hands it out.
namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        // The serialization of a report belongs to the report engine, which the stand-in does not rebuild.
        public void GenerateSerializationInfo()
        {
        }

        global::FPMXLClient.OlapUtilities.OlapApplication IDynamicReport.OlapApplication => OlapApplication as global::FPMXLClient.OlapUtilities.OlapApplication;
    }
}
