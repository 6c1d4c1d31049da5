// Stand-in for FPMXLClient.ReportManagement.EpmTupleManagerWrapper (product library): the IEpmTupleManager service that ObjectHelper registers.
namespace FPMXLClient.ReportManagement
{
    public partial class EpmTupleManagerWrapper : IEpmTupleManager
    {
    }
}
