/*
 * One-way WPF value converter that yields the Text of an ElementContainerViewModel, or an empty
 * string for null or any other type.
 */
using System;
using System.Windows.Data;
using FPMXLClient.WPFUILayer.ViewModel.ReportManagement;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Converters
{
    public class HierarchyToDragStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var value1 = value as ElementContainerViewModel;

            if (value1 != null)
            {
                return value1.Text;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is unsupported, so a binding must stay one-way.
            throw new NotSupportedException();
        }

        #endregion
    }
}
