/*
 * WPF value converter that turns an ActionLinkDocumentType into the matching icon image from the
 * FPMXLClient.Common assembly's resources. It supports one direction only: ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using FPMXLClient.Actions.Data.Model;

namespace FPMXLClient.Views.Converters
{
    public class ActionLinkDocumentTypeToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or any value that is not this enum yields null, so the bound image shows
            // nothing.
            if (!(value is ActionLinkDocumentType))
            {
                return null;
            }

            var target = (ActionLinkDocumentType)value;
            switch (target)
            {
                case ActionLinkDocumentType.None:
                    // Each call creates a new BitmapImage from a relative pack URI that points
                    // into the FPMXLClient.Common assembly.
                    return new BitmapImage(new Uri("/FPMXLClient.Common;component/Resources/DefaultTarget.png", UriKind.Relative));
                case ActionLinkDocumentType.Word:
                    return new BitmapImage(new Uri("/FPMXLClient.Common;component/Resources/DocumentTarget.png", UriKind.Relative));
                case ActionLinkDocumentType.Powerpoint:
                    return new BitmapImage(new Uri("/FPMXLClient.Common;component/Resources/PresentationTarget.png", UriKind.Relative));
                case ActionLinkDocumentType.Excel:
                    return new BitmapImage(new Uri("/FPMXLClient.Common;component/Resources/SpreadsheetTarget.png", UriKind.Relative));
                // Values outside the four named members, such as an integer cast to the enum, also
                // produce no image.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, because writing a value back
            // throws.
            throw new NotImplementedException();
        }
    }
}
