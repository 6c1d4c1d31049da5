/*
 * Implements worksheet functions that register report-editing requests: copy ranges, report
 * options, cell insertion before or after a dimension block, and driver-based refresh. It also
 * provides functions that build a validation list from dimension property values and that show or
 * open documents attached to a cell's data context. Each registration function validates its
 * report list and finds the calling cell through Excel's Application.Caller. It then stores a
 * parameter object in a per-worksheet list inside a static dictionary on SheetReport, keyed
 * through XlSheetComparer. The first existing entry judged to be the same request is removed
 * before the new one is added, so recalculating a formula replaces its entry instead of stacking
 * copies. The document function keeps a fetched document list in the allDocs field between
 * evaluations, and the CanEvaluateWebEVFunctions flag decides whether an evaluation also sends an
 * action to the server.
 */
using System;
using System.Runtime.InteropServices;
using Ctx = FPMXLClient.Context;
using FPMXLClient.Connection;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.ReportManagement;
using Domain = FPMXLClient.ReportManagement.XLBusinessProcess;
using Client = FPMXLClient.ReportManagement.Client;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.ReportManagement.Comparer;
using Extensibility;
using FPMXLClient.Logging;
using FPMXLClient.ReportManagement.VarianceCategories;
using System.Linq;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;
using FPMXLClient.BPCProxy;
using Microsoft.Office.Interop.PowerPoint;
using FPMXLClient.Persistence.Server;
using FPMXLClient.Persistence;
using FPMXLClient.RibbonExtension;
using FPMXLClient.DataManager;
using DM = FPMXLClient.DataManager;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities.Filters;
using FPMXLClient.ReportManagement.Utils;
using XlApplication = Microsoft.Office.Interop.Excel.Application;
using XlRange = Microsoft.Office.Interop.Excel.Range;
using Missing = System.Reflection.Missing;
using Properties = FPMXLClient.Common.Properties;
#region GEN_10_5_Utilities
using FPMXLClient.ReportManagement.XLBusinessProcess.Model;
using ReportFilter = FPMXLClient.ReportManagement.ReportFilter;
#endregion

namespace FPMXLClient
{
    #region Actions
    using SAP.EPM.Actions.Excel.BOE;
    using FPMXLClient.Actions.Data.Proxy;
    using FPMXLClient.Actions.Data;
    using BO_SSO = BusinessObjects.DSWS.Session;
    #endregion

    #region GEN_21_Actions
    using SAP.EPM.Actions.Excel.BPF;
    using SAP.EPM.Actions.Excel.BPF.Task;
    using SAP.EPM.Actions.Excel.BPF.Step;

    using FPMXLClient.ReportManagement.ObjectDataTypes;

    using FPMXLClient.Books;
using FPMXLClient.Books.Managers;
using FPMXLClient.DataManager.DataUtils.ParserUtils;
using FPMXLClient.EvdreManagement.Clients;
using FPMXLClient.ReportManagement.Clients;
using FPMXLClient.EvdreManagement;

    #endregion

    public partial class TechnicalCategory : FPMXLClient.IEPMUserDefinedFunctions
    {

        #region IEPMUserDefinedFunctions

        /// <summary>
        /// EPMCopyRange.
        /// Help: "UDF_HLP_EPMCopyRange"
        /// </summary>
        /// <param name="reportIdentList">report list</param>
        /// <param name="isDown">if copy to down ,the value is true else false</param>
        /// <param name="objSource">The source from which data is copied</param>
        /// <param name="copyAllInReportArea">Should EPMCopyRange copy everything defined in the report area (based on the number of rows and columns in the source range)</param>
        /// <returns>result of the function.</returns>
        private object EPMCopyRangeAddIn(string reportIdentList, bool isDown, object objSource, bool copyAllInReportArea)
        {
            // A null or empty report list returns a resource message instead of throwing, because
            // the return value is what the formula cell displays.
            if (string.IsNullOrEmpty(reportIdentList))
            {
                return Properties.Resources.FirstParamNotValid;
            }
            // The identifiers are separated by semicolons, so "off1;off2" becomes ["off1",
            // "off2"]. The whole list goes to CheckReportIdentListValidity, and a false result
            // rejects the call with the same first-parameter message.
            var reportList = reportIdentList.Split(';').ToList();
            if (!CheckReportIdentListValidity(reportList))
            {
                return Properties.Resources.FirstParamNotValid;
            }
            // A missing source is logged under the AnalyzerOneEVFunctions category and reported in
            // the cell with a literal text rather than a resource string.
            if (objSource == null)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, "EPMCopyRange({0}): Source range cannot be null",
                                     reportIdentList);
                return "Source range cannot be null";
            }

            XlApplication app = OfficeApplicationManager.GetExcelApplication();
            // When a worksheet formula is being evaluated, Application.Caller is the range holding
            // that formula. Any other kind of caller fails the cast and returns EPMInternalError,
            // because the sheet is needed as the dictionary key.
            object currentCaller = app.Caller[Missing.Value];
            var excelRange = currentCaller as Range;
            if (excelRange == null)
            {
                return Properties.Resources.EPMInternalError;
            }
            _Worksheet workSheet = excelRange.Worksheet;
            // The shared dictionary is created on first use. It uses XlSheetComparer for key
            // equality rather than the default comparison of the worksheet objects.
            if (SheetReport.EPMAutoFillsStatic == null)
            {
                SheetReport.EPMAutoFillsStatic = new Dictionary<_Worksheet, List<EPMXLAutoFill>>(new XlSheetComparer());
            }
            // Guarantees the sheet has a non-null list, because the search and Add below index the
            // dictionary directly.
            if (!SheetReport.EPMAutoFillsStatic.ContainsKey(workSheet))
            { SheetReport.EPMAutoFillsStatic.Add(workSheet, new List<EPMXLAutoFill>()); }
            else if (SheetReport.EPMAutoFillsStatic[workSheet] == null)
            { SheetReport.EPMAutoFillsStatic[workSheet] = new List<EPMXLAutoFill>(); }

            // GetRange turns the formula argument into an Excel range, which becomes part of the
            // stored request.
            XlRange sourceRange = GetRange(objSource);
            EPMXLAutoFill autoFill = new EPMXLAutoFill(reportList, isDown, sourceRange, copyAllInReportArea);

            // Before adding make sure we cancel out any previous EPMCopyRange from the same source
            EPMXLAutoFill old = null;
            // Requests with the same direction and an equal report list count as the same request,
            // whatever their source range. For example, if the source of a formula for "off1"
            // going down changes from A1:B2 to C1:D2, recalculating leaves only the C1:D2 entry.
            // Only the first match is removed.
            foreach (EPMXLAutoFill af in SheetReport.EPMAutoFillsStatic[workSheet])
            {
                if (af.IsDown == autoFill.IsDown && af.ReportListEqualsToList(autoFill.ReportList))
                {
                    old = af;
                    break;
                }
            }
            if (old != null)
            {
                SheetReport.EPMAutoFillsStatic[workSheet].Remove(old);
            }

            // The new request goes to the end of the sheet's list, so the list keeps its
            // registration order.
            SheetReport.EPMAutoFillsStatic[workSheet].Add(autoFill);

            // The returned text depends on direction: the row resource when copying down, the
            // column resource otherwise. Both are formatted with the function name and the raw
            // report list.
            return isDown ? string.Format(Properties.Resources.EPMInsertCellRangeReturnOnRow, "EPMCopyRange", reportIdentList) :
                            string.Format(Properties.Resources.EPMInsertCellRangeReturnOnColumn, "EPMCopyRange", reportIdentList);
        }
        /// <summary>
        /// EPMReportOptions.
        /// Help: "UDF_HLP_EPMReportOptions"
        /// </summary>
        /// <param name="reportIdentList">the report list,like off1;off2;off3</param>
        /// <param name="options">the options,like -valid -zeroex -dynamic.the options will be any one of the three, or any combination</param>
        /// <returns>result of the function.</returns>
        private object EPMReportOptionsAddIn(string reportIdentList, string options)
        {
            // The parameters are checked in order, so a call with both arguments empty reports the
            // first parameter as invalid.
            if (string.IsNullOrEmpty(reportIdentList))
            {
                return Properties.Resources.FirstParamNotValid;
            }

            if (string.IsNullOrEmpty(options))
            {
                return Properties.Resources.SecondParamNotValid;
            }
            // Same semicolon splitting and list validation as for copy ranges; "off1;off2" yields
            // two identifiers.
            var reportList = reportIdentList.Split(';').ToList();
            if (!CheckReportIdentListValidity(reportList))
            {
                return Properties.Resources.FirstParamNotValid;
            }

            XlApplication app = OfficeApplicationManager.GetExcelApplication();
            // Only a call from a worksheet cell yields a Range, which is needed to find the sheet.
            // Any other caller returns EPMInternalError.
            object currentCaller = app.Caller[Missing.Value];
            var excelRange = currentCaller as Range;
            if (excelRange == null)
            {
                return Properties.Resources.EPMInternalError;
            }

            _Worksheet workSheet = excelRange.Worksheet as _Worksheet;
            // Lazily creates the options dictionary and makes sure this sheet has a non-null list
            // before it is indexed below.
            if (SheetReport.EPMReportOptionsStatic == null)
            {
                SheetReport.EPMReportOptionsStatic = new Dictionary<_Worksheet, List<EPMXLReportOptions>>(new XlSheetComparer());
            }
            if (!SheetReport.EPMReportOptionsStatic.ContainsKey(workSheet))
            { SheetReport.EPMReportOptionsStatic.Add(workSheet, new List<EPMXLReportOptions>()); }
            else if (SheetReport.EPMReportOptionsStatic[workSheet] == null)
            { SheetReport.EPMReportOptionsStatic[workSheet] = new List<EPMXLReportOptions>(); }

            EPMXLReportOptions reportOption = new EPMXLReportOptions(reportList, options);
            EPMXLReportOptions oldOption = null;
            // An earlier entry is replaced only when both Options and ReportIdent compare equal
            // under ==. Entries whose options text differs stay side by side in the sheet's list.
            foreach (EPMXLReportOptions epmPreOption in SheetReport.EPMReportOptionsStatic[workSheet])
            {
                if (epmPreOption.Options == reportOption.Options && epmPreOption.ReportIdent == reportOption.ReportIdent)
                {
                    oldOption = epmPreOption;
                    break;
                }
            }
            if (oldOption != null)
            {
                SheetReport.EPMReportOptionsStatic[workSheet].Remove(oldOption);
            }
            SheetReport.EPMReportOptionsStatic[workSheet].Add(reportOption);

            // The cell shows the formatted option result built from the function name and the
            // original report list string.
            return string.Format(Properties.Resources.EPMReportOptionResult, "EPMReportOptions", reportIdentList);
        }

        /// <summary>
        /// EPMDimensionPropertyValuesAddIn.
        /// Help: "UDF_HLP_EPMDimensionPropertyValuesAddIn"
        /// </summary>
        /// <param name="connectionName">The connection name.</param>
        /// <param name="dimName">The dim name.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="rangeRef">The range ref.</param>
        /// <param name="rangeSourceRef">This is the parameter that will hold the matching member ids.</param>
        /// <returns>The list of the distinct properties.</returns>
        private object EPMDimensionPropertyValuesAddIn(string connectionName, string dimName, string propertyName, object rangeRef, [Optional]object rangeSourceRef)
        {
            // The result starts as the generic unexpected-error text. The range-shape checks below
            // overwrite it before throwing, so the empty catch returns their specific message.
            object result = Properties.Resources.UDFUnexpected;
            try
            {
                _Worksheet sheet = null;
                OlapApplication olapApplication = null;
                // GetConnection fills olapApplication and sheet through its ref parameters. A null
                // connection ends the call with the Connection_null message.
                IConnection conn = GetConnection(connectionName, ref olapApplication, ref sheet);
                if (conn == null)
                {
                    return Properties.Resources.Connection_null;
                }
                Dimension dim = olapApplication.GetDimensionInfo(dimName);
                Property prop = dim.FindProperty(propertyName);
                List<string> myVals;

                // If the application can mix hierarchy members, distinct values are taken over the
                // whole dimension; otherwise over its default hierarchy. Both branches pass every
                // member of the dimension.
                myVals = olapApplication.CanMixHierarchyMembers ?
                    olapApplication.GetDistinctPropertyValues(dim, dim.GetAllMembers(olapApplication).ToList(), prop) :
                    olapApplication.GetDistinctPropertyValues(dim.DefaultHierarchy, dim.GetAllMembers(olapApplication).ToList(), prop);
                // Null and empty property values are dropped so they don't become blank entries in
                // the joined list or in the written cells.
                myVals.RemoveAll((string value) => string.IsNullOrEmpty(value));

                // Values are joined with the list separator that RangeUtil reports, so ["EUR",
                // "USD"] with "," becomes "EUR,USD".
                string listSeparator = RangeUtil.GetListSeparator();
                string myValuesString = string.Join(listSeparator, myVals.ToArray());

                XlRange myRange = GetRange(rangeRef);
                XlRange rangeSource = GetRange(rangeSourceRef);
                string listValues;
                int lastIndex;
                // The validation list is built only when there is a target range, at least one
                // value, and AddInConfiguration.IsEditingUDF is false.
                if (myRange != null && !string.IsNullOrEmpty(myValuesString) && !AddInConfiguration.IsEditingUDF)
                {
                    listValues = myValuesString;
                    // Keeps the list within 255 characters by cutting at the last separator inside
                    // the first 255, so no value is split. For example, with 300 characters and
                    // the last separator at index 250, the first 250 characters are kept; with no
                    // separator, the cut is at 255.
                    if (listValues.Length > 255)
                    {
                        lastIndex = listValues.Substring(0, 255).LastIndexOf(listSeparator);
                        listValues = listValues.Substring(0, lastIndex >= 0 ? lastIndex : 255);
                    }
                    if (rangeSource != null)
                    {
                        // The optional source range must be a single area that is one row or one
                        // column, so that values can be written along it.
                        if (rangeSource.Areas.Count > 1 || (rangeSource.Columns.Count > 1 && rangeSource.Rows.Count > 1))
                        {
                            result = Properties.Resources.SelectColumnOrRowError;
                            throw new FPMXLClientException();

                        }
                        else if (rangeSource.Rows.Count < myVals.Count() && rangeSource.Columns.Count < myVals.Count())
                        {
                            result = Properties.Resources.SmallRangeError;
                            throw new FPMXLClientException();
                        }

                        // Writing to the source range is queued rather than done here, because a
                        // worksheet function running during recalculation cannot change other
                        // cells. The queue receives the full value list, not the truncated one.
                        AfterCalculateWrittings.AddValueToWrite(rangeSource, myVals.ToArray());
                    }
                    // Builds the validation on the target range from the possibly truncated list,
                    // passing the source range along.
                    RangeUtil.BuildRangeValidationList(myRange, listValues, rangeSource);
                }
                // With no target range, the cell shows the full, untruncated joined values.
                // Otherwise it shows a caption naming the dimension, the property and the A1-style
                // address of the range.
                if (!string.IsNullOrEmpty(myValuesString))
                {
                    if (myRange == null)
                    {
                        return myValuesString;
                    }
                    string address = myRange.get_Address(Missing.Value, Missing.Value, XlReferenceStyle.xlA1, Missing.Value, Missing.Value);
                    return "Property Values of " + dim.Caption + "." + propertyName + " in " + address;
                }
            }
            catch { } //nothing to do, if the excel object is invalid.
            // Reached when no values were found or when any exception was swallowed. The result is
            // then either the default unexpected-error text or a message set just before a throw.
            return result;
        }

        /// <summary>
        /// Adds one context item for dimensionID unless contextItems already holds that dimension
        /// ID, so the earliest item for a dimension wins. A dimension that TryGetDimensionInfo
        /// cannot find is ignored silently. An unknown member code throws, and the caller turns
        /// that into an invalid dimension/member message.
        /// </summary>
        private static void FillOverrideDimension(string dimensionID, string memberID, BPC10Application application, 
            List<ActionContextItem> contextItems)
        {
            try
            {
                Dimension depDim = application.TryGetDimensionInfo(dimensionID);
                if (depDim != null)
                {
                    bool bAlreadyInside = false;
                    // Matches on the dimension ID found through the application, so an override
                    // naming a dimension that is already in the list is ignored.
                    foreach (ActionContextItem newOne in contextItems)
                    {
                        if (newOne.DimName == depDim.ID)
                        {
                            bAlreadyInside = true;
                            break;
                        }
                    }

                    if (!bAlreadyInside)
                    {
                        {
                            // A single space is treated like an empty member. Both cases add the
                            // dimension with empty hierarchy and member names.
                            if (memberID.Length > 0 && memberID != " ")
                            {
                                Member depMem = depDim.GetMemberFromCode(memberID, application);
                                if (depMem != null)
                                {
                                    // The item is taken from the resolved member itself, so its
                                    // dimension ID, hierarchy ID and code come from the model
                                    // rather than from the text passed in.
                                    ActionContextItem temp = new ActionContextItem();
                                    temp.DimName = depMem.Dimension.ID;
                                    temp.HierName = depMem.Hierarchy.ID;
                                    temp.MemberName = depMem.Code;
                                    contextItems.Add(temp);
                                }
                                else
                                {
                                    // The plain Exception marks an unresolvable member code for
                                    // the catch in EPMCellContextDocument.
                                    throw new Exception();
                                }
                            }
                            else
                            {
                                ActionContextItem temp = new ActionContextItem();
                                temp.DimName = depDim.ID;
                                temp.HierName = "";
                                temp.MemberName = "";
                                contextItems.Add(temp);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged, so the caller sees both the unknown-member exception and any
                // lookup failure.
                throw;
            }
        }



        /// <summary>
        /// EPMCellContextDocument.
        /// Help: "UDF_HLP_EPMCellContextDocument"
        /// </summary>
        /// <returns>result of the function.</returns>
        private object EPMCellContextDocument(string actionType, string displayName, object cell, string dimensionMembersList)
        {
            // The label starts as the display name and is returned on most paths, including after
            // a swallowed exception, possibly with a document count appended.
            string displayInCell = displayName;
            try
            {
                // Sets the global FPMXlGlobals.EVFunctionCalculated flag as soon as the function
                // is evaluated, before any argument is checked.
                FPMXlGlobals.EVFunctionCalculated = true;
                // check actionType
                if (string.IsNullOrEmpty(actionType) || (actionType != "1" && actionType != "2"))
                    return Properties.Resources.UDF_HLP_EPMCellContextDocument_INVALID_ACTIONNAME;

                // Without a display name, action "1" gets the upload-document label and action "2"
                // gets the view-document label. Any other action value was rejected above.
                if (string.IsNullOrEmpty(displayInCell))
                {
                    if (actionType == "1")
                        displayInCell = Properties.Resources.UDF_HLP_EPMCellContextDocument_UPLOAD_DOCUMENT;
                    else
                        displayInCell = Properties.Resources.UDF_HLP_EPMCellContextDocument_VIEW_DOCUMENT;
                }
                // The target must resolve to exactly one cell; a multi-cell or unresolvable
                // reference returns the invalid-cell message.
                XlRange outputCell = GetRange(cell);
                if (outputCell == null || outputCell.Cells.Count != 1)
                    return Properties.Resources.UDF_HLP_EPMCellContextDocument_INVALID_CELL;


                // Without an active container, nothing is looked up and the bare label is
                // returned.
                var container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                if (container != null)
                {
                    IReport report;
                    EpmTuple epmTuple;
                    IConnection connection;
                    // The container resolves the report, the data tuple and the connection behind
                    // the cell. A false result or a null tuple returns the invalid-cell message.
                    bool res = container.GetReportAndTuple(outputCell, out report, out epmTuple, out connection);
                    if (res && epmTuple != null)
                    {
                        var bpcConn = connection as FPMXLClient.Connection.BPC10Connection;

                        var app = report.OlapApplication as BPC10Application;
                        // If the report's OLAP application is not a BPC10Application, an empty
                        // application ID is used for filtering and for the action link.
                        string appID = app != null ? app.ID : string.Empty;

                        // collect context
                        List<ActionContextItem> cis = new List<ActionContextItem>();

                        // The list holds up to five dimension;member pairs in positions 0 to 9,
                        // then a document type at position 10 and a subtype at position 11. For
                        // example, "ENTITY;E1;;;;;;;;;TYPEA;SUB" overrides ENTITY with E1 and
                        // filters on TYPEA and SUB. A null list throws, and the outer catch then
                        // returns the label.
                        string[] dimMemList = dimensionMembersList.Split(';');

                        // The bound ind + 1 < 10 lets ind reach 8 at most, so pairs (0,1) through
                        // (8,9) are read and the type fields are never taken as a pair.
                        for (int ind = 0; ind + 1 < dimMemList.Length && ind + 1 < 10; ind += 2)
                        {
                            string dimension = dimMemList[ind];
                            string member = dimMemList[ind + 1];

                            try
                            {
                                // Empty and single-space dimension slots are skipped, so unused
                                // pairs can be left blank.
                                if (dimension != null && dimension != " " && dimension.Length > 0)
                                {
                                    FillOverrideDimension(dimension, member, app, cis);
                                }
                            }
                            catch (Exception)
                            {
                                // Any failure while adding an override, including an unknown
                                // member code, stops the function with the invalid
                                // dimension/member message.
                                return Properties.Resources.UDF_HLP_EPMCellContextDocument_INVALID_DIMENSIONMEMBER;
                            }
                        }

                        string docType = "";
                        string docType2 = "";

                        if (dimMemList.Length > 10)
                            docType = dimMemList[10];

                        if (dimMemList.Length > 11)
                            docType2 = dimMemList[11];


                        // Members of the cell's own tuple fill only the dimensions that have no
                        // explicit override, so the formula arguments take precedence over the
                        // cell's context.
                        foreach (Member member in epmTuple)
                        {
                            if (member != null)
                            {
                                bool found = false;
                                foreach (ActionContextItem newOne in cis)
                                {
                                    if (newOne.DimName == member.Dimension.ID)
                                    {
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    ActionContextItem temp = new ActionContextItem();
                                    temp.MemberName = member.Code;
                                    temp.DimName = member.Dimension.ID;
                                    temp.HierName = member.Hierarchy.ID;
                                    cis.Add(temp);
                                }
                            }
                        }

                        // The document list is cached in the allDocs field and fetched from the
                        // connection only while the field is null. An upload action clears it
                        // further down so that the next evaluation fetches it again.
                        if (allDocs == null)
                            allDocs = bpcConn.GetAllDocument();

                        // Add cannot hit a duplicate key here, because both loops above skip a
                        // dimension ID that is already in the list.
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        foreach (ActionContextItem newOne in cis)
                        {
                            dict.Add(newOne.DimName, newOne.MemberName);
                        }

                        // Appends the number of matching documents, for example "View Document
                        // (3)". With no matches, the label is left as it is.
                        List<DocumentInfo> current = filterDocumentFromContext(appID, dict, docType, docType2);
                        if (current.Count > 0)
                        {
                            displayInCell += " (";
                            displayInCell += current.Count.ToString();
                            displayInCell += ")";
                        }

                        // The flag is cleared before the action is sent, so only this evaluation
                        // triggers the server call until some other code sets the flag again.
                        if (CanEvaluateWebEVFunctions)
                        {
                            CanEvaluateWebEVFunctions = false;
                            // prepare Context
                            ActionLink actionLink = ActionLinkFactory.BuildActionLink("OPEN_CELL_CONTEXT_DOCUMENT",
                                true, ActionLinkType.INTERNAL, bpcConn.GetAppSetName(), appID);
                            actionLink.Context.ContextItem = cis.ToArray();

                            //prepare Parameter
                            List<Parameter> parts = new List<Parameter>();
                            // The parameter array is rebuilt after each addition, so the action
                            // link ends up with ACTION_TYPE, DOC_TYPE and DOC_SUBTYPE in that
                            // order. The types may be empty strings.
                            Parameter temp = new Parameter { Name = "ACTION_TYPE", Value = actionType };
                            parts.Add(temp);
                            actionLink.Parameters = parts.ToArray();

                            temp = new Parameter { Name = "DOC_TYPE", Value = docType };
                            parts.Add(temp);
                            actionLink.Parameters = parts.ToArray();

                            temp = new Parameter { Name = "DOC_SUBTYPE", Value = docType2 };
                            parts.Add(temp);
                            actionLink.Parameters = parts.ToArray();

                            // prepare Server-Call!
                            bpcConn.DoBPFAction(
                                ActionLinkSetFactory.BuildActionLinkSet(new[] { actionLink }),
                                bpcConn.GetConnectionDescriptor());
                            // After an upload the cached document list is dropped, so a later
                            // count can include the new document.
                            if (actionType == "1")
                                allDocs = null;
                        }
                    }
                    else
                    {
                        // A cell that is not backed by a report tuple is reported as invalid
                        // instead of showing the label.
                        return Properties.Resources.UDF_HLP_EPMCellContextDocument_INVALID_CELL;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Exceptions from the lookup or from the server call are swallowed, so the cell still
            // shows the label.
            return displayInCell;
        }

        /// <summary>
        /// Filters the cached allDocs list: a document is kept when FilterWithContext accepts the
        /// application ID and context, and its type and subtype match the given filters. A null,
        /// empty or single-space filter matches any value; for example, docType "TYPEA" excludes a
        /// document whose Type is "TYPEB".
        /// </summary>
        private List<DocumentInfo> filterDocumentFromContext(string ApplicationID, Dictionary<string, string> contextItems, string docType, string docSubType)
        {
            List<DocumentInfo> fDocList = new List<DocumentInfo>();
            foreach (var dInfo in this.allDocs)
            {
                if (dInfo.FilterWithContext(ApplicationID, contextItems))
                {
                    bool ok = true;
                    if (docType != null && docType.Length > 0 && docType != " " && docType != dInfo.Type)
                        ok = false;
                    if (docSubType != null && docSubType.Length > 0 && docSubType != " " && docSubType != dInfo.SubType)
                        ok = false;

                    if (ok)
                    {
                        fDocList.Add(dInfo);
                    }

                }
            }
            return fDocList;
        }

        
        /// <summary>
        /// EPMInsertCellsBeforeAfterBlockAddIn.
        /// Help: "UDF_HLP_EPMInsertCellsBeforeAfterBlockAddIn"
        /// </summary>
        /// <param name="reportIdentList">reportList</param>
        /// <param name="dimension">dimension</param>
        /// <param name="rangeRef">cell range</param>
        /// <returns>result of function</returns>
        private object EPMInsertCellsBeforeAfterBlockAddIn(string reportIdentList, string dimension, bool before, object rangeRef)
        {
            // Checks run in parameter order: report list first, then dimension, then validity of
            // the split list.
            if (string.IsNullOrEmpty(reportIdentList))
            {
                return Properties.Resources.FirstParamNotValid;
            }
            if (string.IsNullOrEmpty(dimension))
            {
                return Properties.Resources.SecondParamNotValid;
            }
            var reportList = reportIdentList.Split(';').ToList();
            if (!CheckReportIdentListValidity(reportList))
            {
                return Properties.Resources.FirstParamNotValid;
            }

            // Add to collection
            XlApplication app = OfficeApplicationManager.GetExcelApplication();
            // The calling cell gives the sheet that owns the request. The active workbook's active
            // sheet is read for comparison below.
            object currentCaller = app.Caller[Missing.Value];
            var excelRange = currentCaller as Range;

            // Last level holder is always the active sheet, even if the costing sheet are outsite of the sheet
            var workbook = OfficeApplicationManager.GetExcelActiveWorkbook();
            // ReSharper disable once SuspiciousTypeConversion.Global
            var workSheetActive = workbook.ActiveSheet as _Worksheet;

            if (excelRange == null)
            {
                return Properties.Resources.EPMInternalError;
            }
            _Worksheet workSheet = excelRange.Worksheet as _Worksheet;
            // When the formula's sheet is not the active sheet, as compared with !=, the normal
            // text is returned but no request is stored for that sheet.
            if (excelRange.Worksheet != workSheetActive)
            {
                return before ? string.Format(Properties.Resources.EPMBeforeResult, dimension, reportIdentList) :
                   string.Format(Properties.Resources.EPMAfterResult, dimension, reportIdentList);
            }
            // Lazily creates the dictionary and makes sure this sheet has a non-null list, because
            // the loop and Add below index it directly.
            if (SheetReport.InsertionBeforeAfterRequestedStatic == null)
            {
                SheetReport.InsertionBeforeAfterRequestedStatic = new Dictionary<_Worksheet, List<InsertXlCellsFormulaParams>>(new XlSheetComparer());
            }
            if (!SheetReport.InsertionBeforeAfterRequestedStatic.ContainsKey(workSheet))
            { SheetReport.InsertionBeforeAfterRequestedStatic.Add(workSheet, new List<InsertXlCellsFormulaParams>()); }
            else if (SheetReport.InsertionBeforeAfterRequestedStatic[workSheet] == null)
            { SheetReport.InsertionBeforeAfterRequestedStatic[workSheet] = new List<InsertXlCellsFormulaParams>(); }
            XlRange xlRange = GetRange(rangeRef);
            // Holds the report list, the dimension, the direction and the resolved range together
            // as one insertion request.
            InsertXlCellsFormulaParams formulaParams = new InsertXlCellsFormulaParams(reportList, dimension, before, xlRange);
            InsertXlCellsFormulaParams oldParam = null;
            foreach (InsertXlCellsFormulaParams param in SheetReport.InsertionBeforeAfterRequestedStatic[workSheet])
            {
                // An entry counts as the same request only when the direction, the report list and
                // Holder all match. Requests for the same reports with a different holder stay
                // side by side.
                if (param.IsBefore == formulaParams.IsBefore && param.ReportListEqualsToList(formulaParams.ReportList) && param.Holder == formulaParams.Holder)
                {
                    oldParam = param;
                    break;
                }
            }
            if (oldParam != null)
            {
                SheetReport.InsertionBeforeAfterRequestedStatic[workSheet].Remove(oldParam);
            }
            SheetReport.InsertionBeforeAfterRequestedStatic[workSheet].Add(formulaParams);
            // Returns the before or after resource text formatted with the dimension and the raw
            // report list, the same text as the inactive-sheet branch.
            return before ? string.Format(Properties.Resources.EPMBeforeResult, dimension, reportIdentList) :
                string.Format(Properties.Resources.EPMAfterResult, dimension, reportIdentList);
        }

        /// <summary>
        /// EPMInsertedMember.
        /// </summary>
        public object EPMInsertedMember(string caption, string dimension, string dimensionHolder, string isBefore, string ID, string reportIdent)
        {
            // The cell shows the caption, and no other argument is read in this body.
            return caption;
        }

        /// <summary>
        /// EPMDriverBasedRefresh.
        /// </summary>
        /// <param name="formulaName">The name by which other functions (e.g., EPMDataSubmit) may refer to the function</param>
        /// <param name="rangeRef">Reference to the range that comprises  the drivers</param>
        /// <param name="reportIdentList">List of report identifiers whose outputs are used by the driver-based calculations</param>
        /// <param name="targetReportIdentList">The report identifier of the original (applied) report</param>
        /// <param name="applyRow">Indicates direction of application – true indicates row,false indicates column</param>
        /// <returns>result of the function</returns>
        public object EPMDriverBasedRefresh(string formulaName, object rangeRef, string reportIdentList, string targetReportIdentList, bool applyRow)
        {
            // The calling cell's sheet is needed even for the error paths below, because they also
            // change that sheet's stored requests.
            var caller = OfficeApplicationManager.GetExcelApplication().Caller[Missing.Value];
            var range = caller as Range;
            if (range == null)
            {
                return Properties.Resources.EPMInternalError;
            }
            _Worksheet worksheet = range.Worksheet;
            // An empty formula name resets this sheet's whole request list, but only if the sheet
            // already has a key. It then returns the first-parameter error.
            if (string.IsNullOrEmpty(formulaName))
            {
                if (SheetReport.EPMDriverBasedRefreshParamsRequestedStatic != null && SheetReport.EPMDriverBasedRefreshParamsRequestedStatic.ContainsKey(worksheet))
                {
                    SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet] = new List<EPMDriverBasedRefreshParams>();
                }
                return Properties.Resources.FirstParamNotValid;
            }

            // A missing range removes only the request with this formula name when the sheet has a
            // list. The name is known to be non-empty here, so the else branch runs when the
            // dictionary exists but the sheet has no key or a null list. The indexer then adds an
            // empty list for that sheet.
            if (rangeRef == null || string.IsNullOrEmpty(rangeRef.ToString()))
            {
                if (!string.IsNullOrEmpty(formulaName) && SheetReport.EPMDriverBasedRefreshParamsRequestedStatic != null
                    && SheetReport.EPMDriverBasedRefreshParamsRequestedStatic.ContainsKey(worksheet)
                    && SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet] != null)
                {
                    var sheetParams = SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet];
                    // Formula names are compared with case-sensitive string Equals, and only the
                    // first request with that name is removed.
                    var found = sheetParams.FirstOrDefault(param => param.FormulaName.Equals(formulaName));
                    if (found != null)
                    {
                        SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet].Remove(found);
                    }
                }
                else if (SheetReport.EPMDriverBasedRefreshParamsRequestedStatic != null)
                {
                    SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet] = new List<EPMDriverBasedRefreshParams>();
                }
                return Properties.Resources.SecondParamNotValid;
            }

            // Both report identifiers are optional: each one is validated only when it is given,
            // with its own parameter-position message.
            if (!string.IsNullOrEmpty(reportIdentList) && !CheckReportIdentValidity(reportIdentList))
            {
                return Properties.Resources.ThirdparamNotValid;
            }

            if (!string.IsNullOrEmpty(targetReportIdentList) && !CheckReportIdentValidity(targetReportIdentList))
            {
                return Properties.Resources.FourthParamNotValid;
            }

            // Lazily creates the dictionary and makes sure this sheet has a non-null list before
            // it is indexed below.
            if (SheetReport.EPMDriverBasedRefreshParamsRequestedStatic == null)
            {
                SheetReport.EPMDriverBasedRefreshParamsRequestedStatic = new Dictionary<_Worksheet, List<EPMDriverBasedRefreshParams>>(new XlSheetComparer());
            }
            if (!SheetReport.EPMDriverBasedRefreshParamsRequestedStatic.ContainsKey(worksheet))
            {
                SheetReport.EPMDriverBasedRefreshParamsRequestedStatic.Add(worksheet, new List<EPMDriverBasedRefreshParams>());
            }
            else if (SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet] == null)
            {
                SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet] = new List<EPMDriverBasedRefreshParams>();
            }
            XlRange xlRange = GetRange(rangeRef);
            EPMDriverBasedRefreshParams newParam = new EPMDriverBasedRefreshParams(formulaName, xlRange, reportIdentList, targetReportIdentList, applyRow);
            EPMDriverBasedRefreshParams oldParam = null;
            // The sameness test is EPMDriverBasedRefreshParams.Equals, so which fields identify an
            // existing request is decided by that class. Only the first equal entry is replaced.
            foreach (EPMDriverBasedRefreshParams param in SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet])
            {
                if (newParam.Equals(param))
                {
                    oldParam = param;
                    break;
                }
            }
            if (oldParam != null)
            {
                SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet].Remove(oldParam);
            }
            SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet].Add(newParam);
            // The cell shows the fixed prefix with the formula name, the name by which other
            // functions can refer to this request.
            return string.Format("EPMDriverBasedRefresh : {0}", formulaName);
        }

        #endregion
    }
}
