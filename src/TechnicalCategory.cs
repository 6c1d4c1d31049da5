/*
 * Exposes a COM-visible automation object whose hub methods take an integer code and pass the
 * remaining arguments to the matching EV/EPM add-in function, returning that function's result to
 * the calling cell. Each hub logs any exception under LoggingCategory.AnalyzerOne and returns
 * null, as it does for unknown codes, so worksheet calls do not see thrown errors. The constructor
 * resets shared static state, creates the FunctionUtils connection caches once per process, and
 * subscribes to connection events whose handlers clear those caches and the XLL cache. Static COM
 * registration hooks write the registry keys for the class, and static helpers turn raw Excel
 * arguments (Range, Missing, names, formulas) into ints and strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;

using log4net.Core;

using FPMXLClient.Connection;
using FPMXLClient.Common;
using FPMXLClient.Context;
using FPMXLClient.Logging;
using FPMXLClient.Actions.Data;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.UserDefinedFunctions;
using FPMXLClient.RibbonUtilities;
using FPMXLClient.UILayer.EVHOT;
using FPMXLClient.UILayer.EvdreManagement;
using FPMXLClient.Books;
using FPMXlClientCli;

namespace FPMXLClient
{
    /// <summary>
    /// Implements an Analyzer pool of XLLs methods.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("FPMXLClient.TechnicalCategory")]
    [Guid("9FA41062-5519-440d-BB8D-07341A7D5F96")]
    [ComVisible(true)]
    public partial class TechnicalCategory : IEPMUserDefinedFunctions
    {
        /// <summary>
        /// Indicates if now we are concurrently evaluating some EVM functions by group asynch message job.
        /// </summary>
        public static bool ExecuteEVMNU { get; set; }

        /// <summary>
        /// Use this to store the last EVCVM connection used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVCVMConnection { get; set; }

        /// <summary>
        /// Use this to store the last EVCVM filter used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVCVMFilter { get; set; }
        
        /// <summary>
        /// Use this to store the last EVCVM dimensions used changes  if we are evaluating concurrently or not.
        /// </summary>
        public static string EVCVMDimension { get; set; }

        /// <summary>
        /// This dictionary collects the false parameters of EVCVM functions that could not be evaluated
        /// by finishing reason EvalChangedRemoved. The EVSTB will start again the evaluation of these
        /// EVCVM functions again to sinchronize the report with the last EVCVM filter and dimensions used.
        /// </summary>
        public static ThreadSafeDictionary<string, string> EVCVWDictionary { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR filter used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVMBRFilter { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR filter cell reference used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVMBRFilterCellRef { get; set; }

        /// <summary>
        /// User this to store the last EVMBR member used regardless if we are evaluating concurrently or not. It's for Select mode or for ExcelFormula mode raw custom member.
        /// </summary>
        public static string EVMBRMember { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR connection name used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVMBRConnection { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR connection name cell reference used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVMBRConnectionCellRef { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR dimension name used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVMBRDimension { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR dimension name cell reference used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVMBRDimensionCellRef { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR IsDisplayUsingDimPreferences parameter value used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static bool EVMBRIsDisplayUsingDimPreferences { get; set; }

        /// <summary>
        /// Use this to store the last EVMBR IsDisplayUsingDimPreferences parameter value cell reference used regardless if we are evaluating concurrently or not.
        /// </summary>
        public static string EVMBRIsDisplayUsingDimPreferencesCellRef { get; set; }

        /// <summary>
        /// Indicates if we must evaluate the web functions.
        /// </summary>
        [ComVisible(false)]
        public static bool CanEvaluateWebEVFunctions { get; set; }

        /// <summary>
        /// Use this to store the last group EVM refreshed parameters.
        /// </summary>
        public static MultiEVMNUParameters LastMultiEVMNUParameters { get; private set; }

        private List<DocumentInfo> allDocs;

        /// <summary>
        /// Represents the last EVM formula (not EVM_) evaluated in the last call to EVSND(), EVCOM(), EVMIS(), EVCVM() since the last Excel refresh.
        /// </summary>
        public static AfterCalculateWrittings AfterCalculateWrittings { get; set; }

        private static EPMLinkParameter _epmLinkParameters;

        /// <summary>
        /// Static flag that lets only the first constructed instance create the three FunctionUtils
        /// caches; later instances reuse the same dictionaries instead of replacing them.
        /// </summary>
        private static bool _isInit;

        private static Predicate<string> ok;

        /// <summary>
        /// Initializes a new instance of the <see cref="TechnicalCategory"/> class.
        /// </summary>
        public TechnicalCategory()
        {
            // These statics are replaced on every construction, so a new instance discards
            // whatever the previous one had collected in them.
            AfterCalculateWrittings = new AfterCalculateWrittings();
            LastMultiEVMNUParameters = new MultiEVMNUParameters();
            ExecuteEVMNU = false;
                        
            // The caches must exist before any event handler runs, because both handlers call
            // Clear on them without a null check.
            if (!_isInit)
            {
                FunctionUtils.cacheOfDefaultConnectionDesc = new Dictionary<_Worksheet, ConnectionDescriptor>();
                FunctionUtils.cacheConnectionNameToConnection = new Dictionary<string, IConnection>();
                FunctionUtils.cacheConnectionNameToApplication = new Dictionary<string, OlapApplication>();
                _isInit = true;
            }

            // Both connection events go to the same handler; each constructed instance adds its
            // own subscription, so with several instances the handler runs once per instance.
            ConnectionManager.ActiveConnectionChanged += ConnectionManager_ActiveConnectionChanged;
            ConnectionManager.ConnectedConnectionsChanged += ConnectionManager_ActiveConnectionChanged;

            // When no Office application is registered yet, this instance never subscribes to the
            // default-connection change and keeps its caches until a connection event fires.
            if (FPMXLClient.Office.OfficeApplicationManager.OfficeApplication != null)
            {
                FPMXLClient.Office.OfficeApplicationManager.OfficeApplication.ActiveConnectionContainerDefaultConnectionChanged += OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged;
            }
        }
     
        /// <summary>
        /// Same cache reset as ConnectionManager_ActiveConnectionChanged, triggered by a change of
        /// the default connection of the active container; dimToIdDescPty is checked for null
        /// because it is not created in the constructor.
        /// </summary>
        void OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged(object sender, EventArgs e)
        {
            FunctionUtils.cacheOfDefaultConnectionDesc.Clear();
            FunctionUtils.cacheConnectionNameToConnection.Clear();
            FunctionUtils.cacheConnectionNameToApplication.Clear();
            if (FunctionUtils.dimToIdDescPty != null)
            {
                FunctionUtils.dimToIdDescPty.Clear();
            }

            ClearXllCache();
        }

        /// <summary>
        /// Any change of the active or connected connections makes the cached
        /// worksheet-to-connection, name-to-connection and name-to-application lookups stale, so
        /// all are emptied before the XLL cache is cleared.
        /// </summary>
        private void ConnectionManager_ActiveConnectionChanged(object sender, EventArgs e)
        {
            FunctionUtils.cacheOfDefaultConnectionDesc.Clear();
            FunctionUtils.cacheConnectionNameToConnection.Clear();
            FunctionUtils.cacheConnectionNameToApplication.Clear();
            if (FunctionUtils.dimToIdDescPty != null)
            {
                FunctionUtils.dimToIdDescPty.Clear();
            }

            ClearXllCache();
        }

        /// <summary>
        /// Clears the managed-facade cache unless a workbook refresh is running, so a refresh does
        /// not lose the cache it is using.
        /// </summary>
        private void ClearXllCache()
        {
            if (!FPMXlGlobals.IsOnRefreshWorkbook)
            {
                // Every failure, including from the trace, is swallowed so the event handlers that
                // call this never throw back into the connection manager.
                try
                {
                    using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace(LevelLog.EPMTrace, "ClearXllCache"))
                    {
                        IManagedFacade fascade = ManagedFacadeAccescor.ManagedFacade;
                        if (fascade != null)
                        {
                            fascade.ClearCache();
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs during COM registration of the assembly; creating the Programmable subkey under the
        /// CLSID is what lets Excel list the class as an automation add-in whose methods can be
        /// called from formulas.
        /// </summary>
        [ComRegisterFunction]
        private static void RegisterFunction(Type type)
        {
            // The empty block only creates the key, and disposing closes the handle at once.
            using (RegistryKey programmableKey = Registry.ClassesRoot.CreateSubKey(GetSubKeyName(type, "Programmable")))
            {
            }
            // Opens the InprocServer32 key that standard COM registration has already written,
            // with write access, and points its default value at mscoree.dll in the system
            // directory.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(GetSubKeyName(type, "InprocServer32"), true))
            {
                key.SetValue("", System.Environment.SystemDirectory + @"\mscoree.dll", RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Removes only the Programmable key; false means no exception is raised when it is already
        /// absent.
        /// </summary>
        [ComUnregisterFunction]
        private static void UnregisterFunction(Type type)
        {
            Registry.ClassesRoot.DeleteSubKey(GetSubKeyName(type, "Programmable"), false);
        }

        /// <summary>
        /// Builds a path under HKEY_CLASSES_ROOT from the type's GUID in upper case, e.g.
        /// subKeyName "Programmable" gives
        /// CLSID\{9FA41062-5519-440D-BB8D-07341A7D5F96}\Programmable.
        /// </summary>
        private static string GetSubKeyName(Type type, string subKeyName)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(@"CLSID\{");
            sb.Append(type.GUID.ToString().ToUpper());
            sb.Append(@"}\");
            sb.Append(subKeyName);
            return sb.ToString();
        }

        /// <summary>
        /// Safely gets the integer from a parameter of any type;
        /// </summary>
        /// <param name="value">The parameter which we're receiving.</param>
        /// <returns>Zero in case of null, Type Missing or an exception; otherwise the integer value.</returns>
        public static int GetIntValue(object value)
        {
            // An omitted optional argument reaches here as Type.Missing, and it is treated like
            // null as 0.
            if ((value == null) || (value.GetType() == Type.Missing.GetType()))
            {
                return 0;
            }
            else
            {
                try
                {
                    // For a cell, Value2 is converted rather than the Range object;
                    // Convert.ToInt32 rounds to even, so 3.7 gives 4 and 2.5 gives 2. Text such as
                    // "abc" or a multi-cell range (whose Value2 is an array) throws, is logged,
                    // and ends as 0.
                    Range range = value as Range;
                    return range != null ? Convert.ToInt32(range.Value2) : Convert.ToInt32(value);
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
                }
            }

            return 0;
        }

        /// <summary>
        /// Safely converts a number to a native ushort? value.
        /// </summary>
        /// <param name="value">The integer being directly received from the XLL function parameter.</param>
        /// <returns>A ushort value or null if is necessary to take the default value.</returns>
        public static ushort? GetNullableUIntValue(int value)
        {
            // Negative input means "use the default" and yields null, e.g. -1 gives null and 5
            // gives 5; values above 65535 make Convert.ToUInt16 throw OverflowException, which is
            // not caught here.
            return value < 0 ? default(ushort?) : Convert.ToUInt16(value);
        }

        /// <summary>
        /// Gets the comment or the text of a cell reference.
        /// </summary>
        /// <param name="currsheet">Returns the sheet where is the cell reference.</param>
        /// <param name="member">The cell reference.</param>
        /// <param name="comment">True to get the comment, false to get the text of the cell.</param>
        /// <param name="isALocalMemberRef">True if the member ref is a local member cell.</param>
        /// <returns>The comment text or the text of the cell.</returns>
        static string GetCommentText(ref _Worksheet currsheet, object member, bool comment, out bool isALocalMemberRef)
        {
            // Starts false and is set to true only when a single-cell formula parses as a local
            // member function.
            isALocalMemberRef = false;

            try
            {
                // An omitted or null argument yields null rather than an empty string.
                if ((member == null) || (member.GetType() == Type.Missing.GetType()))
                {
                    return null;
                }

                Range rgMember = GetRange(member);
                if (rgMember != null)
                {
                    // A single cell holding a formula is first parsed as an Analyzer function: a
                    // static formula gives the cell's value, a parsed one gives the member's full
                    // name; only if both fail is a local member formula tried, and then execution
                    // falls through to the comment or text below.
                    if ((rgMember.Count == 1) && RangeHasFormula(rgMember))
                    {
                        bool isStatic = false;
                        bool memberHasA1Ref;
                        FormulaParams fParams = FormulaParams.ParseAnalyzerFunction((_Worksheet)rgMember.Worksheet, null, rgMember.Formula as string, null, out isStatic, false, out memberHasA1Ref);

                        if (isStatic)
                        {
                            return Convert.ToString(rgMember.Value2);
                        }
                        else if (fParams != null)
                        {
                            return fParams.fullName;
                        }
                        else
                        {
                            LocalMemberFormulaParams lmfParams = LocalMemberFormulaParams.ParseLocalMemberFunction(rgMember.Formula as string, null);

                            if (lmfParams != null)
                            {
                                isALocalMemberRef = true;
                            }
                        }
                    }

                    // Returns an empty string, not null, when the cell has no comment.
                    if (comment)
                    {
                        string text = String.Empty;
                        Comment commentObject = rgMember.Comment;

                        if (commentObject != null)
                        {
                            text = commentObject.Text(Type.Missing, Type.Missing, Type.Missing);
                        }

                        return text;
                    }
                    else
                    {
                        // Text is the cell's displayed, formatted text, so a number shown as
                        // "1,000" comes back with its formatting.
                        return Convert.ToString(rgMember.Text);
                    }
                }
                else if (member as string != null)
                {
                    return member as string;
                }
                else
                {
                    // currsheet is passed by ref so the caller's worksheet, once looked up here,
                    // is handed back to the caller for reuse.
                    if (currsheet == null)
                    {
                        currsheet = FunctionUtils.GetWorksheetCaller();
                    }

                    // Any other argument is evaluated against the sheet, which can yield a Range,
                    // a string or another value.
                    object refValueObject = currsheet.Evaluate(member);

                    if ((refValueObject == null) || (refValueObject.GetType() == Type.Missing.GetType()))
                    {
                        return null;
                    }
                    else
                    {
                        rgMember = refValueObject as Range;

                        if (rgMember != null)
                        {
                            return Convert.ToString(rgMember.Value2);
                        }
                        else if (refValueObject as string != null)
                        {
                            return refValueObject as string;
                        }
                        else
                        {
                            // Non-string results go through Convert.ToString, e.g. a double 12
                            // becomes "12".
                            string resultObject = Convert.ToString(refValueObject);

                            if (resultObject != null)
                            {
                                return resultObject;
                            }
                        }
                    }
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Reports false on any exception so callers treat an unreadable cell as having no formula;
        /// Convert.ToBoolean also turns a null result into false.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        static bool RangeHasFormula(Range rgMember)
        {
            try
            {
                return Convert.ToBoolean(rgMember.HasFormulaEpm());
            }
            catch (Exception)
            {
                return false;
            }
        }


        #region IEPMUserDefinedFunctions Members
        /// <summary>
        /// Returns the time of last refresh of the sheet.
        /// </summary>
        /// <param name="sheet">Represents the sheet.</param>
        /// <returns>The last refreshing time of the document.</returns>
        public string GetLastRefreshTime(_Worksheet sheet)
        {
            // The stored refresh time is used as DateTime ticks, formatted with the current
            // culture; a sheet without a stored time gives an empty string.
            SheetRefreshTime srt = new SheetRefreshTime(sheet);
            if (srt.Exists)
            {
                DateTime dt = new DateTime(srt.RefreshTime);
                return dt.ToString();
            }

            return string.Empty;
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Produces an absolute, sheet-qualified A1 address with a trailing comma, e.g.
        /// 'Sheet1'!$A$1, so several results can be appended one after another; anything that is
        /// not a Range gives an empty string.
        /// </summary>
        private string GetRangeAddress(object rangeObject)
        {
            Range range = rangeObject as Range;
            if (range == null)
            {
                return string.Empty;
            }
            // The sheet name is always quoted, even when it has no spaces.
            string sheetName = "'" + range.Worksheet.Name + "'!";
            return sheetName + range.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing) + ",";
        }

        /// <summary>
        /// Convenience overload for callers that have no calling cell; it passes a null range into
        /// the full overload.
        /// </summary>
        private IConnection GetConnection(string connectionName, ref OlapApplication olapApplication, ref _Worksheet sheet)
        {
            Range rangeCaller = null;

            return GetConnection(connectionName, ref olapApplication, ref sheet, ref rangeCaller);
        }

        /// <summary>
        /// Both overloads end in FunctionUtils.GetConnection with true as the final argument.
        /// </summary>
        private IConnection GetConnection(string connectionName, ref OlapApplication olapApplication, ref _Worksheet sheet, ref Range rangeCaller)
        {
            return FunctionUtils.GetConnection(connectionName, ref olapApplication, ref sheet, ref rangeCaller, true);
        }


        /// <summary>
        /// Gets the level of a member.
        /// </summary>
        /// <param name="member">The member to which we want to get its level.</param>
        /// <param name="levelName">The member's level.</param>
        /// <param name="application">The OLAP application.</param>
        /// <returns>0 if it does not have Level property or if does not exists a member in the member's hierarchy with such Level value; otherwise the level of the member.</returns>
        public static int GetLevel(Member member, string levelName, IOlapApplication application)
        {
            // Without a LEVEL property on the member's dimension the result is 0.
            Property pLevel = member.Dimension.FindProperty("LEVEL");
            if (pLevel != null)
            {
                // Scans every member of the hierarchy for the first whose LEVEL value matches
                // levelName ignoring case, and returns that member's LevelNum, not the level of
                // the member passed in; e.g. levelName "month" matching a member with LEVEL
                // "MONTH" at LevelNum 3 gives 3. Non-string property values compare as null and
                // never match a non-null name.
                Member mbrParent = member.Hierarchy.GetAllMembers(application).FirstOrDefault(m => String.Compare(m.GetPropertyValue(pLevel, application) as string, levelName, ignoreCase: true) == 0);
                if (mbrParent != null)
                {
                    return mbrParent.LevelNum;
                }
            }
            return 0;
        }
        #endregion


        #region Hub Functions

        /// <summary>
        /// Codes 1 and 3 both take the value and caller arguments and differ only in the add-in
        /// called; code 2 uses just the reference, connection and member list. Other codes fall
        /// through to null.
        /// </summary>
        public object EPMHubSave(int targetFunction, object cellReference, string connectionName, string memberList, bool validRefValue, decimal refValue, object cellCaller)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EVSNDAddIn(cellReference, connectionName, memberList, validRefValue, refValue, cellCaller);
                }
                if (targetFunction == 2)
                {
                    return EVCOMAddIn(cellReference, connectionName, memberList);
                }
                if (targetFunction == 3)
                {
                    return EVSNDAddInOnly(cellReference, connectionName, memberList, validRefValue, refValue, cellCaller);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Codes 1 to 4 select the read function; only code 2 uses scale, the others ignore it.
        /// </summary>
        public object EPMHubGet(int targetFunction, string connectionName, string scale, string memberList)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EVGETAddIn(connectionName, memberList);
                }
                if (targetFunction == 2)
                {
                    return EVGTSAddIn(connectionName, scale, memberList);
                }
                if (targetFunction == 3)
                {
                    return EVCGPAddIn(connectionName, memberList);
                }
                if (targetFunction == 4)
                {
                    return EVCGTAddIn(connectionName, memberList);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Only code 9 is handled, matching the number EPMHubS leaves unassigned, so the codes of
        /// the string hubs do not overlap.
        /// </summary>
        public object EPMHubCW(int targetFunction, string connectionName, string param1, string param2, bool param3)
        {
            try
            {
                switch (targetFunction)
                {
                    case 9: return EVCVWAddIn(connectionName, param1, param2, param3);
                    default: return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Only code 10 is handled, the other number skipped by EPMHubS.
        /// </summary>
        public object EPMHubMBR(int targetFunction, string connectionName, string param1, string param2, string param3, bool param4)
        {
            try
            {
                switch (targetFunction)
                {
                    case 10: return EVMBRAddIn(connectionName, param1, param2, param3, param4);
                    default: return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Codes 1 to 8 and 11 to 20 are handled; 9 and 10 fall to default here because EPMHubCW
        /// and EPMHubMBR take them. Unused parameters are ignored per code, e.g. code 2 reads only
        /// the connection name.
        /// </summary>
        public object EPMHubS(int targetFunction, string connectionName, string param1, string param2, string param3)
        {
            try
            {
                switch (targetFunction)
                {
                    case 1: return EVDESAddIn(param1, connectionName);
                    case 2: return EVRTIAddIn(connectionName);
                    case 3: return EVUSRAddIn(connectionName);
                    case 4: return EVSVRAddIn(connectionName);
                    case 5: return EVAPPAddIn(connectionName);
                    case 6: return EVAPDAddIn(connectionName);
                    case 7: return EVASTAddIn(connectionName);
                    case 8: return EVASDAddIn(connectionName);
                    case 11: return EVDIMAddIn(connectionName, param1);
                    case 12: return EVPROAddIn(connectionName, param1, param2);
                    case 13: return EPMReportOptionsAddIn(connectionName, param1);
                    case 14: return EPMFullContextAddIn(connectionName, param1, param2);
                    case 15: return EPMDimensionOverrideAddIn(connectionName, param1, param2);
                    case 16: return EVHNVAddIn(connectionName, param1);
                    case 17: return EVHOTAddin(connectionName, param1, param2, param3);
                    // The path-link call always receives true as its second argument from this
                    // hub.
                    case 18: return EPMPathLinkAddin(connectionName, true, param1, param2, param3);
                    case 19: return EPMDimensionSelectionAddin(connectionName, param1);
                    case 20: return EPMVariableValueAddIn(connectionName, param1);
                    default: return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Only code 1 is handled; formulaName and the generic parameters are passed on unchanged.
        /// </summary>
        public object EPMHubObj(int targetFunction, string formulaName, object obj1, string param1, string param2, bool condition)
        {
            try
            {
                switch (targetFunction)
                {
                    case 1: return EPMDriverBasedRefresh(formulaName, obj1, param1, param2, condition);
                    default: return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// cellRef and cellRef2 are generic slots whose meaning depends on the code; codes 6, 7 and
        /// 10 read cellRef as a boolean through Convert.ToBoolean, and text that cannot be parsed
        /// throws, is logged and gives null.
        /// </summary>
        public object EPMHubOS(int targetFunction, string param1, string param2, string param3, object cellRef, object cellRef2)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EPMMemberIDAddIn(cellRef);
                }
                if (targetFunction == 2)
                {
                    return EVPRPAddIn(param1, param2, cellRef, param3);
                }
                if (targetFunction == 3)
                {
                    return EPMReportIDAddIn(cellRef);
                }
                if (targetFunction == 4)
                {
                    return EPMDimensionListAddIn(param1, cellRef, param2, cellRef2);
                }
                if (targetFunction == 5)
                {
                    return EVBETAddIn(param1, param2, cellRef, cellRef2);
                }
                if (targetFunction == 6)
                {
                    return EPMInsertCellsBeforeAfterBlockAddIn(param1, param2, Convert.ToBoolean(cellRef), cellRef2);
                }
                if (targetFunction == 7)
                {
                    // Codes 7 and 10 call the same copy function and differ only in the last flag,
                    // false here and true for code 10.
                    return EPMCopyRangeAddIn(param1, Convert.ToBoolean(cellRef), cellRef2, false);
                }
                if (targetFunction == 8)
                {
                    return EVDREAddIn(param1, cellRef, cellRef2);
                }
                if (targetFunction == 9)
                {
                    return EPMDimensionPropertyValuesAddIn(param1, param2, param3, cellRef, cellRef2);
                }
                if (targetFunction == 10)
                {
                    return EPMCopyRangeAddIn(param1, Convert.ToBoolean(cellRef), cellRef2, true);
                }
                if (targetFunction == 11)
                {
                    return EPMVariableListAddIn(param1, cellRef, param2, cellRef2);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Only code 1 is handled; any other code returns null.
        /// </summary>
        public object EPMHubWebDocument(int targetFunction, string actionName, string displayName, object cellReference, string dimensionMembersList)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EPMCellContextDocument(actionName, displayName, cellReference, dimensionMembersList);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// The dim and mbr slots are reused by position per code: code 2 reads three pairs, code 3
        /// four pairs plus dim5, code 4 two pairs plus dim3, and codes 5 and 6 read some slots as
        /// booleans, where null gives false, "TRUE" gives true and other text throws and yields
        /// null.
        /// </summary>
        public object EPMHubBS(int targetFunction, string connString, bool isRow, string dim1, string mbr1, string dim2, string mbr2, 
            string dim3, string mbr3, string dim4, string mbr4, string dim5, string mbr5, string dim6, string mbr6,
            string dim7, string mbr7, string dim8, string mbr8, string dim9, string mbr9, string dim10, string mbr10)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EPMAxisOverrideAddIn(connString, isRow, dim1, mbr1, dim2, mbr2, dim3, mbr3, dim4, mbr4, dim5, mbr5, dim6, mbr6, dim7, mbr7, dim8, mbr8, dim9, mbr9, dim10, mbr10);
                }
                if (targetFunction == 2)
                {
                    return EVBNVAddIn(connString, dim1, mbr1, dim2, mbr2, dim3, mbr3);
                }
                if (targetFunction == 3)
                {
                    return EVDNVAddIn(connString, dim1, mbr1, dim2, mbr2, dim3, mbr3, dim4, mbr4, dim5);
                }
                if (targetFunction == 4)
                {
                    return OSCLDAddIn(connString, dim1, mbr1, dim2, mbr2, dim3);
                }
                if (targetFunction == 5)
                {
                    // Here mbr1, mbr2 and dim3 carry boolean flags as strings, not member names.
                    return EPMMemberSortingOverrideAddIn(connString, dim1, isRow, Convert.ToBoolean(mbr1), dim2, Convert.ToBoolean(mbr2), Convert.ToBoolean(dim3));
                }
                if (targetFunction == 6)
                {
                    return EPMSuppressAddIn(connString, isRow, dim1, Convert.ToBoolean(mbr1));
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Only code 1 is handled, passing all thirty trailing string arguments to EVMNUAddIn in
        /// order.
        /// </summary>
        public object EPMHubLS(int targetFunction, string apiName, string linkValue, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7, string arg8,
                string arg9, string arg10, string arg11, string arg12, string arg13, string arg14, string arg15, string arg16, string arg17, string arg18, string arg19, string arg20,
                string arg21, string arg22, string arg23, string arg24, string arg25, string arg26, string arg27, string arg28, string arg29, string arg30)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EVMNUAddIn(apiName, linkValue, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10, arg11, arg12, arg13, arg14, arg15, arg16, arg17, arg18, arg19, arg20, arg21, arg22, arg23, arg24, arg25, arg26, arg27, arg28, arg29, arg30);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }
        
        /// <summary>
        /// Same dispatch as EPMHubLS but with twenty-six trailing arguments, reaching the
        /// EVMNUAddIn overload that takes that count.
        /// </summary>
        public object EPMHubLS_2003(int targetFunction, string apiName, string linkValue, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7, string arg8,
                string arg9, string arg10, string arg11, string arg12, string arg13, string arg14, string arg15, string arg16, string arg17, string arg18, string arg19, string arg20,
                string arg21, string arg22, string arg23, string arg24, string arg25, string arg26)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EVMNUAddIn(apiName, linkValue, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10, arg11, arg12, arg13, arg14, arg15, arg16, arg17, arg18, arg19, arg20, arg21, arg22, arg23, arg24, arg25, arg26);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// The two codes take the same inputs in a different order: code 1 passes member before
        /// offset, code 2 passes offset before member and ignores level.
        /// </summary>
        public object EPMHubI(int targetFunction, string connectionName, string member, int offset, string level)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EVTIMAddIn(connectionName, member, offset, level);
                }
                if (targetFunction == 2)
                {
                    return EVLCKAddIn(connectionName, offset, member);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Code 1 packs all thirty-two references into one array; codes 2 and 3 convert most slots
        /// with Convert.ToString, which gives an empty string for null, but keep ref3 (and for code
        /// 3 also ref4) as raw objects so ranges are not flattened to text.
        /// </summary>
        public object EPMHubOO(int targetFunction, object ref1, object ref2, object ref3, object ref4, object ref5, object ref6, object ref7, object ref8, object ref9,
            object ref10, object ref11, object ref12, object ref13, object ref14, object ref15, object ref16, object ref17, object ref18, object ref19, object ref20,
            object ref21, object ref22, object ref23, object ref24, object ref25, object ref26, object ref27, object ref28, object ref29, object ref30,
            object ref31, object ref32)
        {
            try
            {
                switch (targetFunction)
                {
                    case 1: return EVRNGAddIn(new object[] { ref1, ref2, ref3, ref4, ref5, ref6, ref7, ref8, ref9, ref10, ref11, ref12, ref13, ref14, ref15, ref16, ref17, ref18, ref19, ref20, ref21, ref22, ref23, ref24, ref25, ref26, ref27, ref28, ref29, ref30, ref31, ref32 });
                    case 2: return EPMSelectMemberID(Convert.ToString(ref1), Convert.ToString(ref2), ref3, Convert.ToString(ref4), Convert.ToString(ref5), Convert.ToString(ref6));
                    case 3: return EPMSelectMultiMemberID(Convert.ToString(ref1), Convert.ToString(ref2), ref3, ref4, Convert.ToString(ref5), Convert.ToString(ref6));
                    default: return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return null;
        }

        /// <summary>
        /// Shorter variant of EPMHubOO for code 1 only, passing twenty-eight references as separate
        /// arguments instead of one array.
        /// </summary>
        public object EPMHubOO_2003(int targetFunction, object ref1, object ref2, object ref3, object ref4, object ref5, object ref6, object ref7, object ref8, object ref9,
            object ref10, object ref11, object ref12, object ref13, object ref14, object ref15, object ref16, object ref17, object ref18, object ref19, object ref20,
            object ref21, object ref22, object ref23, object ref24, object ref25, object ref26, object ref27, object ref28)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EVRNGAddIn(ref1, ref2, ref3, ref4, ref5, ref6, ref7, ref8, ref9, ref10, ref11, ref12, ref13, ref14, ref15, ref16, ref17, ref18, ref19, ref20, ref21, ref22, ref23, ref24, ref25, ref26, ref27, ref28);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                return null;
            }
        }

        /// <summary>
        /// Only code 1 is handled, passing the report ID and thirty-one references on in order.
        /// </summary>
        public object EPMHubSF(int targetFunction, string reportID, object ref1, object ref2, object ref3, object ref4, object ref5, object ref6, object ref7, object ref8, object ref9,
            object ref10, object ref11, object ref12, object ref13, object ref14, object ref15, object ref16, object ref17, object ref18, object ref19, object ref20,
            object ref21, object ref22, object ref23, object ref24, object ref25, object ref26, object ref27, object ref28, object ref29, object ref30, object ref31)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EPMReadOnlyDataAddIn(reportID, ref1, ref2, ref3, ref4, ref5, ref6, ref7, ref8, ref9, ref10, ref11, ref12, ref13, ref14, ref15, ref16, ref17, ref18, ref19, ref20, ref21, ref22, ref23, ref24, ref25, ref26, ref27, ref28, ref29, ref30, ref31);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                return null;
            }
        }

        /// <summary>
        /// Same as EPMHubSF with twenty-seven references instead of thirty-one.
        /// </summary>
        public object EPMHubSF_2003(int targetFunction, string reportID, object ref1, object ref2, object ref3, object ref4, object ref5, object ref6, object ref7, object ref8, object ref9,
            object ref10, object ref11, object ref12, object ref13, object ref14, object ref15, object ref16, object ref17, object ref18, object ref19, object ref20,
            object ref21, object ref22, object ref23, object ref24, object ref25, object ref26, object ref27)
        {
            try
            {
                if (targetFunction == 1)
                {
                    return EPMReadOnlyDataAddIn(reportID, ref1, ref2, ref3, ref4, ref5, ref6, ref7, ref8, ref9, ref10, ref11, ref12, ref13, ref14, ref15, ref16, ref17, ref18, ref19, ref20, ref21, ref22, ref23, ref24, ref25, ref26, ref27);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                return null;
            }
        }
        #endregion
    }
}
