// Stand-in for FPMXLClient.Office.UserConnectionManager (product library): the IUserConnectionManager service that ObjectHelper registers.
namespace FPMXLClient.Office
{
    public partial class UserConnectionManager : global::FPMXLClient.Connection.IUserConnectionManager
    {
    }
}
