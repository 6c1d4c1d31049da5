/*
 * Opens a server-stored Office file and then binds it to a model connection using the link's query
 * variables. DoExecute reads RESOURCE_ID and MODELID from the context entities and connects either
 * silently as a replay report or as a partial connection. GetOpenBehaviorState then decides
 * whether OpenFile runs. Next, a second connection from GetAdditionalFilesConnection drives
 * SetVariables, query selection and FinalizeWorkbookOpen. Flags on FPMXlGlobals and
 * ConnectionManager are set per phase and reset in finally blocks, and the executor's descriptor
 * is restored from a clone at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Firefly.Variables;
using FPMXLClient.Firefly.Logon;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer.Classes;
using Variable = FPMXLClient.Actions.Data.Proxy.Variable;

namespace FPMXLClient
{
    public partial class PAKOfficeFileTargetActionLinkExecutor<TActionLink, TAction, TActionParameters, TActionContext, TActionContextItem, TPresentation> : OfficeFileTargetActionLinkExecutor<TActionLink, TAction, TActionParameters, TActionContext, TActionContextItem, TPresentation> where TActionLink : ActionLink<TAction, TActionParameters, TActionContext, TActionContextItem, TPresentation> where TAction : Actions.Data.Model.Action<TActionParameters> where TActionParameters : OpenServerFileActionParameters where TActionContext : ActionContext<TActionContextItem> where TActionContextItem : ActionContextItem where TPresentation : Presentation
    {
        /// <summary>
        /// Backing field for VariableManager; it stays null until the first read.
        /// </summary>
        private IVariableManager _variableManager;

        private IEnumerable<QueryInstance> QueryInstances
        {
            get
            {
                // Only links implementing IOpenSpecificPAKActionLink carry query instances. Every
                // other case yields an empty list, so callers can loop without null checks.
                IOpenSpecificPAKActionLink openSpecificPAKActionLink = base.ActionLink as IOpenSpecificPAKActionLink;
                if (openSpecificPAKActionLink != null && openSpecificPAKActionLink.QueryInstances != null)
                {
                    return openSpecificPAKActionLink.QueryInstances;
                }
                return new List<QueryInstance>();
            }
        }

        private IVariableManager VariableManager
        {
            get
            {
                // Resolved from ContextObject on the first read and then cached; a value assigned
                // through the setter is returned instead.
                return this._variableManager ?? (this._variableManager = ContextObject.Get<IVariableManager>());
            }
            set
            {
                this._variableManager = value;
            }
        }

        protected void SetVariables()
        {
            // Handles each query instance that has a registered variable container and at least
            // one variable: its variables are applied to that container, and the container is
            // registered again.
            foreach (QueryInstance queryInstance in this.QueryInstances)
            {
                IVariableContainer variableContainer = VariableContainerList.Instance.GetVariableContainer(queryInstance.Id);
                if (variableContainer != null && !EnumerableExtensions.IsNullOrEmpty<Variable>(queryInstance.Variable))
                {
                    foreach (Variable queryVariable in queryInstance.Variable)
                    {
                        BPFVariable bpfVariable = null;
                        // Structured values take precedence: when at least one is present, a V2
                        // variable is built from them and the plain string Value is ignored.
                        if (queryVariable.Values != null && queryVariable.Values.Value.Length > 0)
                        {
                            bpfVariable = this.SetBPFVariableV2(queryVariable);
                        }
                        if (bpfVariable == null)
                        {
                            // An empty string value clears an existing optional variable, while
                            // unknown or mandatory variables keep their current content.
                            if (string.IsNullOrEmpty(queryVariable.Value))
                            {
                                IVariable existingVariable = variableContainer.GetVariable(queryVariable.Name);
                                if (existingVariable == null || existingVariable.IsMandatory)
                                {
                                    continue;
                                }
                                variableContainer.CleanVariable(queryVariable.Name);
                                continue;
                            }
                            else
                            {
                                // Otherwise the string is turned into a V1 variable with a quoted
                                // display value.
                                bpfVariable = PAKOfficeFileTargetActionLinkExecutor<TActionLink, TAction, TActionParameters, TActionContext, TActionContextItem, TPresentation>.SetBPFVariableFromStringV1(queryVariable);
                            }
                        }
                        if (bpfVariable != null)
                        {
                            variableContainer.UpdateVariable(bpfVariable);
                        }
                    }
                    VariableContainerList.Instance.Add(variableContainer);
                }
            }
        }

        private BPFVariable SetBPFVariableV2(Variable variable)
        {
            return new BPFVariableV2(variable);
        }

        /// <summary>
        /// Name and Text both receive the variable name, and Value keeps the raw string. The
        /// display value wraps each piece in double quotes, and ';' is checked first. The pieces A
        /// and B of "A;B" give "A";"B", a '-' with no ';' gives "A"[]"B", and a single value X
        /// gives "X". A value holding both, such as "A-B;C", is split only on ';'.
        /// </summary>
        private static BPFVariable SetBPFVariableFromStringV1(Variable variable)
        {
            BPFVariable bpfVariable = new BPFVariable();
            bpfVariable.Name = variable.Name;
            bpfVariable.Text = variable.Name;
            bpfVariable.Value = variable.Value;
            if (!string.IsNullOrEmpty(variable.Value))
            {
                if (variable.Value.Contains(";"))
                {
                    bpfVariable.DisplayedValue = StringExtensions.Split(variable.Value, ";").Select((string x) => "\"" + x + "\"").Aggregate((string vals, string next) => vals + ";" + next);
                }
                else
                {
                    if (variable.Value.Contains("-"))
                    {
                        bpfVariable.DisplayedValue = StringExtensions.Split(variable.Value, "-").Select((string x) => "\"" + x + "\"").Aggregate((string vals, string next) => vals + "[]" + next);
                    }
                    else
                    {
                        bpfVariable.DisplayedValue = "\"" + variable.Value + "\"";
                    }
                }
            }
            return bpfVariable;
        }

        public PAKOfficeFileTargetActionLinkExecutor(ActionsManager actionsManager, TActionLink actionLink) : base(actionsManager, actionLink)
        {
        }

        protected override void DoExecute()
        {
			using (PerformanceTrace.StartMethodTrace("PAKOfficeFileTargetActionLinkExecutor DoExecute", new object[0]))
            {
                bool isReplayReport = false;

                string modelId = null;
                string filePath = null;
                // Scans the context entities: RESOURCE_ID supplies the file path and the replay
                // decision, and MODELID supplies the model id. If either name repeats, the last
                // one wins.
                if (base.ActionLink.ActionContextEntities != null)
                {
                    foreach (ContextEntity contextEntity in base.ActionLink.ActionContextEntities)
                    {
                        if (contextEntity is ActionContextItem && contextEntity.Name.Equals("RESOURCE_ID"))
                        {
                            filePath = ((ActionContextItem)contextEntity).StringValue;
                            isReplayReport = ResourceIdHelper.IsReplayReport(filePath);
                        }
                        else if (contextEntity is ActionContextItem && contextEntity.Name.Equals("MODELID"))
                        {
                            modelId = ((ActionContextItem)contextEntity).StringValue;
                        }
                    }
                }

                // Declared outside the try because the second phase and the user-connection lookup
                // need it after the finally block.
                IConnection fileManagementConnection = null;
                try
                {
                    if (isReplayReport)
                    {
                        // Silent replay mode stays on until the finally block below, and the
                        // connection is made through the connection manager service using the
                        // Excel window handle.
                        FPMXlGlobals.IsSilentReplayAction = true;
                        IConnectionManagerService cms = ContextObject.Get<IConnectionManagerService>();
                        //important for BW connections as they are reused
                        if (string.Empty != modelId)
                        {
                            // A null or empty model id falls back to the descriptor's Environment;
                            // any other model id becomes the reported model link.
                            ConnectionDescriptor.ReportedModelLink = modelId ?? ConnectionDescriptor.Environment;
                        }
                        else
                        {
                            ConnectionDescriptor.ReportedModelLink = ConnectionDescriptor.Environment;
                        }
                        cms.Connect(ConnectionDescriptor, !FPMXlGlobals.ConnectedToPreview, OfficeApplicationManager.GetExcelApplication().Hwnd, true);
                    }
                    else
                    {
                        // The partial-connection flag holds only while GetConnection runs and the
                        // file opens; the finally block resets it.
                        FPMXlGlobals.PartialConnection = true;
                        this.GetConnection();
                    }
                    // When TryGetConnection finds no connection, the run ends here, and the
                    // finally block still resets the flags.
                    fileManagementConnection = ConnectionManager.TryGetConnection(this.ConnectionDescriptor);
                    if (fileManagementConnection == null)
                    {
                        return;
                    }
                    // The finally block clears these files-management properties only on the
                    // non-replay path.
                    ConnectionManager.FilesManagementConnection = fileManagementConnection;
                    ConnectionManager.FilesManagementConnectedServerDescriptor = this.ConnectionDescriptor;
                    // Yes opens the file, and No and Cancel end the run. Any other result skips
                    // opening but continues to the model-binding phase below.
                    switch (FireflyMigrationUIConditionChecker.GetOpenBehaviorState(fileManagementConnection, Common.Properties.Resources.FileOpenConfirmation, filePath, base.ActionLink.Parameters.BPC10FilePath.FullPath))
                    {
                        case MessageBoxDialogResults.Yes:
                            this.OpenFile();
                            break;
                        case MessageBoxDialogResults.No:
                        case MessageBoxDialogResults.Cancel:
                            return;
                    }
                }
                finally
                {
                    if (isReplayReport)
                    {
                        FPMXlGlobals.IsSilentReplayAction = false;
                    }
                    else
                    {
                        ConnectionManager.FilesManagementConnection = null;
                        ConnectionManager.FilesManagementConnectedServerDescriptor = null;
                        FPMXlGlobals.PartialConnection = false;
                    }
                }

                // A null additional-files connection stops the run after the file step.
                IConnection additionalFilesConnection = this.GetAdditionalFilesConnection(fileManagementConnection);
                if (additionalFilesConnection == null)
                {
                    return;
                }

                // Snapshot of the descriptor, restored at the end of the run because the selection
                // step below replaces this.ConnectionDescriptor.
                ConnectionDescriptor connectionDescriptor = this.ConnectionDescriptor.Clone() as ConnectionDescriptor;
                string bpfModel = null;
                try
                {
                    try
                    {
                        // OpenedFromBPF stays true across the variable, logon and
                        // workbook-finalization steps and is reset in the outer finally.
                        FPMXlGlobals.OpenedFromBPF = true;
                       

                        this.SetVariables();
                        IUserConnection userConnection;
                        try
                        {
                            // Marks the additional connection's descriptor as partial only during
                            // query selection; the inner finally resets it even if selection
                            // throws.
                            additionalFilesConnection.ConnectionDescriptor.IsBPFPartialDescriptor = true;
                            // The selection result replaces the executor's descriptor, and later
                            // steps read the model name and application from it.
                            this.ConnectionDescriptor = FireflyLogon.SelectQueryAndVariables(additionalFilesConnection, this.ConnectionDescriptor) as ConnectionDescriptor;
                            IConnectionManagerService connectionManagerService = ContextObject.Get<IConnectionManagerService>();
                            // With no user connection saved for the file-management descriptor, a
                            // virtual Nova user connection is built from the additional
                            // connection's model name and info provider. Its variables are then
                            // registered, and it is written into the document.
                            userConnection = connectionManagerService.GetUserConnection(fileManagementConnection.ConnectionDescriptor);

                            if (userConnection == null)
                            {
                                PerformanceTrace.StartMethodTrace(LevelLog.DETAILED, "Export connection to BPF");
                                IUserConnection userConnection2 = new VirtualNovaUserConnection(fileManagementConnection.ConnectionDescriptor.ConnClass);
                                string modelName = additionalFilesConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ModelName);
                                userConnection2.ConnectionDescriptor.SetProperty(ConnectionProperty.ModelName, modelName);
                                userConnection2.ConnectionDescriptor.SetProperty(ConnectionProperty.InfoProvider, additionalFilesConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.InfoProvider));
                                IConnectionExplorerContext connectionExplorerContext = userConnection2.BuildConnectionExplorerContext();
                                connectionExplorerContext.Connection = fileManagementConnection;
                                connectionExplorerContext.ResourceId = filePath;
                                connectionExplorerContext.Path = base.ActionLink.Parameters.BPC10FilePath.FullPath;
                                connectionExplorerContext.DimensionMemberSelection = new Dictionary<string, List<Dimension>>();
                                connectionManagerService.GetUserConnectionBuilder();
                                IVariableCaptionProvider variableCaptionProvider = ContextObject.Get<IVariableCaptionProvider>();
                                IVariableManager variableManager = ContextObject.Get<IVariableManager>();
                                // The runtime manager is seeded with every existing variable
                                // container and with the additional connection's user variables.
                                // Its containers are then handed to the variable manager.
                                VariableRTManager variableRTManager = new VariableRTManager(variableCaptionProvider);
                                variableCaptionProvider.UpdateVariableCaptionMode();
                                foreach (IVariableContainer existingContainer in variableManager.GetVariaboleContainers())
                                {
                                    variableRTManager.AddExistingVariableContainers(existingContainer);
                                }
                                variableRTManager.AddConnectionUserVaribles(additionalFilesConnection);
                                variableManager.GetVariaboleContainers();
                                variableManager.AddVariableContainers(variableRTManager.GetVariaboleContainers());
                                userConnection2.BPFPartialConnectionDescriptor = additionalFilesConnection.ConnectionDescriptor;
                                EPMAddIn.Persistence.WriteConnectionInDocument(userConnection2);
                                userConnection = userConnection2;
                                PerformanceTrace.StopMethodTrace();
                            }
                            // Marks this link as the active target before the active connection is
                            // switched to the selected descriptor.
                            this.ActionsManager.ActiveTargetActionLink = this.ActionLink;
                            this.SetActiveConnectionAndApplication();
                            // The explorer context points at the opened file through the
                            // file-management connection, the resource id and the path. Its
                            // dimension selection is created if missing and then filled from the
                            // active link's DIMENSIONMEMBERS entities.
                            IConnectionExplorerContext connectionExplorerContext2 = userConnection.BuildConnectionExplorerContext();
                            connectionExplorerContext2.Connection = fileManagementConnection;
                            connectionExplorerContext2.ResourceId = filePath;
                            connectionExplorerContext2.Path = base.ActionLink.Parameters.BPC10FilePath.FullPath;
                            if (connectionExplorerContext2.DimensionMemberSelection == null)
                            {
                                connectionExplorerContext2.DimensionMemberSelection = new Dictionary<string, List<Dimension>>();
                            }
                            if (this.ActionsManager.ActiveTargetActionLink != null && this.ActionsManager.ActiveTargetActionLink.ActionContextEntities != null)
                            {
                                foreach (ContextEntity activeContextEntity in this.ActionsManager.ActiveTargetActionLink.ActionContextEntities)
                                {
                                    // Both the entity type and the runtime type must match, so an
                                    // entity marked DIMENSIONMEMBERS that is not a
                                    // DimensionMembers is skipped.
                                    if (activeContextEntity.Type == Enumerators.ActionContextEntityType.DIMENSIONMEMBERS && activeContextEntity is DimensionMembers)
                                    {
                                        DimensionMembers dimensionMembers = activeContextEntity as DimensionMembers;
                                        connectionExplorerContext2.SetDimensionSelectionList(dimensionMembers.DimensionName, dimensionMembers.MemberType, dimensionMembers.Members);
                                    }
                                }
                            }

                            {
                                // set pager recover param for EPMContainer if any
                                ApplicationManagementService.SetPageRecoveryParameters(fileManagementConnection, this.ConnectionDescriptor.GetProperty(ConnectionProperty.ModelName), connectionExplorerContext2.Path);
                            }

                            // Variables are prompted in locked mode only when prompting is needed
                            // and neither silent connect nor silent mode is on.
                            if (FireflyLogonVariableProvider.IsPromptVariablesNeeded() && !FPMXlGlobals.SilentConnect && !FPMXlGlobals.IsOnSilentMode)
                            {
                                AddIn.PromptVariables(PrompVariableMode.Locked);
                            }
                        }
                        finally
                        {
                            additionalFilesConnection.ConnectionDescriptor.IsBPFPartialDescriptor = false;
                        }
                        // Reads the model and application from the descriptor chosen during
                        // selection, and re-keys the partial connection with them before any
                        // events fire.
                        bpfModel = this.ConnectionDescriptor.GetProperty(ConnectionProperty.ModelName);
                        string fullyQualifiedApplicationName = this.ConnectionDescriptor.GetProperty(ConnectionProperty.Application);
                        this.UpdatePartialBpfConnectionWithModelAndApplication(fileManagementConnection, bpfModel, fullyQualifiedApplicationName);
                        this.SetActiveConnectionAndApplication();
                        // Open and activate events are replayed only after the active connection
                        // has been set.
                        this.FinalizeWorkbookOpen();
                        this.ActionsManager.ActiveTargetActionLink = base.ActionLink;
                        this.CheckPaneVisibility();
                    }
                    catch (CancelException)
                    {
                        // Cancelling disconnects the selected descriptor and returns, so the
                        // restore of the saved descriptor at the end is skipped; the outer finally
                        // still runs.
                        ConnectionManager.Disconnect(this.ConnectionDescriptor);
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are logged and swallowed, and the run continues to the
                        // descriptor restore.
                        Logger.Error(LoggingCategory.AnalyzerOne, ex);
                    }
                }
                finally
                {
                    FPMXlGlobals.OpenedFromBPF = false;
                    // Reactivates the last opened Office file when GetVersion returns 15 or more,
                    // then clears that reference.
                    if (EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile != null && OfficeApplicationManager.OfficeApplication.GetVersion() >= 15)
                    {
                        OfficeApplicationManager.OfficeApplication.ActivateOfficeFile(EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile.Name);
                        EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile = null;
                    }
                }
                // Restores the snapshot but keeps a non-empty model name from the selection step.
                this.ConnectionDescriptor = connectionDescriptor;
                if (!string.IsNullOrEmpty(bpfModel))
                {
                    this.ConnectionDescriptor.SetProperty(ConnectionProperty.ModelName, bpfModel);
                }
            }
                
        }

        /// <summary>
        /// Finds every key in the dictionary from GetAllInitializedConnections whose value is the
        /// same object as bpfPartialConnection. It removes that key, sets Application and ModelName
        /// on the descriptor, and adds it back. Keys are first copied to a list because a
        /// dictionary cannot change while it is enumerated. Removing before changing the key keeps
        /// lookups consistent if descriptor equality depends on these properties. If an equal
        /// descriptor is already present after the change, the entry is dropped rather than added
        /// twice.
        /// </summary>
        protected void UpdatePartialBpfConnectionWithModelAndApplication(IConnection bpfPartialConnection, string bpfModel, string fullyQualifiedApplicationName)
        {
            Dictionary<ConnectionDescriptor, IConnection> allInitializedConnections = ConnectionManager.GetAllInitializedConnections();
            if (allInitializedConnections != null)
            {
                List<ConnectionDescriptor> list = allInitializedConnections.Keys.ToList<ConnectionDescriptor>();
                foreach (ConnectionDescriptor descriptor in list)
                {
                    IConnection connection = allInitializedConnections[descriptor];
                    if (object.ReferenceEquals(connection, bpfPartialConnection))
                    {
                        allInitializedConnections.Remove(descriptor);
                        descriptor.SetProperty(ConnectionProperty.Application, fullyQualifiedApplicationName);
                        descriptor.SetProperty(ConnectionProperty.ModelName, bpfModel);
                        if (!allInitializedConnections.ContainsKey(descriptor))
                        {
                            allInitializedConnections.Add(descriptor, connection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replays the host's open events for the active file. Excel gets WorkbookOpen,
        /// WorkbookActivate and SheetActivate; otherwise Word gets DocumentOpen; otherwise
        /// PowerPoint gets PresentationOpen. Only the first host found is served, and nothing
        /// happens if none is available.
        /// </summary>
        protected void FinalizeWorkbookOpen()
        {
            Microsoft.Office.Interop.Excel._Application excelApplication = OfficeApplicationManager.GetExcelApplication();
            if (excelApplication != null)
            {
                Microsoft.Office.Interop.Excel.Workbook activeWorkbook = excelApplication.ActiveWorkbook;
                ExcelEvents.xlAppEvents_WorkbookOpen(activeWorkbook, true);
                ExcelEvents.xlAppEvents_WorkbookActivate(activeWorkbook);
                ExcelEvents.xlAppEvents_SheetActivate(activeWorkbook.ActiveSheet);
                return;
            }
            Microsoft.Office.Interop.Word._Application wordApplication = OfficeApplicationManager.GetWordApplication();
            if (wordApplication != null)
            {
                Microsoft.Office.Interop.Word.Document activeDocument = wordApplication.ActiveDocument;
                WordEvents.wdAppEvents_DocumentOpen(activeDocument);
                return;
            }
            Microsoft.Office.Interop.PowerPoint._Application powerPointApplication = OfficeApplicationManager.GetPowerPointApplication();
            if (powerPointApplication != null)
            {
                Microsoft.Office.Interop.PowerPoint.Presentation activePresentation = powerPointApplication.ActivePresentation;
                PowerPointEvents.pptAppEvents_PresentationOpen(activePresentation);
            }
        }

        protected override void OpenFile()
        {
            using (PerformanceTrace.StartMethodTrace(LevelLog.FUNCTIONAL, "OpenFile OfficeFileTargetActionLinkExecutor", new object[0]))
            {
                CultureInfoHelper.CheckCulture();
                BPC10FilePath bpc10FilePath = base.ActionLink.Parameters.BPC10FilePath;
                bool isAlreadyOpen = false;
                // Points the files-management server descriptor at the currently active descriptor
                // before opening.
                ConnectionManager.FilesManagementConnectedServerDescriptor = ConnectionManager.ActiveConnectionDescriptor;
                this._officeFileName = AddIn.OpenSpecificDocument(bpc10FilePath.ResourceID, bpc10FilePath.FileName, ref isAlreadyOpen);
                // A null or empty result is logged and raised as an FPMXLClientException naming
                // the file's UI path.
                if (string.IsNullOrEmpty(this._officeFileName))
                {
                    LogTraceHelper.Error(LoggingCategory.FilesManagement, string.Format("Failed to open file: {0}.", bpc10FilePath.UIPath), new object[0]);
                    throw new FPMXLClientException(string.Format(Common.Properties.Resources.UnableToOpenFile, bpc10FilePath.UIPath));
                }
                // Keeps only the file name: "C:\Temp\Q1.xlsx" becomes "Q1.xlsx", which is then
                // used to activate an already open file.
                this._officeFileName = System.IO.Path.GetFileName(this._officeFileName);
                if (isAlreadyOpen)
                {
                    OfficeApplicationManager.OfficeApplication.ActivateOfficeFile(this._officeFileName);
                }
            }
        }

        protected override void SetActiveConnectionAndApplication()
        {
            // Only the active connection descriptor is set; nothing else changes here.
            ConnectionManager.SetActiveConnectionDescriptor(this.ConnectionDescriptor);
        }
        /// <summary>
        /// Leaves the context unchanged.
        /// </summary>
        public override void OverrideContext()
        {

        }
    }
}
