using System.Collections.Generic;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    /// <summary>
    /// Base for modules that only work with BPC10 connections
    /// </summary>
    public abstract class BPC10ModuleConnectionManager : ModuleConnectionManager
    {
        protected override void FilterConnections(List<IUserConnection> userConnections)
        {
            userConnections.RemoveAll(uc => !(uc is BPC10UserConnection));
        }
    }
}
