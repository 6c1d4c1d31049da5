using System;

using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.UILayer;
using FPMXLClient.Context;

using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient
{
    #region EPM Open/Save methods

    public class EPMOpenSaveManager
    {
        public static IEpmPlanningObjectManagerRepository EpmPlanningFunctionManagerRepository
        {
            get { return ContextObject.Get<IEpmPlanningObjectManagerRepository>(); }
        }

        #region Save

        /// <summary>
        /// Saves the office document.
        /// </summary>
        /// <param name="openSaveDocumentKind">Kind of the open save document.</param>
        public void SaveOfficeDocument(FilesManagementMode openSaveDocumentKind)
        {
            try
            {
                try
                {
                    // Persist Write Back definition in case it has been move from the previous document (save as new version for example)
                    var activeWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();
                    if (activeWorkbook != null)
                    {
                        EpmPlanningFunctionManagerRepository.Persist(activeWorkbook);
                        VariablePersistHelper.PersistContainers(new ExcelOfficeFile(activeWorkbook));
                    }
                    else
                    {
                        var activeWordApplication = OfficeApplicationManager.GetWordApplication();
                        if (activeWordApplication != null)
                        {
                            var activeWordDocument = activeWordApplication.ActiveDocument;
                            if (activeWordDocument != null)
                            {
                                EpmPlanningFunctionManagerRepository.Persist(activeWordDocument);
                                VariablePersistHelper.PersistContainers(new WordOfficeFile(activeWordDocument));
                            }
                        }
                        else
                        {
                            var activePowerPointApplication = OfficeApplicationManager.GetPowerPointApplication();
                            if (activePowerPointApplication != null)
                            {
                                var activePowerPointDocument = activePowerPointApplication.ActivePresentation;
                                if (activePowerPointDocument != null)
                                {
                                    EpmPlanningFunctionManagerRepository.Persist(activePowerPointDocument);
                                    VariablePersistHelper.PersistContainers(new PowerPointOfficeFile(activePowerPointDocument));
                                }
                            }  
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }

                if (openSaveDocumentKind == FilesManagementMode.MYREPORTS || openSaveDocumentKind == FilesManagementMode.MYINPUTSCHEDULES)
                {
                    var openSaveMyFolderManager = new OpenSaveMyFolderManager();
                    openSaveMyFolderManager.SaveOfficeDocument (openSaveDocumentKind);
                }
                else
                {

                    FPMXLClient.EPMOpenSaveProvider.OpenSave.SaveOfficeDocument(openSaveDocumentKind);

                }

            }
            catch (System.Exception ex)
            {
                
                ErrorMessageHelper.ShowErrorDialog(ex);
            }
        }

        #endregion

        #region Open

        /// <summary>
        /// Opens the office document.
        /// </summary>
        /// <param name="openSaveDocumentKind">Kind of the open save document.</param>
        /// <returns>System.Boolean</returns>
        public bool OpenOfficeDocument(FilesManagementMode openSaveDocumentKind)
        {
            var isFileOpen = false;
            try
            {
                string[] documentPaths = null;
                bool isMYREPORTSOrMyInputSchedules = false;

                if (openSaveDocumentKind == FilesManagementMode.MYREPORTS || openSaveDocumentKind == FilesManagementMode.MYINPUTSCHEDULES)
                {
                    isMYREPORTSOrMyInputSchedules = true;
                    var openSaveMyFolderManager = new OpenSaveMyFolderManager();
                    documentPaths = openSaveMyFolderManager.GetOfficeDocument(openSaveDocumentKind);
                }
                else
                {
                    documentPaths = EPMOpenSaveProvider.OpenSave.GetOfficeDocument(openSaveDocumentKind);
                }

                if (documentPaths == null || documentPaths.Length < 1)
                    return false;

                foreach (var documentPath in documentPaths)
                {
                    try
                    {
                        var document = documentPath.ToUpperInvariant();
                        FPMXlGlobals.IsOpeningATemplateFromServer = document.Contains(".XLTM") || document.Contains(".XLTX") || document.Contains(".XLT");

                        EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.OpenLocalFile(documentPath, true, isMYREPORTSOrMyInputSchedules);
                        isFileOpen = true;
                    }
                    finally
                    {
                        FPMXlGlobals.IsOpeningATemplateFromServer = false;
                    }
                }

            }
            catch (System.Exception ex)
            {
                
                ErrorMessageHelper.ShowErrorDialog(ex);
            }
            return isFileOpen;
        }


        /// <summary>
        /// Opens the specific document by module on server.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="subModule">The sub module.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="isDocumentAlreadyOpened">If set to <c>true</c> [is document already opened].</param>
        /// <returns>System.String</returns>
        public string OpenSpecificDocumentByModuleOnServer(string module, string subModule, string teamId, string subFolder, string documentName, ref bool isDocumentAlreadyOpened)
        {
            return OpenSpecificDocumentByModuleOnServer(module, subModule, teamId, subFolder, documentName, ref isDocumentAlreadyOpened, String.Empty);
        }

        /// <summary>
        /// Opens the specific document by module on server.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="subModule">The sub module.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="isDocumentAlreadyOpened">If set to <c>true</c> [is document already opened].</param>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>System.String</returns>
        public string OpenSpecificDocumentByModuleOnServer(string module, string subModule, string teamId, string subFolder, string documentName, ref bool isDocumentAlreadyOpened, string resourceId)
        {
            PerformanceTrace timer = PerformanceTrace.StartMethodTrace("OpenSpecificDocumentByModuleOnServer");

            try
            {
                OfficeApplicationManager.OfficeApplication.FillOfficeFiles();

                foreach (var officeFile in OfficeApplicationManager.OfficeApplication.OfficeFiles)
                {
                    if (officeFile.Name != documentName)  continue;

                    isDocumentAlreadyOpened = true;
                    return documentName;
                }

                var openSaveServerManager = new OpenSaveServerManager();
                var documentPath = openSaveServerManager.GetNamedOfficeDocument(documentName, teamId, subFolder, subModule, ref isDocumentAlreadyOpened, resourceId, module);

                EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.OpenLocalFile(documentPath);
                return documentPath;
            }
            catch (Exception ex)
            {
                
                ErrorMessageHelper.ShowErrorDialog(ex);
                return null;
            }
            finally
            {
                if (timer != null) timer.Dispose();
            }
        }

        /// <summary>
        /// Opens the specific document on server for BPC.
        /// </summary>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="subModule">The sub module.</param>
        /// <param name="isDocumentAlreadyOpened">If set to <c>true</c> [is document already opened].</param>
        /// <returns>System.String</returns>
        public string OpenSpecificDocumentOnServer(string documentName, string teamId, string subFolder, string subModule, ref bool isDocumentAlreadyOpened)
        {
            return OpenSpecificDocumentOnServer(documentName, teamId, subFolder, subModule, ref isDocumentAlreadyOpened, String.Empty);
        }

        /// <summary>
        /// Opens the specific document on server for BPC.
        /// </summary>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="subModule">The sub module.</param>
        /// <param name="isDocumentAlreadyOpened">If set to <c>true</c> [is document already opened].</param>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>System.String</returns>
        public string OpenSpecificDocumentOnServer(string documentName, string teamId, string subFolder, string subModule, ref bool isDocumentAlreadyOpened, string resourceId)
        {
            return OpenSpecificDocumentByModuleOnServer("WEBEXCEL", subModule, teamId, subFolder, documentName, ref isDocumentAlreadyOpened, resourceId);
        }

        /// <summary>
        /// Opens the specific document on server for nMotion.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="isDocumentAlreadyOpened">If set to <c>true</c> [is document already opened].</param>
        /// <returns>System.String</returns>
        public string OpenSpecificDocumentOnServer(string resourceId, string documentName, ref bool isDocumentAlreadyOpened)
        {
            PerformanceTrace timer = PerformanceTrace.StartMethodTrace("OpenSpecificDocumentOnServer");
            try
            {
                OfficeApplicationManager.OfficeApplication.FillOfficeFiles();

                foreach (var officeFile in OfficeApplicationManager.OfficeApplication.OfficeFiles)
                {
                    if (officeFile.Name != documentName ) continue;
                    isDocumentAlreadyOpened = true;
                    return documentName;
                }

                var openSaveServerManager = new OpenSaveServerManager();
                var documentPath = openSaveServerManager.GetNamedOfficeDocument(resourceId, documentName);

                EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.OpenLocalFile(documentPath);
                return documentPath;
            }
            catch (Exception ex)
            {
                
                ErrorMessageHelper.ShowErrorDialog(ex);
                return null;
            }
            finally
            {
                if (timer != null) timer.Dispose();
            }
        }

        #endregion
    }

    #endregion
}
