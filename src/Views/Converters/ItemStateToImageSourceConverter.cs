using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using FPMXLClient.ViewModel.TaskPane.Connections;

namespace FPMXLClient.Views.Converters
{
	/// <summary>
	/// Converter that translate an ItemState to an Image.
	/// </summary>
	public class ItemStateToImageSourceConverter : IValueConverter
	{
		#region Implementation of IValueConverter

		/// <summary>
		/// Converts a value. 
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var itemType = (Type) parameter;
			var state = (ItemState) value;

			if (itemType.IsAssignableFrom(typeof(ConnectionTreeItemViewModel)))
			{
				switch (state)
				{
					case ItemState.Active:
						return new BitmapImage(new Uri("/FPMXLClient.WPFUILayer;component/Images/ActiveConnection.png", UriKind.Relative));
					case ItemState.Inactive:
						return new BitmapImage(new Uri("/FPMXLClient.WPFUILayer;component/Images/InactiveConnection.png", UriKind.Relative));
					case ItemState.Missing:
						return new BitmapImage(new Uri("/FPMXLClient.WPFUILayer;component/Images/MissingConnection.png", UriKind.Relative));
					default:
						return null;
				}
			}
			
			if (itemType.IsAssignableFrom(typeof(ConnectionContainerTreeItemViewModel)))
			{
				switch (state)
				{
					case ItemState.Active:
						return new BitmapImage(new Uri("/FPMXLClient.WPFUILayer;component/Images/ActiveSheet.png", UriKind.Relative));
					case ItemState.Inactive:
						return new BitmapImage(new Uri("/FPMXLClient.WPFUILayer;component/Images/InactiveSheet.png", UriKind.Relative));
					default:
						return null;
				}
			}

			if (itemType.IsAssignableFrom(typeof(ReportTreeItemViewModel)))
			{
				switch (state)
				{
					case ItemState.Active:
						return new BitmapImage(new Uri("/FPMXLClient.WPFUILayer;component/Images/ActiveReport.png", UriKind.Relative));
					case ItemState.Inactive:
						return new BitmapImage(new Uri("/FPMXLClient.WPFUILayer;component/Images/InactiveReport.png", UriKind.Relative));
				}
			}

			return null;
		}

		/// <summary>
		/// Converts a value back; not supported by this converter.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
