namespace FPMXLClient
{
    // This class provides an appropiate provider of IOfficeFileInformation
    // regarding a given logon
    using FPMXLClient.Common;

    internal class OfficeFileExtraInformationFactory
    {
        public static IOfficeFileExtraInformation BuildOfficeFileExtraInformationProvider(ConnectionDescriptor fileManagementConnectionDesc)
        {
            // Manage nulls
            if (fileManagementConnectionDesc == null)
            {
                return null;
            }

            // Build provider from provider
            IOfficeFileExtraInformation ret = null;
            if (fileManagementConnectionDesc.IsFireFly())
            {
                return new FireflyOfficeFileInformation();
            }
            return ret;
        }
    }
}
