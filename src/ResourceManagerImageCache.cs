using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Resources;
using System.Windows.Forms;
using stdole;

namespace FPMXLClient
{
    using FPMXLClient.Common;

    // Helper class to convert image resources to Office PictureDispatch format.
    // Loading complex image resources using VSTO by default is difficult. Eg. naive
    // assignment of a Bitmap or Icon to a Button.Image will not work.
    public class ResourceManagerImageCache
    {
        // The resourceManager to load image resources
        readonly ResourceManager _resourceManager;

        // Cache of already converted ribbon images
        readonly IDictionary<string, IPictureDisp> _ribbonImagesByResource
            = new Dictionary<string, IPictureDisp>();

        public ResourceManagerImageCache(ResourceManager resourceManager)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            _resourceManager = resourceManager;
        }

        public IPictureDisp GetPicture(Expression<Func<object>> resourceAccessor)
        {
            return GetPicture(PropertyHelper.GetPropertyName(resourceAccessor));
        }

        // Gets the image from the resource, converts it to an IPicture and returns it
        public IPictureDisp GetPicture(string resourceName)
        {
            IPictureDisp imageAsPicture;

            // Use cached version if available
            if (_ribbonImagesByResource.TryGetValue(resourceName, out imageAsPicture))
            {
                return imageAsPicture;
            }

            // Obtain resource by name
            var imageAsObject = _resourceManager.GetObject(resourceName, Common.Properties.Resources.Culture);

            // Convert the resource to a picture
            imageAsPicture = TryConvertToPicture(imageAsObject);

            // Cache converted image
            _ribbonImagesByResource.Add(resourceName, imageAsPicture);

            return imageAsPicture;
        }

        // .NET is limited to constructing handles for Bitmap or Icon
        private static IPictureDisp TryConvertToPicture(object resource)
        {
            IPictureDisp imageAsPicture = null;

            // If resource is an icon, convert it to a bitmap first
            Bitmap imageAsBitmap = resource as Bitmap;
            if (imageAsBitmap == null && resource is Icon)
            {
                imageAsBitmap = ((Icon)resource).ToBitmap();
            }

            // Convert the image to a PictureDispatch
            imageAsPicture = (imageAsBitmap == null) ? null
                : AxHostConverter.ImageToPictureDisp(imageAsBitmap);

            // Dispose bitmap if necessary
            if (imageAsBitmap != null)
            {
                imageAsBitmap.Dispose();
            }

            return imageAsPicture;
        }

        // Utility class providing Image to PictureDispatch conversion
        internal class AxHostConverter : AxHost
        {
            private AxHostConverter() : base(string.Empty) { }
            public static IPictureDisp ImageToPictureDisp(Image image)
            {
                return (IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
            }
            public static Image PictureDispToImage(IPictureDisp pictureDisp)
            {
                return AxHost.GetPictureFromIPicture(pictureDisp);
            }
        }
    }
}
