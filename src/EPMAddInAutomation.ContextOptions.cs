/*
 * Provides automation entry points on the add-in. They open conversion-file dialogs, set context
 * (current view) members and hide flags on a document or sheet, list a member's children, search
 * members, and choose the display property of a dimension in a report. SetContextOptions and
 * SetContextOptionsForSeveralDimensions pack their arguments into parallel arrays of
 * "dimension=member" strings and hide flags. They then run LockContext on the main thread, which
 * resolves the connection, application and target level, loads the current view, applies each
 * pair, saves it and reloads the active sheet's view. Public methods log any exception and pass it
 * to EPMExcelClientHelper.ManageException instead of throwing to the caller, and the query methods
 * return null in that case. LockContext changes shared state: screen updating, events and
 * CurrentViewManager.PauseCVEvents are altered for the duration and restored in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using FPMXLClient.Context;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Forms;
using FPMXLClient.ReportManagement.DataProviders;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old
                                                                  , _EPMAddInAutomation_8001_SP10
    {
        /// <summary>
        /// Open the manage Conversion File dialog
        /// </summary>
        ///<version>10.0.5</version>
        public void DataManagerOpenConversionFileDialog()
        {
            try
            {
                // PreInitialize runs before the add-in call. If either fails, the error is logged
                // and handled by ManageException rather than propagated to the automation client.
                PreInitialize();
                AddIn.ManageConversionFiles();
            }
            catch (Exception ex)
            {
                // Same error path as the other public methods: trace log first, then the shared
                // user-facing exception handling.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Open the validate Conversion File dialog
        /// </summary>
        ///<version>10.0.5</version>
        public void DataManagerValidateConversionFileDialog()
        {
            try
            {
                // Same order as the other dialog entry points: initialize the add-in, then open
                // the validation dialog.
                PreInitialize();
                AddIn.ValidateConversionFile();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Creates New Conversion Sheet
        /// </summary>
        ///<version>10.0.5</version>
        public void DataManagerCreateConversionSheet()
        {
            try
            {
                // The conversion sheet is only created after PreInitialize has succeeded; a
                // failure in either step ends up in the catch below.
                PreInitialize();
                AddIn.NewConversionSheet();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Method to clear saved prompt values if any in the Add-In cache.
        /// </summary>
        ///<version>10.0.6</version>
        public void DataManagerClearSavedPromptValues()
        {
            try
            {
                // Clears the prompt values cached by the add-in. Nothing here checks whether any
                // exist, so the call depends entirely on ClearSavedPromptValues.
                PreInitialize();
                AddIn.ClearSavedPromptValues();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Applies context members to a workbook/document (file level) or a worksheet (sheet level)
        /// and persists them. dimensionsMembers and dimensionsHides are parallel: entry i is a
        /// "dimension=member" string and hide flag i belongs to it. Every exception, including
        /// argument errors thrown here, is caught and routed to ManageException, so callers never
        /// see it.
        /// </summary>
        private void LockContext(object file, string connectionString, string[] dimensionsMembers, bool[] dimensionsHides)
        {
            // The previous pause state is kept so the finally block restores it rather than
            // forcing it off, leaving an outer caller's pause intact.
            bool previousPauseState = CurrentViewManager.PauseCVEvents;
            CurrentViewManager.PauseCVEvents = true;
            // The blockers are created outside the try so the finally block can always reach them;
            // blocking itself happens inside the try.
            var blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
            var blockEvents = new BlockEvents();
            try
            {
                blockScreenUpdate.Block();
                blockEvents.Block();
                // Runs before anything is loaded, so a protected sheet that forbids current-view
                // changes stops the call before any view is modified.
                CheckSheetProtection();
                
                PreInitialize();

                // Only dimensionsMembers is checked for null; individual null or empty entries are
                // allowed and skipped in the loop below.
                if (dimensionsMembers == null) 
                    throw new InvalidArgException("dimension and member are mandatory");
                // Lengths must match index for index. The public wrappers always pass equal
                // lengths (29 and 29, or 1 and 1).
                if (dimensionsHides.Length != dimensionsMembers.Length) 
                    throw new InvalidArgException("member number is different from hide");

                IConnection connection = null;
                string applicationName = null;
                // An explicit connection string is resolved to a descriptor and connection; an
                // empty one falls back to the active connection below.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    ConnectionDescriptor descriptor = GetConnectionDescriptor(connectionString);
                    connection = ConnectionManager.GetConnection(descriptor);
                    //Workspace case: there is an active application and it might be a different application than the one in the active connection
                    if (descriptor is BPC10ConnectionDescriptor)
                        applicationName = ((BPC10ConnectionDescriptor)descriptor).GetApplicationName();
                }
                else
                {
                    connection = ConnectionManager.GetActiveConnection();
                }

                // Anything other than a worksheet, workbook, presentation or Word document
                // (including null or a COM missing value) is replaced by the active document. An
                // active worksheet is swapped for its Parent workbook, so this fallback targets
                // file level, not sheet level.
                if (file == null || (!(file is _Worksheet) && !(file is _Workbook) && !(file is Microsoft.Office.Interop.PowerPoint._Presentation) && !(file is Microsoft.Office.Interop.Word._Document)))
                {
                    file = OfficeApplicationManager.OfficeApplication.GetActiveContainer().GetOfficeDocument();
                    if (file is _Worksheet)
                        file = ((_Worksheet)file).Parent;
                }
                // Only a worksheet passed in explicitly gives sheet level; workbooks,
                // presentations and Word documents all use file level.
                int level = (file is _Worksheet) ? (int)CurrentViewLevel.Sheet : (int)CurrentViewLevel.File;

                // Checked after file resolution. The exception is caught below like every other
                // failure in this method.
                if (connection == null) 
                    throw new InvalidConnectionException(Common.Properties.Resources.Connection_null);

                // A BPC10 descriptor can name an application other than the connection's active
                // one; that name wins when present.
                OlapApplication application = string.IsNullOrEmpty(applicationName) ? connection.GetActiveApplication() : connection.GetApplication(applicationName);
                // The existing current view is loaded first, so the loop below changes the stored
                // view instead of starting from an empty one.
                if (level == (int)CurrentViewLevel.File)
                {
                    FileOptionsManager.LoadCurrentView(connection.GetConnectionName(application.ApplicationName), application, file);
                }
                else
                {
                    // LoadCurrentView takes the worksheet by ref, so it is copied into a local
                    // typed variable first.
                    _Worksheet worksheet = file as _Worksheet;
                    SheetOptions.LoadCurrentView(connection.GetConnectionName(application.ApplicationName), application, ref worksheet);
                }

                // Null or empty entries are skipped, which is what lets unset optional parameters
                // of the multi-dimension wrapper pass through harmlessly.
                for (int i = 0; i < dimensionsMembers.Length; i++)
                {
                    if (dimensionsMembers[i] != null && dimensionsMembers[i] != "")
                    {
                        // Examples: "Entity=US" gives dimension "Entity" and member "US".
                        // "Entity=" gives an empty member, which clears the filter. "A=B=C" uses
                        // only "A" and "B". A string without '=' yields one part and throws.
                        string[] argTab = dimensionsMembers[i].Split('=');
                        if (argTab.Length < 2)
                            throw new InvalidArgException(string.Format("Invalid dimension member {0}", dimensionsMembers[i]));
                        var dimensionName = argTab[0];
                        var memberName = argTab[1];
                        var hideArg = dimensionsHides[i];

                        // The dimension name may be either the ID or the caption, compared
                        // case-insensitively; the first dimension matching either is used.
                        Dimension dimension = application.GetDimensionList().Find(d => string.Equals(d.ID, dimensionName, StringComparison.InvariantCultureIgnoreCase) || string.Equals(d.Caption, dimensionName, StringComparison.InvariantCultureIgnoreCase));
                        if (dimension != null)
                        {
                            string idMember = string.Empty;
                            if (!string.IsNullOrEmpty(memberName))//Special case: member name empty to remove the filter
                            {
                                // The member is resolved within the found dimension, and its ID,
                                // not the given name, is stored in the view.
                                Member member = application.GetMemberInfo(memberName, dimension);
                                idMember = member.ID;
                            }
                            // Member and hide flag are set at the same level chosen above, so one
                            // call never mixes sheet and file settings.
                            dimension.SetCurrentViewMemberId((CurrentViewLevel)level, idMember, application, false);
                            dimension.SetCurrentViewHidden((CurrentViewLevel)level, hideArg, false, application);
                        }
                        else
                        {
                            // An unknown dimension aborts the loop. Dimensions processed before it
                            // have already been changed in memory, but the save below is not
                            // reached.
                            throw new FPMXLClientException("Invalid dimensionName");
                        }
                    }
                }

                // The connection name comes from the application actually used, which can be the
                // workspace application rather than the active one.
                var connectionName = connection.GetConnectionName(application.ApplicationName);
                switch ((CurrentViewLevel)level)
                {
                    case CurrentViewLevel.File:
                        // File-level views are saved for any host, whether workbook, presentation
                        // or Word document.
                        CurrentViewConteners.Save(CurrentViewLevel.File, connectionName, application, file);
                        break;
                    case CurrentViewLevel.Sheet:
                        // Sheet-level views are saved only when the host is Excel; otherwise
                        // nothing is persisted for that level.
                        if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel)
                            CurrentViewConteners.Save(CurrentViewLevel.Sheet, connectionName, application, file);
                        break;
                }

                //here we load options only for worklisheet level only in case options are different, the file take precedence, we need to reload
                //current sheet options
                _Worksheet currentWorksheet = OfficeApplicationManager.GetExcelApplication().ActiveSheet as _Worksheet;
                // At file level the target is a workbook or document, so it differs from the
                // active sheet and the sheet view is reloaded. At sheet level the reload is
                // skipped when the target is the active sheet itself.
                if (file != currentWorksheet)
                {
                    SheetOptions.LoadCurrentView(connection.GetConnectionName(application.ApplicationName), application, ref currentWorksheet);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
            finally
            {
                // Runs after success or failure alike: screen updating and events are released,
                // the saved pause state is restored and the static current view is reinitialized.
                blockScreenUpdate.Unblock();
                blockEvents.Unblock();
                CurrentViewManager.PauseCVEvents = previousPauseState;
                CurrentViewContainer.InitializeStaticCurrentView();
            }
        }

        /// <summary>
        /// Checks only the active Excel worksheet, and only if its contents are protected. Sheets
        /// with no stored options default to LockCurrentView_View_None. The call throws unless the
        /// SheetProtection_Active_CurrentView flag is enabled in the effective protection value.
        /// </summary>
        private static void CheckSheetProtection()
        {
            if(OfficeApplicationManager.GetExcelApplication() != null && OfficeApplicationManager.GetExcelApplication().ActiveSheet != null)
            {
                var excelWs = OfficeApplicationManager.GetExcelApplication().ActiveSheet as _Worksheet;
                if (excelWs != null && excelWs.ProtectContents)
                {
                    SheetOptions sheetOptions = DocumentOptionsRepository.GetExistingSheetOptionsOrNull(excelWs);
                    SheetProtection sheetProtection = SheetProtection.LockCurrentView_View_None;
                    if(sheetOptions != null)
                    {
                        sheetProtection = sheetOptions.SheetProtectionOptions;
                    }
                    bool isCurrentViewEnabled = SheetProtectionHelper.IsEnabled(SheetProtection.SheetProtection_Active_CurrentView, sheetProtection);
                    if (!isCurrentViewEnabled)
                    {
                        throw new Exception("Sheet is protected, you are not allowed to modify context options");
                    }
                }
            }
        }

        /// <summary>
        /// Accepts up to 29 dimension/member pairs for COM clients. Omitted optional strings arrive
        /// as null and omitted bools as false, so unused slots become null entries that LockContext
        /// skips.
        /// </summary>
        public void SetContextOptionsForSeveralDimensions(object file, string connectionString, string dimensionMember1, 
                                                                            [Optional]bool hideDimension1,  
                                                                            [Optional]string dimensionMember2, 
                                                                            [Optional]bool hideDimension2, 
                                                                            [Optional]string dimensionMember3, 
                                                                            [Optional]bool hideDimension3, 
                                                                            [Optional]string dimensionMember4,
                                                                            [Optional]bool hideDimension4, 
                                                                            [Optional]string dimensionMember5,
                                                                            [Optional]bool hideDimension5, 
                                                                            [Optional]string dimensionMember6,
                                                                            [Optional]bool hideDimension6, 
                                                                            [Optional]string dimensionMember7,
                                                                            [Optional]bool hideDimension7, 
                                                                            [Optional]string dimensionMember8,
                                                                            [Optional]bool hideDimension8, 
                                                                            [Optional]string dimensionMember9,
                                                                            [Optional]bool hideDimension9, 
                                                                            [Optional]string dimensionMember10,
                                                                            [Optional]bool hideDimension10, 
                                                                            [Optional]string dimensionMember11,
                                                                            [Optional]bool hideDimension11, 
                                                                            [Optional]string dimensionMember12,
                                                                            [Optional]bool hideDimension12, 
                                                                            [Optional]string dimensionMember13,
                                                                            [Optional]bool hideDimension13, 
                                                                            [Optional]string dimensionMember14,
                                                                            [Optional]bool hideDimension14, 
                                                                            [Optional]string dimensionMember15,
                                                                            [Optional]bool hideDimension15, 
                                                                            [Optional]string dimensionMember16,
                                                                            [Optional]bool hideDimension16, 
                                                                            [Optional]string dimensionMember17,
                                                                            [Optional]bool hideDimension17, 
                                                                            [Optional]string dimensionMember18,
                                                                            [Optional]bool hideDimension18, 
                                                                            [Optional]string dimensionMember19,
                                                                            [Optional]bool hideDimension19, 
                                                                            [Optional]string dimensionMember20,
                                                                            [Optional]bool hideDimension20, 
                                                                            [Optional] string dimensionMember21,
                                                                            [Optional] bool hideDimension21,
                                                                            [Optional] string dimensionMember22,
                                                                            [Optional] bool hideDimension22,
                                                                            [Optional] string dimensionMember23,
                                                                            [Optional] bool hideDimension23,
                                                                            [Optional] string dimensionMember24,
                                                                            [Optional] bool hideDimension24,
                                                                            [Optional] string dimensionMember25,
                                                                            [Optional] bool hideDimension25,
                                                                            [Optional] string dimensionMember26,
                                                                            [Optional] bool hideDimension26,
                                                                            [Optional] string dimensionMember27,
                                                                            [Optional] bool hideDimension27,
                                                                            [Optional] string dimensionMember28,
                                                                            [Optional] bool hideDimension28,
                                                                            [Optional] string dimensionMember29,
                                                                            [Optional] bool hideDimension29)
        {
            try
            {
                // Position i in this array pairs with position i in the hide array built next;
                // both always have 29 entries.
                var dimensionMembersArray = new string[] { dimensionMember1, dimensionMember2, dimensionMember3, dimensionMember4, dimensionMember5, dimensionMember6, dimensionMember7, dimensionMember8, 
                    dimensionMember9, dimensionMember10, dimensionMember11, dimensionMember12, dimensionMember13, dimensionMember14, dimensionMember15, dimensionMember16, dimensionMember17, dimensionMember18,
                    dimensionMember19, dimensionMember20, dimensionMember21, dimensionMember22, dimensionMember23, dimensionMember24, dimensionMember25, dimensionMember26, dimensionMember27, dimensionMember28, dimensionMember29
                    };

                var dimensionHidesArray = new bool[] { hideDimension1, hideDimension2, hideDimension3, hideDimension4, hideDimension5, hideDimension6, hideDimension7, hideDimension8,
                    hideDimension9, hideDimension10, hideDimension11, hideDimension12, hideDimension13, hideDimension14, hideDimension15, hideDimension16, hideDimension17, hideDimension18,  
                    hideDimension19, hideDimension20, hideDimension21, hideDimension22, hideDimension23, hideDimension24, hideDimension25, hideDimension26, hideDimension27, hideDimension28, hideDimension29
                    };

                // LockContext handles its own errors, so this catch only sees failures in
                // dispatching to the main thread.
                InvokeOnMainThread((Action)(() => LockContext(file, connectionString, dimensionMembersArray, dimensionHidesArray)));
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Set onto a localized Excel file (document or sheet), a unique context compound by a dimension and a member
        /// </summary>
        /// <param name="file">file upon which to apply the context option set</param>
        /// <param name="dimensionName">dimension name to apply as current context</param>
        /// <param name="memberName">member name to apply as current context</param>
        /// <param name="hideDimension">Keep to false to show dimension and set to true to hide dimension</param>      
        public void SetContextOptions(object file, string connectionString, string dimensionName, string memberName, [Optional]bool hideDimension)
        {
            try
            {
                // A single pair is built by concatenation, e.g. "Entity" and "US" give
                // "Entity=US". A null or empty memberName gives "Entity=", which removes that
                // dimension's filter.
                InvokeOnMainThread((Action)(() => LockContext(file, connectionString, new string[] { dimensionName + "=" + memberName }, new bool[] {hideDimension})));
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Get a collection of children from a member, an offset and a number of element to retrieve 
        /// </summary>
        /// <param name="memberId">Member Id (cannot be null)</param>
        /// <param name="hierarchyName">the hierarchy's name of the member</param>
        /// <param name="from">Where to start gathering the children</param>
        /// <param name="to">Where to stop gathering the children</param>
        /// <param name="connectionString">connection that contain the member</param>
        /// <param name="returnId">Flag to return Id if true or Caption if false</param>
        /// <returns>List of children if any or empty list</returns>
        public string[] GetChildrenFromMember(string memberId, string hierarchyName, int from, int to, string connectionString, bool returnId)
        {
            // Returns null, not an empty array, for missing member id or connection string, a
            // non-ODBO connection, an unknown hierarchy, an unknown member, a null load result or
            // any exception.
            try
            {
                if (string.IsNullOrEmpty(memberId) || string.IsNullOrEmpty(connectionString))
                    return null;

                ConnectionDescriptor descriptor = GetConnectionDescriptor(connectionString);
                IConnection connection = ConnectionManager.GetConnection(descriptor);
                OlapApplication application = EPMExcelClientHelper.GetApplication(descriptor);

                // Loading children is done through ODBOConnection, so other connection kinds are
                // only logged and get null.
                ODBOConnection odboConnection = connection as ODBOConnection;
                if (odboConnection == null)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, "The method GetChildrenFromMember works only for odboConnection");
                    return null;
                }

                // The hierarchy is looked up by name alone and is used below only when a member
                // has to be created.
                Hierarchy hierarchy = application.GetHierarchyInfo(hierarchyName);
                if (hierarchy == null)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, string.Format("The hierarchy {0} has not been recognize", hierarchyName));
                    return null;
                }

                Member member;
                try
                {
                    // An unknown member is logged and returns null here without going through
                    // ManageException, unlike errors caught by the outer handler.
                    member = application.GetMemberInfo(memberId);
                }
                catch (InvalidMemberException)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, string.Format("The member {0} has not been recognized", memberId));
                    return null;
                }
                // When the lookup returns null on a big-volume connection and the id contains '[',
                // a member is created from the id itself, passed for three of the arguments.
                if (member == null && connection.IsBigVolume && memberId.Contains("["))
                    member = application.CreateMemberFromMDXQueryIfNotExist(memberId, memberId, memberId, null, null, hierarchy);

                // from and to are passed straight through as the range of children to fetch.
                List<Member> result = odboConnection.LoadChildrenFromMember(member, null, from, to, false,
                                                                           application);
                if(result == null)
                    return null;

                // returnId picks IDs over captions; order follows the list returned by
                // LoadChildrenFromMember.
                if (returnId)
                    return result.Select(m => m.ID).ToArray();
                return result.Select(m => m.Caption).ToArray();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
                return null;
            }
        }

        /// <summary>
        /// Sets which property a report shows for a dimension. Arguments are validated first, then
        /// the report manager of the given or current document supplies the report by id, and the
        /// dimension comes from the report's own application.
        /// </summary>
        public void SetDisplayName(string reportId, string dimensionName, string propertyName, [Optional]object officeDocument)
        {
            try
            {
                CheckSetDisplayPropertyArguments(reportId, dimensionName, propertyName);
                // An omitted officeDocument arrives as null or Type.Missing, and both select the
                // current document.
                EPMReportManager reportManager = GetReportManager(officeDocument);
                IDynamicReport report = reportManager.GetDynamicReport(reportId);
                Dimension dimension = report.OlapApplication.GetDimensionInfo(dimensionName);
                SetDynamicReportDisplayProperty(report, dimension, propertyName);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Type.Missing is what COM passes for an omitted optional object, so it is treated like
        /// null.
        /// </summary>
        private static EPMReportManager GetReportManager(object officeDocument)
        {
            EPMReportManager reportManager = null;
            if (officeDocument == null || officeDocument == Type.Missing)
            {
                reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
            }
            else
            {
                reportManager = EPMExcelReportManagerRepository.GetReportManager(officeDocument);
            }
            return reportManager;
        }

        /// <summary>
        /// For BPC connections only the keywords ID, DESCRIPTION and "ID - DESCRIPTION" are
        /// accepted, compared after upper-casing, and each maps to a fixed property name. Other
        /// connections match by caption, then by name. Any unmatched value leaves property null and
        /// throws.
        /// </summary>
        private static void SetDynamicReportDisplayProperty(IDynamicReport report, Dimension dimension, string propertyName)
        {
            if (dimension == null)
                throw new InvalidArgException("parameter dimensionName is invalid");
            Property property = null;
            if (report.ConnectionDescriptor.IsBpc())
            {
                switch (propertyName.ToUpper())
                {
                    case "ID":
                        property = GetPropertyByName(dimension, Property.IdPropertyName);
                        break;
                    case "DESCRIPTION":
                        property = GetPropertyByName(dimension, Property.DescriptionPropertyName);
                        break;
                    case "ID - DESCRIPTION":
                        property = GetPropertyByName(dimension, Property.IdDescriptionPropertyName);
                        break;
                }
            }
            else
            {
                property = GetPropertyByDesc(dimension, propertyName);
            }
            // The property is assigned per dimension, replacing any earlier display property for
            // that dimension in this report.
            if (property != null)
                report.DisplayPropertiesByDimension[dimension] = property;
            else
                throw new InvalidArgException("parameter propertyName is invalid");
        }

        /// <summary>
        /// Each argument must be non-empty; the first failing one throws and later ones are not
        /// checked.
        /// </summary>
        private static void CheckSetDisplayPropertyArguments(string reportId, string dimensionName, string propertyName)
        {
            if (string.IsNullOrEmpty(reportId))
                throw new ArgumentNullException("parameter reportId cannot be null or empty");
            if (string.IsNullOrEmpty(dimensionName))
                throw new ArgumentNullException("parameter dimensionName cannot be null or empty");
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("parameter propertyName cannot be null or empty");
        }

        /// <summary>
        /// Case-insensitive match on Name; returns null when the dimension or its DisplayProperties
        /// is null or nothing matches.
        /// </summary>
        private static Property GetPropertyByName(Dimension dimension, string propertyName)
        {
            Property result = null;
            if (dimension != null &&
                dimension.DisplayProperties != null &&
                dimension.DisplayProperties.Exists(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase)))
            {
                result = dimension.DisplayProperties.First(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
            }
            return result;
        }

        /// <summary>
        /// Caption is tried first and Name second. For "Description", a property captioned
        /// "Description" wins over one named "Description".
        /// </summary>
        private static Property GetPropertyByDesc(Dimension dimension, string propertyName)
        {
            Property result = null;
            if (dimension != null &&
                dimension.DisplayProperties != null &&
                dimension.DisplayProperties.Exists(p => string.Equals(p.Caption, propertyName, StringComparison.OrdinalIgnoreCase)))
            {
                result = dimension.DisplayProperties.FirstOrDefault(p => string.Equals(p.Caption, propertyName, StringComparison.OrdinalIgnoreCase));
            }
            if(result == null)
            {
                result = dimension.DisplayProperties.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
            }
            return result;
        }

        /// <summary>
        /// searchOption 0 means begins-with and any other value means contains. propertyForSearch 0
        /// searches UniqueName and any other value searches Caption. Returns null on empty input, a
        /// non-ODBO connection, a null result or any error.
        /// </summary>
        public string[] SearchMember(string memberName, int searchOption, int propertyForSearch, string dimensionName, string hierarchyName, int from, int to, bool tryOnKeyIfNotFound, string connectionString, bool returnId)
        {
            try
            {
                if (string.IsNullOrEmpty(memberName) || string.IsNullOrEmpty(connectionString))
                    return null;

                ConnectionDescriptor descriptor = GetConnectionDescriptor(connectionString);
                IConnection connection = ConnectionManager.GetConnection(descriptor);
                OlapApplication application = EPMExcelClientHelper.GetApplication(descriptor);

                ODBOConnection odboConnection = connection as ODBOConnection;
                if (odboConnection == null)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, "The method SearchMember works only for odboConnection");
                    return null;
                }

                var beginWith = (searchOption == 0) ? SearchOption.BeginWith : SearchOption.Contains;
                // The last argument of QueryMembers below is true exactly when UniqueName is
                // searched.
                var propForSearch = (propertyForSearch == 0) ? "UniqueName" : "Caption";

                // Dimension and hierarchy are looked up by the given names and passed on
                // unchecked; the search call decides how null values are handled.
                Dimension dimension = application.GetDimensionFromName(dimensionName);
                Hierarchy hierarchy = application.GetHierarchyInfo(hierarchyName);

                // Only one search term is sent; from and to limit the range of results.
                var result = odboConnection.QueryMembers(new List<string>(1) {memberName},
                                                         beginWith, propForSearch, dimension, hierarchy,
                                                         null, tryOnKeyIfNotFound, from, to, application, propForSearch != "Caption");

                if (result == null)
                    return null;

                // Result entries expose their member through Value, so IDs or captions are taken
                // from that member.
                if (returnId)
                    return result.Select(m => m.Value.ID).ToArray();
                return result.Select(m => m.Value.Caption).ToArray();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
                return null;
            }
        }

        /// <summary>
        /// Resolves "dimension=member" strings to members. Unlike LockContext, every entry must be
        /// non-empty, longer than 3 characters and contain '='; otherwise it throws, so "A=B" is
        /// rejected while "AB=C" is accepted.
        /// </summary>
        private List<Member> GetMembers(OlapApplication application, string[] dimensionMemberArray)
        {
            var members = new List<Member>();
            foreach (var dimensionMember in dimensionMemberArray)
            {
                if (!string.IsNullOrEmpty(dimensionMember) && dimensionMember.Length > 3 && dimensionMember.Contains("="))
                {
                    var splitted = dimensionMember.Split('=');
                    var dimensionName = splitted[0];
                    var memberName = splitted[1];
                    // TryGetMemberInfo returns null for an unknown member, and that is turned into
                    // an exception naming the member; one bad entry fails the whole list.
                    var member = application.TryGetMemberInfo(memberName, application.GetDimensionInfo(dimensionName));
                    if (member != null)
                    {
                        members.Add(member);
                    }
                    else
                    {
                        throw new InvalidArgException(string.Format("Invalid member name {0}", memberName));
                    }
                }
                else
                {
                    throw new InvalidArgException(string.Format("Invalid dimension member {0}", dimensionMember));
                }
            }
            return members;
        }
    }
}
