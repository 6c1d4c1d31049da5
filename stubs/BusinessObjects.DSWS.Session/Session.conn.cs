// Stand-in for BusinessObjects.DSWS.Session.Session (BI platform web-service client): a session opened on a web-service connection.
namespace BusinessObjects.DSWS.Session
{
    public partial class Session
    {
        public Session() { }
        public Session(global::BusinessObjects.DSWS.Connection connection) { Connection = connection; }
        public global::BusinessObjects.DSWS.Connection Connection { get; }
    }
}
