/*
 * Exposes automation entry points for reading and changing EPM sheet options, workbook options and
 * user preferences, and for submitting or submitting-and-refreshing a sheet or workbook. Sheet
 * options come from the container's persist helper and workbook options from FileOptionsManager.
 * Protection changes run in a second phase that unlocks through EPMExcelLockHelper, rewrites the
 * stored flags and password, reapplies locking, relocks in a finally block and may then reload the
 * report context. User options are found by reflection on public static properties of
 * UserPreferenceHelperBase. Every public method calls PreInitialize before doing any work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;

using FPMXLClient.Office;
using FPMXLClient.AddInState;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;
using FPMXLClient.Context;
using FPMXLClient.Persistence;
using FPMXLClient.AutoConnection;
using FPMXLClient.ReportManagement;
using FPMXLClient.Logging;
using FPMXLClient.EvdreCommon;
using FPMXLClient.Common.Exception;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation
    {
        #region Worksheet options handling

        /// <summary>
        /// Set a sheet option
        /// </summary>
        /// <param name="file"> EPM Excel sheet file name</param>
        /// <param name="sheetOption"> Sheet option type enumeration</param>
        /// <param name="sheetOptionValue"> Value of the option</param>
        public void SetSheetOption(object file, int sheetOption, object sheetOptionValue, [Optional]object password, [Optional]object sheetProtectionOptions)
        {
            // Failures below are logged and rethrown as new exceptions that carry only the
            // message. Exceptions thrown on purpose inside this block are therefore caught by the
            // handler at the end and wrapped a second time.
            try
            {
                // First Check initialization of the addin
                PreInitialize();

                // Get the corresponding sheets
                IOfficeApplication officeApplication = OfficeApplicationManager.OfficeApplication;
                // With no Office application, or no container for the file, the call returns
                // quietly and changes nothing, unlike GetSheetOption, which throws in those cases.
                if (officeApplication == null)
                    return;

                IOfficeConnectionContainer container = officeApplication.GetContainer(file);
                if (container != null)
                {
                    EPMExcelReportManagerRepository.GetReportManager(container);

                    // The same persist key is used by GetSheetOption, so values written here are
                    // the ones read back there.
                    IPersistHelper persist = container.GetPersistHelper("FPMExcelClientSheetOptions");
                    Worksheet sheet = ((IOfficeDocument)container).GetOfficeDocument() as Worksheet;
                    // book is null whenever the document is not a Worksheet. The option types
                    // below that use book or sheet rely on a real worksheet.
                    Workbook book = sheet != null ? sheet.Parent as Workbook : null;

                    SheetOptions options = DocumentOptionsRepository.GetSheetOptions(persist);
                    IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(book);

                    // Stays null except in the two protection cases, which leave it holding a
                    // non-empty password for the locking phase that follows the switch.
                    string pass = null; // used with workbook and worksheet options

                    switch ((SheetOptionType)sheetOption)
                    {
                        // Workbook-level options go to the file options of the workbook, not the
                        // sheet options, and are saved at once.
                        case SheetOptionType.WorkbookOptionRefreshOnOpen:
                        case SheetOptionType.WorkbookOptionClearDataOnSave:
                            FileOptionsManager.LoadValue(fileOptions, (SheetOptionType)sheetOption, sheetOptionValue);
                            fileOptions.Save();
                            break;
                        case SheetOptionType.IntelligentFormatting:
                        case SheetOptionType.IntelligentFormattingSheet:
                            List<string> formattingSheets = FormattingSheet.GetFormattingSheets(book);

                            // IntelligentFormattingSheet is accepted when the value is empty or
                            // names an existing formatting sheet. IntelligentFormatting is
                            // accepted when the value converts to false, or when the book has
                            // formatting sheets and the configured sheet (or the default-named
                            // sheet if none is configured) is among them. Example: with formatting
                            // sheets ["Fmt"], setting IntelligentFormattingSheet to "Fmt" is
                            // stored, and setting it to "Other" throws.
                            if (((sheetOption == (int)SheetOptionType.IntelligentFormattingSheet)
                                    && (string.IsNullOrEmpty(Convert.ToString(sheetOptionValue))
                                        || formattingSheets.Contains(Convert.ToString(sheetOptionValue))))
                                || ((sheetOption == (int)SheetOptionType.IntelligentFormatting)
                                    && ((formattingSheets != null)
                                        && (formattingSheets.Count > 0)
                                        && ((!string.IsNullOrEmpty(options.IntelligentFormattingSheet)
                                                && formattingSheets.Contains(options.IntelligentFormattingSheet))
                                            || (string.IsNullOrEmpty(options.IntelligentFormattingSheet)
                                                && formattingSheets.Contains(FPMXLClient.Common.Properties.Resources.IDS_FORMATTING_SHEET_DEFAULT_NAME))))
                                    || ((sheetOption == (int)SheetOptionType.IntelligentFormatting)
                                        && !Convert.ToBoolean(sheetOptionValue))))
                            {
                                options.LoadValue((SheetOptionType)sheetOption, sheetOptionValue);
                                options.Save();
                            }
                            else
                            {
                                // The message names sheetOptionValue even when
                                // IntelligentFormatting with true is rejected because no usable
                                // formatting sheet exists.
                                throw new FPMXLClientException("{0} is not a valid formatting sheet for the current workbook", sheetOptionValue);
                            }
                            break;
                        // Only validates here and captures the password. The stored lock flag and
                        // password are changed in the locking phase after the switch.
                        case SheetOptionType.SheetOptionLocked: // Worksheet protection
                            if (EPMExcelLockHelper.CurrBookProtected(book))
                            {
                                throw new FPMXLClientException("Can't modify worksheet protection options on a protected workbook");
                            }
                            // Locking is refused if the sheet is already protected in Excel.
                            // Unlocking is refused unless the given password, converted to a
                            // string, equals the stored sheet password.
                            if (Convert.ToBoolean(sheetOptionValue)
                                && EPMExcelLockHelper.CurrSheetProtected(sheet))
                            {
                                throw new FPMXLClientException("Worksheet already locked");
                            }
                            if (!Convert.ToBoolean(sheetOptionValue)
                                && Convert.ToString(password) != options.SheetPwd)
                            {
                                throw new FPMXLClientException(FPMXLClient.Common.Properties.Resources.PasswordMismatch);
                            }
                            // Both locking and unlocking need a non-empty password. An omitted
                            // optional argument arrives as Type.Missing and is rejected here.
                            if (password != Type.Missing && !string.IsNullOrEmpty(Convert.ToString(password)))
                            {
                                pass = Convert.ToString(password);
                            }
                            else
                            {
                                throw new FPMXLClientException("sheetOptionValue2 cannot be empty");
                            }
                            break;
                        // Mirrors the sheet-lock checks, but the password is compared with the
                        // workbook password held in the file options. A protected sheet does not
                        // block workbook protection.
                        case SheetOptionType.WorkbookOptionProtected:
                            if (Convert.ToBoolean(sheetOptionValue) && EPMExcelLockHelper.CurrBookProtected(book))
                            {
                                throw new FPMXLClientException("Workbook already locked");
                            }
                            if (!Convert.ToBoolean(sheetOptionValue)
                                && Convert.ToString(password) != fileOptions.WorkbookPwd)
                            {
                                throw new FPMXLClientException(FPMXLClient.Common.Properties.Resources.PasswordMismatch);
                            }
                            if (password != Type.Missing && !string.IsNullOrEmpty(Convert.ToString(password)))
                            {
                                pass = Convert.ToString(password);
                            }
                            else
                            {
                                throw new FPMXLClientException("sheetOptionValue2 cannot be empty");
                            }
                            break;
                        // Every other option type is loaded into the sheet options and saved. The
                        // value is validated only inside LoadValue, if at all.
                        default:
                            // General handling
                            options.LoadValue((SheetOptionType)sheetOption, sheetOptionValue);
                            options.Save();
                            // A change of the EPM sheet flag may need a transformation of the worksheet
                            if ((sheetOption == (int)SheetOptionType.IsNotAnEPMSheet) && sheet != null && sheet == book.ActiveSheet)
                            {
                                ExcelEvents.xlAppEvents_SheetActivate((object)sheet);
                            }
                            break;
                    }

                    // Second phase for the two protection options only. Validation has already
                    // passed, so pass is non-empty here.
                    if (sheetOption == (int)SheetOptionType.SheetOptionLocked
                        || sheetOption == (int)SheetOptionType.WorkbookOptionProtected)
                    {
                        // Unlock is paired with Lock in the finally block, so the lock helper's
                        // state is restored even if anything below throws.
                        EPMExcelLockHelper lockHelper = new EPMExcelLockHelper(sheet);

                        bool reloadContext = false;
                        try
                        {
                            lockHelper.Unlock();

                            // Snapshot taken before the change, so the combined locked state, the
                            // EPM flag and the sheet type can be compared afterwards.
                            bool presentLocked = options.SheetLocked || fileOptions.WorkbookProtected;
                            bool isAnEpmSheet = options.IsAnEPMSheet;
                            string presentType = options.WorkSheetType;

                            bool saveSheetOptions = false;
                            // A sheet lock is written to the sheet options and a workbook lock to
                            // the file options. saveSheetOptions selects which of the two stores
                            // is saved at the end.
                            switch ((SheetOptionType)sheetOption)
                            {
                                case SheetOptionType.SheetOptionLocked:
                                    saveSheetOptions = true;
                                    options.SheetLocked = Convert.ToBoolean(sheetOptionValue);
                                    options.SheetPwd = pass;
                                    break;
                                case SheetOptionType.WorkbookOptionProtected:
                                    fileOptions.WorkbookProtected = Convert.ToBoolean(sheetOptionValue);
                                    fileOptions.WorkbookPwd = pass;
                                    break;
                            }

                            // When the edited sheet options or file options belong to the active
                            // sheet or workbook, the add-in's locked state is refreshed from the
                            // active ones, so it reflects the change.
                            SheetOptions activeOptions = DocumentOptionsRepository.GetSheetOptions((IOfficeDocument)officeApplication.GetActiveContainer());
                            IFileOptions activeFileOptions = FileOptionsManager.GetOptionsFile(OfficeApplicationManager.GetExcelActiveWorkbook());
                            if (activeOptions == options || activeFileOptions == fileOptions)
                            {
                                AddInStateManager.UpdateLocked(activeOptions.SheetLocked, activeFileOptions.WorkbookProtected);
                            }

                            // A positive integer replaces the default protection flags and is
                            // stored on the sheet options. Zero, a negative value or an omitted
                            // argument keeps the default and leaves the stored value alone. In the
                            // workbook case only fileOptions is saved below.
                            SheetProtection protectionOptions = SheetProtection.DefaultSheetProtectionOptions;
                            if ((sheetProtectionOptions != Type.Missing) && (Convert.ToInt32(sheetProtectionOptions) > 0))
                            {
                                protectionOptions = (SheetProtection)Convert.ToInt32(sheetProtectionOptions);
                                options.SheetProtectionOptions = protectionOptions;
                            }

                            // Reapplies protection from both flags together, so a workbook change
                            // also passes the current sheet-lock flag.
                            lockHelper.SetNewLocking(options.SheetLocked, fileOptions.WorkbookProtected, pass, protectionOptions);

                            // The context is reloaded only when the combined state flips. Example:
                            // sheet and workbook unlocked, then the sheet is locked, gives false
                            // to true and a reload. Protecting the workbook while the sheet is
                            // already locked gives true to true and no reload.
                            if (presentLocked != (options.SheetLocked || fileOptions.WorkbookProtected))
                            {
                                reloadContext = true;
                            }

                            // If relocking changed the EPM flag or the sheet type, the activate
                            // handler runs on the active sheet of the active workbook. That
                            // refreshes the context itself, so the later reload is cancelled.
                            if (OfficeApplicationManager.GetExcelApplication() != null
                                && (isAnEpmSheet != options.IsAnEPMSheet
                                    || presentType != options.WorkSheetType))
                            {
                                ExcelEvents.xlAppEvents_SheetActivate((object)OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet);

                                // The event Activate of the sheet has already refreshed the context
                                reloadContext = false;
                            }
                            if (saveSheetOptions)
                            {
                                options.Save();
                            }
                            else
                            {
                                fileOptions.Save();
                            }
                        }
                        finally
                        {
                            lockHelper.Lock();
                        }

                        // Runs after the finally has relocked, so the report change notification
                        // sees the final protection state.
                        if (reloadContext)
                        {
                            EPMExcelReportManagerRepository.ActiveReportChanged(sheet, OfficeApplicationManager.ActiveReportID, true);
                            AddInStateManager.UpdateContextOptionsState();
                        }
                    }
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
        }

        /// <summary>
        /// Get a sheet option
        /// </summary>
        /// <param name="file"> EPM Excel sheet file name</param>
        /// <param name="sheetOption"> Sheet option type enumeration</param>
        /// <returns>The value of the sheet option</returns>
        public object GetSheetOption(object file, int sheetOption)
        {
            // Stays null only if an exception escapes, and in that case the method throws rather
            // than returning.
            object result = null;
            try
            {
                //First Check initialization of the addin
                PreInitialize();

                //Get the corresponding sheets
                IOfficeApplication officeApplication = OfficeApplicationManager.OfficeApplication;
                // Unlike SetSheetOption, each missing piece (application, container, persist
                // helper, worksheet, workbook, file options) raises a descriptive exception, which
                // the handler below wraps again.
                if (officeApplication == null)
                {
                    throw new FPMXLClientException("GetSheetOption: can't determinate office application.");
                }
                IOfficeConnectionContainer container = officeApplication.GetContainer(file);
                if (container == null)
                {
                    throw new FPMXLClientException("GetSheetOption: can't get back Office Connection container.");
                }
                IPersistHelper persist = container.GetPersistHelper("FPMExcelClientSheetOptions");
                if (persist == null)
                {
                    throw new FPMXLClientException("GetSheetOption: can't get back Persist Helper.");
                }
                Worksheet sheet = ((IOfficeDocument)container).GetOfficeDocument() as Worksheet;
                if (sheet == null)
                {
                    throw new FPMXLClientException("GetSheetOption: can't get back the worksheet.");
                }
                Workbook book = sheet.Parent as Workbook;
                if (book == null)
                {
                    throw new FPMXLClientException("GetSheetOption: can't get back Workbook.");
                }
                IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(book);

                if (fileOptions == null)
                {
                    throw new FPMXLClientException("GetSheetOption: can't get back worbook option.");
                }

                SheetOptions options = DocumentOptionsRepository.GetSheetOptions(persist);
                if (null != options)
                {
                    // Most cases return the same-named sheet option. The exceptions are
                    // SuppressEmpty* returning HideEmpty*, ShowICOMComments returning
                    // ShowDataComments, DisplayDisplayName returning DisplayName, and the two
                    // workbook options read from fileOptions.
                    switch ((SheetOptionType)sheetOption)
                    {
                        case SheetOptionType.DisplayExpandToLowerLevelDimensions:
                            result = options.ExpandToLowerLevel;
                            break;
                        case SheetOptionType.UseFormDataEntry:
                            result = options.UseAsInputForm;
                            break;
                        case SheetOptionType.ActiveOnTheFlyMemberRecognition:
                            result = options.OnTheFlyMemberRecognition;
                            break;
                        case SheetOptionType.ActiveLocalMemberRecognition: // Support Local & Custom member recognition
                            result = options.LocalAndCustomMemberRecognition;
                            break;
                        case SheetOptionType.IsNotAnEPMSheet:
                            result = options.IsNotAnEPMSheet;
                            break;
                        case SheetOptionType.WorkSheetType:
                            result = options.WorkSheetType;
                            break;
                        case SheetOptionType.TotalsAtTheLeft:
                            result = options.TotalsAtTheLeft;
                            break;
                        case SheetOptionType.TotalsAtTheTop:
                            result = options.TotalsAtTheTop;
                            break;
                        case SheetOptionType.EliminateEmptyRows:
                            result = options.EliminateEmptyRows;
                            break;
                        case SheetOptionType.EliminateEmptyColumns:
                            result = options.EliminateEmptyColumns;
                            break;
                        case SheetOptionType.SuppressEmptyRows:
                            result = options.HideEmptyRows;
                            break;
                        case SheetOptionType.SuppressEmptyColumns:
                            result = options.HideEmptyColumns;
                            break;
                        case SheetOptionType.DisplayCommentsUsingExcel:
                            result = options.DisplayCommentsUsingExcel;
                            break;
                        case SheetOptionType.ActiveLocalMemberAsCellPosition:
                            result = options.LocalMemberAsCellPosition;
                            break;
                        case SheetOptionType.HideEmptyAndZeroRows:
                            result = options.HideEmptyAndZeroRows;
                            break;
                        case SheetOptionType.HideEmptyAndZeroColumns:
                            result = options.HideEmptyAndZeroColumns;
                            break;
                        case SheetOptionType.EliminateEmptyAndZeroRows:
                            result = options.EliminateEmptyAndZeroRows;
                            break;
                        case SheetOptionType.EliminateEmptyAndZeroColumns:
                            result = options.EliminateEmptyAndZeroColumns;
                            break;
                        case SheetOptionType.RowHeaderIndentation:
                            result = options.RowHeaderIndentation;
                            break;
                        case SheetOptionType.DisplayDisplayName:
                            result = options.DisplayName;
                            break;
                        case SheetOptionType.AutoFitColumns:
                            result = options.AutoFitColumns;
                            break;
                        case SheetOptionType.RepeatColumnHeadersForDrilled:
                            result = options.RepeatColumnHeaders;
                            break;
                        case SheetOptionType.RepeatRowHeadersForDrilled:
                            result = options.RepeatRowHeaders;
                            break;
                        case SheetOptionType.UseReverseSign:
                            result = options.UseReverseSign;
                            break;
                        case SheetOptionType.OverriddenEmptyValue:
                            result = options.OverrideEmptyValue;
                            break;
                        case SheetOptionType.EmptyValueReplacement:
                            result = options.EmptyValueReplacement;
                            break;
                        case SheetOptionType.OverriddenNoMatchInMasterAxis:
                            result = options.OverrideNoMatchInMasterAxisValue;
                            break;
                        case SheetOptionType.NoMatchInMasterAxisValueReplacement:
                            result = options.NoMatchInMasterAxisValueReplacement;
                            break;
                        case SheetOptionType.IntelligentFormatting:
                            result = options.IntelligentFormatting;
                            break;
                        case SheetOptionType.IntelligentFormattingSheet:
                            result = options.IntelligentFormattingSheet;
                            break;
                        case SheetOptionType.ClearFormattingBeforeApplyDynFormatting:
                            result = options.ClearFormattingBeforeApplyDynFormatting;
                            break;
                        case SheetOptionType.DisplayDimensionName:
                            result = options.DisplayDimensionNames;
                            break;

                        case SheetOptionType.KeepFormulaAfterRefresh:
                            result = options.KeepFormulaAfterRefresh;
                            break;
                        case SheetOptionType.ShowICOMComments:
                            result = options.ShowDataComments;
                            break;

                        case SheetOptionType.WorkbookOptionRefreshOnOpen:
                            result = fileOptions.RefreshOnOpen;
                            break;
                        case SheetOptionType.WorkbookOptionClearDataOnSave:
                            result = fileOptions.ClearDataOnSave;
                            break;

                        case SheetOptionType.VisualizeUnauthorizedCells:
                            result = options.VisualizeUnauthorizedCells;
                            break;
                        case SheetOptionType.CalculateParentsInHierarchy:
                            result = options.CalculateParentsInHierarchy;
                            break;
                        case SheetOptionType.ForceFasterRefresh:
                            result = options.ForceFasterRefresh;
                            break;
                        case SheetOptionType.UseBasicWrite:
                            result = options.UseBasicWrite;
                            break;
                        case SheetOptionType.RestoreDynamicOnRefresh:
                            result = options.RestoreDynamicOnRefresh;
                            break;
                        // The sheet lock is read from the stored flag, while workbook protection
                        // below is read from the workbook's live protection state instead of
                        // fileOptions.WorkbookProtected.
                        case SheetOptionType.SheetOptionLocked:
                            result = options.SheetLocked;
                            break;
                        case SheetOptionType.WorkbookOptionProtected:
                            result = EPMExcelLockHelper.CurrBookProtected(book);
                            break;
                        case SheetOptionType.PromptQueries:
                            result = options.PromptQueries;
                            break;
                        case SheetOptionType.SynchronizeQueryLayoutWithDefinition:
                            result = options.SynchronizeQueryLayoutWithDefinition;
                            break;

                        // Any option type without a case here throws, so a value written through
                        // SetSheetOption's default branch can be read back only if it is listed
                        // above.
                        default:
                            throw new FPMXLClientException("GetSheetOption is not available for this option");
                    }
                }
                else
                {
                    throw new FPMXLClientException("GetSheetOption: can't get back sheet options");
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

        #endregion

        #region User Options handling

        /// <summary>
        /// Get a user option
        /// </summary>
        /// <param name="optionName"> User option name</param>
        /// <returns>The value of the user option</returns>
        public object GetUserOption(string optionName)
        {
            // Both user-option methods map option names to static properties of
            // UserPreferenceHelperBase by exact, case-sensitive name.
            try
            {
                // First Check initialization of the addin
                PreInitialize();

                // A null or empty name returns null instead of throwing, so null does not prove
                // that the option exists.
                if (string.IsNullOrEmpty(optionName))
                {
                    return null;
                }
                // Legacy support
                if (optionName == "WarnDynamicRefresh")
                {
                    optionName = "WarmDynamicRefresh";
                }

                // Property
                System.Type type = typeof(UserPreferenceHelperBase);
                // Only public static properties declared on UserPreferenceHelperBase itself are
                // searched. Without FlattenHierarchy, static properties of its base types are not
                // found. The property must also be readable.
                System.Reflection.PropertyInfo property = type.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                    .FirstOrDefault(p => p.Name == optionName && p.CanRead);

                if (property != null)
                {
                    // The getter is static, so the target passed to Invoke is ignored.
                    return property.GetGetMethod().Invoke(this, null);
                }
                else
                {
                    // Thrown inside the try, so callers receive it rethrown through the handler
                    // below, as FPMXLClientException unless its exact type is InvalidArgException.
                    throw new UnknownUserOption(optionName);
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
        }

        /// <summary>
        /// Set a user option
        /// </summary>
        /// <param name="optionName"> User option name</param>
        /// <param name="newValue"> user option value</param>
        public void SetUserOption(string optionName, object newValue)
        {
            try
            {
                //First Check initialization of the addin
                PreInitialize();

                // An empty name or a null value is ignored silently, so this API cannot set a
                // preference to null.
                if (string.IsNullOrEmpty(optionName) || newValue == null)
                {
                    return;
                }
                // Legacy support
                if (optionName == "WarnDynamicRefresh")
                {
                    optionName = "WarmDynamicRefresh";
                }

                // Property
                System.Type type = typeof(UserPreferenceHelperBase);
                // Same lookup as GetUserOption, but the property must be writable, so a read-only
                // preference is reported as unknown here.
                System.Reflection.PropertyInfo property = type.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                    .FirstOrDefault(p => p.Name == optionName && p.CanWrite);

                if (property != null)
                {
                    // newValue is passed on without conversion by this code. If the setter cannot
                    // accept it, Invoke throws and the error is rewrapped below.
                    property.GetSetMethod().Invoke(this, new object[] { newValue });

                    // All preferences are persisted after each successful set. Nothing is saved
                    // when the name is unknown.
                    UserPreferenceHelperBase.Save();
                }
                else
                {
                    throw new UnknownUserOption(optionName);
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
        }

        #endregion

        #region Save Functions

        /// <summary>
        /// Calls PreInitialize and then passes null to the overload, which calls PreInitialize
        /// again. What a null sheet means is decided by AddIn.SubmitSheet.
        /// </summary>
        public _SubmitResult[] SubmitWorkSheet()
        {
            try
            {
                PreInitialize();

                return this.SubmitWorkSheet(null);
            }
            catch (Exception e)
            {
                // ManageException handles the error. If it returns without throwing, the caller
                // gets null rather than a result array.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            return null;
        }

        /// <summary>
        /// Thin wrapper: submits through AddIn and applies the same handling, where a handled error
        /// gives null.
        /// </summary>
        public _SubmitResult[] SubmitWorkSheet(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            try
            {
                // First Check initialization of the addin
                PreInitialize();

                return AddIn.SubmitSheet(sheet);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            return null;
        }

        /// <summary>
        /// Passes null to the workbook overload. Its meaning is left to AddIn.SubmitWorkbook.
        /// </summary>
        public _SubmitResult[] SubmitWorkBook()
        {
            try
            {
                // First Check initialization of the addin
                PreInitialize();

                return this.SubmitWorkBook(null);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            return null;
        }

        /// <summary>
        /// Same shape as the sheet overload, with the work delegated to AddIn.SubmitWorkbook.
        /// </summary>
        public _SubmitResult[] SubmitWorkBook(Microsoft.Office.Interop.Excel.Workbook book)
        {
            try
            {
                // First Check initialization of the addin
                PreInitialize();

                return AddIn.SubmitWorkbook(book);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            return null;
        }

        #endregion

        #region SubmitAndRefresh Functions

        /// <summary>
        /// Both SubmitAndRefreshWorkSheet overloads open a performance trace with the same label,
        /// so this call nests one trace inside another. Each trace is disposed when its using block
        /// exits, including on return or exception.
        /// </summary>
        public _SubmitResult[] SubmitAndRefreshWorkSheet()
        {
            using (var performanceTrace = Logging.PerformanceTrace.StartMethodTrace("SubmitAndRefreshWorkSheet EpmAddIn API"))
            {
                try
                {
                    // First Check initialization of the addin
                    PreInitialize();

                    return this.SubmitAndRefreshWorkSheet(null);
                }
                catch (Exception e)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                    EPMExcelClientHelper.ManageException(e);
                }

                return null;
            }
        }

        /// <summary>
        /// Submits and refreshes through AddIn inside a timed trace. A handled error returns null.
        /// </summary>
        public _SubmitResult[] SubmitAndRefreshWorkSheet(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            using (var performanceTrace = Logging.PerformanceTrace.StartMethodTrace("SubmitAndRefreshWorkSheet EpmAddIn API"))
            {
                try
                {
                    // First Check initialization of the addin
                    PreInitialize();

                    return AddIn.SubmitAndRefreshSheet(sheet);
                }
                catch (Exception e)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                    EPMExcelClientHelper.ManageException(e);
                }

                return null;
            }
        }

        /// <summary>
        /// Unlike the worksheet variants, the workbook submit-and-refresh methods open no
        /// performance trace. This overload passes null on to the one below.
        /// </summary>
        public _SubmitResult[] SubmitAndRefreshWorkBook()
        {
            try
            {
                // First Check initialization of the addin
                PreInitialize();

                return this.SubmitAndRefreshWorkBook(null);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            return null;
        }

        /// <summary>
        /// Delegates to AddIn.SubmitAndRefreshWorkbook. A handled error returns null instead of a
        /// result array.
        /// </summary>
        public _SubmitResult[] SubmitAndRefreshWorkBook(Microsoft.Office.Interop.Excel.Workbook book)
        {
            try
            {
                // First Check initialization of the addin
                PreInitialize();

                return AddIn.SubmitAndRefreshWorkbook(book);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            return null;
        }

        #endregion
    }
}
