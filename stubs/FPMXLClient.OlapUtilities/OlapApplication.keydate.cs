// Stand-in for FPMXLClient.OlapUtilities.OlapApplication (product library): the dimension whose time-dependent
// hierarchies a key date picks; the models of the local server have none.
namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        public Dimension KeyDateDimension { get; set; }
    }
}
