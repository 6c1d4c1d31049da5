// Stand-in for WPFUILayer.ViewModel.ReportManagement.UIHelper, part of a library of the product that the repository does not hold.
// The WPF helpers the report-layout pane uses: an image resource as an ImageSource, the nearest visual ancestor of a type.
// (Its namespace is the one that the three files calling it import and the files calling FPMXLClient.UILayer.Classes.UIHelper do not.)
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WPFUILayer.ViewModel.ReportManagement
{
    public static class UIHelper
    {
        /// <summary>The image as a frozen bitmap source; null when the resource is not an image.</summary>
        public static ImageSource ToImageSource(object image)
        {
            System.Drawing.Image drawingImage = image as System.Drawing.Image;
            if (drawingImage == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                drawingImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }

        public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
