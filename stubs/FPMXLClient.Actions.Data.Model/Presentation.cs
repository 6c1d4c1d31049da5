// Stand-in for FPMXLClient.Actions.Data.Model.Presentation of the product's action library (not in the
// repository): how a business-process-flow action link is presented (its names and description).
namespace FPMXLClient.Actions.Data.Model
{
    public partial class Presentation
    {
        public string[] Name { get; set; }
        public string Description { get; set; }
    }
}
