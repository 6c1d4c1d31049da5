// Stand-in for FPMXLClient.ReportManagement.Overload.MembersSelecParser.SelectionParser (product library): the ISelectionParser service that ObjectHelper registers.
namespace FPMXLClient.ReportManagement.Overload.MembersSelecParser
{
    public partial class SelectionParser : global::FPMXLClient.Connection.ISelectionParser
    {
    }
}
