/*
 * Runs a hot shape quick link against a report with the given context members. A link meant for
 * another application is passed in full to ShapesManagerExecutor. A link for the same application
 * opens its workbook in the running Excel and then connects. When BPC single sign-on credentials
 * are present it connects through a BPC action link with reentrance info; otherwise it connects
 * directly by persisted connection name. It then passes the member context as a Base64 binary blob
 * and finally refreshes current view state, the UI and the workbook scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Context.Model;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.Office;
using FPMXLClient.Forms;
using Microsoft.Office.Interop.Excel;
using _Application = Microsoft.Office.Interop.Excel._Application;
using FPMXLClient.Persistence;
using Application = System.Windows.Forms.Application;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Shapes
{
    /// <summary>
    ///  Contains the logic related to the execution of quick links in Excel
    /// </summary>
    internal class ShapesManagerExecutorXl2013
    {

        /// <summary>
        /// Executes the quick link action
        /// </summary>
        /// <param name="report">Current Report</param>
        /// <param name="hotShape">Current hot shape</param>
        /// <param name="listMembers">Members used as context for the quick link</param>
        /// <param name="sameApplication">Quick links opening in the same application</param>
        /// <returns><c>true</c> only if the action succeeds</returns>
        public static bool ExecuteAction(IDynamicReport report, HotShape hotShape, List<Member> listMembers, bool sameApplication)
        {
            // Quick links for another application are handled entirely by the shared executor.
            if (!sameApplication)
            {
                return ShapesManagerExecutor.ExecuteAction(report, hotShape, listMembers, false, ShapesManager.DocumentType.Xl);
            }

            try
            {
                _Application application = OfficeApplicationManager.GetExcelApplication();

                // The link's workbook is opened before connecting; the ActiveSheet reads below use
                // whichever sheet is active after the open.
                string config = ShapesManagerExecutor.GetEvHotFile(report, hotShape);
                application.Workbooks.Open(config);

                // Filled by InitializeInvokeParameters. Slots 0 and 1 feed both the connect calls
                // and the context call, while slot 2 is used only by the context call.
                object[] invokeParameters = new object[3];
                List<IContextItem> contextItems;
                IConnection connection;
                ConnectionDescriptor connectionDescriptor;

                Credentials credentials = ShapesManagerExecutor.InitializeInvokeParameters(report, listMembers, invokeParameters, out contextItems, out connection, out connectionDescriptor);

                List<string> actibityParams = new List<string>
                {
                    connectionDescriptor.GetPersistName(), 
                    invokeParameters[0] as string, 
                    invokeParameters[1] as string
                };

                BPCCredentials bpcCredentials = credentials as BPCCredentials;                

                // A BPC connection with SSO information logs on through an action link built from
                // the context members. The link is run with the connection's reentrance info and
                // the current culture's two-letter language code.
                if (connectionDescriptor.IsBpc() && bpcCredentials != null && bpcCredentials.SSOInformation != null)
                {
                    string logonReetranceInfo = ((BPC10Connection)connection).GetReetranceInfo();
                    ActionLinkSet actionLinkSet = ActionLinkSetFactory.BuildActionLinkSetForQuickLinks(connection.GetAppSetName(), connection.GetActiveApplicationName(), "G02", "LaunchExcel", listMembers);
                    AddIn.ExecuteActions(SerializeHelper.GetXmlFromObject(actionLinkSet), Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName, logonReetranceInfo);
                }
                else
                {
                    // Otherwise connects by persisted connection name and sets that connection as
                    // the static connection of the active sheet.
                    EPMAddInAutomation.InternalConnect(connectionDescriptor.GetPersistName(), invokeParameters[0] as string, invokeParameters[1] as string, false);
                    EPMAddInAutomation.InternalSetStaticActiveConnection(application.ActiveSheet as Worksheet, connectionDescriptor.GetPersistName(), false);
                }

                string membersContext;
                // Context items are binary serialized and Base64 encoded. Only the first Length
                // bytes are used, because GetBuffer can return a larger array with unused trailing
                // bytes.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(memoryStream, contextItems);
                    membersContext = Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
                }

                EPMAddInAutomation.InternalOpenNewExcelInstanceWithContext(invokeParameters[0] as string, invokeParameters[1] as string, membersContext, invokeParameters[2] as string, sameApplication);
                // With the same-application preference on, the full current view of every
                // initialized connection is saved against the active sheet, keyed by that
                // connection's name for its application.
                if (UserPreferenceHelperBase.QuickLinkInTheSameApplication)
                {
                    foreach (KeyValuePair<ConnectionDescriptor, IConnection> connectionItem in ConnectionManager.GetAllInitializedConnections())
                    {
                        OlapApplication olapApplication = EPMExcelClientHelper.GetApplication(connectionItem.Key);
                        string key = connectionItem.Value.GetConnectionName(olapApplication.ApplicationName);
                        CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.Full, key, olapApplication, application.ActiveSheet as Worksheet);
                    }
                }
                // The current view and UI update runs before the book rescan.
                ForceUIUpdating();
                AddIn.RefreshBookWithScan();
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown, so true is returned only when every step has
                // run.
                Logger.Error(LoggingCategory.AnalyzerOne, e);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Ensure loaded pages and CV is updated
        /// </summary>
        private static void ForceUIUpdating()
        {
            // Current view definition local sheet information should be updated since call of EPMAddInAutomation.InternalOpenNewExcelInstanceWithContext can result in the design mode change
            CurrentViewContainer.StaticCurrentView.Update();

            // Process pending messages to update the UI state
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
