/*
 * Static helpers that turn a connection string into a connection descriptor, a live connection and
 * an OLAP application. They also convert errors for automation callers and reach Office through
 * the registry and COM. GetConnectionDescriptor first looks for a saved user connection with that
 * exact name, and otherwise converts the string and builds a descriptor by name. Both
 * GetApplication overloads and GetConnectionAndApplication then go through
 * ConnectionManager.GetConnection and the descriptor's application name. Failures in descriptor
 * resolution are logged and rethrown as InvalidArgException or FPMXLClientException, and
 * ManageException applies a similar mapping to exceptions from other callers.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using FPMXLClient.Logging;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Connection;
using FPMXLClient.Connection.ADOMD;
using FPMXLClient.Office;
using Microsoft.Win32;
using System.Web;

namespace FPMXLClient
{
    public static class EPMExcelClientHelper
    {
        /// <summary>
        /// Resolution order matters: a saved user connection whose Name equals the input exactly
        /// wins, and only otherwise is the string converted and parsed. Any error while loading
        /// saved connections is swallowed, so the conversion path still runs.
        /// </summary>
        public static ConnectionDescriptor GetConnectionDescriptor(string connectionString)
        {
            try
            {
                try
                {
                    IUserConnection userConnectionFromUserConnectionString = UserConnectionManager.Instance.LoadAllUserConnections().FirstOrDefault(p=> p.Name == connectionString);
                    if(null != userConnectionFromUserConnectionString)
                        return userConnectionFromUserConnectionString.ConnectionDescriptor;
                }
                catch
                {
                    // ok.
                }

                string realConnectionString = EPMAddInAutomation.ConvertConnectionString(connectionString);

                return ConnectionDescriptor.BuildFromName(realConnectionString);
            }
            catch (Exception ex)
            {
                // Every failure is logged and then rethrown with only its message kept. Only an
                // exception whose runtime type is exactly InvalidArgException keeps that type,
                // because GetType is compared rather than using is. Anything else, including
                // subclasses, becomes FPMXLClientException.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);

                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }

                throw new FPMXLClientException(ex.Message);
            }
        }

        public static OlapApplication GetApplication(string connectionString)
        {
            // A null or empty string is rejected before any lookup. The name "Connection String"
            // is passed as the message.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new InvalidArgException("Connection String");
            }

            ConnectionDescriptor con = GetConnectionDescriptor(connectionString);

            IConnection connection = ConnectionManager.GetConnection(con);

            return connection.GetApplication(con.GetApplicationName());
        }

        public static OlapApplication GetApplication(ConnectionDescriptor con)
        {
            if (con == null)
            {
                throw new InvalidArgException("Connection String");
            }

            IConnection connection = ConnectionManager.GetConnection(con);

            return connection.GetApplication(con.GetApplicationName());
        }


        /// <summary>
        /// Follows the same path as GetApplication but returns the descriptor, the connection and
        /// the application through out parameters.
        /// </summary>
        public static void GetConnectionAndApplication(string connectionString, out ConnectionDescriptor connectionDescriptor,out OlapApplication app, out IConnection connection)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new InvalidArgException("Connection String");
            }

            connectionDescriptor = GetConnectionDescriptor(connectionString);

            connection = ConnectionManager.GetConnection(connectionDescriptor);

            app = connection.GetApplication(connectionDescriptor.GetApplicationName());
        }


        /// <summary>
        /// Always throws. The four listed exception types are rethrown as they are, and every other
        /// exception becomes an FPMXLClientException carrying the same message.
        /// </summary>
        public static void ManageException(Exception exception)
        {
            if (exception is InvalidArgException || exception is InvalidConnectionException || exception is ReportExecutionFailedException || exception is InternalServerErrorException)
            {
                throw exception;
            }

            throw new FPMXLClientException(exception.Message);
        }


        /// <summary>
        /// Returns normally only when the application is a BPC10Application and the connection is a
        /// BPC10Connection. Any mismatch, including a null argument, throws InvalidArgException.
        /// </summary>
        public static void IsBPC10AppAndConnection(OlapApplication app, IConnection connection)
        {
            if (app is BPC10Application && connection is BPC10Connection)
            {
                return;
            }
            else
                throw new InvalidArgException("Application or Connection is not BPC 10");

        }


        public static string GetOfficeApplicationsPath()
        {
            // The result is an empty string when the subkey does not exist. If the subkey exists
            // but has no Path value, GetValue returns null and the method returns null.
            string path = string.Empty;
 
            string LocalMachine32Path = @"Software\Microsoft\Office\12.0\InfoPath\InstallRoot";

            using (RegistryKey LocalMachine32 = Registry.LocalMachine.OpenSubKey(LocalMachine32Path))
            {
                
                if (LocalMachine32 != null)
                {
                    path = (string)LocalMachine32.GetValue("Path");
                }
            }

            return path;
        }

        public static object CreateOfficeInstance(string progId)
        {
            // GetTypeFromProgID returns null for an unregistered ProgID, and
            // Activator.CreateInstance then throws ArgumentNullException.
            Type type = Type.GetTypeFromProgID(progId);
            object o = Activator.CreateInstance(type);

            return o;
        }
    }
}
