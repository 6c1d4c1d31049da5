//------------------------------------------------------------------------------
// Strongly typed access to the strings of InvariantResources.resx.
//------------------------------------------------------------------------------

namespace FPMXLClient.Properties
{
    using System.Globalization;
    using System.Resources;

    internal class InvariantResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("FPMXLClient.Properties.InvariantResources", typeof(InvariantResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string DuplicatedDescriptionErrorMessage
        {
            get { return ResourceManager.GetString("DuplicatedDescriptionErrorMessage", resourceCulture); }
        }

        internal static string DuplicatedIdErrorMessage
        {
            get { return ResourceManager.GetString("DuplicatedIdErrorMessage", resourceCulture); }
        }
    }
}
