// Stand-in for FPMXLClient.ReportManagement.QueriesManagerFactory (product library): the IQueriesManagerFactory service that ObjectHelper registers.
namespace FPMXLClient.ReportManagement
{
    public partial class QueriesManagerFactory : IQueriesManagerFactory
    {
    }
}
