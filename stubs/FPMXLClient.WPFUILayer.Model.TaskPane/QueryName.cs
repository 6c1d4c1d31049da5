// Stand-in for FPMXLClient.WPFUILayer.Model.TaskPane.QueryName of the product's WPF UI library (not in the
// repository): a query listed in the task pane's default-connection section.
namespace FPMXLClient.WPFUILayer.Model.TaskPane
{
    public class QueryName
    {
        public string Name { get; set; }
        public string TechnicalName { get; set; }
        public string DisplayName { get; set; }

        public override string ToString()
        {
            return DisplayName ?? Name;
        }
    }
}
