// Stand-in for FPMXLClient.Actions.Data.Model.Property, a property of a business-process-flow action as the
// planning server's action service describes it (the product's library that holds it is not in the repository).
namespace FPMXLClient.Actions.Data.Model
{
    public partial class Property
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
