/*
 * Resolves a connection string to a connection descriptor. It first looks for a saved user
 * connection whose name equals the string, and otherwise converts the string through the add-in
 * automation layer and builds a descriptor from the result. The wrapper exposes the static lookup
 * through an interface.
 */
using FPMXLClient.Common;

namespace FPMXLClient
{
    using System;
    using System.Linq;
    using FPMXLClient.Logging;
    using FPMXLClient.Office;

    // Helper. Converts connection strings to connection descriptors
    public class ConnectionDescriptorHelperWrapper : IConnectionDescriptorHelper
    {
        public IConnectionDescriptor GetConnectionDescriptor(string connectionString)
        {
            return ConnectionDescriptorHelper.GetConnectionDescriptor(connectionString);
        }
    }
    public class ConnectionDescriptorHelper
    {
        public static ConnectionDescriptor GetConnectionDescriptor(string connectionString)
        {
            try
            {
                // Any error while loading saved connections is swallowed here, so a failing
                // connection store falls through to conversion instead of aborting.
                try
                {
                    var existingConnections = 
                        UserConnectionManager.Instance
                        .LoadAllUserConnections();

                    // The match is an exact, case-sensitive comparison on the name, and the first
                    // saved connection that matches wins.
                    var candidate =
                         existingConnections.FirstOrDefault(
                             p => p.Name == connectionString);

                    if (candidate != null)
                        return candidate.ConnectionDescriptor;
                }
                catch
                {
                    // Fall back to converting the connection string
                }

                var convertedrspString = EPMAddInAutomation.ConvertConnectionString(connectionString);
                var retVal = ConnectionDescriptor.BuildFromName(convertedrspString);
                return retVal;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);

                // This is an exact type check, so only InvalidArgException itself keeps its type
                // and subclasses become FPMXLClientException; in both cases the new exception
                // carries only the message.
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
        }
    }
}
