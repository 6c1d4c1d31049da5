/*
 * Picks the auto-update controller for a connection class. Only Bpc and BpcNW get a new
 * BPCAutoUpdateController. Books, Smart, Sac, BFC and S4CMBC return null, and so does any value
 * the switch does not list, so callers must handle a null result.
 */
using FPMXLClient.Common;
using FPMXLClient.Common.AutoUpdate;
using FPMXLClient.Forms.Classes;

namespace FPMXLClient.AutoUpdate
{
    internal class AutoUpdateControllerFactory
    {
        /// <summary>
        /// This method create the convenient AutoUpdate controller depending on the connection class
        /// </summary>
        /// <param name="connectionClass">BPC, B1, EPMIB..</param>
        /// <returns>A specific instance of IAutoUpdateController</returns>
        public static IAutoUpdateController CreateAutoUpdateController(ConnectionClass connectionClass)
        {
            IAutoUpdateController autoUpdateController = null;
            switch (connectionClass)
            {
                case ConnectionClass.Books:
                    autoUpdateController = null;
                    break;
                // Both BPC variants fall through to the same controller type.
                case ConnectionClass.Bpc:
                case ConnectionClass.BpcNW:
                    autoUpdateController = new BPCAutoUpdateController();
                    break;
                case ConnectionClass.Smart:
                    autoUpdateController = null;
                    break;
                case  ConnectionClass.Sac:
                    autoUpdateController = null;
                    break;
                case ConnectionClass.BFC:
                case ConnectionClass.S4CMBC:
                    autoUpdateController = null;
                    break;
            }
            // Still null here when the switch matched no case.
            return autoUpdateController;
        }
    }
}
