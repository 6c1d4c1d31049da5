using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.ReportManagement;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
    {
        private readonly ManualResetEvent _initEvent = new ManualResetEvent(false);

        private static readonly object BpfLock = new object();

        private static readonly Regex _epmStart = new Regex("_EPM_");

        /// <summary>
        /// <para>
        /// To enable or disable a local member on a report
        /// </para>
        /// <example>
        /// <code>
        /// Sub Test(ByRef officeWorksheetObj As Object)
        ///
        ///     Dim sheet As Worksheet
        ///     Set sheet = ThisWorkbook.Sheets(officeWorksheetObj.OffSheetName)
        ///    
        ///     Dim epmAddInAutomation As EPMAddInAutomation
        ///     Set epmAddInAutomation = Application.Run("EPMAutomation_EPMAddInAutomation")
        ///     Call epmAddInAutomation.EnableLocalMember(sheet, officeWorksheetObj.Id, "@[Dim1].[Hie1].[MbrLevel1]", False)
        ///    
        /// End Sub
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="sheet">Excel Worksheet</param>
        /// <param name="reportIdent">report ovject id</param>
        /// <param name="localMemberIdent">local member to enable/disable is the form: "@[<dimension>].[<hierarchy>].[<member>]"</param>
        /// <param name="enableLocalMember">True to enable the ident, false to disable them</param>
        public void EnableLocalMember(Worksheet sheet, string reportIdent, string localMemberIdent, bool enableLocalMember)
        {
            try
            {

                var reportManager = EPMExcelReportManagerRepository.GetReportManager(sheet) as EPMExcelReportManager;
                var dynReport = reportManager.GetDynamicReport(reportIdent);

                LocalMember localMember;
                if (!dynReport.LocalMembers.TryGetValue(localMemberIdent, out localMember))
                {
                    throw new FPMXLClientException("Invalid local member identifier");
                }

                if (localMember.IsAGroupingLocalMember)
                {
                    throw new FPMXLClientException("Grouping local member cannot be enabled/disabled");
                }

                localMember.Activate = enableLocalMember;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void DisplayLog()
        {
            try
            {
                PreInitialize();
                AddIn.UserLog();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void TransferWorksheetData()
        {
            try
            {
                PreInitialize();
                AddIn.TransferWorksheetData();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void TransferWorkbookData()
        {
            try
            {
                PreInitialize();
                AddIn.TransferWorkbookData();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void RollbackData()
        {
            try
            {
                PreInitialize();
                AddIn.TransferRollback();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public string GetQueryConnection(string queryAlias)
        {
            try
            {
                PreInitialize();
                return FunctionUtils.GetQueryConnectionPersistedName(queryAlias);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void ClearMetadataCache()
        {
            try
            {
                FPMXLClient.Persistence.MetaDataPersistenceManager.CleanAll();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void RefreshMetadataCache()
        {
            try
            {
                AddIn.RefreshMetadatas();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        /// <summary>
        /// Refresh Connection Master Data (members and local parametres); if Application Pak Name if passed, then refresh the master data for that specific application
        /// </summary>
        /// <param name="connectionStringOrAlias">connection string from excel (WSBconnect..) ,ODC(from BPC), FPMXML name of connection or Variable name</param>
        public void RefreshConnectionMasterData(string connectionStringOrAlias)
        {
            try
            {
                PreInitialize();
                IConnection connection = null;
                ConnectionDescriptor cd = null;
                try
                {
                    cd = ConnectionDescriptorHelper.GetConnectionDescriptor(connectionStringOrAlias);
                    if (cd != null)
                    {
                        connection = ConnectionManager.GetConnection(cd);
                    }
                }
                catch (Exception)
                {
                }


                if (connection == null)
                {
                    IVariableContainer variableContainer = VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(connectionStringOrAlias);
                    if (variableContainer != null)
                    {
                        var applications = new List<IOlapApplication>();
                        AddIn.GetAllQueryConnectedApplications(applications, false);

                        IOlapApplication application = applications.FirstOrDefault(a => a.ApplicationName.Equals(variableContainer.ApplicationName));
                        if (application != null)
                        {
                            try
                            {
                                FPMXlGlobals.IsVariablesPrompted = true;
                                InvokeOnMainThread(() => AddIn.ApplyVariablesChanges(applications, new List<IOlapApplication> { application }, false, false));
                                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "Refresh Metadatas For Connection " + connectionStringOrAlias + " is succeded.");
                            }
                            finally
                            {
                                FPMXlGlobals.IsVariablesPrompted = false;
                            }
                            return;
                        }
                        else throw new Exception("Application not found :" + connectionStringOrAlias);
                    }
                }

                if (connection == null) throw new Exception("Connection not found :" + connectionStringOrAlias);
                InvokeOnMainThread(() => AddIn.RefreshMetadatas(true, connection));
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// If isSilent is true display Envision is in Silent mode (no user-machine interaction - ex. message box)
        /// </summary>
        /// <param name="isSilent">Set or unset Silent Mode, true or false</param>
        public void SetSilentMode(bool isSilent)
        {
            FPMXlGlobals.IsOnSilentMode = isSilent;
        }

        /// <summary>
        /// return the silent mode
        /// </summary>
        /// <returns></returns>
        public bool GetSilentMode()
        {
            return FPMXlGlobals.IsOnSilentMode;
        }

        /// <summary>
        /// clean all variable container e.g. when switching to other client
        /// </summary>
        /// <returns></returns>
        public void CleanAllVariableContainers()
        {
            try
            {
                VariableContainerList.Instance.Clean();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void OpenInsertFunction()
        {
            try
            {
                AddIn.DisplayFunctionWizard();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void ShowHidePaneAndContext()
        {
            try
            {
                AddIn.ToggleTaskPanes();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        public void OpenCommandDisplayOptions()
        {
            try
            {
                AddIn.DisplayVisibilityOptions();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        /// <summary>
        /// unload every queries that are not used in the current workbook (queries finishing either by "_<FileName>", either with no "_<fileName>"
        /// where <FileName> is the current office file name
        /// This is to make sure that queries that are not used in the current file are removed from it. This is exactly the same process when you open a saved excel
        /// file or a template in Excel; so we reproduce the same process here.
        /// It also Unloads all variable containers hanging from the session that belong to other files.
        /// </summary>
        public void UnloadInactiveQueries()
        {
            try
            {
                //First Make Sure we are connected
                PreInitialize();

                _Application officeApp = OfficeApplicationManager.OfficeApplication.GetApplication() as _Application;

                if (officeApp != null && officeApp.ActiveWorkbook != null)
                {
                    var currentOfficeFile = new ExcelOfficeFile((_Workbook)officeApp.ActiveWorkbook);
                    List<VariableContainer> activeWorkbookVariableContainers = currentOfficeFile.LoadPersisted<List<VariableContainer>>("PakVariableContainer");
                    VariableContainerList.Instance.GetVariableContainerList().ForEach(vContainer =>
                    {
                        //If not part of the active queries list or not found in the workbook, unload it
                        if (activeWorkbookVariableContainers.IsNullOrEmpty() || activeWorkbookVariableContainers.All(container => container.QueryDisplayName != vContainer.QueryDisplayName))
                        {
                            try
                            {
                                UnloadQuery(vContainer);
                            }
                            catch (Exception)
                            {
                                LogTraceHelper.Warn(LoggingCategory.AnalyzerOneAutomation, "Can't Unload query {0} as it doesn't exist", vContainer.QueryDisplayName);
                            }
                        }
                    });
                }

            }
            catch (Exception ex)
            {
                LogTraceHelper.Warn(LoggingCategory.AnalyzerOneAutomation, ex.Message);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Unload a query e.g. for 20.2 when multi bpc is not supported : switch client : unload if necessary previous client
        /// </summary>
        /// <param name="queryAlias"></param>
        public void UnloadQuery(string queryAlias)
        {
            try
            {
                //First Make Sure we are connected
                PreInitialize();

                //First Try to get the query using the QueryDisplayName as returned from the AddIn
                IVariableContainer variableContainer = VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(queryAlias + VariableContainer.BuildSuffixFromOfficeFileName(OfficeApplicationManager.OfficeApplication.ActiveOfficeFile.Name));

                //If the file is saved as, we need to raise an exception if the query doesn't exist in the client
                if (variableContainer == null)
                {
                    variableContainer = VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(queryAlias);
                }

                if (variableContainer == null)
                {
                    throw new ArgumentException("Can't Unload query as it doesn't exist", queryAlias);
                }

                UnloadQuery(variableContainer);

            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        private static void UnloadQuery(IVariableContainer variableContainer)
        {
            var connection = FunctionUtils.GetQueryConnectionFromVariableContainer(variableContainer);
            //Query connection may be deleted and query display name too
            if (connection == null)
            {
                return;
            }

            var cd = connection.ConnectionDescriptor.Clone() as ConnectionDescriptor;

            cd.SetApplicationName(variableContainer.ApplicationName);

            AddIn.UnloadApplication(cd);
        }

        public void ReloadEvdreOptions(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                AddIn.ReloadEvdreOptions(workbook);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        Type _EPMAddInAutomation.GetType()
        {
            return GetType();
        }

        Type _EPMAddInAutomation_old.GetType()
        {
            return GetType();
        }

        Type _EPMAddInAutomation_8001_SP10.GetType()
        {
            return GetType();
        }
    }
}
