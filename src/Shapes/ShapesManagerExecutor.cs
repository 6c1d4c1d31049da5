/*
 * Opens the document behind a hot shape in Excel, Word or PowerPoint and hands the current
 * connection and member context to the EPM add-in loaded in that application. ExecuteAction runs
 * the whole sequence: it starts or reuses the target application, finds the file (an external path
 * or a server file downloaded to a temp file), opens it, finds the add-in among the COM add-ins,
 * and builds the credentials and context. It then either pushes an action link set (BPC with SSO)
 * or connects, sets the active connection, passes the serialized context, can save current views,
 * creates the task panes and refreshes. The add-in is looked up only after the document is open.
 * On failure the target application is closed and the exception rethrown. Display alerts on the
 * host application stay off until the finally block turns them back on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Context.Model;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using Microsoft.Office.Core;

namespace FPMXLClient.Shapes
{
    using Word = Microsoft.Office.Interop.Word;
    using Excel = Microsoft.Office.Interop.Excel;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Has no fields; every member is static, so calls share only the Office and connection
    /// managers they query.
    /// </summary>
    internal class ShapesManagerExecutor
    {
        /// <summary>
        /// Returns true once the add-in has been handed the connection. Returns false only from the
        /// inner catch when addinObj is null. Any other failure is rethrown after cleanup. A
        /// sameInstance of true reuses a running application of the target type if one exists.
        /// </summary>
        public static bool ExecuteAction(IDynamicReport report,
                                        HotShape hotShape,
                                        List<Member> listMembers,
                                        bool sameInstance,
                                        ShapesManager.DocumentType docType)
        {
            // Only the local that matches docType is ever set; the other two stay null, and the
            // cleanup in the outer catch relies on this.
            Excel._Application xlApp = null;
            Word._Application wordApp = null;
            PowerPoint._Application pptApp = null;

            try
            {
                // Turned off for the whole operation and turned back on in the finally block on
                // every path, including when an exception is thrown.
                OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();
                // A docType other than these three leaves all three applications null; no document
                // is opened and the add-in lookup then fails on a null collection.
                switch (docType)
                {
                    case ShapesManager.DocumentType.Xl:
                        xlApp = StartExcel(sameInstance);
                        break;

                    case ShapesManager.DocumentType.Doc:
                        wordApp = StartWord(sameInstance);
                        break;

                    case ShapesManager.DocumentType.Ppt:
                        pptApp = StartPwpt(sameInstance);
                        break;
                }

                // For internal links this downloads the file, so a download failure happens after
                // the target application has already started and is cleaned up by the outer catch.
                string filePath = GetEvHotFile(report, hotShape);

                switch (docType)
                {
                    case ShapesManager.DocumentType.Xl:
                        OpenXlDocument(xlApp, filePath);
                        break;

                    case ShapesManager.DocumentType.Doc:
                        OpenWordDocument(filePath, wordApp);
                        break;

                    case ShapesManager.DocumentType.Ppt:
                        OpenPptDocument(filePath, pptApp);
                        break;
                }

                // The COM add-ins are read only after the document is open, so the lookup sees the
                // add-ins loaded by the target instance.
                COMAddIns ComAddins = null;
                switch (docType)
                {
                    case ShapesManager.DocumentType.Xl:
                        ComAddins = xlApp.COMAddIns;
                        break;

                    case ShapesManager.DocumentType.Doc:
                        ComAddins = wordApp.COMAddIns;
                        break;

                    case ShapesManager.DocumentType.Ppt:
                        ComAddins = pptApp.COMAddIns;
                        break;
                }

                // Throws if the add-in is missing or lacks IEPMAutomation; this call sits outside
                // the inner try, so that failure goes straight to the outer cleanup.
                IEPMAutomation addinObj = GetEpmAutomationAddin(ComAddins);

                // args layout filled below: [0] decrypted user, [1] decrypted password, [2]
                // persist name of the descriptor rebuilt for the report's application.
                object[] args = new object[3];

                // cd receives the active connection's credentials, not a descriptor; the
                // descriptor used from here on is out_cd.
                var cd = InitializeInvokeParameters(report, listMembers, args, out List<IContextItem> listContextItem, out IConnection connection, out ConnectionDescriptor out_cd);

                try
                {
                    List<string> connectParameter = new List<string>();
                    connectParameter.Add(out_cd.GetPersistName());
                    connectParameter.Add(args[0] as string);
                    connectParameter.Add(args[1] as string);

                    string actionType = null;
                    string methodToInvoke = null;

                    // Makes the target application visible. It also picks the action type and
                    // launch method name, which only the SSO branch below uses.
                    switch (docType)
                    {
                        case ShapesManager.DocumentType.Xl:
                            xlApp.Visible = true;
                            actionType = "G02";
                            methodToInvoke = "LaunchExcel";
                            break;
                        case ShapesManager.DocumentType.Doc:
                            wordApp.Visible = true;
                            actionType = "G04";
                            methodToInvoke = "LaunchWord";
                            break;

                        case ShapesManager.DocumentType.Ppt:
                            pptApp.Visible = MsoTriState.msoTrue;
                            actionType = "G05";
                            methodToInvoke = "LaunchPowerPoint";
                            break;
                    }

                    BPCCredentials bPCCredentials = cd as BPCCredentials;

                    // SSO branch: taken only when the descriptor is BPC and the credentials are
                    // BPCCredentials that carry SSO information. The user and password are not
                    // passed; instead the re-entrance info from the BPC10Connection and the action
                    // link set, serialized to XML, are pushed with the current culture's
                    // two-letter language code, for example "en" for en-US.
                    if (out_cd.IsBpc() && bPCCredentials != null && bPCCredentials.SSOInformation != null)
                    {
                        //user has logged in with SSO
                        string resurgenceCookies = (connection as BPC10Connection).GetReetranceInfo();
                        ActionLinkSet actionLinkSet = ActionLinkSetFactory.BuildActionLinkSetForQuickLinks(
                                            connection.GetAppSetName(), connection.GetActiveApplicationName(), actionType, methodToInvoke, listMembers);
                        ((IEPMActiveX)addinObj).PushActionsByValue(SerializeHelper.GetXmlFromObject(actionLinkSet), System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName, resurgenceCookies);
                    }
                    else
                    {
                        //default
                        addinObj.Connect(out_cd.GetPersistName(), args[0] as string, args[1] as string);

                        // Set the active connection to the addin once the addin.connect() finishes
                        switch (docType)
                        {
                            case ShapesManager.DocumentType.Xl:
                                addinObj.SetActiveConnection(xlApp.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet, out_cd.GetPersistName());
                                break;

                            case ShapesManager.DocumentType.Doc:
                                addinObj.SetActiveConnection(wordApp.ActiveDocument, out_cd.GetPersistName());
                                break;

                            case ShapesManager.DocumentType.Ppt:
                                addinObj.SetActiveConnection(pptApp.ActivePresentation, out_cd.GetPersistName());
                                break;
                        }

                        string serializedContext = string.Empty;

                        // The context item list is binary-serialized and then Base64-encoded so it
                        // can cross the COM boundary as a string.
                        using (var installMemoryStream = new MemoryStream())
                        {
                            var bf = new BinaryFormatter();
                            bf.Serialize(installMemoryStream, listContextItem);
                            // GetBuffer returns the whole internal buffer, which can be larger
                            // than the data written. Limiting the count to Length encodes only the
                            // written bytes: with capacity 256 and Length 200, only 200 bytes are
                            // encoded.
                            serializedContext = Convert.ToBase64String(installMemoryStream.GetBuffer(), 0, (int)installMemoryStream.Length);
                        }

                        // Passes user, password, serialized context, persist name and
                        // sameInstance, in that order, matching the args layout above.
                        addinObj.OpenNewInstanceWithContext(
                                                        args[0] as string,
                                                        args[1] as string,
                                                        serializedContext,
                                                        args[2] as string,
                                                        sameInstance);

                        // When this preference is on, the current view of every initialized
                        // connection is saved at the ApplicationForFileContext level. It is stored
                        // against the target's active sheet, document or presentation, under the
                        // connection name for that OLAP application.
                        if (UserPreferenceHelperBase.QuickLinkInTheSameApplication)
                        {
                            IEnumerable<KeyValuePair<ConnectionDescriptor, IConnection>> initializedConnections = ConnectionManager.GetAllInitializedConnections();

                            foreach (KeyValuePair<ConnectionDescriptor, IConnection> cdKeyValue in initializedConnections)
                            {
                                var olapApp = EPMExcelClientHelper.GetApplication(cdKeyValue.Key);
                                var conName = cdKeyValue.Value.GetConnectionName(olapApp.ApplicationName);
                                switch (docType)
                                {
                                    case ShapesManager.DocumentType.Xl:
                                        CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.ApplicationForFileContext, conName, olapApp, xlApp.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet);
                                        break;
                                    case ShapesManager.DocumentType.Doc:
                                        CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.ApplicationForFileContext, conName, olapApp, wordApp.ActiveDocument);
                                        break;
                                    case ShapesManager.DocumentType.Ppt:
                                        CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.ApplicationForFileContext, conName, olapApp, pptApp.ActivePresentation);
                                        break;
                                }
                            }
                        }

                        // Task panes are created only after the connection and context are in
                        // place.
                        addinObj.CreateCustomTaskPanes();

                        // Refreshes through the add-in, turns alerts back on in the target
                        // application and releases the managed COM reference. The application
                        // itself stays open for the user.
                        switch (docType)
                        {
                            case ShapesManager.DocumentType.Xl:
                                RefreshAndReleaseXl(xlApp, addinObj);
                                break;

                            case ShapesManager.DocumentType.Doc:
                                RefreshAndReleaseWord(wordApp, addinObj);
                                break;

                            case ShapesManager.DocumentType.Ppt:
                                RefreshAndReleasePpt(pptApp, addinObj);
                                break;
                        }

                        // Clearing the locals means the cleanup in the outer catch skips these
                        // instances, which have already been released.
                        addinObj = null;
                        xlApp = null;
                        wordApp = null;
                        pptApp = null;
                    }
                    return true;
                }
                catch (Exception ex1)
                {
                    // A null add-in at this point produces a console message and returns false;
                    // otherwise the exception is rethrown to the outer catch.
                    if (addinObj == null)
                    {

                        Console.WriteLine("EPM AddIn not properly installed : " + ex1.Message);
                        return false;
                    }
                    throw;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Excel is closed only when it was not a reused instance. Word and PowerPoint
                // below are closed whenever they are non-null, whatever sameInstance is.
                if (xlApp != null && !sameInstance)
                {
                    Excel.Workbooks workbooks = xlApp.Workbooks;

                    if (workbooks.Count > 0)
                    {
                        foreach (Excel.Workbook book in workbooks)
                        {
                            // Closes every open workbook without saving (false) before quitting,
                            // so no save prompt blocks Quit.
                            book.Close(false, Type.Missing, Type.Missing);
                        }
                    }
                    Marshal.ReleaseComObject(workbooks);
                    xlApp.DisplayAlerts = true;
                    xlApp.Quit();
                    Marshal.ReleaseComObject(xlApp);
                    xlApp = null;
                    // Forces collection and waits for finalizers so the released runtime-callable
                    // wrappers let the Excel process exit.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }

                if (wordApp != null)
                {
                    object missing = Type.Missing;

                    if (wordApp.Documents.Count > 0)
                    {
                        foreach (Word.Document doc in wordApp.Documents)
                        {
                            doc.Close(ref missing, ref missing, ref missing);
                        }
                    }

                    // Alerts are set back to message boxes before Quit, because StartWord turned
                    // them off for this instance.
                    wordApp.DisplayAlerts = Word.WdAlertLevel.wdAlertsMessageBox;
                    wordApp.Quit(ref missing, ref missing, ref missing);
                    Marshal.ReleaseComObject(wordApp);
                    wordApp = null;
                    GC.Collect();
                }

                if (pptApp != null)
                {
                    object missing = Type.Missing;

                    if (pptApp.Presentations.Count > 0)
                    {
                        foreach (PowerPoint.Presentation presentation in pptApp.Presentations)
                        {
                            presentation.Close();
                        }
                    }

                    // Turns PowerPoint alerts back on before quitting, because StartPwpt turned
                    // them off.
                    pptApp.DisplayAlerts = PowerPoint.PpAlertLevel.ppAlertsAll;
                    pptApp.Quit();
                    Marshal.ReleaseComObject(pptApp);
                    pptApp = null;
                    GC.Collect();
                }

                // Rethrows the original exception after cleanup; the finally block below still
                // runs.
                throw;
            }
            finally
            {
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(true);
            }

            return false;
        }

        /// <summary>
        /// Gets the reference to the EPM AddIn Interface by enumerating
        /// the COM Add-ins for the given application instance.
        /// </summary>
        /// <param name="ComAddins">COM AddIns Collection of the current Excel Open Instance that is
        /// hosting this dll.</param>
        /// <returns>returns the retireved IEPMAutomation interface reference.</returns>
        internal static IEPMAutomation GetEpmAutomationAddin(COMAddIns ComAddins)
        {
            COMAddIn pVsto3AddIn = null;

            // Waits 500 ms before enumerating, giving the add-ins in the target instance time to
            // load after the document opens.
            System.Threading.Thread.Sleep(500);

            foreach (COMAddIn AddinObj in ComAddins)
            {
                string strProgId = AddinObj.ProgId;

                // The ProgId match ignores case; the first matching add-in wins and the loop stops
                // there.
                if (string.Compare("FPMXLClient.Connect", strProgId, true) == 0)
                {
                    pVsto3AddIn = AddinObj;
                    break;
                }
            }

            if (pVsto3AddIn == null)
            {
                throw new FPMXLClientException("FPMXLClient.Connect not found");
            }

            // Two different exceptions tell apart an add-in that was not found and one that was
            // found but does not expose IEPMAutomation.
            IEPMAutomation addinObj = pVsto3AddIn.Object as IEPMAutomation;

            if (addinObj == null)
            {
                throw new FPMXLClientException("EPM AddIn not properly installed : IEPMAutomation not available.");
            }

            return addinObj;
        }

        /// <summary>
        /// Metodo para inicializar los parametros a utilizar en el IEPMAutomation interface methods
        /// </summary>
        /// <param name="report"></param>
        /// <param name="listMembers"></param>
        /// <param name="args"></param>
        /// <param name="listContextItem"></param>
        /// <param name="connection"></param>
        /// <param name="cd"></param>
        internal static Credentials InitializeInvokeParameters(IDynamicReport report, List<Member> listMembers, object[] args, out List<IContextItem> listContextItem, out IConnection connection, out ConnectionDescriptor cd)
        {
            // Credentials come from the global active connection, not from the report's own
            // connection. Null credentials stop the whole action here.
            Credentials credentials = ConnectionManager.GetActiveConnection().GetCredentials();

            if (credentials == null)
            {
                throw new FPMXLClientException(
                                    "UILayer:UI:Classes:Shapes:ShapesManager:HotLinkAction() : Can't get credentials object");
            }

            // Decrypted values go into args, which ExecuteAction passes to the add-in as plain
            // strings.
            args[0] = credentials.GetUserDecrypt();
            args[1] = credentials.GetPasswordDecrypt();

            // Each member becomes a dimension context item. One fixed context message item is then
            // added, so the list is never empty, even for an empty member list.
            listContextItem = new List<IContextItem>(DimensionContextItem.FromMemberList(listMembers).Cast<IContextItem>());

            listContextItem.Add(new ContextMessageContextItem("EVHOOOT", new ContextMessage() { Module = "EVHOT", Message = "C'est EV Chaud" }));

            // The connection is looked up by the report's OLAP application. Its descriptor is
            // rebuilt from the persist name, and App is set to the report's application before
            // args[2] is read.
            connection = ConnectionManager.GetConnection(report.OlapApplication);
            cd = connection.GetConnectionDescriptor();
            cd = ConnectionDescriptor.BuildFromName(cd.GetPersistName());
            cd.SetProperty(ConnectionProperty.App, report.OlapApplication.ApplicationName);
            args[2] = cd.GetPersistName();

            return credentials;
        }

        internal static string GetEvHotFile(IDynamicReport report, HotShape hotShape)
        {
            string filePath = null;

            // External links return the stored path unchanged, with nothing downloaded or checked.
            if (hotShape.HotShapeLinkType == HotShapeLinkType.External)
            {
                return hotShape.FilePath;
            }

            // tenemos que bajarlo
            byte[] fileBytes;

            try
            {
                fileBytes = ShapesManager.FilesBusiness.GetFile(hotShape.Bpc10FilePath, report.OlapApplication).FilesBytes;

                // The server file is written to a new temp file from Path.GetTempFileName; this
                // method does not delete that file afterwards.
                filePath = Path.GetTempFileName();
                File.WriteAllBytes(filePath, fileBytes);
            }
            catch (Exception ex)
            {
                // Any download or write failure is wrapped, with the link's UI path inserted into
                // the resource message and the original exception kept as the inner exception.
                throw new FPMXLClientException(string.Format(Common.Properties.Resources.EPMLinkNotFoundReportName, ((BPC10FolderPath)hotShape.Bpc10FilePath).UIPath), ex);
            }

            return filePath;
        }

        private static void RefreshAndReleasePpt(PowerPoint._Application pptApp, IEPMExecuteAPI addinObj)
        {
            // PowerPoint and Word refresh through RefreshActiveSheet, while Excel uses
            // RefreshActiveWorkBook.
            addinObj.RefreshActiveSheet();

            pptApp.DisplayAlerts = PowerPoint.PpAlertLevel.ppAlertsAll;
            Marshal.ReleaseComObject(pptApp);
        }

        private static void RefreshAndReleaseWord(Word._Application wordApp, IEPMExecuteAPI addinObj)
        {
            addinObj.RefreshActiveSheet();

            wordApp.DisplayAlerts = Word.WdAlertLevel.wdAlertsAll;
            Marshal.ReleaseComObject(wordApp);
        }

        private static void RefreshAndReleaseXl(Excel._Application xlApp, IEPMExecuteAPI addin)
        {
            addin.RefreshActiveWorkBook();
            // UserControl set to true keeps Excel running under the user's control after the
            // automation reference is released.
            xlApp.UserControl = true;
            xlApp.DisplayAlerts = true;

            Marshal.ReleaseComObject(xlApp);
        }

        private static void OpenPptDocument(string filepath, PowerPoint._Application pptApp)
        {
            pptApp.Visible = MsoTriState.msoTrue;

            // Opens with ReadOnly false, Untitled false and WithWindow true; the returned
            // reference is released right away while the presentation stays open.
            PowerPoint.Presentation wPresentation = pptApp.Presentations.Open(
                filepath,
                MsoTriState.msoFalse,
                MsoTriState.msoFalse,
                MsoTriState.msoTrue);
            Marshal.ReleaseComObject(wPresentation);
            wPresentation = null;
        }

        private static void OpenWordDocument(string filepath, Word._Application wordApp)
        {
            object str = filepath;
            object missing = Type.Missing;

            // Only the file name is passed; every other parameter is Missing, so Word uses its
            // defaults.
            Word.Document wordDoc = wordApp.Documents.Open(ref str,
                                        ref missing, ref missing, ref missing, ref missing,
                                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                                        ref missing, ref missing, ref missing, ref missing, ref missing);

            Marshal.ReleaseComObject(wordDoc);
            wordDoc = null;
        }

        private static void OpenXlDocument(Excel._Application xlApp, string filepath)
        {
            Excel.Workbook workbook = null;
            Excel.Worksheet worksheet = null;

            try
            {
                workbook = ExcelOfficeFile.OpenWorkbook(xlApp, filepath);
                // Worksheets uses 1-based COM indexing, so index 1 is the first sheet.
                worksheet = (Excel.Worksheet)workbook.Worksheets[1];

                if (worksheet == null)
                {
                    throw new FPMXLClientException("Worksheet could not be created. Check that your office installation and project references are correct.");
                }
            }
            finally
            {
                // Both references are released whether or not the open succeeded; the workbook
                // itself stays open in Excel.
                if (worksheet != null)
                {
                    Marshal.ReleaseComObject(worksheet);
                }

                if (workbook != null)
                {
                    Marshal.ReleaseComObject(workbook);
                }
            }
        }

        /// <summary>
        /// Starts a new instance of Microsoft Office PowerPoint
        /// </summary>
        /// <returns>PowerPoint Application</returns>
        private static PowerPoint._Application StartPwpt(bool sameApplication)
        {
            // A running instance is reused only when sameApplication is true and one exists;
            // otherwise a new instance is always created.
            PowerPoint._Application pptApp = OfficeApplicationManager.GetPowerPointApplication();

            if (pptApp == null || !sameApplication)
            {
                pptApp = new PowerPoint.Application();
            }

            // Waits a fixed 2000 ms after getting the application before it is used; StartWord and
            // StartExcel do the same.
            System.Threading.Thread.Sleep(2000);

            if (pptApp == null)
            {
                throw new FPMXLClientException("WORD could not be started. Check that your office installation and project references are correct.");
            }

            // Alerts are silenced in the target instance. The refresh and cleanup paths in
            // ExecuteAction turn them back on.
            pptApp.DisplayAlerts = PowerPoint.PpAlertLevel.ppAlertsNone;
            return pptApp;
        }

        /// <summary>
        /// Starts a new instance of Microsoft Word
        /// </summary>
        /// <returns>Word Application</returns>
        private static Word._Application StartWord(bool sameApplication)
        {
            Word._Application wordApp = OfficeApplicationManager.GetWordApplication();

            // Same rule as PowerPoint: a new Word instance is created unless reuse is requested
            // and an instance is found.
            if (wordApp == null || !sameApplication)
            {
                wordApp = new Word.Application();
            }

            System.Threading.Thread.Sleep(2000);

            if (wordApp == null)
            {
                throw new FPMXLClientException("WORD could not be started. Check that your office installation and project references are correct.");
            }

            wordApp.DisplayAlerts = Word.WdAlertLevel.wdAlertsNone;
            return wordApp;
        }

        /// <summary>
        /// Starts a new instance of Microsoft Excel
        /// </summary>
        /// <returns>Excel Application</returns>
        private static Excel._Application StartExcel(bool sameApplication)
        {
            Excel._Application xlApp = OfficeApplicationManager.GetExcelApplication();

            // Same rule for Excel. A reused instance is also spared the workbook cleanup in
            // ExecuteAction's catch block.
            if (xlApp == null || !sameApplication)
            {
                xlApp = new Excel.Application();
            }

            System.Threading.Thread.Sleep(2000);

            if (xlApp == null)
            {
                throw new FPMXLClientException("EXCEL could not be started. Check that your office installation and project references are correct.");
            }

            // Turned off here and set back to true in RefreshAndReleaseXl, or before Quit in the
            // error path.
            xlApp.DisplayAlerts = false;
            return xlApp;
        }
    }
}
