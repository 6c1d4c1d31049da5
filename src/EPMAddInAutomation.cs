/*
 * Exposes the add-in's automation surface to COM callers: setting and reading connections,
 * refreshing and expanding reports, and querying OLAP metadata. Most public entry points first
 * call PreInitialize. They then turn a connection string into a ConnectionDescriptor through
 * GetConnectionDescriptor and pass the work to ConnectionManager, EPMExcelReportManagerRepository,
 * AddIn or an OlapApplication obtained from EPMExcelClientHelper. The connection setters share
 * state held in ConnectionManager: the active descriptor, an optional static descriptor, and
 * separate Data Manager, Books, File Management and Migration descriptors. Failures are logged
 * under AnalyzerOneAutomation, then handled in one of three ways depending on the method group:
 * converted to InvalidArgException or FPMXLClientException, rethrown unchanged, or handed to
 * EPMExcelClientHelper.ManageException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using EPMWPF.Core.Report;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using FPMXLClient.BPCProxy;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.DataManager;
using FPMXLClient.Logging;
using FPMXLClient.Migration;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.ConnectionStrings;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportProperties;
using FPMXLClient.RootModule;
using FPMXLClient.VersionManagement;
using FPMXLClient.VersionManagement.ViewModel;

namespace FPMXLClient
{
    /// <summary>
    /// Implement interface IEPMAutomation and also use to register the CLI part of the Add-In
    /// </summary>
    [ComVisible(true)]
    [ProgId("FPMXLClient.EPMAddInAutomation")]
    [Guid("10B62D2D-8752-4f59-83D0-5C7602D559FB")]
    [ClassInterface(ClassInterfaceType.None)]
    [AutomationProxy(true)]
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
    {
        #region IEPMExecuteAPI Members
        /// <summary>
        /// Set active connection string
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        public void SetActiveConnectionForOpenedFiles(string connectionString)
        {
            // The whole body sits in one try, so any failure is logged and rewrapped by the catch
            // below, from parsing the string to a report manager call.
            try
            {
                // Called first, as in most entry points here, before any Office host object is
                // touched.
                EPMAddInAutomation.PreInitialize();
                Microsoft.Office.Interop.Excel._Application excelApplication;
                Microsoft.Office.Interop.Word._Application wordApplication;
                Microsoft.Office.Interop.PowerPoint._Application powerPointApplication;
                // Parsed once up front, so the same descriptor object is passed to every document
                // handled below.
                ConnectionDescriptor connectionDescriptor = GetConnectionDescriptor(connectionString);

                // Hosts are tried in the order Excel, Word, PowerPoint, and only the first one
                // found is processed. For example, when an Excel application is returned, open
                // Word documents are not updated by this call.
                if ((excelApplication = OfficeApplicationManager.GetExcelApplication()) != null)
                {
                    if (excelApplication.Workbooks != null)
                    {
                        // Every worksheet of every open workbook gets the descriptor; the null
                        // checks skip COM entries that come back empty.
                        foreach (Microsoft.Office.Interop.Excel._Workbook workbook in excelApplication.Workbooks)
                        {
                            if (workbook != null)
                            {
                                foreach (Microsoft.Office.Interop.Excel._Worksheet worksheet in workbook.Worksheets)
                                {
                                    if (worksheet != null)
                                    {
                                        // Each worksheet has its default connection set through
                                        // its own report manager, with true as the third argument,
                                        // the same way the Word and PowerPoint branches do.
                                        EPMExcelReportManagerRepository.GetReportManager(worksheet).SetDefaultConnectionDescriptor(worksheet, connectionDescriptor, true);
                                        // Raised for each worksheet right after its default
                                        // connection changes; Word documents and presentations get
                                        // no such notification in this method.
                                        EPMExcelReportManagerRepository.ActiveReportChanged(worksheet, null);
                                    }
                                }
                            }
                        }   
                    }
                }                
                else if ((wordApplication = OfficeApplicationManager.GetWordApplication()) != null)
                {
                    // A Word host whose Documents collection is null updates nothing but still
                    // reaches the global assignment at the end.
                    if (wordApplication.Documents != null)
                    {
                        foreach (Document document in wordApplication.Documents)
                        {
                            if (document != null)
                                EPMExcelReportManagerRepository.GetReportManager(document).SetDefaultConnectionDescriptor(document, connectionDescriptor, true);
                        }
                    }
                }
                else if ((powerPointApplication = OfficeApplicationManager.GetPowerPointApplication()) != null && powerPointApplication.Presentations != null)
                {
                    foreach (Presentation presentation in powerPointApplication.Presentations)
                    {
                        if (presentation != null)
                            EPMExcelReportManagerRepository.GetReportManager(presentation).SetDefaultConnectionDescriptor(presentation, connectionDescriptor, true);
                    }
                }
                // The global active descriptor is set after the documents are updated. It is also
                // set when no Office host was found at all, so the call changes the active
                // connection even with no file open.
                ConnectionManager.SetActiveConnectionDescriptor(connectionDescriptor);          
            }
            catch (Exception e)
            {
                // Logged before rethrowing because the exceptions thrown below carry only the
                // message, not the original stack trace.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // The exact-type comparison means a subclass of InvalidArgException is not treated
                // as one and comes out as FPMXLClientException. Callers therefore see only these
                // two exception types from this method.
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
        }

        /// <summary>
        /// Forwards with isStatic false, which clears any static description held by
        /// ConnectionManager before the file's connection is set.
        /// </summary>
        public void SetActiveConnection(object file, string connectionString)
        {
            SetStaticActiveConnection(file, connectionString, false);
        }

        /// <summary>
        /// Public COM entry: it runs PreInitialize, then leaves all the work to the internal static
        /// method, which can also be called without PreInitialize.
        /// </summary>
        public void SetStaticActiveConnection(object file, string connectionString, bool isStatic)
        {            
            PreInitialize();
            InternalSetStaticActiveConnection(file, connectionString, isStatic);
        }

        /// <summary>
        /// Sets the connection for one file of the running host. The file must be the host's own
        /// document type: a Worksheet under Excel, a Document under Word, a Presentation under
        /// PowerPoint. Any other object, including null, raises InvalidArgException, which the
        /// catch rethrows as InvalidArgException.
        /// </summary>
        internal static void InternalSetStaticActiveConnection(object file, string connectionString, bool isStatic)
        {
            try
            {
                // The descriptor parsed here is the one stored as static and as active; the
                // per-file calls below parse the string again.
                ConnectionDescriptor connection = GetConnectionDescriptor(connectionString);
                // With isStatic true the descriptor is kept as the static description; with false
                // any earlier one is cleared. This assignment runs before the file is checked, so
                // it has already taken effect when a check below throws.
                ConnectionManager.StaticConnectionDescription = isStatic ? connection : null;

                // Host detection follows the same Excel, Word, PowerPoint order as
                // SetActiveConnectionForOpenedFiles, so under Excel a Word Document passed in is
                // rejected.
                if (OfficeApplicationManager.GetExcelApplication() != null)
                {
                    // The as cast yields null both for a wrong COM type and for null input, and
                    // both take the throw path.
                    var worksheet = file as Worksheet;
                    if (worksheet == null)
                    {
                        throw new InvalidArgException("Invalid worsheet");
                    }

                    EPMExcelReportManagerRepository.GetReportManager(worksheet).SetDefaultConnectionDescriptor(worksheet, GetConnectionDescriptor(connectionString), true);
                    // Only the Excel branch tells the report repository that the active report
                    // changed.
                    EPMExcelReportManagerRepository.ActiveReportChanged(worksheet, null);
                }
                else if (OfficeApplicationManager.GetWordApplication() != null)
                {
                    var document = file as Document;
                    if (document == null)
                    {
                        throw new InvalidArgException("Invalid document");
                    }
                    EPMExcelReportManagerRepository.GetReportManager(document).SetDefaultConnectionDescriptor(document, GetConnectionDescriptor(connectionString), true);
                }
                else if (OfficeApplicationManager.GetPowerPointApplication() != null)
                {
                    var presentation = file as Presentation;
                    if (presentation == null)
                    {
                        throw new InvalidArgException("Invalid presentation");
                    }
                    EPMExcelReportManagerRepository.GetReportManager(presentation).SetDefaultConnectionDescriptor(presentation, GetConnectionDescriptor(connectionString), true);
                }

                // Reached only when the file passed its check or when no Office host was found; in
                // the latter case the file argument is never inspected.
                ConnectionManager.SetActiveConnectionDescriptor(connection);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
        }

        /// <summary>
        /// Returns the connection list with metadata loaded for a given sheet
        /// </summary>
        /// <param name="sheet">Sheeet to get its EPM reports list</param>
        /// <returns>List of connections</returns>
        public string[] GetConnections(Worksheet sheet)
        {
            // Starts as an empty array, so a sheet that no connection uses returns zero elements
            // rather than null.
            string[] result = new string[0];
            try
            {
                EPMAddInAutomation.PreInitialize();
                // A fresh wrapper is built around the sheet. It cannot be the same object as any
                // list entry, so the Contains test below can only match through the wrapper type's
                // equality comparison.
                EPMExcelSheet excelSheet = new EPMExcelSheet(sheet);
                // Only connections in the MetaDataExtraction state are listed, each paired with
                // the containers that use it.
                Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> connList = OfficeApplicationManager.OfficeApplication.GetConnectionAndContainerNames(ConnectionState.MetaDataExtraction);
                foreach (KeyValuePair<ConnectionDescriptor, List<IOfficeConnectionContainer>> conn in connList)
                {
                    // Each dictionary key is visited once. ArrayHelper.AddValue takes the array by
                    // ref and adds the persist name of every connection whose container list holds
                    // this sheet.
                    if (conn.Value.Contains(excelSheet))
                           ArrayHelper.AddValue(ref result, conn.Key.GetPersistName());
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Hidden from COM; a static helper used throughout this class that passes an alias or full
        /// connection string to ConnectionDescriptorHelper and returns its descriptor unchanged.
        /// </summary>
        [ComVisible(false)]
        public static ConnectionDescriptor GetConnectionDescriptor(string connectionString)
        {
            return ConnectionDescriptorHelper.GetConnectionDescriptor(connectionString);
        }
        #endregion

        /// <summary>
        /// Return the DataManager repository connection
        /// </summary>
        /// <returns>Connection summary</returns>
        public string GetActiveDataManagerConnection()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // The persist name is returned only while the Data Manager flag is set; otherwise
                // execution leaves the try and reaches the empty string below.
                if (ConnectionManager.DataManagerConnected)
                {
                    return ConnectionManager.DataManagerConnectionDescriptor.GetPersistName();
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // Unlike the OLAP methods, this rethrows with throw; so the original exception
                // type and stack trace reach the caller unchanged.
                throw;
            }
            // An empty string means no Data Manager connection; it is not reported as an error.
            return string.Empty;
        }

        /// <summary>
        /// Set the active connection for DataManager
        /// </summary>
        /// <param name="connectionString">Connection string. Alias or full string.</param>
        public void SetActiveDataManagerConnection(string connectionString)
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                // The descriptor replaces the Data Manager connection only when that connection is
                // already open and is BPC. Otherwise the call returns without change and without
                // an error, so a caller has to read the getter back to know whether it took
                // effect.
                if (ConnectionManager.IsConnectionOpened(con) && ConnectionManager.IsBPC(con))
                {
                    ConnectionManager.DataManagerConnectionDescriptor = con;
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }
        
        /// <summary>
        /// Return the Books repository connection
        /// </summary>
        /// <returns>Connection summary</returns>
        public string GetActiveBooksConnection()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // Same pattern as the Data Manager getter: the persist name while the Books flag
                // is set, an empty string otherwise.
                if (ConnectionManager.BooksConnected)
                {
                    return ConnectionManager.BooksConnectionDescriptor.GetPersistName();
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Set the active connection for Books
        /// </summary>
        /// <param name="connectionString">Connection string. Alias or full string.</param>
        public void SetActiveBooksConnection(string connectionString)
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                // Same guard as the other repository setters: an unopened or non-BPC connection is
                // ignored silently and the Books descriptor stays as it was.
                if (ConnectionManager.IsConnectionOpened(con) && ConnectionManager.IsBPC(con))
                {
                    ConnectionManager.BooksConnectionDescriptor = con;
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        } 
        
        /// <summary>
        /// Return the File Management connection
        /// </summary>
        /// <returns>Connection summary</returns>
        public string GetActiveFileManagementConnection()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // The flag checked is FilesManagementConnected, while the name is read from
                // FilesManagementConnectedServerDescriptor.
                if (ConnectionManager.FilesManagementConnected)
                {
                    return ConnectionManager.FilesManagementConnectedServerDescriptor.GetPersistName();
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Set the active connection for File Management
        /// </summary>
        /// <param name="connectionString">Connection string. Alias or full string.</param>
        public void SetActiveFileManagementConnection(string connectionString)
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                // An unopened or non-BPC connection leaves the File Management descriptor
                // untouched, with no exception.
                if (ConnectionManager.IsConnectionOpened(con) && ConnectionManager.IsBPC(con))
                {
                    ConnectionManager.FilesManagementConnectedServerDescriptor = con;
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        } 
        
        /// <summary>
        /// Return the Migration repository connection
        /// </summary>
        /// <returns>Connection summary</returns>
        public string GetActiveMigrationConnection()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // Returns the Migration persist name only while MigrationConnected holds, an empty
                // string otherwise.
                if (ConnectionManager.MigrationConnected)
                {
                    return ConnectionManager.MigrationConnectionDescriptor.GetPersistName();
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
            return string.Empty;
        }

        /// <summary>
        /// Set the active connection for Migration
        /// </summary>
        /// <param name="connectionString">Connection string. Alias or full string.</param>
        public void SetActiveMigrationConnection(string connectionString)
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                // Same open-and-BPC guard as the Data Manager, Books and File Management setters;
                // failing it is a silent no-op.
                if (ConnectionManager.IsConnectionOpened(con) && ConnectionManager.IsBPC(con))
                {
                    ConnectionManager.MigrationConnectionDescriptor = con;
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }        

        /// <summary>
        /// Re load all metadata of active connection and current sheet
        /// </summary>
        public void RefreshConnectionMetadata()
        {
            try
            {
                // The refresh and expand methods below share one shape: PreInitialize, one AddIn
                // call, and errors logged, then handed to EPMExcelClientHelper.ManageException
                // instead of being rethrown here.
                EPMAddInAutomation.PreInitialize();
                AddIn.RefreshMetadatas();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // Whether the caller sees the error depends on ManageException, not on this
                // method.
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Refreh the active excel worksheet ignoring cached values
        /// </summary>
        public void RefreshActiveSheet()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // Refreshes the active sheet through AddIn.RefreshSheetWithScan;
                // RefreshActiveWorkBook below uses the book-level counterpart,
                // RefreshBookWithScan.
                AddIn.RefreshSheetWithScan();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Refreh the active Excel Worksheet / Word Document / PowerPoint Slide
        /// </summary>
        public void RefreshActiveReport()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                AddIn.RefreshActiveReport();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }


        /// <summary>
        /// Refresh specific report on active office document
        /// </summary>
        /// <param name="reportIdentifier">The report identifier.</param>
        public void RefreshSpecificReportOnActiveOfficeDocument(string reportIdentifier)
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // The identifier is passed on without any check here; an empty or unknown id is
                // left to AddIn.
                AddIn.RefreshSpecificReportOnActiveOfficeDocument(reportIdentifier);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Refresh active workbook ignoring cached values
        /// </summary>
        public void RefreshActiveWorkBook()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                AddIn.RefreshBookWithScan();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Refresh current selected cells
        /// </summary>
        public void RefreshSelectedCells()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // The AddIn member is named ResfreshSelectedData and is called as it stands.
                AddIn.ResfreshSelectedData();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Return last refresh date time of the active sheet for the specified connection.
        /// </summary>
        /// <param name="sheet">Worksheet that we want to get its last refresh time.</param>
        /// <param name="showInMessageBox">Show the result in message box</param>
        /// <returns>Last refresh date time for active sheet and connection</returns>
        public string GetLastRefreshTime(Worksheet sheet, bool showInMessageBox)
        {
            // There is no try block here: errors from PreInitialize or TechnicalCategory reach the
            // caller unlogged and unwrapped, unlike in the neighbouring methods.
            EPMAddInAutomation.PreInitialize();
            TechnicalCategory tcat = new TechnicalCategory();
            // A new TechnicalCategory is created on each call and reads the time for the sheet
            // passed in, which need not be the active one.
            string retVal = tcat.GetLastRefreshTime(sheet);
            if (showInMessageBox)
            {
                // The box is shown before the value is returned, so with showInMessageBox true the
                // caller gets the string only after MessageBoxControler.Show returns.
                MessageBoxControler.Show(retVal, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return retVal;
        }

        /// <summary>
        /// Refreh the report's data only without renderring members, cells, etc
        /// </summary>
        public void RefreshReportDataOnly()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // Routes to AddIn.RefreshReportsData, a different AddIn member from the full
                // refreshes above.
                AddIn.RefreshReportsData();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Expand the active worksheet based on EAV definition
        /// </summary>
        public void ExpandActiveSheet()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // Uses the same AddIn.ExpandEvdreSheet call as ExpandActiveSheetExpandEventsOnly,
                // but without raising the events-only flag.
                AddIn.ExpandEvdreSheet();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Expand active workbook'sheets based on EAV definition
        /// </summary>
        public void ExpandActiveWorkBook()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                AddIn.ExpandEvdreCurrentWorkbook();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Expand solely the EAV events of the active worksheet (not the members' configuration data)
        /// </summary>
        public void ExpandActiveSheetExpandEventsOnly()
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                // A global switch raised just for this call; other code that reads FPMXlGlobals
                // during the expansion sees it set.
                FPMXlGlobals.EVDREUseExpandEventsOnly = true;
                AddIn.ExpandEvdreSheet();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
            finally
            {
                // Reset in finally so a failed expansion does not leave later ExpandActiveSheet
                // calls in events-only mode. It is set back to false, not to whatever it held
                // before.
                FPMXlGlobals.EVDREUseExpandEventsOnly = false;
            }
        }

        #region OLAP
        /// <summary>
        /// Get list of dimensions in the active connection for the active sheet
        /// </summary>
        /// <param name="connectionString">Active connection</param>
        /// <returns>List of dimensions</returns>
        public string[] GetDimensionList(string connectionString)
        {
            string[] result = new string[0];
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                // Dimensions are reported by ID; if the application lists none, the result is an
                // empty array.
                result = olapApp.GetDimensionList().Select(p => p.ID).ToArray();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    // Same exact-type mapping as in the connection setters: only a plain
                    // InvalidArgException keeps its type, and everything else becomes
                    // FPMXLClientException with the message alone.
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Get the list of hierarchies from the specified connection
        /// </summary>
        /// <param name="connectionString">Active connection. Alias or full string.</param>
        /// <returns>List of Hierarchies</returns>
        public string[] GetHierarchyList(string connectionString)
        {
            string[] result = new string[0];
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                // Hierarchies are listed from the whole application, not from one dimension, and
                // reported by ID.
                result = olapApp.GetAllHierarchyInfo().Select(p => p.ID).ToArray();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Get the list of properties of a dimension
        /// </summary>
        /// <param name="connectionString">Active connection. Alias or full string.</param>
        /// <param name="dimensionName">Dimension name</param>
        /// <returns>Array of string of properties</returns>
        public string[] GetPropertyList(string connectionString, string dimensionName)
        {
            string[] result = new string[0];
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                // The dimension is resolved first because GetPropertyList takes a Dimension
                // object, not a name.
                Dimension dimension = olapApp.GetDimensionInfo(dimensionName);
                // Properties are reported by Name, unlike the ID used for dimensions, hierarchies
                // and members.
                result = olapApp.GetPropertyList(dimension).Select(p => p.Name).ToArray();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Get the list of members of a dimension
        /// </summary>
        /// <param name="connectionString">Active connection. Alias or full string.</param>
        /// <param name="hierarchyNameOrUniqueName">The name or unique name of the hierarchy</param>
        /// <param name="dimensionName">The name or unique name of the dimension</param>
        /// <returns>Array of string of hierarchy members</returns>
        public string[] GetHierarchyMembers(string connectionString, string hierarchyNameOrUniqueName, string dimensionName)
        {
            string[] result = new string[0];
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                // Resolution order: the dimension first when a name is given, then a hierarchy
                // inside it; without a dimension, a hierarchy is looked up across the whole
                // application.
                Dimension dimension = null;
                if (!string.IsNullOrEmpty(dimensionName))
                {
                    dimension = olapApp.GetDimensionInfo(dimensionName);
                }

                Hierarchy hierarchy = null;
                if (dimension != null)
                {
                    if (!string.IsNullOrEmpty(hierarchyNameOrUniqueName))
                    {
                        // Case-insensitive match against ID, Code or Caption, and the first
                        // hierarchy matching any of the three wins. For example, a hierarchy name
                        // given as parenth1 picks a hierarchy whose Code is PARENTH1, even if a
                        // later one has that Caption.
                        foreach (Hierarchy hie in dimension.Hierarchies)
                        {
                            if (hie.ID.ToUpperInvariant() == hierarchyNameOrUniqueName.ToUpperInvariant() ||
                                hie.Code.ToUpperInvariant() == hierarchyNameOrUniqueName.ToUpperInvariant() ||
                                hie.Caption.ToUpperInvariant() == hierarchyNameOrUniqueName.ToUpperInvariant())
                            {
                                hierarchy = hie;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Reached when no dimension name was given or its lookup returned null; the
                    // hierarchy name is then resolved application-wide.
                    hierarchy = olapApp.GetHierarchyInfo(hierarchyNameOrUniqueName);
                }

                // Fallback chain: the hierarchy's members if one was found; else all members of
                // the dimension, as when the hierarchy name was empty or matched nothing; else the
                // empty array set at the start.
                if (hierarchy != null)
                {
                    result = hierarchy.GetAllMembers(olapApp).Select(p => p.ID).ToArray();
                }
                else if (dimension != null)
                {
                    result = dimension.GetAllMembers(olapApp).Select(p => p.ID).ToArray();
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Get the value of a member's property
        /// </summary>
        /// <param name="connectionString">Active connection. Alias or full string.</param>
        /// <param name="memberName">Member name</param>        
        /// <param name="propertyName">The name of the member property</param>
        /// <returns>Value of a member's property</returns>
        public string GetPropertyValue(string connectionString, string memberName, string propertyName)
        {
            string result = string.Empty;
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                // The member is resolved in the context of the active sheet of the active Excel
                // workbook, so this call depends on Excel having an active workbook.
                Member member = olapApp.GetMemberInfo(memberName, new OfficeDocumentBasicImpl(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet));

                // The property is looked up on the member's own dimension, so a property name that
                // exists only on another dimension is not found.
                Property property = olapApp.GetProperty(member.Dimension, propertyName);
                result = olapApp.GetPropertyValue(member, property);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Get the dimension caption (vOptionSelected for instance)
        /// </summary>
        /// <param name="connectionName">Active connection. Alias or full string.</param>
        /// <param name="dimensionUniqueName">Unique name of the dimension (vONSetting for instance)</param>
        /// <returns>Dimension caption.</returns>
        public string GetDimensionCaption(string connectionName, string dimensionUniqueName)
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionName);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                Dimension dim = olapApp.GetDimensionInfo(dimensionUniqueName);
                // If the lookup returns null, reading Caption fails and the catch turns that into
                // FPMXLClientException.
                return dim.Caption;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
        }

        /// <summary>
        /// Change dimension caption
        /// Version 8.0 SP10
        /// </summary>
        /// <param name="connectionName">Active connection. Alias or full string.</param>
        /// <param name="currentCaption">Current caption  (i.e vOptionSelelcted)</param>
        /// <param name="newCaption">New caption (i.e. Current Version)</param>
        /// <param name="refreshUI">Refresh sheet layout</param>
        /// <returns>True if it's possible to change the caption, False otherwise.</returns>
        public bool SetDimensionCaption(string connectionName, string currentCaption, string newCaption, bool refreshUI)
        {
            bool result = false;
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionName);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);

                // The rename goes through the application's current view preferences; result
                // records whether it was accepted.
                result = olapApp.CurrentViewPreferences.SetDimensionCaption(currentCaption, newCaption);

                // The UI refresh runs whether or not the rename succeeded.
                if (refreshUI)
                {
                    // Takes the Excel application's active sheet; it is passed by ref as
                    // LoadCurrentView requires.
                    Microsoft.Office.Interop.Excel._Worksheet sheet = OfficeApplicationManager.GetExcelApplication().ActiveSheet as Microsoft.Office.Interop.Excel._Worksheet;
                    SheetOptions.LoadCurrentView(connectionName, olapApp, ref sheet);
                    // Signals the active report with the current ActiveReportID once the view has
                    // been reloaded into the sheet.
                    EPMExcelReportManagerRepository.ActiveReportChanged(sheet, OfficeApplicationManager.ActiveReportID, true);
                }

                // Saved only on success, at the Local level, and after the optional refresh, so an
                // exception during the refresh leaves the change unsaved.
                if (result)
                {
                    CurrentViewConteners.Save(CurrentViewLevel.Local, connectionName, olapApp);
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Get member caption (i.e. 2008SP8 Scenario Type)
        /// </summary>
        /// <param name="connectionName">Connection Name. Alias or full connection.</param>
        /// <param name="memberUniqueName">Member Unique Name (i.e vSCENARIO__2008103104)</param>
        /// <returns>String containing member's caption</returns>
        public string GetMemberCaption(string connectionName, string memberUniqueName)
        {
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionName);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                // No document is passed, unlike GetPropertyValue and GetMemberDimension, so this
                // method itself never reads the active workbook.
                Member mem = olapApp.GetMemberInfo(memberUniqueName, (IOfficeDocument)null);
                return mem.Caption;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
        }

        /// <summary>
        /// Get the dimension name of a given member
        /// </summary>
        /// <param name="connectionString">Active connection. Alias or full string.</param>
        /// <param name="memberName">Member name</param>
        /// <returns>Dimension name</returns>
        public string GetMemberDimension(string connectionString, string memberName)
        {
            string result = string.Empty;
            try
            {
                EPMAddInAutomation.PreInitialize();
                ConnectionDescriptor con = GetConnectionDescriptor(connectionString);
                OlapApplication olapApp = EPMExcelClientHelper.GetApplication(con);
                // Same lookup context as GetPropertyValue: the member is resolved against the
                // active sheet of the active Excel workbook.
                Member member = olapApp.GetMemberInfo(memberName, new OfficeDocumentBasicImpl(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet));

                // Returns the dimension's ID, the same form GetDimensionList reports, not its
                // caption.
                result = member.Dimension.ID;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(e.Message);
                }
                throw new FPMXLClientException(e.Message);
            }
            return result;
        }
        #endregion
    }
}
