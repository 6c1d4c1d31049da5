// Stand-in for FPMXLClient.BPCProxy.DrillThrough.ToPage.cCustomApplicationMessage, part of a library of the product that the
// repository does not hold: one message of the server in the answer of a drill-through.
namespace FPMXLClient.BPCProxy.DrillThrough.ToPage
{
    public partial class cCustomApplicationMessage
    {
        public string description { get; set; }
    }
}
