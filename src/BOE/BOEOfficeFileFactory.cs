/*
 * Creates the BOE Office file variant that matches the running Office application's version.
 */
using FPMXLClient.Office;

namespace FPMXLClient.BOE
{
    internal class BOEOfficeFileFactory
    {
        public static IBOEOfficeFile Create()
        {
            // A version above 14 gets the 2013 variant; 14 or lower gets the base one.
            if (OfficeApplicationManager.OfficeApplication.GetVersion() > 14)
                return new BOEOfficeFile2013();
            else
                return new BOEOfficeFile();
        }
    }
}
