/*
 * Picks the data template for a connection-manager tree item by its ItemType: connection items get
 * ConnectionDataTemplate, planning function items get PlanningFunctionTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using FPMXLClient.ViewModel.TaskPane.Connections;

namespace FPMXLClient.Views.TemplateSelector
{
    public class PlanningFunctionPaneActionBarTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ConnectionDataTemplate { get; set; }
        public DataTemplate PlanningFunctionTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var treeItem = item as ConnectionManagerTreeItemViewModel;

            // Any other object, including null, gets no template, and so does any item type other
            // than the two cases below.
            if (treeItem == null)
                return null;

            switch (treeItem.ItemType)
            {
                case ItemType.Connection:
                    return ConnectionDataTemplate;
                case ItemType.PlanningFunction:
                    return PlanningFunctionTemplate;
                default:
                    return null;
            }
        }
    }
}
