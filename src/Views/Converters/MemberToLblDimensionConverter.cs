/*
 * Multi-value WPF converter that builds a label for a member's dimension. values[0] must be the
 * Member and values[1] the OlapApplication; if either is missing or of another type, the result is
 * an empty string.
 */
using System;
using System.Windows.Data;
using FPMXLClient.OlapUtilities;
using FPMXLClient.WPFUILayer.ViewModel.ReportManagement;

namespace FPMXLClient.Views.Converters
{
    class MemberToLblDimensionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var member = values[0] as Member;
            var application = values[1] as OlapApplication;

            if (application != null && member != null)
            {
                // When hierarchy members can be mixed, the label is only the dimension caption.
                // Otherwise it is "Dimension.Hierarchy", so captions Time and Fiscal give
                // "Time.Fiscal".
                Element dimOrHier = (application.CanMixHierarchyMembers) ? member.Dimension : member.Hierarchy;
                string dimName = (application.CanMixHierarchyMembers) ? dimOrHier.Caption : string.Format("{0}.{1}", member.Dimension.Caption, dimOrHier.Caption);
                return dimName;
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
