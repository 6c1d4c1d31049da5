/*
 * Implements worksheet functions for EPM cell comments and related data: a dimension list with an
 * optional validation dropdown, the EVCOM, EVCGP and EVCGT comment lookups, EVLCK workstatus
 * details, and EVDNV, which opens a content library through a BPC 10 action. The comment and
 * workstatus functions set global calculation flags, resolve a connection and OLAP application
 * through GetConnection, build an EpmTuple from member parameters and read a cache held by that
 * application. Cell values and comments are queued through AfterCalculateWrittings rather than
 * written directly. Failures become display text through GetResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using FPMXLClient;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Firefly;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.Office;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Interface;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.Comparer;
using System.Threading;
using System.Runtime.InteropServices;
using System.ComponentModel.Composition;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Proxy;
using Parameter = FPMXLClient.Actions.Data.Proxy.Parameter;

namespace FPMXLClient
{
    public partial class TechnicalCategory : IEPMUserDefinedFunctions
    {
        #region EV functions
        /// <summary>
        /// The EPMDimensionList procedure.
        /// concat all dimensions of a bpc document
        /// </summary>
        /// <param name="connectionName">the connection name</param>
        /// <param name="separator">the separator</param>
        /// <param name="cell">the cell to set the validation list</param>
        /// <param name="rangeSourceRef">The source for the validation list</param>
        /// <returns></returns>
        private object EPMDimensionListAddIn(string connectionName, object cell, string separator, [Optional] object rangeSourceRef)
        {
            // Returns the dimension codes of the connection's application joined by separator.
            // When cell refers to a range, it instead fills that cell's validation dropdown and
            // returns a confirmation text. Any failure becomes GetResult text.
            try
            {
                // Get parameters
                _Worksheet sheet = null;
                OlapApplication olapApp = null;
                IConnection connection = GetConnection(connectionName, ref olapApp, ref sheet);

                // Precondition
                if (connection == null)
                {
                    return Resources.Connection_null;
                }

                // Get the list separator
                if (string.IsNullOrEmpty(separator))
                {
                    // Both null and empty separators fall back to the list separator, so passing
                    // "" never yields codes run together.
                    separator = RangeUtil.GetListSeparator();
                }

                // Get the list of dimension
                string concatDims = string.Empty;
                // A connection that is neither BPC nor FireFly takes the hierarchy path and lists
                // hierarchy codes; BPC and FireFly connections list dimension codes.
                bool isEfc = !ConnectionManager.IsBPC(connection) && !ConnectionManager.IsFireFly(connection);
                List<string> dims = new List<string>();
                if (isEfc)
                {
                    // EFC
                    foreach (var hierarchy in olapApp.GetAllHierarchyInfo())
                    {
                        dims.Add(hierarchy.Code);
                    }
                }
                else
                {
                    // BPC
                    foreach (var dim in olapApp.GetDimensionList())
                    {
                        dims.Add(dim.Code);
                    }

                    // Add FireFly dimension
                    var fireFlyOlapApplication = olapApp as FireflyOlapApplication;
                    if (fireFlyOlapApplication != null)
                    {
                        foreach (var dim in fireFlyOlapApplication.DimensionsInFilterAxis)
                        {
                            dims.Add(dim);
                        }
                    }
                }

                // Concat all dimension of the bpc document
                concatDims = string.Join(separator, dims.ToArray());

                // Create the dropdown in a cell
                Range range = GetRange(cell);
                Range rangeSource = GetRange(rangeSourceRef);
                // The dropdown is not built while AddInConfiguration.IsEditingUDF is set, nor when
                // there is no target cell or no dimension; the text result below is still computed
                // in every case.
                if (range != null && !string.IsNullOrEmpty(concatDims) && !AddInConfiguration.IsEditingUDF)
                {
                    string value = concatDims;
                    // 255 characters is the longest text list Excel accepts for data validation,
                    // so a longer list is cut at 255, even in the middle of a name. For example,
                    // 300 characters of codes keep only the first 255.
                    if (value.Length > 255)
                    {
                        value = value.Substring(0, 255);
                    }

                    // Add the validation list to the cell
                    if (rangeSource != null)
                    {
                        // The source range must be one area of a single row or a single column,
                        // such as A1:A10 or A1:J1; a block like A1:B5 or a multi-area selection
                        // throws.
                        if (rangeSource.Areas.Count > 1 || (rangeSource.Columns.Count > 1 && rangeSource.Rows.Count > 1))
                        {
                            throw new FPMXLClientException(Resources.SelectColumnOrRowError);
                        }

                        // The error is raised only when both sides are too short. With 5
                        // dimensions, A1:A5 passes with 5 rows, while A1:A3 fails because its 3
                        // rows and 1 column are both under 5.
                        if (rangeSource.Rows.Count < dims.Count() && rangeSource.Columns.Count < dims.Count())
                        {
                            throw new FPMXLClientException(Resources.SmallRangeError);
                        }
                        // The full code list, not the 255-character text, is written into the
                        // source range. The write is queued for after calculation, since a
                        // function running in a recalculation cannot change other cells.
                        AfterCalculateWrittings.AddValueToWrite(rangeSource, dims.ToArray());
                    }
                    RangeUtil.BuildRangeValidationList(range, value, rangeSource);
                }

                // Result
                if (!string.IsNullOrEmpty(concatDims))
                {
                    // Without a target cell the joined codes are the function's value; with one,
                    // the dropdown carries them and the cell shows a fixed confirmation text.
                    if (range == null)
                    {
                        return concatDims;
                    }
                    return Resources.EPMDimensionListReturn;
                }
                return Resources.UDFErrorNoValue;
            }
            catch (Exception e)
            {
                return GetResult(e);
            }
        }

        /// <summary>
        /// Decides whether comments may be used. A connection that is not an IBPCConnection is
        /// always allowed and gets a null config. A BPC connection starts as disabled and is
        /// allowed only when its application's comment config exists and is Enabled, so a missing
        /// config disables comments. An exception is ignored and the value set so far is returned,
        /// so one thrown by CommentConfigOnApplication leaves a BPC connection disabled.
        /// </summary>
        private bool CheckCommenConfig(IConnection connection, OlapApplication olapApp, out BPC10CommentConfig commentConfig)
        {
            commentConfig = null;
            bool isEnabled = true;
            try
            {
                IBPCConnection bpcConnection = connection as IBPCConnection;
                if (bpcConnection != null)
                {
                    isEnabled = false;
                    commentConfig = bpcConnection.CommentConfigOnApplication(olapApp.ApplicationName);
                    if (commentConfig != null)
                    {
                        isEnabled = commentConfig.Enabled;
                        if (!isEnabled)
                        {
                            Logger.Error(LoggingCategory.OlapUtilities, string.Format("Comments are not enabled on the application '{0}'", olapApp.ApplicationName));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Ignore the comment configuration check.
            }
            return isEnabled;
        }

        private static string ManageMaxCommentLength(BPC10CommentConfig commentConfig, string originalComment)
        {
            if (commentConfig == null)
            {
                return originalComment;
            }

            string finalComment = originalComment.Replace("\n", "\\u000a");
            // encoded is true only when there was at least one newline, since each replacement
            // adds five characters.
            bool encoded = finalComment.Length > originalComment.Length;
            string retComment = originalComment;

            if (finalComment.Length > commentConfig.MaxCommentValueLength)
            {
                retComment = finalComment.Substring(0, (int)commentConfig.MaxCommentValueLength);
                if (encoded)
                {
                    // The loop scans only the last five characters, the only place where the
                    // backslash of a cut-short escape can sit. It removes from that backslash to
                    // the end when the backslash is the final character or is followed by u.
                    for (int i = retComment.Length - "\\u000a".Length + 1; i < retComment.Length; i++)
                    {
                        if (retComment[i] == '\\')
                        {
                            if (i == retComment.Length - 1 || retComment[i + 1] == 'u')
                            {
                                retComment = retComment.Remove(i);
                                break;
                            }
                        }
                    }
                    retComment = retComment.Replace("\\u000a", "\n");
                }
                // Only the first 20 characters of the original comment are logged, followed by an
                // ellipsis when it is longer.
                Logger.Warn(
                    LoggingCategory.Common,
                    string.Format(
                        "The comment '{0}' has been truncated to {1} characters.",
                        originalComment.Length > 20 ? originalComment.Substring(0, 20) + "..." : originalComment,
                        commentConfig.MaxCommentValueLength));
            }

            return retComment;
        }

        /// <summary>
        /// The EVCOM procedure.
        /// Return the excel comment associate to members tuple
        /// </summary>
        /// <param name="cellReference">Cell in which the EVCOM formula resides</param>
        /// <param name="connectionName">the connection name</param>
        /// <param name="members">list of members in tuple</param>
        /// <returns></returns>
        private object EVCOMAddIn(object cellReference, string connectionName, string members)
        {
            // Reads the comment for the member tuple from the application's comment cache. During
            // a submit, it first passes a changed cell comment to olapApp.SetComment. When the
            // calling cell's workbook is active, popup mode queues the comment as an Excel comment
            // on the calling cell and returns an empty string; otherwise the cached value is the
            // cell's result.
            object result = Resources.UDFUnexpected;
            try
            {
                // These flags are raised before any early exit, so even an ignored or failed call
                // counts as calculated. Among the comment functions here, only EVCOM raises
                // CommentSendFunctionCalculated.
                FPMXlGlobals.EVFunctionCalculated = true;
                FPMXlGlobals.CacheFunctionCalculated = true;
                FPMXlGlobals.CommentSendFunctionCalculated = true;

                bool displayCommentAsExcelPopup = false;

                // Check if it's a request with EV functions ignoring
                if (FPMXlGlobals.IgnoreCommentsFunctions)
                {
                    return string.Empty;
                }

                // Get parameters
                _Worksheet sheet = null;
                Range range = null;
                OlapApplication olapApp = null;
                IConnection connection = GetConnection(connectionName, ref olapApp, ref sheet, ref range);
                if (connection == null)
                {
                    return Resources.Connection_null;
                }

                // Check the comments for the sheet.
                BPC10CommentConfig commentConfig = null;
                if (!CheckCommenConfig(connection, olapApp, out commentConfig))
                {
                    // #ERR is returned as literal text when comments are disabled for the
                    // application.
                    return "#ERR";
                }

                // Get the comment text for the cell if it is on submit
                if (FPMXlGlobals.IsOnSubmit || !FPMXlGlobals.IgnoreCommentsAfterCalculate)
                {
                    // The popup setting is read only on submit or when comments are written after
                    // calculation; otherwise displayCommentAsExcelPopup stays false. A missing
                    // sheet is recovered from the calling cell, taken from Application.Caller when
                    // the range is still unknown.
                    if (sheet == null)
                    {
                        if (range == null)
                        {
                            range = OfficeApplicationManager.GetExcelApplication().get_Caller(System.Type.Missing) as Range;
                        }
                        sheet = FunctionUtils.GetWorksheetCaller(ref range);
                    }
                    displayCommentAsExcelPopup = FunctionUtils.DisplayCommentAsExcelPopup(sheet);
                }

                // Get the members from parameters
                List<Member> listMembers = FunctionUtils.GetMembersFromParameters(olapApp, members, ref sheet, false, false, true);

                // Build the tuple from the list of members
                EpmTuple tuple = EpmTupleManager.BuildTuple(olapApp, listMembers.AsReadOnly());

                // Get the value from the cache
                DataValue dataValue = null;

                // On submit, the comment text that GetCommentText returns for cellReference is
                // compared with what the calling cell already shows. It is passed on only if it
                // differs and the sheet is the one being refreshed. An empty text is first
                // replaced by the default for empty comments, so a cleared comment is compared and
                // sent as that default.
                if (FPMXlGlobals.IsOnSubmit)
                {
                    bool encodedNewLine;
                    string commentText = GetCommentText(ref sheet, cellReference, displayCommentAsExcelPopup, out encodedNewLine);


                    if (String.IsNullOrEmpty(commentText))
                    {
                        commentText = UserPreferenceHelperBase.DefaultForEmptyComment;
                    }

                    if (range == null)
                    {
                        range = OfficeApplicationManager.GetExcelApplication().get_Caller(System.Type.Missing) as Range;
                    }

                    // Get the comment from the cell
                    string previousComment = string.Empty;
                    // The previous text comes from the calling cell's Excel comment in popup mode,
                    // where a cell without a comment leaves it empty, and from the cell's
                    // displayed text otherwise.
                    if (displayCommentAsExcelPopup)
                    {
                        if (range.Comment != null)
                        {
                            previousComment = range.Comment.Text(System.Type.Missing, System.Type.Missing, System.Type.Missing);
                        }
                    }
                    else
                    {
                        previousComment = range.Text as string;
                    }

                    // Check if the comment has changed
                    if (XlSheetComparer.AreEquals(EPMExcelSheet.SheetOnRefresh, sheet) &&
                        previousComment != null && previousComment != commentText)
                    {
                        // Manage Comments Length configuration
                        string commentTextWithLimitation = ManageMaxCommentLength(commentConfig, commentText);

                        // Keep the cell comment synchronized with the cache
                        olapApp.SetComment(listMembers, commentTextWithLimitation);
                    }
                }

                //avoid expanded member to select base parent after received new timestamp content
                AddCurrentFormulaValueInCache(olapApp.CommentCache, tuple);
                // Load the comment into the cache
                dataValue = olapApp.CommentCache[tuple];

                // Display the written value
                if (range == null)
                {
                    range = OfficeApplicationManager.GetExcelApplication().get_Caller(System.Type.Missing) as Range;
                }
                // Writes are queued only when the calling cell's workbook is the active one,
                // compared by workbook name; otherwise the function just returns the cached value.
                Workbook workbook = (range != null) ? (range.Worksheet.Parent as Workbook) : null;
                if (workbook != null && ((Workbook)OfficeApplicationManager.GetExcelApplication().ActiveWorkbook).Name == ((Workbook)workbook).Name)
                {
                    Range cellRef = GetRange(cellReference);
                    // On the final refresh the cached comment is also written into cellReference:
                    // as an Excel comment in popup mode, or as the cell value otherwise.
                    if (FPMXlGlobals.IsOnFinalRefresh && cellRef != null && !FPMXlGlobals.IgnoreCommentsAfterCalculate)
                    {
                        //Write comments in cell recipents
                        if (displayCommentAsExcelPopup)
                        {
                            AfterCalculateWrittings.AddCommentToWrite(cellRef, dataValue);
                        }
                        else
                        {
                            // For a cell holding an EPM formula the displayed text is compared;
                            // otherwise the raw Value2 is used.
                            object value = Convert.ToBoolean(RangeExtension.HasFormulaEpm(cellRef)) ? cellRef.Text : cellRef.Value2;

                            // && binds tighter than ||. A numeric comment is written when the cell
                            // is empty or its text differs, for example when the cell shows 12 and
                            // the cache holds 15. A text comment is written whenever the cell is
                            // not empty, with no text comparison.
                            if (dataValue.Type == DataValueType.Numeric && (value == null || value.ToString() != dataValue.GetValue().ToString()) ||
                                dataValue.Type == DataValueType.Text && value != null)
                            {
                                AfterCalculateWrittings.AddValueToWrite(cellRef, dataValue);
                            }
                        }
                    }

                    // Send the comment to the cell sheet
                    if (displayCommentAsExcelPopup)
                    {
                        // In popup mode the comment goes onto the calling cell, and the function
                        // returns an empty string so the cell itself shows nothing.
                        if (!FPMXlGlobals.IgnoreCommentsAfterCalculate)
                        {
                            AfterCalculateWrittings.AddCommentToWrite(range, dataValue);
                        }
                        return string.Empty;
                    }
                    // In cell mode any Excel comment left on the calling cell is queued for
                    // removal, since the comment is shown as the cell value instead.
                    if (!FPMXlGlobals.IgnoreCommentsAfterCalculate)
                    {
                        AfterCalculateWrittings.AddCommentToRemove(range);
                    }
                }

                result = GetValueFromDataValue(dataValue, ref sheet);
            }
            catch (Exception e)
            {
                result = GetResult(e);
            }
            return result;
        }

        /// <summary>
        /// The EVCGP procedure.
        /// Return the excel comment associate to members partial tuple
        /// </summary>
        /// <returns></returns>
        /// <param name="connectionName">the connection name</param>
        /// <param name="members">list of members in tuple</param>
        private object EVCGPAddIn(string connectionName, string members)
        {
            // Differs from EVCGT only in building the tuple through
            // EpmTupleManager.BuildPartialTuple. Neither function passes a comment back through
            // SetComment.
            object result = Resources.UDFUnexpected;
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                FPMXlGlobals.CacheFunctionCalculated = true;

                // Check if it's a request with EV functions ignoring
                if (FPMXlGlobals.IgnoreCommentsFunctions)
                {
                    return string.Empty;
                }

                // Get the worksheet and the excel application
                Range callerRange = OfficeApplicationManager.GetExcelApplication().get_Caller(System.Type.Missing) as Range;
                _Worksheet worksheet = null;
                if (callerRange != null)
                {
                    worksheet = callerRange.Worksheet;
                }
                else
                {
                    worksheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                }

                // Get parameters
                if (worksheet != null)
                {
                    OlapApplication olapApp = null;
                    IConnection connection = GetConnection(connectionName, ref olapApp, ref worksheet);
                    if (connection == null)
                    {
                        return Resources.Connection_null;
                    }
                    // Check the comments for the sheet.
                    BPC10CommentConfig commentConfig = null;
                    if (!CheckCommenConfig(connection, olapApp, out commentConfig))
                    {
                        return "#ERR";
                    }

                    // Get the members from parameters
                    List<Member> listMembers = FunctionUtils.GetMembersFromParameters(olapApp, members, ref worksheet, false, false, true);

                    // Build the tuple from the list of members
                    EpmTuple tuple = EpmTupleManager.BuildPartialTuple(olapApp, listMembers.AsReadOnly());

                    // Get the value from the cache
                    //avoid expanded member to select base parent after received new timestamp content
                    AddCurrentFormulaValueInCache(olapApp.CommentCache, tuple);
                    DataValue dataValue = olapApp.CommentCache[tuple];

                    // Display the comment in the excel popup or in the cell
                    if (FunctionUtils.DisplayCommentAsExcelPopup(worksheet))
                    {
                        // In popup mode a result is set only when there is a calling cell; without
                        // one, result keeps its initial unexpected-error text.
                        if (callerRange != null)
                        {
                            if (!FPMXlGlobals.IgnoreCommentsAfterCalculate)
                            {
                                AfterCalculateWrittings.AddCommentToWrite(callerRange, dataValue);
                            }
                            result = string.Empty;
                        }
                    }
                    else
                    {
                        // Cell mode returns the comment as the value and queues removal of any
                        // Excel comment on the caller.
                        if (!FPMXlGlobals.IgnoreCommentsAfterCalculate)
                        {
                            AfterCalculateWrittings.AddCommentToRemove(callerRange);
                        }
                        result = GetValueFromDataValue(dataValue, ref worksheet);
                    }
                }
                else
                {
                    // When neither the caller nor the active sheet gives a worksheet, as with a
                    // chart sheet, the cell-only error text is returned.
                    result = Resources.UDFCellBasedFunctionOnly;
                }
            }
            catch (Exception e)
            {
                result = GetResult(e);
            }
            return result;
        }

        /// <summary>
        /// The EVCGT procedure.
        /// Return the excel comment associate to members tuple
        /// Comment text is return as a string
        /// </summary>
        /// <returns></returns>
        /// <param name="connectionName">the connection name</param>
        /// <param name="members">list of members in tuple</param>
        private object EVCGTAddIn(string connectionName, string members)
        {
            // Full-tuple counterpart of EVCGP, with the same steps and the tuple built by
            // BuildTuple.
            object result = Resources.UDFUnexpected;
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                FPMXlGlobals.CacheFunctionCalculated = true;

                // Check if it's a request with EV functions ignoring
                if (FPMXlGlobals.IgnoreCommentsFunctions)
                {
                    return string.Empty;
                }

                // Get the worksheet and the excel application
                Range callerRange = OfficeApplicationManager.GetExcelApplication().get_Caller(System.Type.Missing) as Range;
                _Worksheet worksheet = null;
                if (callerRange != null)
                {
                    worksheet = callerRange.Worksheet;
                }
                else
                {
                    worksheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                }

                // Get parameters
                if (worksheet != null)
                {
                    OlapApplication olapApp = null;
                    IConnection connection = GetConnection(connectionName, ref olapApp, ref worksheet);
                    if (connection == null)
                    {
                        return Resources.Connection_null;
                    }

                    // Check the comments for the sheet.
                    BPC10CommentConfig commentConfig = null;
                    if (!CheckCommenConfig(connection, olapApp, out commentConfig))
                    {
                        return "#ERR";
                    }

                    // Get the members from parameters
                    List<Member> listMembers = FunctionUtils.GetMembersFromParameters(olapApp, members, ref worksheet, false, false, true);

                    // Build the tuple from the list of members
                    EpmTuple tuple = EpmTupleManager.BuildTuple(olapApp, listMembers.AsReadOnly());

                    // Get the value from the cache
                    //avoid expanded member to select base parent after received new timestamp content
                    AddCurrentFormulaValueInCache(olapApp.CommentCache, tuple);
                    // The cache is read after AddCurrentFormulaValueInCache, so a value still
                    // pending in FPMXlGlobals is the one returned.
                    DataValue dataValue = olapApp.CommentCache[tuple];

                    // Display the comment in the excel popup or in the cell
                    if (FunctionUtils.DisplayCommentAsExcelPopup(worksheet))
                    {
                        if (callerRange != null)
                        {
                            if (!FPMXlGlobals.IgnoreCommentsAfterCalculate)
                            {
                                AfterCalculateWrittings.AddCommentToWrite(callerRange, dataValue);
                            }
                            result = string.Empty;
                        }
                    }
                    else
                    {
                        if (!FPMXlGlobals.IgnoreCommentsAfterCalculate)
                        {
                            AfterCalculateWrittings.AddCommentToRemove(callerRange);
                        }
                        result = GetValueFromDataValue(dataValue, ref worksheet);
                    }
                }
                else
                {
                    result = Resources.UDFCellBasedFunctionOnly;
                }
            }
            catch (Exception e)
            {
                result = GetResult(e);
            }
            return result;
        }

        /// <summary>
        /// List of members corresponding to current application (old long id, may be removed members)
        /// </summary>
        /// <param name="members">List of members to check</param>
        /// <param name="removedMembers">List of removed members from application. if null no check, if not null used to feed result</param>
        /// <returns>List of valid members for current application</returns>
        private List<Member> MapListToApplication(OlapApplication olapApp, List<Member> members, List<Member> removedMembers)
        {
            // Returns the application's own Member objects for the members whose ID it still
            // knows, in input order, rather than the passed instances. Unknown IDs are dropped,
            // and they are collected into removedMembers when that list is given.
            List<Member> filtredList = new List<Member>();
            foreach (Member item in members)
            {
                Member info = olapApp.GetMemberInfo(item.ID, null, false);

                if (info != null)
                {
                    filtredList.Add(info);
                }
                else
                {
                    if (removedMembers != null)
                    {
                        removedMembers.Add(item);
                    }
                }
            }
            return filtredList;
        }

        /// <summary>
        /// The EVLCK procedure.
        /// Retrieves workstatus UDF values
        /// </summary>
        /// <param name="parameter">0 workstatus name 1 workstatus last modified by 2 workstatus last modified</param>
        private object EVLCKAddIn(string connectionName, int parameter, string members)
        {
            // Returns one field of the workstatus found for the member tuple: 0 gives the state
            // name, 1 gives who last modified it, and 2 gives the modification time in the system
            // culture. A missing name, user or time becomes an empty string.
            object result = Resources.UDFUnexpected;
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;
                FPMXlGlobals.CacheFunctionCalculated = true;

                _Worksheet worksheet = null;
                // The parameter is checked before any connection work, so 3 or -1 returns the
                // invalid-parameter text at once.
                if (parameter > 2 || parameter < 0)
                {
                    return Resources.UDFEVLckInvalidParameterValue;
                }

                // Get the connection
                OlapApplication olapApp = null;
                IConnection connection = GetConnection(connectionName, ref olapApp, ref worksheet);
                // Only BPC or FireFly connections get past this point; other connections get an
                // explanatory text, and a missing application makes the function return null.
                if (!ConnectionManager.IsBPC(connection) && !ConnectionManager.IsFireFly(connection))
                {
                    return Resources.UDFNotABPCConnection;
                }

                if (olapApp == null)
                {
                    return null;
                }

                // The workstatus provider is looked up by application name. Its default
                // application, oApp, is used to parse the members, while the tuple itself is built
                // against olapApp.
                IWorkstatusConnection workstatusConnection = connection as IWorkstatusConnection;
                IWorkstatusDimensionsProvider provider = workstatusConnection.GetWorkstatusDimensionsProvider(olapApp.ApplicationName);

                OlapApplication oApp = provider.DefaultOlapApplication as OlapApplication;

                //This function should only be available if the dataion is a BPC option
                if (!provider.HasWorkstatus)
                {
                    return Resources.UDFNoWorkstatus;
                }

                // Build the workstatus tuple
                List<Member> lstMembers = FunctionUtils.GetMembersFromParameters(oApp, members, ref worksheet);
                EpmTuple belTuple = provider.BuildWorkstatusTuple(olapApp, lstMembers);

                // The cache is keyed by a WorkstatusTuple derived from that tuple; a missing entry
                // gives the text form of an unknown-error DataValue.
                WorkstatusInfo wstInfo = provider.WorkstatusCache[WorkstatusTuple.FromTuple(oApp, provider, belTuple, false)];
                if (wstInfo == null)
                {
                    return new DataValue(DataValueError.Unknown).ToString();
                }

                // Retrieve the corresponding information
                if (parameter == 0)
                {
                    return wstInfo.CurrentState.Name == null ? string.Empty : wstInfo.CurrentState.Name;
                }
                if (parameter == 1)
                {
                    return wstInfo.CurrentState.LastModifiedBy == null ? string.Empty : wstInfo.CurrentState.LastModifiedBy;
                }
                if (parameter == 2)
                {
                    return ( !wstInfo.CurrentState.LastModifiedTime.HasValue ? string.Empty : wstInfo.CurrentState.LastModifiedTime.Value.ToString(CultureInfoHelper.SystemCulture) );
                }
            }
            catch (Exception e)
            {
                result = GetResult(e);
            }
            return result;
        }

        private object EVDNVAddIn(string applicationName, string documentType, string subType, string docDescription, string startDate, string endDate, string sortField, string sortOrder, string targetWindow, string displayName)
        {
            // Opens a content library through a BPC 10 action and returns displayName, or the
            // default label when it is empty, as the cell text. The action fires only while
            // CanEvaluateWebEVFunctions is set. Date and connection problems return message texts
            // instead, and any exception returns the label.
            string outputValue = displayName;
            try
            {
                FPMXlGlobals.EVFunctionCalculated = true;

                if (string.IsNullOrEmpty(outputValue))
                {
                    outputValue = Resources.EVFUNCTION_EVDNV_LABEL;
                }

                if (CanEvaluateWebEVFunctions)
                {
                    // The flag is cleared before any check, so one evaluation uses it up even when
                    // it fails, such as with no BPC connection, and later recalculations return
                    // only the label until it is set again.
                    CanEvaluateWebEVFunctions = false;
                    if (ConnectionManager.HasConnectedBPC10Connection())
                    {
                        IConnection conn = ConnectionManager.GetActiveConnection();
                        if (conn is BPC10Connection)
                        {
                            string contentLibraryName = applicationName;

                            BPC10Connection bpc10Conn = conn as BPC10Connection;
                            // The static action targets the connection's application set, with
                            // applicationName naming the content library.
                            ActionLink action = ActionLinkFactory.BuildActionLink("OPEN_CONTENT_LIBRARY", true, ActionLinkType.Static, bpc10Conn.GetAppSetName(), contentLibraryName);
                            List<Parameter> parameters = new List<Parameter>();
                            Parameter param;
                            string str = documentType;
                            // Each optional filter is added only when its argument is non-empty,
                            // so omitted filters are simply absent from the parameter list.
                            if (!string.IsNullOrEmpty(str))
                            {
                                param = new Parameter { Name = "DOCUMENT_TYPE", Value = str };
                                parameters.Add(param);
                            }

                            str = subType;
                            if (!string.IsNullOrEmpty(str))
                            {
                                param = new Parameter { Name = "DOCUMENT_SUBTYPE", Value = str};
                                parameters.Add(param);
                            }

                            str = docDescription;
                            if (!string.IsNullOrEmpty(str))
                            {
                                param = new Parameter { Name = "DESCRIPTION", Value = str };
                                parameters.Add(param);
                            }

                            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
                            // A neutral UI culture such as fr is replaced by a specific one such
                            // as fr-FR, so date parsing has region formats. AssumeLocal reads
                            // dates without a zone as local time.
                            if (currentCulture.IsNeutralCulture)
                            {
                                currentCulture = CultureInfo.CreateSpecificCulture(currentCulture.Name);
                            }

                            DateTimeStyles dateTimeStyle = DateTimeStyles.AssumeLocal;
                            str = startDate;
                            DateTime dateValue;
                            if (!string.IsNullOrEmpty(str))
                            {
                                // A start date that fails to parse returns an error text before
                                // the action runs; a valid one is sent in ISO 8601 form. End dates
                                // follow the same rule.
                                if (DateTime.TryParse(str, currentCulture, dateTimeStyle, out dateValue))
                                {
                                    param = new Parameter { Name = "START_DATE", Value = DateTimeHelper.ToISO8601(dateValue) };
                                    parameters.Add(param);
                                }
                                else
                                {
                                    return Resources.EVFUNCTION_BAD_FORMAT_STARTDATE;
                                }
                            }

                            str = endDate;
                            if (!string.IsNullOrEmpty(str))
                            {
                                if (DateTime.TryParse(str, currentCulture, dateTimeStyle, out dateValue))
                                {
                                    param = new Parameter { Name = "END_DATE", Value = DateTimeHelper.ToISO8601(dateValue) };
                                    parameters.Add(param);
                                }
                                else
                                {
                                    return Resources.EVFUNCTION_BAD_FORMAT_ENDDATE;
                                }
                            }

                            str = sortField;
                            if (!string.IsNullOrEmpty(str))
                            {
                                param = new Parameter { Name = "SORT_COLUMN", Value = str };
                                parameters.Add(param);
                            }

                            str = sortOrder;
                            if (!string.IsNullOrEmpty(str))
                            {
                                param = new Parameter { Name = "SORT_ORDER", Value = str };
                                parameters.Add(param);
                            }

                            str = targetWindow;
                            // LAUNCH_OPTIONS is the one parameter always sent, defaulting to "0"
                            // when targetWindow is empty.
                            param = new Parameter { Name = "LAUNCH_OPTIONS", Value = string.IsNullOrEmpty(str) ? "0" : str };
                            parameters.Add(param);

                            action.Parameters = parameters.ToArray();

                            // The action set is sent with the connection descriptor, and returning
                            // outputValue keeps the cell showing the link text.
                            bpc10Conn.DoBPFAction(ActionLinkSetFactory.BuildActionLinkSet(action), bpc10Conn.GetConnectionDescriptor());
                            return outputValue;
                        }
                        return Resources.EVFUNCTION_ACTIVE_CONNECTION_NOT_BPC;
                    }
                    return Resources.EVFUNCTION_NOT_CONNECTED_TO_BPC;
                }
            }
            catch (Exception)
            {
                // If an error occured here, this method will display "Contents" or the specified display name.
            }
            return outputValue;
        }

        #endregion
    }
}
