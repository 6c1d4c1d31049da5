// Stand-in for FPMXLClient.Connection.Extensibility.ConnectionEditorUserControl (second part): the user connection
// that Init hands to the editor and the connection an editor builds, as its subclasses in src/ read and set them.
namespace FPMXLClient.Connection.Extensibility
{
    public partial class ConnectionEditorUserControl
    {
        public global::FPMXLClient.Connection.UserConnection UserConnection { get; set; }
        public global::FPMXLClient.Connection.ODBOConnection Connection { get; set; }
    }
}
