/*
 * Implements the spreadsheet lookup functions that turn an OLAP connection into cell values:
 * member captions, descriptions and properties, current-view members, time offsets, server, user,
 * application and application-set details, refresh time and range addresses. Most of them follow
 * one pattern: set the shared FPMXlGlobals.EVFunctionCalculated flag, resolve a connection and
 * OlapApplication through GetConnection, return a resource message when that fails, and turn any
 * exception into a value through GetResult so the cell shows text instead of an error.
 * EPMExecuteAPI_I18N converts its arguments to strings and dispatches a named API call by
 * reflection-style invocation on two automation types. Several functions write first-seen
 * arguments into the shared EVCVM* and EVMBR* fields, and EVCVW and EVDES also cache a result
 * while FPMXlGlobals.IsParcingEvaluation is set.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using FPMXLClient.Connection;
using FPMXLClient.Common;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.ServiceExtension;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
    public partial class TechnicalCategory : IEPMUserDefinedFunctions
    {
        /// <summary>
        /// Entry point for running a named automation API from a cell or from code. Every optional
        /// argument goes through GetString, so Excel's Missing marker, null and empty values all
        /// arrive as "" and the 32-argument EVMNUAddIn overload always receives non-null strings.
        /// </summary>
        public object EPMExecuteAPI_I18N(string apiName, [Optional] object linkValue, [Optional] object arg1, [Optional] object arg2, [Optional] object arg3, [Optional] object arg4, [Optional] object arg5, [Optional] object arg6, [Optional] object arg7, [Optional] object arg8, [Optional] object arg9, [Optional] object arg10, [Optional] object arg11, [Optional] object arg12, [Optional] object arg13, [Optional] object arg14, [Optional] object arg15, [Optional] object arg16, [Optional] object arg17, [Optional] object arg18, [Optional] object arg19, [Optional] object arg20, [Optional] object arg21, [Optional] object arg22, [Optional] object arg23, [Optional] object arg24, [Optional] object arg25, [Optional] object arg26, [Optional] object arg27, [Optional] object arg28, [Optional] object arg29, [Optional] object arg30)
        {
            try
            {
                // linkValue is what the cell shows once the call succeeds; the 30 arguments are
                // passed positionally to the API named by apiName.
                return EVMNUAddIn(apiName, GetString(linkValue), GetString(arg1), GetString(arg2), GetString(arg3), GetString(arg4), GetString(arg5), GetString(arg6), GetString(arg7), GetString(arg8), GetString(arg9), GetString(arg10), GetString(arg11), GetString(arg12), GetString(arg13), GetString(arg14), GetString(arg15), GetString(arg16), GetString(arg17), GetString(arg18), GetString(arg19), GetString(arg20), GetString(arg21), GetString(arg22), GetString(arg23), GetString(arg24), GetString(arg25), GetString(arg26), GetString(arg27), GetString(arg28), GetString(arg29), GetString(arg30));
            }
            catch (Exception exception)
            {
                // Failures are logged rather than rethrown, so the caller gets null instead of an
                // exception crossing the Excel boundary.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
            }
            return null;
        }

        /// <summary>
        /// Normalizes one optional UDF argument to a string. Type.Missing (an omitted argument) and
        /// anything whose Convert.ToString result is null or empty become "". Example: 12.5 becomes
        /// "12.5", while an omitted argument or null becomes "".
        /// </summary>
        private static string GetString(object argument)
        {
            if (argument != Type.Missing && !string.IsNullOrEmpty(Convert.ToString(argument))) return Convert.ToString(argument);
            return "";
        }

        /// <summary>
        /// Runs apiName with 30 string arguments and returns linkValue on success. The target range
        /// passed to the invocation is the calling cell, or A1 of the active sheet when there is no
        /// calling cell. If neither automation type accepts the call, the UDFUnexpected resource is
        /// returned.
        /// </summary>
        private object EVMNUAddIn(string apiName, string linkValue, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7, string arg8, string arg9, string arg10, string arg11, string arg12, string arg13, string arg14, string arg15, string arg16, string arg17, string arg18, string arg19, string arg20, string arg21, string arg22, string arg23, string arg24, string arg25, string arg26, string arg27, string arg28, string arg29, string arg30)
        {
            try
            {
                ExcelApplication application = (ExcelApplication)OfficeApplicationManager.OfficeApplication;
                // Excel's Caller is a Range only when the function is evaluated from a worksheet
                // cell; when it is run from code it is some other object or an error value, so the
                // cast below yields null.
                object caller = OfficeApplicationManager.GetExcelApplication().get_Caller(Type.Missing);
                Excel.Range target = caller as Excel.Range;
                bool noCallerCell = false;
                Excel._Worksheet sheet = null;

                // With no calling cell the call is marked through ExecuteEVMNU and anchored on A1
                // of the active sheet, because TryInvokeMethod needs a range to act on.
                if (target == null)
                {
                    noCallerCell = true;
                    ExecuteEVMNU = true;
                    sheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Excel._Worksheet;
                    target = sheet.get_Range("A1", Type.Missing);
                }
                else
                {
                    sheet = target.Worksheet;
                }

                string str = null;
                bool invoked = false;
                // The DM automation type is tried first and the general automation type only when
                // that attempt returns false, so an API name both types accept always runs on the
                // DM one.
                if (this.TryInvokeMethod<EPMAddInDMAutomation>(target, apiName, new object[]
                    {
                        arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10, arg11, arg12, arg13, arg14, arg15, arg16,
                        arg17, arg18, arg19, arg20, arg21, arg22, arg23, arg24, arg25, arg26, arg27, arg28, arg29, arg30
                    }))
                {
                    // On success the function result is the caller-supplied linkValue and not
                    // anything the API returned, so the cell keeps displaying its link text.
                    str = linkValue;
                    invoked = true;
                }
                else if (this.TryInvokeMethod<EPMAddInAutomation>(target, apiName, new object[]
                {
                    arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10, arg11, arg12, arg13, arg14, arg15, arg16,
                    arg17, arg18, arg19, arg20, arg21, arg22, arg23, arg24, arg25, arg26, arg27, arg28, arg29, arg30
                }))
                {
                    str = linkValue;
                    invoked = true;
                }
                // Only code-initiated calls that produced a result trigger the pending multi-call
                // parameters. Cell-based calls leave them alone.
                if (noCallerCell && str != null)
                {
                    LastMultiEVMNUParameters.Execute();
                }
                // invoked is false only when both TryInvokeMethod attempts returned false; in that
                // case str is still null and is replaced with the generic unexpected-error text.
                if (!invoked) str = Common.Properties.Resources.UDFUnexpected;
                return str;
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
            }
            return Common.Properties.Resources.UDFUnexpected;
        }

        /// <summary>
        /// Same dispatch as the 30-argument overload, but with 26 arguments. It takes strings
        /// directly instead of going through GetString, so linkValue may be null here; in that case
        /// nothing is returned for a success, and the multi-call Execute step is skipped.
        /// </summary>
        private object EVMNUAddIn(string apiName, string linkValue, string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7, string arg8, string arg9, string arg10, string arg11, string arg12, string arg13, string arg14, string arg15, string arg16, string arg17, string arg18, string arg19, string arg20, string arg21, string arg22, string arg23, string arg24, string arg25, string arg26)
        {
            try
            {
                ExcelApplication application = (ExcelApplication)OfficeApplicationManager.OfficeApplication;
                object caller = OfficeApplicationManager.GetExcelApplication().get_Caller(Type.Missing);
                Excel.Range target = caller as Excel.Range;
                bool noCallerCell = false;
                Excel._Worksheet sheet = null;
                // The caller resolution matches the 30-argument overload: no calling Range means a
                // code-initiated call anchored on A1 of the active sheet, with ExecuteEVMNU set.
                if (target == null)
                {
                    noCallerCell = true;
                    ExecuteEVMNU = true;
                    sheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Excel._Worksheet;
                    target = sheet.get_Range("A1", Type.Missing);
                }
                else
                {
                    sheet = target.Worksheet;
                }

                string str = null;
                bool invoked = false;
                // DM automation is again tried before the general automation type, with the 26
                // arguments in the same positional order.
                if (this.TryInvokeMethod<EPMAddInDMAutomation>(target, apiName, new object[]
                    {
                        arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10, arg11, arg12, arg13, arg14, arg15,
                        arg16,
                        arg17, arg18, arg19, arg20, arg21, arg22, arg23, arg24, arg25, arg26
                    }))
                {
                    str = linkValue;
                    invoked = true;
                }
                else if (this.TryInvokeMethod<EPMAddInAutomation>(target, apiName, new object[]
                    {
                        arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10, arg11, arg12, arg13, arg14, arg15,
                        arg16,
                        arg17, arg18, arg19, arg20, arg21, arg22, arg23, arg24, arg25, arg26
                    }))
                {
                    str = linkValue;
                    invoked = true;
                }
                // Requires both a code-initiated call and a non-null linkValue before
                // LastMultiEVMNUParameters.Execute runs.
                if (noCallerCell && str != null)
                {
                    LastMultiEVMNUParameters.Execute();
                }
                if (!invoked) str = Common.Properties.Resources.UDFUnexpected;
                return str;
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
            }
            return Common.Properties.Resources.UDFUnexpected;
        }

        /// <summary>
        /// Returns the unique caption of the member offsetValue positions away from memberName,
        /// optionally on another level. A provider-specific extension is asked first; if it
        /// declines, the generic member-offset logic runs.
        /// </summary>
        private object EVTIMAddIn(string connectionName, string memberName, int offsetValue, string level)
        {
            try
            {
                // Marks that an EV function was calculated, before any lookup can fail.
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.UDFConnectionNeeded;
                }

                // The extension is looked up by the connection's provider name; providers without
                // one return null and go straight to the generic path.
                IMemberOffsetFormulaServiceExtension extensionService = ServiceExtensionManager.GetServiceExtension<IMemberOffsetFormulaServiceExtension>(connection.GetProviderName());
                bool itsOk;
                if (extensionService != null)
                {
                    string offsetMember = extensionService.GetMemberWithOffset(connection, application, worksheetCaller, memberName, offsetValue, level, out itsOk);
                    // itsOk lets the extension decline (for example when it cannot resolve the
                    // member), and then the generic path below computes the answer instead.
                    if (itsOk)
                    {
                        return offsetMember;
                    }
                }

                // If the member cannot be resolved, the method skips the offset logic and returns
                // UDFUnexpected.
                Member memberInfo = FunctionUtils.GetMemberInfo(application, ref worksheetCaller, memberName);
                if (memberInfo != null)
                {
                    int levelConverted = 0;
                    // level is either a level number or a level name. An empty level keeps the
                    // member's own level.
                    if (!string.IsNullOrEmpty(level))
                    {
                        try
                        {
                            // A numeric string such as "2" converts directly to level 2.
                            levelConverted = Convert.ToInt32(level);
                        }
                        catch (Exception)
                        {
                            // A non-numeric string such as a level name makes Convert.ToInt32
                            // throw, and GetLevel then resolves the name against the member's
                            // hierarchy.
                            levelConverted = GetLevel(memberInfo, level, application);
                        }
                    }
                    // Example: with level empty and a member on level 3, levelFormula is 3. With
                    // level "1" it is GetNullableUIntValue(1).
                    ushort? levelFormula = string.IsNullOrEmpty(level) ? new ushort?((ushort)memberInfo.LevelNum) : GetNullableUIntValue(levelConverted);
                    var member = memberInfo.GetMemberOffSet(offsetValue, levelFormula);
                    // When the offset runs outside the hierarchy and yields no member, the
                    // dimension's current-view member at Parent level is used instead.
                    if (member == null)
                    {
                        member = memberInfo.Dimension.GetCurrentViewMember(CurrentViewLevel.Parent, application);
                    }
                    // BPC connections get a caption built without a document context and with the
                    // extra true flag. Other providers need the caller's worksheet wrapped as a
                    // document.
                    if (ConnectionManager.IsBPC(connection))
                    {
                        return application.GetUniqueCaption(member, null, connection.HideHierarchies(), true);
                    }
                    else
                    {
                        // GetConnection may leave worksheetCaller null, so it is fetched only when
                        // the caption actually needs it.
                        if (worksheetCaller == null)
                        {
                            worksheetCaller = FunctionUtils.GetWorksheetCaller();
                        }
                        return application.GetUniqueCaption(member, new OfficeDocumentBasicImpl(worksheetCaller), connection.HideHierarchies());
                    }
                }
                return Common.Properties.Resources.UDFUnexpected;
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the last refresh time recorded for the worksheet that holds the calling cell.
        /// connectionName is not consulted.
        /// </summary>
        private object EVRTIAddIn(string connectionName)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                // A null worksheet means the function was not evaluated from a cell, which this
                // function requires.
                Excel._Worksheet caller = FunctionUtils.GetWorksheetCaller();
                if (caller != null)
                {
                    string lastRefreshTime = this.GetLastRefreshTime(caller);
                    // An empty refresh time means the sheet was never refreshed, and the cell
                    // shows a message saying so.
                    if (string.IsNullOrEmpty(lastRefreshTime))
                    {
                        lastRefreshTime = Common.Properties.Resources.UDFNoRefreshPerformedOnThisSheet;
                    }
                    return lastRefreshTime;
                }
                else
                {
                    return Common.Properties.Resources.UDFCellBasedFunctionOnly;
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the user name stored in the resolved connection's credentials, decrypted by
        /// GetUserDecrypt.
        /// </summary>
        private object EVUSRAddIn(string connectionName)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                // When no connection resolves, this function returns Connection_null, whereas
                // EVTIM and EVSVR return UDFConnectionNeeded.
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                else
                {
                    return connection.GetCredentials().GetUserDecrypt();
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns a server identifier whose form depends on the connection descriptor type.
        /// Descriptors are checked in this order: BPC10 returns the absolute base URI, FireFly
        /// returns the Server property, and all others parse the stored connection string.
        /// </summary>
        private object EVSVRAddIn(string connectionName)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.UDFConnectionNeeded;
                }
                else
                {
                    ConnectionDescriptor cDesc = connection.GetConnectionDescriptor();
                    // The BPC10 check comes first, so a BPC10 descriptor never reaches the
                    // IsFireFly branch.
                    if (cDesc is BPC10ConnectionDescriptor)
                    {
                        return ((BPC10ConnectionDescriptor)cDesc).GetBaseUri().AbsoluteUri;
                    }
                    else if (cDesc.IsFireFly())
                    {
                        return cDesc.GetProperty(ConnectionProperty.Server);
                    }
                    else
                    {
                        // Stays empty when there is no connection string or it parses to nothing,
                        // so the cell shows a blank instead of an error.
                        string server = string.Empty;
                        string connectionStr = cDesc.GetProperty(ConnectionProperty.ConnectionString);
                        if (!string.IsNullOrEmpty(connectionStr))
                        {
                            ConnectionString connectionString = new ConnectionString(connectionStr);
                            if (!connectionString.IsEmpty())
                            {
                                // Some providers keep the server in the extended properties of the
                                // connection string, so the provider decides which part is
                                // returned.
                                if (ProviderSupport.UseExtendedPtiesForConnection(connectionString.GetProvider()))
                                {
                                    server = connectionString.GetExtendedProperties();
                                }
                                else
                                {
                                    server = connectionString.GetServerName();
                                }
                            }
                        }
                        return server;
                    }
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the application name of the resolved connection, or the display name of the
        /// query it refers to.
        /// </summary>
        private object EVAPPAddIn(string connectionName)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                // The as-cast makes any connection that is not a ConnectionImpl count as missing,
                // the same as a failed lookup.
                ConnectionImpl connection = this.GetConnection(connectionName, ref application, ref worksheetCaller) as ConnectionImpl;
                if (connection == null || application == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                else
                {
                    // An application name that encodes a fully qualified query yields a variables
                    // id. Plain names yield an empty id and are returned unchanged.
                    string variableId = FireflyConnectionHelper.GetVariablesIdFromFullyQualifiedQueryName(application.ApplicationName);
                    if (!string.IsNullOrEmpty(variableId))
                    {
                        IVariableContainer container = VariableContainerList.Instance.GetVariableContainer(variableId);
                        if (container != null)
                        {
                            // A registered container with no display name still falls back to the
                            // raw application name.
                            return container.QueryDisplayName ?? application.ApplicationName;
                        }
                    }
                    return application.ApplicationName;
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the description of the connection's current application as reported by the
        /// ConnectionImpl.
        /// </summary>
        private object EVAPDAddIn(string connectionName)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication applicationName = null;
                ConnectionImpl connection = this.GetConnection(connectionName, ref applicationName, ref worksheetCaller) as ConnectionImpl;
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                else
                {
                    // The description is looked up by the application name that GetConnection
                    // filled in through the ref parameter.
                    return connection.GetApplicationDescription(applicationName.ApplicationName);
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the application-set name of the resolved ConnectionImpl, or Connection_null when
        /// there is none.
        /// </summary>
        private object EVASTAddIn(string connectionName)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                ConnectionImpl connection = this.GetConnection(connectionName, ref application, ref worksheetCaller) as ConnectionImpl;
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                else
                {
                    return connection.GetAppSetName();
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the application-set description of the resolved ConnectionImpl, or
        /// Connection_null when there is none.
        /// </summary>
        private object EVASDAddIn(string connectionName)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                ConnectionImpl connection = this.GetConnection(connectionName, ref application, ref worksheetCaller) as ConnectionImpl;
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                else
                {
                    return connection.GetAppSetDescription();
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the current-view member of dimensionName, either as a unique caption or
        /// formatted by the dimension's display preferences. It also records the first connection,
        /// dimension and filter it sees in shared fields.
        /// </summary>
        private object EVCVWAddIn(string connectionName, string dimensionName, string filter, bool displayUsingDimensionPreferences)
        {
            EPMFunctionResult formulaFunctionResult = null;
            // During parsing evaluation, a result carrying the call's own arguments is prepared.
            // The finally block caches it under "EVCVW", which gives the caching code the inputs
            // rather than the returned caption.
            if (FPMXlGlobals.IsParcingEvaluation)
            {
                formulaFunctionResult = new EPMFunctionResult();
                formulaFunctionResult.Value = new[] { connectionName, dimensionName, filter };
                formulaFunctionResult.IsError = false;
            }

            // Set outside the try, so the flag is raised even if the connection lookup throws.
            FPMXlGlobals.EVFunctionCalculated = true;
            try
            {
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                // These fields are filled only while empty, so the first EVCVW evaluated supplies
                // them and later calls do not overwrite them.
                if (string.IsNullOrEmpty(EVCVMConnection))
                    EVCVMConnection = connectionName;
                if (string.IsNullOrEmpty(EVCVMDimension))
                    EVCVMDimension = dimensionName;
                Member member = null;
                // Without a dimension name, member stays null and the call ends with
                // UDFNOCVMemberSet.
                if (!string.IsNullOrEmpty(dimensionName))
                {
                    Dimension dim = application.GetDimensionInfo(dimensionName);
                    member = dim.GetCurrentViewMember(CurrentViewLevel.Parent, application);
                }

                if (member != null)
                {
                    // The filter is captured only once, together with the first caller's cell
                    // address.
                    if (string.IsNullOrEmpty(EVCVMFilter))
                    {
                        // The dictionary maps a calling cell address to its filter. Existing
                        // addresses are not overwritten, and calls without a cell address are
                        // skipped.
                        if (EVCVWDictionary != null)
                        {
                            Excel.Range caller = (OfficeApplicationManager.GetExcelApplication().get_Caller(Type.Missing)) as Excel.Range;
                            string cRangeAddress = RangeUtil.GetAddress(caller);
                            if (!string.IsNullOrEmpty(cRangeAddress) && !EVCVWDictionary.ContainsKey(cRangeAddress))
                                EVCVWDictionary.Add(cRangeAddress, filter);
                        }
                        EVCVMFilter = filter;
                    }
                    // When display preferences are off, the unique caption is returned. Unlike
                    // EVMBR, FireFly connections here also take the document-free caption path.
                    if (!displayUsingDimensionPreferences)
                    {
                        if (ConnectionManager.IsBPC(connection) || ConnectionManager.IsFireFly(connection))
                        {
                            return application.GetUniqueCaption(member, null, connection.HideHierarchies(), true);
                        }
                        else
                        {
                            if (worksheetCaller == null)
                            {
                                worksheetCaller = FunctionUtils.GetWorksheetCaller();
                            }
                            return application.GetUniqueCaption(member, new OfficeDocumentBasicImpl(worksheetCaller), connection.HideHierarchies());
                        }
                    }
                    else
                    {
                        // When preferences are on, the dimension's current-view display
                        // preferences decide how the member value is formatted.
                        CurrentViewDimensionPreferences preference = application.GetDimensionPreferences(member.Dimension);
                        return member.GetDisplayValue(preference);
                    }
                }
                return Common.Properties.Resources.UDFNOCVMemberSet;
            }
            catch (Exception ex)
            {
                // Only exceptions mark the cached result as an error. Early resource-message
                // returns leave IsError false.
                if (formulaFunctionResult != null)
                {
                    formulaFunctionResult.IsError = true;
                }
                return this.GetResult(ex);
            }
            finally
            {
                // finally runs on every return path, including the early Connection_null return,
                // so a result is cached for every call made during parsing evaluation.
                if (FPMXlGlobals.IsParcingEvaluation)
                {
                    FPMXlGlobals.CacheResultForFunction("EVCVW", formulaFunctionResult);
                }
            }
        }

        /// <summary>
        /// Returns memberName's unique caption, or its display value under dimension preferences.
        /// The first call, detected by an empty EVMBRDimension, records its arguments in the shared
        /// EVMBR* fields.
        /// </summary>
        private object EVMBRAddIn(string connectionName, string memberName, string filter, string dimension, bool displayUsingDimensionPreferences)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }

                // Once EVMBRDimension is set, none of the EVMBR* fields change, including the
                // display-preference flag, which is overwritten only inside this block.
                if (string.IsNullOrEmpty(EVMBRDimension))
                {
                    EVMBRDimension = dimension;
                    if (string.IsNullOrEmpty(EVMBRConnection))
                        EVMBRConnection = connectionName;
                    if (string.IsNullOrEmpty(EVMBRMember))
                        EVMBRMember = memberName;
                    if (string.IsNullOrEmpty(EVMBRFilter))
                        EVMBRFilter = filter;
                    EVMBRIsDisplayUsingDimPreferences = displayUsingDimensionPreferences;
                }
                // The member is resolved by name within the application, using the caller
                // worksheet when GetConnection supplied one.
                Member member = FunctionUtils.GetMemberInfo(application, ref worksheetCaller, memberName);
                if (!displayUsingDimensionPreferences)
                {
                    // Only BPC connections use the document-free caption; every other provider
                    // gets the caller worksheet as document context.
                    if (ConnectionManager.IsBPC(connection))
                    {
                        return application.GetUniqueCaption(member, null, connection.HideHierarchies(), true);
                    }
                    else
                    {
                        if (worksheetCaller == null)
                        {
                            worksheetCaller = FunctionUtils.GetWorksheetCaller();
                        }
                        return application.GetUniqueCaption(member, new OfficeDocumentBasicImpl(worksheetCaller), connection.HideHierarchies());
                    }
                }
                else
                {
                    CurrentViewDimensionPreferences preference = application.GetDimensionPreferences(member.Dimension);
                    return member.GetDisplayValue(preference);
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Member-selection function: it queues memberId to be written into the cell referenced by
        /// cellRef and shows memberCaption in its own cell. Unlike the EV functions, it does not
        /// set EVFunctionCalculated.
        /// </summary>
        public object EPMSelectMemberID(string connectionName, string hierarchyName, object cellRef, string memberId, string memberCaption, string displayProperty)
        {
            try
            {
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }

                // It shares the EVMBR* fields with EVMBR, so whichever of these functions runs
                // first with an empty EVMBRDimension sets them. Here the filter field receives
                // displayProperty.
                if (string.IsNullOrEmpty(EVMBRDimension))
                {
                    EVMBRDimension = hierarchyName;
                    if (string.IsNullOrEmpty(EVMBRConnection))
                        EVMBRConnection = connectionName;
                    if (string.IsNullOrEmpty(EVMBRMember))
                        EVMBRMember = memberId;
                    if (string.IsNullOrEmpty(EVMBRFilter))
                        EVMBRFilter = displayProperty;
                }
                // A cellRef that resolves to no range is ignored, and the caption is still
                // returned.
                Excel.Range referencedRange = GetRange(cellRef);
                if (referencedRange != null)
                {
                    // Excel does not let a worksheet function change other cells while it
                    // calculates, so the write is deferred until calculation ends.
                    AfterCalculateWrittings.AddValueToWrite(referencedRange, memberId);
                }

            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
            // With no memberId selected, the cell shows help text instead of a caption.
            return string.IsNullOrEmpty(memberId)
                       ? Common.Properties.AdditionalResources.EPMSelectMemberIDHelp
                       : memberCaption;
        }

        /// <summary>
        /// Multi-member selection over two ranges. It validates that the ranges can be paired cell
        /// by cell and then shows stringToDisplay, or help naming the hierarchy when that is empty.
        /// </summary>
        public object EPMSelectMultiMemberID(string connectionName, string hierarchyName, object rangeRef1, object rangeRef2, string stringToDisplay, string displayProperty)
        {
            try
            {
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }

                // The EVMBR* fields are recorded as in EPMSelectMemberID, but here the member
                // field receives stringToDisplay.
                if (string.IsNullOrEmpty(EVMBRDimension))
                {
                    EVMBRDimension = hierarchyName;
                    if (string.IsNullOrEmpty(EVMBRConnection))
                        EVMBRConnection = connectionName;
                    if (string.IsNullOrEmpty(EVMBRFilter))
                        EVMBRFilter = displayProperty;
                    if (string.IsNullOrEmpty(EVMBRMember))
                        EVMBRMember = stringToDisplay;
                }

                // Both references must resolve to ranges; otherwise RangeInvalidError is returned.
                Excel.Range range1 = GetRange(rangeRef1);
                Excel.Range range2 = GetRange(rangeRef2);
                if (range1 == null || range2 == null)
                {
                    return Common.Properties.AdditionalResources.RangeInvalidError;
                }
                // The ranges must match in row and column counts. Example: A1:A3 against B1:B2
                // gives 3 rows against 2, so RangesSizeError is returned.
                if (range1.Rows.Count != range2.Rows.Count || range1.Columns.Count != range2.Columns.Count)
                {
                    return Common.Properties.AdditionalResources.RangesSizeError;
                }
                var xlapp = OfficeApplicationManager.GetExcelApplication();
                // Excel's Intersect returns null when the ranges share no cell. Example: A1:B2 and
                // B2:C3 share B2, so RangesIntersectionError is returned.
                if(xlapp.Intersect(range1,range2)!=null)
                {
                    return Common.Properties.AdditionalResources.RangesIntersectionError;
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
            // The help text is a format string that receives the hierarchy name.
            return string.IsNullOrEmpty(stringToDisplay)
                       ? string.Format(Common.Properties.AdditionalResources.EPMSelectMultiMemberIDHelp, hierarchyName)
                       : stringToDisplay;
        }

        /// <summary>
        /// Concatenates the addresses of any number of range arguments, in argument order, into one
        /// string.
        /// </summary>
        private object EVRNGAddIn(params object[] ranges)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                StringBuilder sbAddress = new StringBuilder();

                // Each argument is resolved to a Range first, and the address is taken from that
                // resolved range.
                foreach (object ws in ranges)
                {
                    Excel.Range formattedRange = GetRange(ws);
                    sbAddress.Append(GetRangeAddress(formattedRange));
                }

                // TrimEnd removes every trailing comma. Example: if the pieces were "A1:B2," and
                // "C3,", the result is "A1:B2,C3".
                return sbAddress.ToString().TrimEnd(',');
            }
            catch (Exception ex)
            {
                return GetResult(ex);
            }
        }

        /// <summary>
        /// Fixed 28-argument form of EVRNG. The raw arguments go straight to GetRangeAddress
        /// without being resolved through GetRange first.
        /// </summary>
        private object EVRNGAddIn(object range1, object range2, object range3, object range4, object range5, object range6, object range7, object range8, object range9, object range10, object range11, object range12, object range13, object range14, object range15, object range16, object range17, object range18, object range19, object range20, object range21, object range22, object range23, object range24, object range25, object range26, object range27, object range28)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                StringBuilder sbAddress = new StringBuilder();

                // The appends keep argument order, range1 through range28, so the address list
                // follows the order the formula supplies.
                sbAddress.Append(GetRangeAddress(range1));
                sbAddress.Append(GetRangeAddress(range2));
                sbAddress.Append(GetRangeAddress(range3));
                sbAddress.Append(GetRangeAddress(range4));
                sbAddress.Append(GetRangeAddress(range5));
                sbAddress.Append(GetRangeAddress(range6));
                sbAddress.Append(GetRangeAddress(range7));
                sbAddress.Append(GetRangeAddress(range8));
                sbAddress.Append(GetRangeAddress(range9));
                sbAddress.Append(GetRangeAddress(range10));
                sbAddress.Append(GetRangeAddress(range11));
                sbAddress.Append(GetRangeAddress(range12));
                sbAddress.Append(GetRangeAddress(range13));
                sbAddress.Append(GetRangeAddress(range14));
                sbAddress.Append(GetRangeAddress(range15));
                sbAddress.Append(GetRangeAddress(range16));
                sbAddress.Append(GetRangeAddress(range17));
                sbAddress.Append(GetRangeAddress(range18));
                sbAddress.Append(GetRangeAddress(range19));
                sbAddress.Append(GetRangeAddress(range20));
                sbAddress.Append(GetRangeAddress(range21));
                sbAddress.Append(GetRangeAddress(range22));
                sbAddress.Append(GetRangeAddress(range23));
                sbAddress.Append(GetRangeAddress(range24));
                sbAddress.Append(GetRangeAddress(range25));
                sbAddress.Append(GetRangeAddress(range26));
                sbAddress.Append(GetRangeAddress(range27));
                sbAddress.Append(GetRangeAddress(range28));

                // Trailing commas are trimmed exactly as in the params overload.
                return sbAddress.ToString().TrimEnd(',');
            }
            catch (Exception ex)
            {
                return GetResult(ex);
            }
        }

        /// <summary>
        /// Returns a member's description, or its caption when the description is empty. During
        /// parsing evaluation it caches a result holding its arguments under "EVDES".
        /// </summary>
        private object EVDESAddIn(string memberName, string connectionName)
        {
            EPMFunctionResult formulaFunctionResult = null;
            // The prepared result stores the arguments, not the looked-up description, and is
            // cached in the finally block.
            if (FPMXlGlobals.IsParcingEvaluation)
            {
                formulaFunctionResult = new EPMFunctionResult();
                formulaFunctionResult.Value = new[] { memberName, connectionName };
                formulaFunctionResult.IsError = false;
            }

            FPMXlGlobals.EVFunctionCalculated = true;
            try
            {
                // This check runs before any connection lookup, so without an active connection
                // the lookup is never attempted.
                if (!ConnectionManager.HasActiveConnection())
                    return Common.Properties.Resources.Connection_null;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);

                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                // An empty member name is treated as no data, not as an error.
                if (string.IsNullOrEmpty(memberName))
                {
                    return Common.Properties.Resources.EVFunction_NoData;
                }
                Member member;
                // Lookup failures are caught here, logged and returned as no data. Because the
                // outer catch never sees them, the cached result keeps IsError false.
                try
                {
                    member = FunctionUtils.TryGetMemberInfo(application, ref worksheetCaller, memberName);
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    return Common.Properties.Resources.EVFunction_NoData;
                }
                if (member == null)
                {
                    return Common.Properties.Resources.EVFunction_NoData;
                }
                //return the caption only when the description is empty
                string result = member.Description;
                if (string.IsNullOrEmpty(result))
                {
                    result = member.Caption;
                }
                return result;
            }
            catch (Exception ex)
            {
                if (formulaFunctionResult != null)
                {
                    formulaFunctionResult.IsError = true;
                }
                return this.GetResult(ex);
            }
            finally
            {
                // As in EVCVW, this runs on every return path, including the early
                // resource-message returns.
                if (FPMXlGlobals.IsParcingEvaluation)
                {
                    FPMXlGlobals.CacheResultForFunction("EVDES", formulaFunctionResult);
                }
            }

        }

        /// <summary>
        /// Returns the code of the application's dimension that has the type given by strDimType.
        /// </summary>
        private object EVDIMAddIn(string connectionName, string strDimType)
        {
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                // An unknown type yields no dimension, and the cell shows an empty string instead
                // of an error message.
                Dimension pDimInfo = application.GetDimensionFromType(strDimType, false);
                if (pDimInfo == null)
                {
                    return String.Empty;
                }
                else
                {
                    return pDimInfo.Code;
                }
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }

        /// <summary>
        /// Returns the value of propertyName for memberName, as the raw object from the member, so
        /// non-string values reach the cell unchanged.
        /// </summary>
        private object EVPROAddIn(string connectionName, string memberName, string propertyName)
        {
            // Set before the try, so the flag is raised even when the lookup fails.
            FPMXlGlobals.EVFunctionCalculated = true;
            try
            {
                Excel._Worksheet worksheetCaller = null;
                OlapApplication application = null;
                IConnection connection = this.GetConnection(connectionName, ref application, ref worksheetCaller);
                if (connection == null)
                {
                    return Common.Properties.Resources.Connection_null;
                }
                // Both names are required; if either is empty, the result is no data.
                if (string.IsNullOrEmpty(memberName) || string.IsNullOrEmpty(propertyName))
                {
                    return Common.Properties.Resources.EVFunction_NoData;
                }
                Member member = FunctionUtils.TryGetMemberInfo(application, ref worksheetCaller, memberName);
                // An unresolved member and an unknown property both end as a null property, and
                // both return no data.
                Property property = member == null ? null : member.Dimension.FindProperty(propertyName);
                if (property == null)
                {
                    return Common.Properties.Resources.EVFunction_NoData;
                }
                object value = member.GetPropertyValue(property, application);
                // A missing property value shows as an empty cell rather than the no-data message.
                return value == null ? string.Empty : value;
            }
            catch (Exception ex)
            {
                return this.GetResult(ex);
            }
        }
    }
}
