/*
 * Picks a row brush from a HierarchyUsage value for WPF bindings: the three locked usages
 * (explicit, implicit equivalent and implicit linked) give LockedBrush, and every other value
 * gives StandardBrush.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Converters
{
    /// <summary>
    /// Converter to color the rows based on their locked usage
    /// </summary>
    public class HierarchyLockedDependanceToBrushConverter : IValueConverter
    {

        public SolidColorBrush StandardBrush { get; set; }
        public SolidColorBrush LockedBrush { get; set; }
        
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a HierarchyUsage, including null, makes this cast throw.
            HierarchyUsage mode = ((HierarchyUsage)value);
            switch(mode)
            {
                case HierarchyUsage.ExplicitLocked:
                case HierarchyUsage.ImplicitEquivalentLocked:
                case HierarchyUsage.ImplicitLinkedLocked:
                    return LockedBrush;
                default:
                    return StandardBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a binding that tries to write back throws.
            throw new NotSupportedException();
        }

        #endregion
    }
    
}
