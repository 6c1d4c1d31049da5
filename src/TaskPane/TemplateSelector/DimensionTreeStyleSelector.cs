using System;
using WPFUILayer.ViewModel.ReportManagement;
using System.Windows;
using System.Windows.Controls;

namespace FPMXLClient.TaskPane.TemplateSelector
{
    public class DimensionTreeStyleSelector : StyleSelector
    {
        public Style DimensionStyle { get; set; }

        public Style DimensionHierarchiesStyle { get; set; }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.Style"/> based on custom logic.
        /// </summary>
        /// <param name="item">The content.</param>
        /// <param name="container">The element to which the style will be applied.</param>
        /// <returns>Returns an application-specific style to apply.</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            ElementContainerViewModel cont = item as ElementContainerViewModel;

            if (cont != null)
            {
                if (cont.HideHierarchies)
                {
                    return DimensionHierarchiesStyle;
                }
                else
                {
                    return DimensionStyle;
                }
            }
            else
            {
                throw new NotSupportedException("[DimensionTreeTemplateSelector] ItemType not supported.");
            }
        }
    }
}
