/*
 * Turns worksheet cells into member formulas for a report, either by extending a member formula to
 * its siblings or by matching typed captions to members. ConvertRangeIntoFormula sends one cell to
 * ConvertCellIntoFormula and several to ConvertSeveralCellsIntoFormula. Both fall back to
 * ConvertCaptionsIntoFormula, which either asks the user for hierarchies and queries the
 * connection (big-volume applications) or matches captions against names the application already
 * knows. RangeToConvert is shared state that the multi-cell path reassigns cell by cell. Static
 * helpers handle local-member formulas, completion, and report recognition, where formulas are
 * written only after every row, column and page part is recognized.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Common;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.Common.Properties;
using FPMXLClient.ReportManagement;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Utilities;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using WPFUILayer.ViewModel.MemberRecognition;
using WPFUILayer.View.MemberRecognition;
using WPFUILayer.View.Factories;
using FPMXLClient.Office;
using FPMXLClient.Logging;

#endregion  Directives

namespace FPMXLClient
{
    /// <summary>
    /// Class that will be used to convert ranges into formulas
    /// </summary>
    public class FormulaConversionHelper
    {
        /// <summary>
        /// Gets or sets the worksheet to convert
        /// </summary>
        /// <value></value>
        private EPMExcelSheet EPMExcelSheet { get; set; }

        /// <summary>
        /// Gets or sets the sheet to convert
        /// </summary>
        /// <value></value>
        private _Worksheet Sheet { get; set; }

        /// <summary>
        /// Gets or sets the Report to use
        /// </summary>
        /// <value></value>
        private string ActiveReportForInputID { get; set; }

        /// <summary>
        /// Gets or sets the range to convert
        /// </summary>
        /// <value></value>
        private Range RangeToConvert { get; set; }

        /// <summary>
        /// Gets or sets the document connection description
        /// </summary>
        /// <value></value>
        private DocumentConnectionDesc DefaultDocumentConnectionDesc { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="range"></param>
        /// <param name="activeReportForInputID"></param>
        public FormulaConversionHelper(_Worksheet sheet, Range range, string activeReportForInputID)
        {
            this.Sheet = sheet;
            this.RangeToConvert = range;
            this.ActiveReportForInputID = activeReportForInputID;

            // The sheet wrapper must exist before the connection lookup, because the report
            // connection descriptor is read from it by the active report ID.
            // DefaultDocumentConnectionDesc pairs that descriptor with the sheet, and
            // ConvertUsingRegularExpression later takes its office document container from it to
            // find the report manager and to own the ambiguity dialog.
            this.EPMExcelSheet = new EPMExcelSheet(sheet);
            ConnectionDescriptor reportConnectionDesc = this.EPMExcelSheet.GetReportConnectionDescriptor(this.ActiveReportForInputID);
            this.DefaultDocumentConnectionDesc = new DocumentConnectionDesc(reportConnectionDesc, this.EPMExcelSheet);
        }

        /// <summary>
        /// Converts the given range to an OLAP Analyzer formula (single cell or mulitple)
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="range"></param>
        /// <param name="activeReportForInputID"></param>
        /// <returns></returns>
        public static bool ConvertRangeIntoFormula(_Worksheet sheet, Range range, string activeReportForInputID)
        {
            bool formulaWritten = false;
            FormulaConversionHelper helper = new FormulaConversionHelper(sheet, range, activeReportForInputID);
            EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
            // A range of exactly one cell takes the single-cell path. Any larger count, including
            // a selection made of several areas, goes to ConvertSeveralCellsIntoFormula. Both are
            // called with flashIfSucceed set to true, so cells that receive a formula are flashed.
            // The boolean returned to the caller is whatever the chosen path reports.
            if (range.Count == 1)
            {
                formulaWritten = helper.ConvertCellIntoFormula(true);
            }
            else
            {
                formulaWritten = helper.ConvertSeveralCellsIntoFormula(true);
            }

            return formulaWritten;
        }

        /// <summary>
        /// Try to parse its content and to convert it into
        /// a member formula
        /// </summary>
        /// <param name="flashIfSucceed"></param>
        /// <returns></returns>
        private bool ConvertCellIntoFormula(bool flashIfSucceed)
        {
            // The method works in three stages. A cell that already holds a valid member function
            // is extended to the next sibling member. A cell that holds another EV function, or a
            // placeholder built on GetReportDefinition, is left untouched and false is returned.
            // Every other cell, including one without any formula, is handed to
            // ConvertCaptionsIntoFormula.
            bool formulaWritten = false;
            
            // HasFormulaEpm yields an object rather than a bool. The value is first tested for
            // being a bool and only then converted, so any other result skips the formula checks
            // and goes straight to caption conversion at the end of the method.
            if ((RangeToConvert.HasFormulaEpm() is bool) && Convert.ToBoolean(RangeToConvert.HasFormulaEpm()) == true)
            {
                // Get the EVDRE type of formula of the cell
                string formula = ExcelWorkAround.GetIntlFormula(RangeToConvert);
                // The empty second argument means no particular report is required for the member
                // function to count as valid.
                if (EPMFunctionUtils.IsAValidEPMMemberFunction(formula, string.Empty))
                {
                    //Keep the Range in another varible if we have multicell selection 
                    Range FormulaGeneratedRange = OfficeApplicationManager.GetExcelApplication().Selection as Range;
                    // Only a selection of exactly two cells is treated as a copy of a member
                    // formula into its neighbour. In that case the active cell is taken as the
                    // source and RangeToConvert as the new cell. For any other selection size
                    // nothing is written, yet the method still returns true below.
                    if ((FormulaGeneratedRange != null) && (FormulaGeneratedRange.Count == 2)) //compare current cell formula with the one from formula generated cell
                    {
                        Range activeCell = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                        // The active cell must lie on the same sheet and already hold an EPM
                        // formula. While a formula is being typed for the first time this test is
                        // false, so the report ID is not replaced in that case.
                        if ((activeCell != null) && (activeCell.Worksheet == this.Sheet) && Convert.ToBoolean(activeCell.HasFormulaEpm()) == true)// When user first time types EVDRE formula activeCell value is false,
                        //In that case we will not overwrite the Report ID
                        {
                            String sourceListName = ExcelWorkAround.GetIntlFormula(activeCell); //Get the formula from  formulageneratedcell
                            // string.Compare without options is a culture-sensitive,
                            // case-sensitive comparison. A result of 0 means the new cell holds
                            // exactly the source formula, which is the case right after a copy or
                            // fill and before the sibling is written.
                            if (string.Compare(sourceListName, ExcelWorkAround.GetIntlFormula(RangeToConvert)) == 0)
                            {
                                // A null result, meaning the text is not a parsable analyzer
                                // function, ends this branch without writing anything.
                                FormulaParams sourceFun = FormulaParams.ParseAnalyzerFunction(this.Sheet, sourceListName, null); // Pass the formula and parse it
                                if (sourceFun != null)
                                {
                                    // The new formula must reference the same reports as its
                                    // source, so ActiveReportForInputID takes the full report list
                                    // from the parsed formula. Only the shortened copy below is
                                    // used to look up the connection.
                                    ActiveReportForInputID = sourceFun.ReportList;
                                    string analyzerReportId = sourceFun.ReportList;
                                    // The connection lookup only needs the first report, so a list
                                    // longer than three characters is cut down to its first three.
                                    // For example, "000;001" becomes "000" before
                                    // GetReportConnectionDescriptor is called.
                                    if (analyzerReportId.Length > 3)
                                    {
                                        analyzerReportId = analyzerReportId.Substring(0, 3);
                                    }

                                    ConnectionDescriptor conDesc = this.EPMExcelSheet.GetReportConnectionDescriptor(analyzerReportId);
                                    bool directRepeat = false;
                                    // The relative position of the source cell picks the direction
                                    // of the sibling search. If the source lies below the target
                                    // (source row 5, target row 4) or to its right (source column
                                    // D, target column C), directRepeat becomes true. A source
                                    // above or to the left leaves it false. Both cases then ask
                                    // for exactly one sibling.
                                    int formulaGenRow = activeCell.Row;
                                    int formulaGenCol = activeCell.Column;
                                    if (formulaGenRow > RangeToConvert.Row)
                                    {
                                        directRepeat = true;
                                    }
                                    if (formulaGenCol > RangeToConvert.Column)
                                    {
                                        directRepeat = true;
                                    }
                                    // The application is resolved from the connection of the
                                    // formula's first report, not from the active connection, so
                                    // siblings come from the cube that the source formula refers
                                    // to.
                                    IConnection con = ConnectionManager.GetConnection(conDesc);
                                    OlapApplication app = con.GetApplication(conDesc.GetApplicationName());
                                    List<Member> siblingFullNames = null;
                                   
                                    // Big-volume applications first resolve the member from its
                                    // full name and then ask the connection for siblings. If the
                                    // member cannot be resolved, the sibling list stays null and
                                    // nothing is written. Other applications ask the application
                                    // object directly by full name.
                                    if (app.IsBigVolume)
                                    {
                                        Member member = app.GetMemberInfo(sourceFun.fullName, null,false);
                                        if (member != null)
                                        {
                                            // The last argument tells the provider whether it can
                                            // return siblings accurately within a hierarchy, as
                                            // reported by ProviderSupport for this connection
                                            // descriptor.
                                            siblingFullNames = con.GetMemberSiblings(app, member, directRepeat, 1 /* we want one sibling*/, ProviderSupport.HasCapability(conDesc, ProviderCapability.AccurateHierarchySiblings));
                                        }
                                    }
                                    else
                                    {
                                        siblingFullNames = app.GetMemberNSiblings(sourceFun.fullName, directRepeat, 1 /* we want one sibling*/, ProviderSupport.HasCapability(conDesc, ProviderCapability.AccurateHierarchySiblings));
                                    }
                                    // Exactly one sibling is required. At the edge of a hierarchy
                                    // the query can return none, and the target cell then keeps
                                    // the copied formula unchanged.
                                    if (siblingFullNames != null && siblingFullNames.Count == 1)
                                    {
                                        // The report list written is the complete list taken from
                                        // the source formula, so the new cell points at the same
                                        // reports as the cell it was copied from.
                                        EPMFunctionUtils.WriteMemberFormula(RangeToConvert, null, siblingFullNames[0], null, ActiveReportForInputID, app);

                                        if (flashIfSucceed)
                                        {
                                            FunctionUtils.FlashCell(RangeToConvert);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // This point is reached for every valid member function. The method therefore
                    // returns true whether or not a sibling was written, and caption conversion is
                    // never tried for such cells.
                    formulaWritten = true;
                    return formulaWritten;
                }

                // Test the EVDRE type of formula
                if (EPMFunctionUtils.IsAnEVFunction(formula) && !formula.StartsWith("=EPMMemberOffset"))
                {
                    // Other EV functions are kept as typed. EPMMemberOffset formulas are excluded
                    // from this test, so they continue to the placeholder check and then to
                    // caption conversion.
                    return false;
                }

                // Placeholder formula
                var rangevalue= RangeToConvert.Value2;

                // When the cell shows a string result, its formula text is inspected for a
                // report-definition placeholder. Numeric results skip this check entirely.
                string valueAsString = rangevalue as string;

                if(valueAsString!=null)
                {
                    string intlFormula = ExcelWorkAround.GetIntlFormula(RangeToConvert);

                    // A formula containing GetReportDefinition anywhere in its text is a
                    // placeholder and must not be replaced by a member formula.
                    if(intlFormula.IndexOf("GetReportDefinition") >= 0)
                    {
                        return false;
                    }
                }
            }

            // Cells without a formula, and formulas that passed the checks above, are converted
            // from their displayed value. flashIfSucceed is forced to true here regardless of the
            // argument this method received.
            if (ConvertCaptionsIntoFormula(true))
            {
                formulaWritten = true;
            }
            return formulaWritten;
        }
        
        /// <summary>
        /// Try to parse its content and to convert it into
        /// a member formula
        /// </summary>
        /// <returns>True, if the content has been
        /// recognized, false otherwise</returns>
        protected bool ConvertCellCaptionIntoFormula(OlapApplication application, bool flashIfSucceed)
        {
            // The regular (not big-volume) conversion of one caption runs as a chain of lookups.
            // First a property-prefixed or plain name lookup, then a search of neighbouring member
            // formulas, then narrowing by the report layout with an ambiguity dialog, and finally
            // ConvertUsingRegularExpression when no member was chosen. A member is written only
            // when a non-empty report list is found for it.
            bool formulaWritten = false;

            // Avoid conversion for the 
            // empty cell

            string cellContent = RangeToConvert.Value2 as string;
            // Value2 is not a string for numeric cells. A cell holding 2019 arrives as a double,
            // is turned into "2019" by Convert.ToString, and is then looked up like any caption.
            // Only a cell that is still empty after this is rejected.
            if (cellContent == null || cellContent.Length <= 0)
            {
                // Attention, on a des fois des doubles en valeurs !  !!!
                if (cellContent == null)
                {
                    // Certainement un double
                    cellContent = Convert.ToString(RangeToConvert.Value2);
                }
                if (cellContent == null || cellContent.Length <= 0)
                {
                    return false;
                }
            }

            // The report manager is tied to this sheet wrapper. It decides below whether the
            // active report exists, which controls the key date, the surrounding-cell search and
            // which dimension and hierarchy reach the regular-expression fallback.
            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(EPMExcelSheet);
            _Worksheet workSheet = RangeToConvert.Worksheet;
            var sheetOfficeDocument = new OfficeDocumentBasicImpl(workSheet);

            // Name lookups use the application's current key date unless the active report shows a
            // key date member, whose code then takes precedence.
            string keyDate = application.CurrentKeyDate;
            if (reportManager.HasReport(this.ActiveReportForInputID))
            {
                IDynamicReport dynReport = (IDynamicReport)reportManager.GetDynamicReport(this.ActiveReportForInputID);
                Member keyDateMember = dynReport.KeyDateDisplay();
                if (keyDateMember != null)
                {
                    keyDate = keyDateMember.Code;
                }
            }

            List<Member> members = null;
            Dimension dimension = null;
            Hierarchy hierarchy = null;
            // Use the full name of the Cell content to do the conversion

            Dimension tempDimension = null;
            Hierarchy tempHierarchy = null;

            // A prefix such as "DESC=Sales" is split into the property "DESC" and the text
            // "Sales", but only when the application lists that prefix among its possible
            // recognition properties. Otherwise nameProperty is empty and cellContent is left
            // unchanged.
            string nameProperty = this.GetPropertyForMemberLookup(application, cellContent, out cellContent);
            if (!string.IsNullOrEmpty(nameProperty))
            {
                string recognizedContent = null;
                // The property lookup also reports the dimension, hierarchy and recognized text it
                // matched. The recognized text replaces cellContent for the rest of the method,
                // including the dialog caption and the regular-expression fallback.
                members = application.GetMembersOfProperty(nameProperty, cellContent, ref tempDimension, ref tempHierarchy, ref recognizedContent, new OfficeDocumentBasicImpl(workSheet), keyDate);
                cellContent = recognizedContent;
                dimension = tempDimension;
                hierarchy = tempHierarchy;
            }
            else
            {
                // The plain lookup searches member names in the context of this sheet's document,
                // using the key date chosen above.
                members = application.GetMembersOfName(cellContent, sheetOfficeDocument, true, keyDate);
            }

            Member member = null;

            // The neighbour search runs only for captions without a property prefix and only while
            // no hierarchy is known. A property lookup that already fixed a hierarchy skips it.
            if (hierarchy == null && string.IsNullOrEmpty(nameProperty))
            {
                member = this.FindMemberFromSurroundingInfo(cellContent, application, sheetOfficeDocument, ref dimension, ref hierarchy, reportManager.HasReport(this.ActiveReportForInputID));
            }

            // The name lookup results are used only when the neighbour search found nothing.
            if ((member == null) && (members != null) && (members.Count > 0))
            {
                // There is a good chance that one of these members is the one
                // we search for, because we did not find it in the report and there is only 
                // one hierarchy or dimension in the report.
                if (hierarchy == null)
                {
                    // With no hierarchy known yet, the cell's position in the active report
                    // supplies one. This covers a filter header when all candidates share a
                    // dimension, or the row or column axis under the cell.
                    FigureOutHierarchyAndDimension(this.RangeToConvert, reportManager, ref dimension, ref hierarchy, members);
                }

                // When a context is known, candidates are kept only if they match it. Applications
                // that can mix hierarchy members compare dimensions, others compare hierarchies.
                // The filtered list may end up empty, in which case no member is chosen here.
                if (dimension != null || hierarchy != null)
                {
                    //Remove any member which does not have the right dimension or hierarchy
                    members = members.Where(m => application.CanMixHierarchyMembers ? m.Dimension == dimension : m.Hierarchy == hierarchy).ToList();
                }
                if (members.Count > 0)
                {

                    // Two or more remaining candidates open the ambiguity dialog. Exactly one is
                    // taken without asking.
                    if (members.Count > 1)
                    {
                        // Ambiguous Name Resolution
                        List<object> candidateMembers = GetSelecteableMembers(members, application);

                        // The dialog shows the candidates grouped under dimension or hierarchy
                        // headers built by GetSelecteableMembers. Cancelling it, or confirming
                        // with nothing selected, leaves member null, which leads to the
                        // regular-expression fallback.
                        using (ResolveAmbiguousNameDialog ambiguousNames = new ResolveAmbiguousNameDialog(AddInConfiguration.ApplicationLanguage, cellContent, candidateMembers, application, sheetOfficeDocument))
                        {
                            if (UIHelper.ShowDialog(ambiguousNames) == DialogResult.OK)
                            {
                                if (ambiguousNames.selectedItem != null)
                                {
                                    // selectedItem is a member unique name, so the member is
                                    // resolved again from the application in this document's
                                    // context.
                                    member = application.GetMemberInfo(ambiguousNames.selectedItem, sheetOfficeDocument);
                                }
                            }
                        }
                    }
                    else
                    {
                        member = members[0];
                    }
                }
            }

            if (member != null)
            {
                // Convert into the formula !

                string reportList = reportManager.GetReportList(this.ActiveReportForInputID, member.ID);

                // GetReportList returns an empty string when the member cannot be placed in any of
                // the reports. In that case nothing is written and the method returns false even
                // though a member was found.
                if (reportList.Length > 0)
                {
                    EPMFunctionUtils.WriteMemberFormula(this.RangeToConvert, null, member, null, reportList, application);

                    formulaWritten = true;
                    if (flashIfSucceed)
                    {
                        FunctionUtils.FlashCell(this.RangeToConvert);
                    }
                }
            }
            else
            {
                // When a report exists, the fallback uses the dimension and hierarchy narrowed
                // above. Without a report it uses only what the property lookup found. For an
                // unprefixed caption that means no hierarchy restriction at all.
                if (reportManager.HasReport(this.ActiveReportForInputID))
                {
                    formulaWritten = this.ConvertUsingRegularExpression(application, cellContent, nameProperty, dimension, hierarchy, flashIfSucceed);
                }
                else
                {
                    formulaWritten = this.ConvertUsingRegularExpression(application, cellContent, nameProperty, tempDimension, tempHierarchy, flashIfSucceed);
                }
            }
            return formulaWritten;
        }

        /// <summary>
        /// Convert GetSelecteableMembers to the form compatible with the Framework 4.0 .xaml users control
        /// </summary>
        /// <param name="candidatesMembers"></param>
        /// <param name="application"></param>
        /// <returns></returns>
        protected static List<object> GetSelecteableMembers(List<Member> candidatesMembers, OlapApplication application)
        {
            // Builds the flat item list shown by the ambiguity dialog. Header entries
            // (ResolveAmbigDimHier) are mixed with member entries (ResolveAmbigMember). A header
            // is emitted each time a member's hierarchy, or its dimension when members can be
            // mixed, differs from that of the member before it.
            List<object> candidateMembers = new List<object>();
            try
            {
                // Candidates are ordered by ID before grouping. A header is added whenever the
                // group changes from one member to the next, so two members of one hierarchy that
                // are not adjacent after sorting each get their own header.
                List<Member> clonedMembers = candidatesMembers.OrderBy(t => t.ID).ToList();

				bool bCanMixHierarchyMembers = application.CanMixHierarchyMembers;

                IMemberExpander memberExpander = MemberExpanderManager.Get(DynamicExpansionType.MemberRecognition);

                // lastBreakingObject remembers the hierarchy or dimension of the previous header,
                // so consecutive members of the same group share one header.
                ElementContainer lastBreakingObject = null;

                ResolveAmbigMember resolveAmbMember;
                foreach (var m in clonedMembers)
                {
                    resolveAmbMember = new ResolveAmbigMember();

                    // The blank member always goes to the top of the list. Its dummy header is
                    // placed at index 0 and its entry at index 1, whatever order the other
                    // candidates arrive in.
                    if (m == MemberBlank.Instance)
                    {
                        // Furnish the blank member with a parent hierarchy, otherwise the ui color suddenly changes to black
                        ResolveAmbigDimHier blankMemberDummyHier = new ResolveAmbigDimHier();
                        blankMemberDummyHier.dimHierCaption = Resources.MemberRecognition_InsertBlankMember;
                        blankMemberDummyHier.dimHierName = "BLANK_MEMBER_DUMMY_HIERARCHY";
                        // The blank entry uses the blank member's ID as both its name and its
                        // unique name.
                        candidateMembers.Insert(0, blankMemberDummyHier);

                        resolveAmbMember.memberName = MemberBlank.Instance.ID;
                        resolveAmbMember.memberUniqueName = MemberBlank.Instance.ID;
                        candidateMembers.Insert(1, resolveAmbMember);
                    }
                    else
                    {
                        // Without hierarchy mixing, headers read "Dimension.Hierarchy", taken from
                        // the hierarchy's parent caption and its own caption. With mixing, headers
                        // show only the dimension caption.
                        if (bCanMixHierarchyMembers == false)
                        {
                            if (lastBreakingObject == null || !lastBreakingObject.Equals(m.Hierarchy))
                            {
                                lastBreakingObject = m.Hierarchy;
                                ResolveAmbigDimHier resolveAmbDimHier = new ResolveAmbigDimHier();
                                resolveAmbDimHier.dimHierCaption = lastBreakingObject.Parent.Caption + "." + lastBreakingObject.Caption;
                                resolveAmbDimHier.dimHierName = lastBreakingObject.ID;
                                candidateMembers.Add(resolveAmbDimHier);
                            }
                        }
                        // This allows to mix same members from different hierarchies within the same dimension
                        else
                        {
                            if (lastBreakingObject == null || !lastBreakingObject.Equals(m.Dimension))
                            {
                                lastBreakingObject = m.Dimension;
                                ResolveAmbigDimHier resolveAmbDimHier = new ResolveAmbigDimHier();
                                resolveAmbDimHier.dimHierCaption = lastBreakingObject.Caption;
                                resolveAmbDimHier.dimHierName = lastBreakingObject.ID;
                                candidateMembers.Add(resolveAmbDimHier);
                            }
                        }

                        // The expander returns the member's ancestors. The loop reads that list
                        // from its last entry to its first, adding ".Caption" for each one, so the
                        // last ancestor in the list ends up first in the displayed path.
                        var ancestors = memberExpander.Expand(m, new MemberExpandParameters() { TotalBefore = false }).ToList();
                        for (int i = ancestors.Count - 1; i >= 0; --i)
                        {
                            var ancestorMember = ancestors[i];
                            resolveAmbMember.memberName += "." + ancestorMember.Caption;
                        }

                        var member = m;
                        // After the member's own caption is appended, the path starts with a dot,
                        // which Substring(1) removes. Ancestors "World" and "Europe" followed by
                        // member "France" give ".World.Europe.France", which becomes
                        // "World.Europe.France".
                        resolveAmbMember.memberName += "." + member.Caption;

                        // Appending member keys or ids to each hier level if BPC is configured to display member keys or ids
                        resolveAmbMember.memberName = GetPrefixForMemberRecognitionDisplay(m, application, resolveAmbMember.memberName.Substring(1));
                        // The unique name, not the displayed path, is what the dialog hands back
                        // as selectedItem.
                        resolveAmbMember.memberUniqueName = member.ID;

                        candidateMembers.Add(resolveAmbMember);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is only logged. The items built so far are returned, so the dialog
                // may show a partial list.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, e);
            }

            return candidateMembers;
        }

        /// <summary>
        /// If the hierarchy display settings in bpc are set to to either id or key, 
        /// append the id or key to the member name in the resolve ambiguous member UI
        /// </summary>
        /// <param name="member"></param>
        /// <param name="application"></param>
        /// <param name="memberCaptionWithItsParentNodes"></param>
        /// <returns></returns>
        private static string GetPrefixForMemberRecognitionDisplay(Member member, IOlapApplication application, string memberCaptionWithItsParentNodes)
        {
            // Prefixes are added only for applications flagged by IsBpcApplication or
            // IsNovaApplication. A null application or a null member returns the path unchanged.
            if (application == null || (!application.IsBpcApplication && !application.IsNovaApplication) || member == null)
            {
                return memberCaptionWithItsParentNodes;
            }
            
            Property displayProperty = null;
            // Dimension preferences may be missing for a dimension. In that case displayProperty
            // stays null and the plain path is returned.
            if (application.GetDimensionPreferences(member.Dimension) != null)
            {
                displayProperty = application.GetDimensionPreferences(member.Dimension).DisplayProperty;
            }
            // The description property, or no display property at all, leaves the caption path
            // unchanged.
            if (displayProperty == null || displayProperty.IsTheDescriptionProperty())
            {
                return memberCaptionWithItsParentNodes;
            }
            else if (displayProperty.IsTheIdProperty() || displayProperty.IsTheIdAndDescriptionProperty())
            {
                // Both the ID display and the ID-and-description display put the member code in
                // front. A member with code "FR" and path "World.Europe.France" is shown as "FR -
                // World.Europe.France".
                return string.Format("{0} - {1}", member.Code, memberCaptionWithItsParentNodes);
            }
            else
            {
                return memberCaptionWithItsParentNodes;
            }
        }

        /// <summary>
        /// For BPC Applications, return the property name (like "CODE=", or "NAME=" or "DESC=" ) if 
        /// present in the range.
        /// also update memberstring to remove the property name, if any
        /// </summary>
        /// <param name="application"></param>
        /// <param name="rangeValue"></param>
        /// <returns>Empty string if the property is not present or rangevalue passed in is same as memberstring</returns>
        private string GetPropertyForMemberLookup(OlapApplication application, string rangeValue, out string memberstring)
        {
            // memberstring starts as the whole input, so every early exit leaves the caller's text
            // unchanged.
            memberstring = rangeValue;
            // Only the first '=' splits the text. "DESC=A=B" gives the property "DESC" and the
            // member text "A=B".
            int equalToPosition = rangeValue.IndexOf('=');
            // An '=' in first place, or in last place, means there is no property. "=Sales" and
            // "DESC=" both return an empty string, as does text without any '='.
            if (equalToPosition <= 0 ||  equalToPosition == rangeValue.Length - 1)
            {
                return string.Empty;
            }

            string possiblePropertyName = rangeValue.Substring(0, equalToPosition);
            // The prefix must appear exactly as listed in PossiblePropertiesForMemberRecognition.
            // Whether case matters depends on that collection's own comparison.
            if (application.PossiblePropertiesForMemberRecognition.Contains(possiblePropertyName))
            {
                memberstring = rangeValue.Substring(equalToPosition + 1);
                // The property is returned upper-cased. Callers compare it with names such as
                // "CAPTION" and "DESC" to decide whether a name lookup also applies.
                return possiblePropertyName.ToUpperInvariant();
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Looks for a member formula in the given cell and keeps the member only
        /// when it lies on the expected axis of the active report
        /// </summary>
        /// <param name="target"></param>
        /// <param name="application"></param>
        /// <param name="mustBeRow"></param>
        /// <param name="dimension"></param>
        /// <param name="hierarchy"></param>
        /// <returns></returns>
        private Member LookInCell(Range target, OlapApplication application, bool mustBeRow, ref Dimension dimension, ref Hierarchy hierarchy)
        {
            // Returns the member named by the cell's analyzer formula and sets dimension and
            // hierarchy from it. Cells without an EPM formula, or whose formula does not parse,
            // return null and leave both references untouched.
            Member member = null;
            if (Convert.ToBoolean(target.HasFormulaEpm()))
            {
                // The intl formula text is parsed without a report filter.
                FormulaParams formulaParams = FormulaParams.ParseAnalyzerFunction((_Worksheet)target.Worksheet, ExcelWorkAround.GetIntlFormula(target), null);
                if (formulaParams != null)
                {
                    // The member is resolved in the context of whichever document is active in the
                    // office application, which can differ from the sheet passed in.
                    member = application.GetMemberInfo(formulaParams.fullName, (IOfficeDocument)OfficeApplicationManager.OfficeApplication.GetActiveContainer());
                    EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer());
                    if (reportManager.HasAnActiveReport())
                    {
                        // Only the first report of the formula's semicolon-separated list is used
                        // to test the axis.
                        IDynamicReport dynReport = reportManager.GetDynamicReport(formulaParams.ReportList.Split(new char[] { ';' })[0]);
                        bool? isOnAcrossAxis = dynReport.IsMemberOnAcrossAxis(target, member);
                        // mustBeRow true accepts only a member that is not on the across axis, and
                        // mustBeRow false accepts only one that is. When the report cannot tell
                        // (the result has no value), the member is discarded and null is returned.
                        if (isOnAcrossAxis.HasValue && isOnAcrossAxis.Value != mustBeRow)
                        {
                            dimension = member.Dimension;
                            hierarchy = member.Hierarchy;
                        }
                        else
                        {
                            member = null;
                        }
                    }
                    else if (member != null)
                    {
                        // Without an active report, any resolved member is accepted and its
                        // dimension and hierarchy are passed back.
                        dimension = member.Dimension;
                        hierarchy = member.Hierarchy;
                    }
                }
            }
            return member;
        }

        /// <summary>
        /// finds a member from surrounding information in a cell.  
        /// For example, if the cell contains "Total" and the leftmost cell has a measure like "Net Profit exp Vat"
        /// This will return the member "Net Profit exp Vat:Total"
        /// </summary>
        /// <param name="cellContent"></param>
        /// <param name="application"></param>
        /// <param name="officeDocument"></param>
        /// <param name="dimension"></param>
        /// <param name="hierarchy"></param>
        /// <param name="reportExists"></param>
        /// <returns></returns>
        protected Member FindMemberFromSurroundingInfo(string cellContent, OlapApplication application, IOfficeDocument officeDocument, ref Dimension dimension, ref Hierarchy hierarchy, bool reportExists)
        {
            // Looks for a member formula near the cell and combines the cell text with that
            // member. It tries cells below, then above, then (only when a report exists) the right
            // neighbour and cells to the left, before falling back to a lookup of the text alone.
            // dimension and hierarchy come back set from whatever neighbour was found.
            Member member = null;
            var rangeToConvert = this.RangeToConvert;
            var workSheet = rangeToConvert.Worksheet;
            int currCol = rangeToConvert.Column, currRow = rangeToConvert.Row;

            // The sheet options decide whether totals sit at the top or left. If so, the upward or
            // leftward search runs even after a member was found below or to the right.
            SheetOptions sheetOptions = this.EPMExcelSheet.GetSheetOptions();

            // Search in the column below for a complete member (more than one element)
            // and use the hierarchy and corresponding dimension in which the result member was found.
            Member resultMember = null;
            int count = 0;

            // Loop to find first non-blank member. 
            do
            {
                // The downward scan starts one row below the cell. It continues only while the
                // neighbour holds the blank member. The first cell without a member formula yields
                // null and ends the scan too, so only runs of blank members are skipped.
                count++;
                // Rows beyond MaxRows65536 are never read. Reaching that limit ends the loop with
                // no member.
                if ((currRow + count) <= FPMXLClient.ReportManagement.Cell.MaxRows65536())
                {
                    Range range = new FPMXLClient.ReportManagement.Cell(currRow + count, currCol).GetRange(workSheet);
                    resultMember = this.LookInCell(range, application, true, ref dimension, ref hierarchy);
                }
                else
                {
                    resultMember = null;
                }
            }
            while (resultMember is MemberBlank);
            // Upward search runs when nothing usable was found below or when totals are at the
            // top. It walks from the row just above toward row 1, stopping at the first cell that
            // is not the blank member, including a cell with no member formula.
            if (resultMember == null || sheetOptions.TotalsAtTheTop)
            {
                if (currRow > 1)
                {
                    for (int i = 1; i < currRow; i++)
                    {
                        Range range = new FPMXLClient.ReportManagement.Cell(currRow - i, currCol).GetRange(workSheet);
                        Dimension tempDimension = null;
                        Hierarchy tempHierarchy = null;
                        resultMember = this.LookInCell(range, application, true, ref tempDimension, ref tempHierarchy);

                        // Each cell is read into temporaries, so a cell without a member does not
                        // clear a dimension or hierarchy found earlier.
                        if (tempDimension != null)
                        {
                            dimension = tempDimension;
                        }
                        if (tempHierarchy != null)
                        {
                            hierarchy = tempHierarchy;
                        }

                        if (!(resultMember is MemberBlank))
                        {
                            break;
                        }
                    }
                }
            }

            // A neighbour member found vertically becomes the context of the lookup. The cell text
            // is searched within that member's dimension and hierarchy, with the member's ID
            // passed along, and the result is returned directly without the row search.
            if (resultMember != null)
            {
                return application.GetMemberInfoFromInfo(resultMember.Dimension, resultMember.Hierarchy, cellContent, resultMember.ID, string.Empty, true, new OfficeDocumentBasicImpl(workSheet), true);
            }
            else
            {
                // Search for a complete member on the same row (from right to left)
                if (member == null)
                {
                    // The row search applies only when the active report exists. Without a report
                    // the method goes straight to the text-only lookup below.
                    if (reportExists)
                    {
                        // The right neighbour is tested first, unless the cell already sits in the
                        // last column allowed by MaxCols256. mustBeRow false means the neighbour
                        // must be on the across axis.
                        if (currCol < FPMXLClient.ReportManagement.Cell.MaxCols256())
                        {
                            // Search to the right first
                            var cellToTest = new FPMXLClient.ReportManagement.Cell(currRow, currCol + 1);
                            Range rangeToTest = cellToTest.GetRange(workSheet);

                            resultMember = this.LookInCell(rangeToTest, application, false, ref dimension, ref hierarchy);
                        }
                        // The leftward scan has the same stopping rule as the upward one: it stops
                        // at the first cell that is not the blank member. It runs when the right
                        // neighbour gave nothing, or when totals are on the left.
                        if (resultMember == null || sheetOptions.TotalsAtTheLeft)
                        {
                            if (currCol > 1)
                            {
                                for (int i = 1; i < currCol; i++)
                                {
                                    var cellToTest = new FPMXLClient.ReportManagement.Cell(currRow, currCol - i);
                                    Range rangeToTest = cellToTest.GetRange(workSheet);

                                    Dimension tempDimension = null;
                                    Hierarchy tempHierarchy = null;
                                    resultMember = this.LookInCell(rangeToTest, application, false, ref tempDimension, ref tempHierarchy);

                                    if (tempDimension != null)
                                    {
                                        dimension = tempDimension;
                                    }
                                    if (tempHierarchy != null)
                                    {
                                        hierarchy = tempHierarchy;
                                    }

                                    if (!(resultMember is MemberBlank))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // A member found on the row is used as context in the same way as a vertical
                    // one.
                    if (resultMember != null)
                    {
                        member = application.GetMemberInfoFromInfo(resultMember.Dimension, resultMember.Hierarchy, cellContent, resultMember.ID, string.Empty, true, officeDocument, true);
                    }
                    else
                    {
                        // With no neighbour at all, the text is looked up without a dimension,
                        // hierarchy or related member.
                        member = application.GetMemberInfoFromInfo(null, null, cellContent, string.Empty, string.Empty, true, officeDocument, true);
                    }
                }
            }
            return member;
        }


        /// <summary>
        /// update the Dimension and Hierarchy parameters based on the rowrange and the colrange 
        /// 
        /// If passed in dimension and hierarchy are not null, they are not modified (but currRange may be used to search for other ranges in the report.)
        /// 
        /// If passed in dimension is null, we check if the report is using only one dimension so that we can search for the right one on this dimension
        /// 
        /// If passed in hierarchy is null, we check if the report is using only one hierarchy so that we can search for the right one on this hierarchy
        /// </summary>
        /// <param name="currRange"></param>
        /// <param name="reportManager"></param>
        /// <param name="dimension"></param>
        /// <param name="hierarchy"></param>
        /// <param name="vectOfFullNames"></param>
        protected void FigureOutHierarchyAndDimension(Range currRange, EPMReportManager reportManager, ref Dimension dimension, ref Hierarchy hierarchy, List<Member> vectOfFullNames)
        {
            // Nothing is changed unless the active report exists. The position of currRange
            // relative to the report's axes decides where the hierarchy comes from.
            if (reportManager.HasReport(this.ActiveReportForInputID))
            {
                // The report is loaded, not merely fetched, so its axes and filter headers are
                // available to the checks below.
                IDynamicReport dynReport = (IDynamicReport)reportManager.LoadReport(this.ActiveReportForInputID);

                // Check if we search for a cell position out of the report columns
                if (vectOfFullNames != null && dynReport.AcrossAxis.Top - 1 > currRange.Row)
                {
                    // This branch applies when a candidate list was given and the cell lies more
                    // than one row above the across axis. With AcrossAxis.Top at 10, a cell on row
                    // 8 is treated as a filter header, while row 9 falls to the axis branch below.
                    // All candidates must share one dimension, otherwise nothing is set.
                    Dimension dim = null;
                    foreach (Member iter in vectOfFullNames)
                    {
                        if (dim == null)
                        {
                            dim = iter.Dimension;
                        }
                        if (dim != iter.Dimension)
                        {
                            dim = null;
                            break;
                        }
                    }
                    // The filter header for the candidates' shared dimension supplies the
                    // hierarchy. If no filter header uses that dimension, both references are left
                    // as they were.
                    if (dim != null)
                    {
                        foreach (Header currHeader in dynReport.FilterAxis)
                        {
                            if (currHeader.Dimension == dim)
                            {
                                hierarchy = currHeader.Hierarchy;
                                dimension = dim;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Search for the hierarchy in rows or columns
                    if (dynReport.DownAxis.Left <= currRange.Column && dynReport.DownAxis.Right >= currRange.Column && dynReport.AcrossAxis.Bottom < currRange.Row)
                    {
                        // Inside the down axis columns and below the across axis, the hierarchy is
                        // read from the down axis at that cell. The dimension is its parent.
                        hierarchy = dynReport.DownAxis.GetHierarchyAt(new Cell(currRange));
                        dimension = hierarchy.Parent as Dimension;
                    }
                    else
                    {
                        // Within the rows of the across axis, the hierarchy comes from the across
                        // axis. A cell outside both areas leaves the references unchanged.
                        if (dynReport.AcrossAxis.Top <= currRange.Row && dynReport.AcrossAxis.Bottom >= currRange.Row)
                        {
                            hierarchy = dynReport.AcrossAxis.GetHierarchyAt(new Cell(currRange));
                            dimension = hierarchy.Parent as Dimension;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Local method to write a single member formula
        /// </summary>
        /// <param name="reportManager"></param>
        /// <param name="member"></param>
        /// <param name="application"></param>
        /// <param name="rangeToTest"></param>
        /// <param name="flashIfSucceed"></param>
        /// <returns></returns>
        private bool WriteMember(EPMReportManager reportManager, Member member, IOlapApplication application, Range rangeToTest, bool flashIfSucceed)
        {
            // The report list is chosen by the member's dimension. When it is empty, nothing is
            // written and false is returned.
            string reportList = reportManager.GetReportList(this.ActiveReportForInputID, member.Dimension);

            if (reportList.Length > 0)
            {
                EPMFunctionUtils.WriteMemberFormula(rangeToTest, null, member, null, reportList, application);
                if (flashIfSucceed)
                {
                    FunctionUtils.FlashCell(rangeToTest);
                }

                // A successful write removes any unrecognized styling left on the cell by an
                // earlier attempt.
                EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, false);
                return true;
            }

            return false;
        }


        /// <summary>
        /// This method is meant to be used when the range has a big volume.
        /// In this case we avoid using briefnavigation to get all members in all the dimensions to
        /// compare the caption with those members. Instead we pass the caption asking for Ambiguous Name Resolution
        /// within the hierarchy passed by the user.
        /// </summary>
        /// <param name="rangeToTest"></param>
        /// <param name="application"></param>
        /// <param name="tryToFigureOutHierarchy"></param>
        /// <param name="flashIfSucceed"></param>
        /// <param name="canSkipDescriptionRecognition"></param>
        /// <returns></returns>
        protected bool ConvertCellCaptionIntoFormulaBigVolume(Range rangeToTest, OlapApplication application , bool tryToFigureOutHierarchy, bool flashIfSucceed, bool canSkipDescriptionRecognition)
        {
            // The big-volume path avoids browsing every member. It resolves a unique name
            // directly, or narrows the search to a hierarchy (parsed from the text, found through
            // the report layout or picked by the user) and queries the connection for the caption
            // there. It returns true only when a member formula or a blank member formula is
            // written.
            Dimension dimension = null;
            Hierarchy hierarchy = null;
            // Numeric values are turned into text as in ConvertCellCaptionIntoFormula. An empty
            // cell returns false without any dialog.
            string cellContent = rangeToTest.Value2 as string;
            if ((cellContent == null) || (cellContent.Length <= 0))
            {
                // Attention, on a des fois des doubles en valeurs !
                if (cellContent == null)
                {
                    // Certainement un double
                    cellContent = Convert.ToString(rangeToTest.Value2);
                }
                if ((cellContent == null) || (cellContent.Length <= 0))
                {
                    return false;
                }
            }

            Boolean formulaWritten = false;
            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(this.EPMExcelSheet);

            // A recognized property prefix is stripped from cellContent here and decides which
            // query is used later.
            string nameProperty = this.GetPropertyForMemberLookup(application, cellContent, out cellContent);
            
            if (string.IsNullOrEmpty(nameProperty))
            {
                // Without a prefix, the text is first tried as a unique member name. A hit is
                // written at once with no hierarchy prompt.
                Member memberInfo = application.TryGetMemberInfo(cellContent, this.EPMExcelSheet);
                if (memberInfo != null)
                {
                    return this.WriteMember(reportManager, memberInfo, application, rangeToTest, flashIfSucceed);
                }
            }
            
            // The text may carry a dimension or hierarchy qualifier. The parse fills hierarchy and
            // dimension and can shorten cellContent to the member part.
            application.ParseDimOrHierarchy(cellContent, ref hierarchy, ref dimension, ref cellContent);
            if ((hierarchy != null) && (dimension == null))
            {
                dimension = hierarchy.Parent as Dimension;
            }
            // A dimension that has exactly one hierarchy fixes the hierarchy without asking.
            if ((hierarchy == null) && (dimension != null) && (dimension.Hierarchies.Count == 1))
            {
                hierarchy = dimension.DefaultHierarchy;
            }

            // Report-based guessing is done only when the caller allows it. The multi-cell callers
            // pass false, so every cell there relies on parsing or on the user's choice.
            if (tryToFigureOutHierarchy && (hierarchy == null))
            {
                this.FigureOutHierarchyAndDimension(rangeToTest, reportManager, ref dimension, ref hierarchy, null);
            }

            if ((dimension == null) || (hierarchy == null))
            {
                // Text starting with "[" is matched against hierarchy IDs. The first hierarchy in
                // GetAllHierarchyInfo order whose ID appears anywhere in the text is taken.
                if (cellContent.StartsWith("["))
                {
                    List<Hierarchy> hierarchies = application.GetAllHierarchyInfo();
                    foreach (Hierarchy iter in hierarchies)
                    {
                        if (cellContent.Contains(iter.ID))
                        {
                            hierarchy = iter;
                            dimension = hierarchy.Parent as Dimension;
                            break;
                        }
                    }
                }
            }
            
            List<Member> members = null;
            // A name lookup is done only when there is no property, or when the property is
            // CAPTION or DESC in any case. For other properties the members list stays null.
            if (string.IsNullOrEmpty(nameProperty) || string.Compare(nameProperty, "CAPTION", true) == 0 || string.Compare(nameProperty, "DESC", true) == 0)
            {
                members = application.GetMembersOfName(cellContent, this.EPMExcelSheet);
            }

            
            if ((dimension == null) || (hierarchy == null))
            {
                // A single matching member whose dimension has only one hierarchy is written
                // without asking for a hierarchy.
                if (members != null && members.Count == 1 && members[0].Dimension.Hierarchies.Count == 1)
                {
                    //Single member and only one hierarchy in the whole dimension cannot cause ambiguity
                    return this.WriteMember(reportManager, members[0], application, rangeToTest, flashIfSucceed);
                }

                // A caption naming the blank member is written as the blank member before any
                // picker appears.
                if (this.CheckIfBlankMember(cellContent, rangeToTest, flashIfSucceed, ref formulaWritten, application))
                    return true;

                //none of the above e.g. No members found - Ask the user to pick a hierarchy
                HierarchyUsage hierarchyUsage = HierarchyUsage.Nothing;
                string tooltip = string.Empty;
                // Applications that can mix hierarchy members ask for a dimension, others for a
                // hierarchy. The tooltip names the filter axis and shows the cell text.
                if (application.CanMixHierarchyMembers)
                {
                    tooltip = string.Format(
                        Resources.SelectDimensionForMemberRecognition,
                        Resources.FilterAxis,
                        cellContent);
                }
                else
                {
                    tooltip = string.Format(
                        Resources.SelectHierarchyForMemberRecognition,
                        Resources.FilterAxis,
                        cellContent);
                }
                string selectorDisplay = application.CanMixHierarchyMembers ? Resources.DimensionSelector : Resources.HierarchySelector;
                // The picker is modal. A null result or a null element, as when the user cancels,
                // leaves both references null, so the block below is skipped and false is
                // returned.
                DimensionPickerResult pickerResult = WPFUILayer.View.Factories.DimensionPickerFactory.ShowDialog(
                    ConnectionManager.GetConnection(application),
                    string.Empty,
                    string.Empty,
                    tooltip,
                    hierarchyUsage,
                    selectorDisplay);
                Element dimHier = (pickerResult == null) ? null : pickerResult.Element;

                // Choosing only a dimension leaves hierarchy null. The recognition block below
                // needs a hierarchy, so that choice also ends with false.
                if (dimHier != null)
                {
                    if (dimHier is Hierarchy)
                    {
                        hierarchy = dimHier as Hierarchy;
                        dimension = hierarchy.Parent as Dimension;
                    }
                    else if (dimHier is Dimension)
                    {
                        dimension = dimHier as Dimension;
                    }
                }
            }

            if (hierarchy != null)
            {
                if (dimension == null)
                {
                    dimension = hierarchy.Parent as Dimension;
                }

                if (members != null)
                {
                    // A member already found by name is preferred when it is the blank member or
                    // belongs to the chosen hierarchy, and the first such member in the list is
                    // written without a server query.
                    foreach (Member currColMember in members)
                    {
                        if (currColMember is MemberBlank || currColMember.Hierarchy == hierarchy)
                        {
                            return this.WriteMember(reportManager, currColMember, application, rangeToTest, flashIfSucceed);
                        }
                    }
                }

                // The caption is wrapped in a one-item list because QueryMembers works on lists of
                // captions.
                List<string> captionToLook = new List<string>();
                captionToLook.Add(cellContent);

                Dictionary<string, Member> allMembersRecognized = null;
                try
                {
                    // Loading-box and message handlers are attached only for the duration of the
                    // query. The finally block detaches them and hides the box even if the query
                    // throws, so handlers do not pile up across calls.
                    EPMReportManager.LoadingUIShow += new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                    EPMReportManager.LoadingUIHide += new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                    MessageManager.MessageRequested += new EventHandler(AddIn.MessageRequested);
                    
                    // The progress text shows "Dimension/Hierarchy". The hierarchy's parent is
                    // cast to Dimension for its caption.
                    string tagText = string.Format("{0}/{1}", ((hierarchy.Parent as Dimension).Caption), hierarchy.Caption);
                    string recognizingMembersText = string.Format(Resources.RecognizingMembers, tagText);
                    LoadBox.Show(recognizingMembersText, true);
                    // A prefixed lookup queries the named property in the chosen hierarchy.
                    // Otherwise the caption is searched once in that hierarchy, and the last
                    // argument lets the query skip description matching.
                    if (!string.IsNullOrEmpty(nameProperty))
                    {
                        allMembersRecognized = ConnectionManager.GetConnection(application).QueryMemberSingleName(cellContent, nameProperty, dimension, hierarchy, application);
                    }
                    else
                    {
                        allMembersRecognized = ConnectionManager.GetConnection(application).QueryMembers(
                        captionToLook,
                        SearchOption.Once,
                        "Caption",
                        hierarchy.Parent as Dimension,
                        hierarchy,
                        null,
                        true,
                        null, null,
                        application,
                        null,
                        canSkipDescriptionRecognition);
                    }
                        
                }
                finally
                {
                    LoadBox.Hide();
                    EPMReportManager.LoadingUIShow -= new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                    EPMReportManager.LoadingUIHide -= new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                    MessageManager.MessageRequested -= new EventHandler(AddIn.MessageRequested);
                }

                // The query result is keyed by the searched text, so the member is found only
                // under the exact cellContent that was sent.
                if ((allMembersRecognized != null) && allMembersRecognized.ContainsKey(cellContent))
                {
                    Member recognizedMember = allMembersRecognized[cellContent];

                    string reportList = reportManager.GetReportList(this.ActiveReportForInputID, dimension);

                    // The report list is chosen by the dimension. When it is empty, nothing is
                    // written, no styling changes and the method returns false.
                    if (reportList.Length > 0)
                    {
                        EPMFunctionUtils.WriteMemberFormula(rangeToTest, null, recognizedMember, null, reportList, application);

                        formulaWritten = true;
                        if (flashIfSucceed)
                        {
                            FunctionUtils.FlashCell(rangeToTest);
                        }

                        //Reset styling in case of unrecognized member earlier
                        if (recognizedMember == null)
                        {
                            // The result dictionary may map the caption to a null member. The
                            // formula is still written, but the cell keeps the unrecognized style.
                            EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, true);
                        }
                        else
                        {
                            EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, false);
                        }
                    }
                }
                else
                {
                    // When the query does not recognize the caption, the blank-member words are
                    // tried once more. Any other caption marks the cell as unrecognized and false
                    // is returned.
                    if(this.CheckIfBlankMember(cellContent, rangeToTest, flashIfSucceed, ref formulaWritten, application))
                        return true;

                    EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, true);
                }
            }
            return formulaWritten;
        }



        /// <summary>
        /// Try to parse its content and to convert it into
        /// a member formula
        /// </summary>
        /// <returns>True, if the content has been
        /// recognized, false otherwise</returns>
        protected bool ConvertUsingRegularExpression(OlapApplication application, string cellContent, string ptyForSearch, Dimension dimension, Hierarchy hierarchy, bool flashIfSucceed)
        {
            bool formulaWritten = false;           
            // Cells that already hold an EPM formula are never rewritten here.
            if ((RangeToConvert.HasFormulaEpm() is bool) && Convert.ToBoolean(RangeToConvert.HasFormulaEpm()) == true)
            {
                return false;
            }

            // Use the full name of the Cell content to do the forms. with a regular expression

            List<Member> vectOfFullNames = application.GetPossibleMembers(cellContent, ptyForSearch, dimension, hierarchy, this.EPMExcelSheet);

            // The application searches for members matching the content, restricted to the given
            // property, dimension and hierarchy when these are set. No match returns false.
            if (vectOfFullNames.Count == 0)
            {
                return false;
            }

            // A single match is written without asking. Several matches go to the ambiguity dialog
            // below.
            if (vectOfFullNames.Count == 1)
            {
                Member member = vectOfFullNames[0];
                // The report manager comes from the document container of the connection chosen at
                // construction time, not from the sheet wrapper used by the caller.
                EPMReportManager reportManagerToTest = EPMExcelReportManagerRepository.GetReportManager(DefaultDocumentConnectionDesc.GetOfficeDocumentContainer());
                string reportList = reportManagerToTest.GetReportList(this.ActiveReportForInputID, member.ID);

                if (reportList.Length > 0)
                {
                    // The member is resolved again by ID against the persisted document before
                    // writing, and the report list is chosen by that ID.
                    EPMFunctionUtils.WriteMemberFormula(RangeToConvert, null, application.GetMemberInfo(member.ID, reportManagerToTest.PersistHelper.UnderlyingObject), null, reportList, application);

                    formulaWritten = true;
                    if (flashIfSucceed)
                    {
                        FunctionUtils.FlashCell(RangeToConvert);
                    }
                }
            }
            else
            {
                // Ambiguous Name Resolution
                List<object> candidateMembers = GetSelecteableMembers(vectOfFullNames, application);

                // The dialog is owned by the default connection's document container. Cancelling
                // it, or confirming with nothing selected, returns false.
                using (ResolveAmbiguousNameDialog ambiguousNames = new ResolveAmbiguousNameDialog(AddInConfiguration.ApplicationLanguage, cellContent, candidateMembers, application, this.DefaultDocumentConnectionDesc.GetOfficeDocumentContainer()))
                {
                    if (UIHelper.ShowDialog(ambiguousNames) == DialogResult.OK)
                    {
                        if (ambiguousNames.selectedItem != null)
                        {
                            //Convert into the formula !
                            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(DefaultDocumentConnectionDesc.GetOfficeDocumentContainer());
                            string reportList = reportManager.GetReportList(this.ActiveReportForInputID, ambiguousNames.selectedItem);

                            if (reportList.Length > 0)
                            {
                                EPMFunctionUtils.WriteMemberFormula(RangeToConvert, null, application.GetMemberInfo(ambiguousNames.selectedItem, reportManager.PersistHelper.UnderlyingObject), null, reportList, application);

                                formulaWritten = true;
                                if (flashIfSucceed)
                                {
                                    FunctionUtils.FlashCell(RangeToConvert);
                                }
                            }
                        }
                    }
                }
            }

            return formulaWritten;
        }


        /// <summary>
        /// Try to parse the cell content in the selected range of cells
        /// and convert them into member formulas
        /// </summary>
        /// <param name="flashIfSucceed"></param>
        /// <returns></returns>
        protected bool ConvertCaptionsIntoFormulaBigVolume( bool flashIfSucceed) 
        {
            // The big-volume counterpart of ConvertCaptionsIntoFormula. Where the selection lies
            // relative to the active report decides whether cells are recognized one by one, as a
            // block of column headers, or as a block of row headers. Without a report, the text
            // and number constants of the selection are handed to FigureOutBlocksAndCreateMembers.
            bool formulaWritten = false;
            _Worksheet workSheet = this.RangeToConvert.Worksheet;
            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(workSheet);
            // The application comes from the active connection, not from the connection chosen in
            // the constructor.
            OlapApplication application = ConnectionManager.GetActiveConnection().GetActiveApplication();
            
            Boolean hasReport = reportManager.HasReport(ActiveReportForInputID);
            // A single cell with a report is converted only when it lies left of, or above, the
            // top-left data cell. With data starting at row 5, column C, a cell at row 4, column G
            // converts, while one at row 6, column D is left alone and false is returned.
            if (RangeToConvert.Count == 1)
            {
                if (hasReport)
                {
                    Report report = reportManager.GetDynamicReport(ActiveReportForInputID) as DynamicReport;
                    Cell topLeftCorner = EPMExcelHelper.GetDataTopLeft(report);
                    Cell cell = new Cell(RangeToConvert);
                    if ((cell.GetCol() < topLeftCorner.GetCol()) || (cell.GetRow() < topLeftCorner.GetRow()))
                    {
                        formulaWritten = this.ConvertCellCaptionIntoFormulaBigVolume(RangeToConvert, application, true, flashIfSucceed, true);
                    }
                }
                else
                {
                    // Without a report every single cell is tried, with hierarchy guessing
                    // enabled.
                    formulaWritten = this.ConvertCellCaptionIntoFormulaBigVolume(RangeToConvert, application, true, flashIfSucceed, true);
                }
            }
            else
            {
                if (hasReport)
                {
                    // check if the active cell region is outside of the report region
                    if (RangeToConvert.Areas.Count > 1)
                    {
                        // For selection with multi ranges we do not try to recognize complex members
                        return false;
                    }
                    
                    // Row and column bounds come from the first area. Selections with several
                    // areas were already rejected above.
                    IDynamicReport dynReport = reportManager.LoadReport(ActiveReportForInputID);
                    int minRow = RangeToConvert.Row;
                    int maxRow = minRow + RangeToConvert.Rows.Count - 1;
                    int minCol = RangeToConvert.Column;
                    int maxCol = minCol + RangeToConvert.Columns.Count - 1;

                    // Determine if Range is above non-Blank Columns
                    if (maxRow < dynReport.AcrossAxis.Top - 2)
                    {
                        // A block ending more than two rows above the across axis is converted
                        // cell by cell. With AcrossAxis.Top at 10, a block ending on row 7
                        // qualifies and one ending on row 8 does not. Hierarchy guessing and
                        // description skipping are both off for these cells.
                        foreach (Range currRange in RangeToConvert.Cells)
                        {
                            // The OR keeps the result true once any cell was written, and every
                            // cell is still processed because the conversion call comes first.
                            formulaWritten = this.ConvertCellCaptionIntoFormulaBigVolume(currRange, application, false, flashIfSucceed, false) || formulaWritten;
                        }
                    }
                    else
                    {
                        // Determine if Range is left Blank Rows
                        if (maxRow < dynReport.DownAxis.Top && (dynReport.IsDownAxisOnTheRight() ? maxCol < dynReport.DownAxis.Left : minCol > dynReport.DownAxis.Right))
                        {
                            // A block above the down axis and beside it is taken as column headers
                            // (isDown false). With the down axis on the right, the block must end
                            // left of it; otherwise it must start right of it. The user picks one
                            // hierarchy per row of the block.
                            List<ElementContainer> vectOfHier = GetHierarchiesOrDim(RangeToConvert, false, application, dynReport);
                            // VECTOR_SAFE_ACCESS
                            if (vectOfHier == null)
                            {
                                // A cancelled picker returns null and ends the conversion with
                                // false. Nothing has been written at that point.
                                return false;
                            }
                            var rowRangesList = new List<Range>() {RangeToConvert};
                            // The block is passed as a one-item list. Index 0 is ignored here
                            // because a report is given, and CreateNotYetRecognizedMembers then
                            // computes positions from the report's axes.
                            formulaWritten = this.CreateNotYetRecognizedMembers(application, dynReport, reportManager, rowRangesList, 0, vectOfHier, false, flashIfSucceed, FPMXlGlobals.SkipDescriptionRecognitionForSeveralCells);
                        }
                        // Determine if Range is below blank Columns
                        else if (maxCol < dynReport.AcrossAxis.Left && minRow > dynReport.AcrossAxis.Bottom)
                        {
                            // A block left of the across axis and below it is taken as row headers
                            // (isDown true), with one hierarchy per column.
                            List<ElementContainer> vectOfHier = GetHierarchiesOrDim(RangeToConvert, true, application, dynReport);
                            // VECTOR_SAFE_ACCESS
                            if (vectOfHier == null)
                            {
                                return false;
                            }
                            var rowRangesList = new List<Range>() {RangeToConvert};
                            formulaWritten = this.CreateNotYetRecognizedMembers(application, dynReport, reportManager, rowRangesList, 0, vectOfHier, true, flashIfSucceed, FPMXlGlobals.SkipDescriptionRecognitionForSeveralCells);
                        }
                        else
                        {
                            // Any other position overlaps the report's headers or data, so nothing
                            // is converted.
                            return false;
                        }
                    }
                }
                else
                {
                    // Without a report, only constant cells are kept: text values and numbers,
                    // collected separately. Excel raises an error from SpecialCells when no cell
                    // matches, and the empty catches turn that into a null range.
                    try
                    {
                        Range fn = null;
                        Range sc = null;
                        try
                        {
                            fn = RangeToConvert.SpecialCells(XlCellType.xlCellTypeConstants, XlSpecialCellsValue.xlTextValues);
                        }
                        catch
                        {
                        }
                        try
                        {
                            sc = RangeToConvert.SpecialCells(XlCellType.xlCellTypeConstants, XlSpecialCellsValue.xlNumbers);
                        }
                        catch
                        {
                        }
                        Range curRange = null;
                        // When both kinds exist they are merged into one range. The 28
                        // Type.Missing values fill the optional parameters of Union. If the union
                        // fails, only the text cells are kept.
                        if ((fn != null) && (sc != null))
                        {
                            try
                            {
                                curRange = OfficeApplicationManager.GetExcelApplication().Application.Union(fn, sc, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                            }
                            catch
                            {
                                curRange = fn;
                            }
                        }
                        else
                        {
                            // With only one kind present, that kind is used. With neither,
                            // curRange stays null and false is returned.
                            if (fn == null)
                            {
                                curRange = sc;
                            }
                            else
                            {
                                curRange = fn;
                            }
                        }
                        // Formula cells and blanks are left out of the range handed on, so only
                        // typed constants are recognized.
                        if (curRange != null)
                        {
                            // perhaps the selection are not all in a column or a row
                            formulaWritten = FigureOutBlocksAndCreateMembers(application, curRange, flashIfSucceed,FPMXlGlobals.SkipDescriptionRecognitionForSeveralCells);
                        }
                    }
                    catch {
                        // no member recognition
                        return false;
                    }
                }
            }
            return formulaWritten;
        }


        /// <summary>
        /// This method split the selection by the right axis
        /// </summary>
        /// <param name="application"></param>
        /// <param name="RangeToConvert"></param>
        /// <param name="flashIfSucceed"></param>
        /// <param name="skipDescriptionRecognitionForSeveralCells"></param>
        /// <returns></returns>
        private bool FigureOutBlocksAndCreateMembers(OlapApplication application, Range RangeToConvert, bool flashIfSucceed, bool skipDescriptionRecognitionForSeveralCells)
        {
            // Decides how the cells of a selection map to hierarchies and writes their member
            // formulas. When the sheet already holds member formulas and the selection is a single
            // area, one axis is chosen by position and shape. Otherwise the areas are classified
            // into a row block, a column block and page areas, which are handled separately.
            bool formulaWritten = false;

            // Find the axi of the existing report
            Int32 existingAxisFirstRow, existingAxisFirstCol, existingAxisLastRow, existingAxisLastCol;
            // The extents of the existing member formulas on the sheet are measured first. All
            // four values stay -1 when the sheet has none.
            this.FigureOutExistingAxisPos(RangeToConvert.Worksheet, out existingAxisFirstRow, out existingAxisFirstCol, out existingAxisLastRow, out existingAxisLastCol);

            int firstRow = RangeToConvert.Row;
            int firstCol = RangeToConvert.Column;
            int lastRow = RangeToConvert.Rows.Count + firstRow - 1;
            int lastCol = RangeToConvert.Columns.Count + firstCol - 1;

            // isDown stays null when the selection is neither above-right nor below-left of the
            // existing formulas.
            bool? isDown = null;

            // This branch needs existing member formulas and a selection made of one area.
            // Anything else goes to the multi-area classification below.
            if (existingAxisFirstRow > 0 && RangeToConvert.Areas.Count == 1)
            {
                // A selection ending above the existing formulas and starting right of them is
                // treated as a column axis. One starting below and ending left of them is treated
                // as a row axis, which is also the default.
                if (lastRow < existingAxisFirstRow && firstCol > existingAxisLastCol)
                {
                    isDown = true;
                }

                if (firstRow > existingAxisLastRow && lastCol < existingAxisFirstCol)
                {
                    isDown = false;
                }

                AXIS_TYPE axisType = AXIS_TYPE.ROW_AXIS;
                if (isDown != null && isDown == true)
                {
                    axisType = AXIS_TYPE.COLUMN_AXIS;
                }

                // Shape overrides position. A selection wider than tall, such as 2 rows by 5
                // columns, is always treated as a column axis, even below and left of the existing
                // formulas.
                if (HasMoreColsThanRows(RangeToConvert))
                {
                    axisType = AXIS_TYPE.COLUMN_AXIS;
                }

                // If it fits with one result axis we just do dimension fitting
                var hierarchies = GetHierarchiesOrDim(RangeToConvert, axisType == AXIS_TYPE.ROW_AXIS, application, null);

                // VECTOR_SAFE_ACCESS
                if (hierarchies == null)
                {
                    // A cancelled picker returns null and ends without writing anything.
                    return false;
                }

                // With no report, this index is the base for picking the hierarchy of a cell. For
                // a row axis starting at column C (3), a caption in the second column of the block
                // gets index 3 + 2 - 3 - 1 = 1, the second hierarchy picked.
                int axisFirstIndex = axisType == AXIS_TYPE.ROW_AXIS ? RangeToConvert.Column : RangeToConvert.Row;

                // then use this axisType hierarchy or dimension to split the blocks
                var rowRangesList = new List<Range>() {RangeToConvert};
                formulaWritten = this.CreateNotYetRecognizedMembers(application, null, null, rowRangesList, axisFirstIndex, hierarchies, axisType == AXIS_TYPE.ROW_AXIS, flashIfSucceed,skipDescriptionRecognitionForSeveralCells);
                
            }
            else // there is no report : always adding members in row - also handles where RangeToConvert.Areas.Count > 1
            {
                // We extract all the areas
                int areaNumber = RangeToConvert.Areas.Count;
                // Without existing formulas, or with several areas, each area gets a position
                // record holding its last row, first column and original index. These records are
                // sorted and then reversed, so the areas are visited in the reverse of AreaPos's
                // own ordering.
                List<Range> areas = ScanningSession.GetAreas(RangeToConvert);
                int areaIndex = 0;
                List<int> rangeToUse = new List<int>();

                List<AreaPos> areaPosList = new List<AreaPos>();
                foreach (Range currRange in areas)
                {
                    areaPosList.Add(new AreaPos(currRange.Row + currRange.Rows.Count - 1, currRange.Column, areaIndex, false));
                    areaIndex++;
                }
                areaPosList.Sort();
                areaPosList.Reverse();

                // The counters below start at -1, meaning "not set yet". The classification fills
                // them as areas are visited.
                int areaPosListCount = -1;
                int pageAreaIndex = -1;
                int rowAxisFirstCol = -1;
                int rowAxisLastCol = -1;
                int rowAxisLastRow = -1;
                int rowAxisFirstRow = -1;
                int columnAxisFirstRow = -1;
                int columnAxisLastRow = -1;
                int columnAxisFirstCol = -1;
                int columnAxisLastCol = -1;
                int rowAxisAreaIndex = -1;
                int columnAxisAreaIndex = -1;

                int aCurrFirstRow = -1;
                int aCurrLastRow = -1;
                int aCurrFirstCol = -1;
                int aCurrLastCol = -1;
                // Areas are sorted into at most three groups. The first area always starts the row
                // block. Later areas join it while no column block exists and they start at or
                // below the row block's first row, or end in its last column. Other areas form the
                // column block, and the first area fitting neither group marks where page areas
                // begin.
                foreach (AreaPos areaPos in areaPosList)
                {
                    aCurrFirstRow = -1;
                    aCurrLastRow = -1;
                    aCurrFirstCol = -1;
                    aCurrLastCol = -1;
                    areaPosListCount++;
                    Range currRange = areas[areaPos.AreaIndex];
                    aCurrFirstRow = currRange.Row;
                    aCurrLastRow = aCurrFirstRow + currRange.Rows.Count - 1;
                    aCurrFirstCol = currRange.Column;
                    aCurrLastCol = aCurrFirstCol + currRange.Columns.Count - 1;
                    if (rowAxisLastRow == -1 || (columnAxisLastCol == -1 && (aCurrFirstRow >= rowAxisFirstRow || aCurrLastCol == rowAxisLastCol)))
                    {
                        // Joining an area widens the row block to cover it. The block's bounds are
                        // the smallest first row and column and the largest last row and column
                        // seen so far.
                        if ((rowAxisFirstRow < 0) || (rowAxisFirstRow > aCurrFirstRow))
                        {
                            rowAxisFirstRow = aCurrFirstRow;
                        }
                        if ((rowAxisFirstCol < 0) || (rowAxisFirstCol > aCurrFirstCol))
                        {
                            rowAxisFirstCol = aCurrFirstCol;
                        }
                        if ((rowAxisLastRow < 0) || (aCurrLastRow > rowAxisLastRow))
                        {
                            rowAxisLastRow = aCurrLastRow;
                        }
                        if ((rowAxisLastCol < 0) || (aCurrLastCol > rowAxisLastCol))
                        {
                            rowAxisLastCol = aCurrLastCol;
                        }
                        // The row block's starting position in the sorted list is recorded once,
                        // at its first area.
                        if (rowAxisAreaIndex == -1)
                        {
                            rowAxisAreaIndex = areaPosListCount;
                        }
                    }
                    else if ((columnAxisLastCol == -1) || (aCurrFirstRow >= columnAxisFirstRow) || ((aCurrFirstRow < columnAxisFirstRow) && (aCurrLastRow >= columnAxisFirstRow - 1) && ((aCurrFirstCol > rowAxisFirstCol) || (columnAxisFirstCol < rowAxisLastCol))))
                    {
                        if ((columnAxisFirstRow < 0) || (columnAxisFirstRow > aCurrFirstRow))
                        {
                            columnAxisFirstRow = aCurrFirstRow;
                        }
                        if ((columnAxisFirstCol < 0) || (columnAxisFirstCol > aCurrFirstCol))
                        {
                            columnAxisFirstCol = aCurrFirstCol;
                        }
                        if ((columnAxisLastCol < 0) || (aCurrLastCol > columnAxisLastCol))
                        {
                            columnAxisLastCol = aCurrLastCol;
                        }
                        if ((columnAxisLastRow < 0) || (aCurrLastRow > columnAxisLastRow))
                        {
                            columnAxisLastRow = aCurrLastRow;
                        }
                        if (columnAxisAreaIndex == -1)
                        {
                            columnAxisAreaIndex = areaPosListCount;
                        }
                    }
                    else if (pageAreaIndex == -1)
                    {
                        // Only the first area that fits neither block is remembered. Page handling
                        // starts from there.
                        pageAreaIndex = areaPosListCount;
                    }
                }

                // lastAreaIndex is the last position in the sorted list. The column-block loops
                // below walk backwards from it.
                int lastAreaIndex = areaPosListCount;
                // Page areas are converted cell by cell without hierarchy guessing. A page
                // position of 0 is not handled here, because that slot always belongs to the row
                // block.
                if (pageAreaIndex > 0)
                {
                    // Page header areas are converted cell by cell
                    for (int currRangeIndex = pageAreaIndex; currRangeIndex < areaNumber - rangeToUse.Count; currRangeIndex++)
                    {
                        Range range = areas[areaPosList[currRangeIndex].AreaIndex];
                        foreach (Range currCell in range.Cells)
                        {
                            this.ConvertCellCaptionIntoFormulaBigVolume(currCell, application, false, flashIfSucceed, false);
                        }
                    }
                    // When pages were found, the column-block walk starts one position earlier.
                    lastAreaIndex = areaPosListCount - 1;
                }

                // Row-block areas run from their first position up to the column block's first
                // position, or to the end of the list when there is no column block.
                int rowAxisEndIndex = columnAxisAreaIndex >= 0 ? columnAxisAreaIndex : areaPosList.Count;
                List<ElementContainer> rowHierarchies = null;
                // Without a row block nothing is converted and false is returned, even when a
                // column block exists.
                if (rowAxisFirstRow > 0 && rowAxisLastRow > 0)
                {
                    Dictionary<int, Hierarchy> columnIndexToHierarchyDictionary = new Dictionary<int, Hierarchy>();
                    List<int> columnIndexList = new List<int>();
                    for (int currRangeIndex = rowAxisAreaIndex; currRangeIndex < rowAxisEndIndex; currRangeIndex++)
                    {
                        Range range = areas[areaPosList[currRangeIndex].AreaIndex];
                        for (int currCol = range.Column; currCol < (range.Columns.Count + range.Column); currCol++)
                        {
                            // Each column used by a row-block area is listed once. The list is
                            // then sorted, so the picker asks for the hierarchies from left to
                            // right.
                            if (!columnIndexList.Contains(currCol))
                            {
                                columnIndexList.Add(currCol);
                            }
                        }
                    }

                    columnIndexList.Sort();

                    // One hierarchy is asked for per column. The tooltip caption is read from the
                    // row block's rows. A cancel returns null and ends with false before anything
                    // is written.
                    rowHierarchies = GetHierarchiesOrDim(RangeToConvert.Worksheet, rowAxisFirstRow, rowAxisLastRow, columnIndexList, true, application);
                    if (rowHierarchies == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                // A column block exists only when both its first and last columns were set.
                if (columnAxisLastCol > 0 && columnAxisFirstCol > 0)
                {
                    List<int> rowIndexList = new List<int>();
                    // The rows used by the column-block areas are collected the same way, walking
                    // from lastAreaIndex back to the block's first position.
                    for (int currRangeIndex = lastAreaIndex; currRangeIndex >= columnAxisAreaIndex; currRangeIndex--)
                    {
                        Range range = areas[areaPosList[currRangeIndex].AreaIndex];
                        for (int currRow = range.Row; currRow < (range.Rows.Count + range.Row); currRow++)
                        {
                            if (!rowIndexList.Contains(currRow))
                            {
                                rowIndexList.Add(currRow);
                            }
                        }
                    }

                    rowIndexList.Sort();

                    List<ElementContainer> columnHierarchies = GetHierarchiesOrDim(RangeToConvert.Worksheet, columnAxisFirstCol, columnAxisLastCol, rowIndexList, false, application);
                    if (columnHierarchies == null)
                    {
                        return false;
                    }
                    // The column areas are listed in the same reverse order. The block's first row
                    // is the index base for picking the hierarchy of each caption.
                    var columnRangesList = new List<Range>();
                    for (int currRangeIndex = lastAreaIndex; currRangeIndex >= columnAxisAreaIndex; currRangeIndex--)
                    {
                        columnRangesList.Add(areas[areaPosList[currRangeIndex].AreaIndex]);
                    }
                    // Column-header members are written before row-header members, and both use
                    // the active report ID as the report list because no report manager is passed.
                    formulaWritten = CreateNotYetRecognizedMembers(application, null, null, columnRangesList, columnAxisFirstRow, columnHierarchies, false, flashIfSucceed, skipDescriptionRecognitionForSeveralCells);
                }

                if (rowAxisFirstRow > 0 && rowAxisLastRow > 0)
                {
                    var rowRangesList = new List<Range>();
                    for (int currRangeIndex = rowAxisAreaIndex; currRangeIndex < rowAxisEndIndex; currRangeIndex++)
                    {
                        rowRangesList.Add(areas[areaPosList[currRangeIndex].AreaIndex]);
                    }
                    // The OR keeps a true result from the column block even if no row caption is
                    // recognized.
                    formulaWritten = CreateNotYetRecognizedMembers(application, null, null, rowRangesList, rowAxisFirstCol, rowHierarchies, true, flashIfSucceed, skipDescriptionRecognitionForSeveralCells) || formulaWritten;
                }
            }

            return formulaWritten;
        }

        /// <summary>
        /// This uses the list of hierarchies passed in.  The list accounts for the 
        /// unique hierarchies used in top-most cells of a grouping on a spreadsheet, 
        /// where possible
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="firstIndex"></param>
        /// <param name="lastIndex"></param>
        /// <param name="hierIndexes"></param>
        /// <param name="isDown"></param>
        /// <param name="application"></param>
        /// <returns></returns>
        private List<ElementContainer> GetHierarchiesOrDim(Worksheet sheet, int firstIndex, int lastIndex, List<int> hierIndexes, bool isDown, OlapApplication application)
        {
            // make sure the hierIndexes list is already sorted
            List<ElementContainer> vectAnswer = new List<ElementContainer>();
            
            Dictionary<int, string> allCaptions = new Dictionary<int, string>();
            // Get each caption where you're expected to place it
            foreach (int currColIndex in hierIndexes)
            {
                // One picker is shown per listed index. Its tooltip shows the first non-empty
                // caption found along the block at that index, so the user can see which column or
                // row is meant.
                string nonEmptyCaption = this.GetNonEmptyCaption(sheet, firstIndex, lastIndex, currColIndex, isDown);

                string localFilterTooltip = string.Empty;
                // The wording asks for a dimension when members can be mixed, and for a hierarchy
                // otherwise.
                if (application.CanMixHierarchyMembers)
                {
                    localFilterTooltip = string.Format(
                        Resources.SelectDimensionForMemberRecognition,
                        isDown ? Resources.RowAxis : Resources.ColumnAxis,
                        nonEmptyCaption);
                }
                else
                {
                    localFilterTooltip = string.Format(
                        Resources.SelectHierarchyForMemberRecognition,
                        isDown ? Resources.RowAxis : Resources.ColumnAxis,
                        nonEmptyCaption);
                }
                string selectorDisplay = application.CanMixHierarchyMembers ? Resources.DimensionSelector : Resources.HierarchySelector;
                DimensionPickerResult pickerResult = WPFUILayer.View.Factories.DimensionPickerFactory.ShowDialog(
                    ConnectionManager.GetConnection(application),
                    string.Empty,
                    string.Empty,
                    localFilterTooltip,
                    HierarchyUsage.Nothing,
                    selectorDisplay);
                // A cancelled picker aborts the whole list with null, so callers write nothing
                // rather than using a partial mapping.
                if (pickerResult != null)
                {
                    vectAnswer.Add(pickerResult.Element as ElementContainer);
                }
                else
                {
                    // no more user action..?	
                    return null;
                }
            }

            // Entries are in the order of hierIndexes, which callers have sorted, so entry k
            // belongs to the k-th listed column or row.
            return vectAnswer;
        }

        /// <summary>
        /// Scans from firstIndex to lastIndex along the axis at the fixed opposite index and
        /// returns the first usable caption with its A1 address. With isDown true the scan walks
        /// down one column, otherwise along one row. For example, it may return "Sales (B4)". An
        /// empty string comes back when nothing usable is found.
        /// </summary>
        private string GetNonEmptyCaption(Worksheet sheet, int firstIndex, int lastIndex, int oppositeIndex, bool isDown)
        {
            for (int currColIndex = firstIndex; currColIndex <= lastIndex; currColIndex++)
            {
                // RangeUtil.GetRangeDesc takes row then column, so for isDown the scanning index
                // is used as the row.
                Range bestColRange = sheet.get_Range(RangeUtil.GetRangeDesc(isDown ? currColIndex : oppositeIndex, isDown ? oppositeIndex : currColIndex));
                Object objCaption = bestColRange.Value2;

                // A null Value2 means an empty cell, which is skipped.
                if (objCaption != null)
                {
                    string nonEmptyCaption = bestColRange.Value2 as string;

                    if (string.IsNullOrEmpty(nonEmptyCaption))
                    {
                        // A non-string value, such as a number, falls back to the formula text, so
                        // 42 is shown as "42". Cells holding an EPM formula give no caption and
                        // are skipped.
                        if (!Convert.ToBoolean(bestColRange.HasFormulaEpm()))
                        {
                            nonEmptyCaption = bestColRange.Formula as string;
                        }
                    }

                    if (!string.IsNullOrEmpty(nonEmptyCaption))
                    {
                        return nonEmptyCaption + " (" + bestColRange.get_Address(false, false, XlReferenceStyle.xlA1) + ")";
                    }
                }
            }

            return string.Empty;
        }

        private bool HasMoreColsThanRows(Range RangeToConvert)
        {
            // Compares the row and column counts of the range. A 2-row by 5-column range gives
            // true, and a square one gives false.
            return RangeToConvert.Rows.Count < RangeToConvert.Columns.Count;
        }

        /// <summary>
        /// figure out the existing axis pos by looking for the max
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="existingAxisFirstRow"></param>
        /// <param name="existingAxisFirstCol"></param>
        /// <param name="existingAxisLastRow"></param>
        /// <param name="existingAxisLastCol"></param>
        private void FigureOutExistingAxisPos(Worksheet worksheet, out Int32 existingAxisFirstRow, out Int32 existingAxisFirstCol, out Int32 existingAxisLastRow, out Int32 existingAxisLastCol)
        {
            // All four bounds start at -1. Callers read -1 as "no member formulas on this sheet".
            existingAxisFirstRow = existingAxisFirstCol = existingAxisLastRow = existingAxisLastCol = -1;

            try
            {
                // We get all the formula cells having text values
                Range range = worksheet.UsedRange.SpecialCells(XlCellType.xlCellTypeFormulas, XlSpecialCellsValue.xlTextValues);
                // Only formula cells with text results in the used range are considered. Excel
                // raises an error from SpecialCells when there are none, and the catch below
                // leaves all bounds at -1.
                foreach (Range currRng in range.Areas)
                {
                    Int32 firstRow = -1, firstCol = -1, lastRow = -1, lastCol = -1;
                    Array reportArray = null;
                    bool isHead = false, isRow = false;
                    // Each area that GetAreaValidIndexes accepts reports its own bounds. These are
                    // merged into the overall smallest first row and column and largest last row
                    // and column. The first accepted area sets all four values as given, and later
                    // values that are not positive are ignored.
                    if (SheetReport.GetAreaValidIndexes(currRng, worksheet, ref lastRow, ref firstCol, ref firstRow, ref lastCol, true, string.Empty, true, ref reportArray, ref isHead, ref isRow))
                    {
                        if (existingAxisFirstRow < 0)
                        {
                            existingAxisFirstRow = firstRow;
                        }
                        else
                        {
                            if (firstRow > 0 && firstRow < existingAxisFirstRow)
                            {
                                existingAxisFirstRow = firstRow;
                            }
                        }
                        if (existingAxisFirstCol < 0)
                        {
                            existingAxisFirstCol = firstCol;
                        }
                        else
                        {
                            if (firstCol > 0 && firstCol < existingAxisFirstCol)
                            {
                                existingAxisFirstCol = firstCol;
                            }
                        }
                        if (existingAxisLastRow < 0)
                        {
                            existingAxisLastRow = lastRow;
                        }
                        else
                        {
                            if (lastRow > 0 && lastRow > existingAxisLastRow)
                            {
                                existingAxisLastRow = lastRow;
                            }
                        }
                        if (existingAxisLastCol < 0)
                        {
                            existingAxisLastCol = lastCol;
                        }
                        else
                        {
                            if (lastCol > 0 && lastCol > existingAxisLastCol)
                            {
                                existingAxisLastCol = lastCol;
                            }
                        }
                    }
                }
            }
            catch
            {
                // no members yet in sheet
            }
        }

        /// <summary>
        /// Recognizes the captions of the given ranges within the hierarchies of the axis and
        /// writes the member formulas
        /// </summary>
        /// <param name="application"></param>
        /// <param name="currReport"></param>
        /// <param name="reportManager"></param>
        /// <param name="rangeList"></param>
        /// <param name="axisFirstIndex"></param>
        /// <param name="axisHierarchies"></param>
        /// <param name="isDown"></param>
        /// <param name="flashIfSucceed"></param>
        /// <param name="skipDescriptionRecognitionForSeveralCells"></param>
        protected bool CreateNotYetRecognizedMembers(OlapApplication application, IDynamicReport currReport, EPMReportManager reportManager, List<Range> rangeList, Int32 axisFirstIndex, List<ElementContainer> axisHierarchies, bool isDown, bool flashIfSucceed, bool skipDescriptionRecognitionForSeveralCells)
        {
            // Structure
            Dictionary<Hierarchy, Dictionary<Cell, string>> hierarchyToMemberStringDictionary = new Dictionary<Hierarchy, Dictionary<Cell, string>>();
            
            // Fills in member formulas for captions in the given ranges. Each caption is first
            // assigned a hierarchy from axisHierarchies by its position along the axis. Then, for
            // each hierarchy, captions are matched by known names and the rest are queried from
            // the connection in one batch. Returns true when at least one formula was written.
            if (rangeList == null || rangeList.Count == 0)
            {
                // VECTOR_SAFE_ACCESS
                return false;
            }
            // navigate through each cell definition
            _Worksheet worksheet = rangeList[0].Worksheet;
            // Every range is read on the worksheet of the first range. Each range contributes its
            // captions to the same per-hierarchy map.
            foreach (Range currRange in rangeList)
            {
                // A one-cell range always maps to the first hierarchy. Only string values count,
                // so a single numeric cell is ignored.
                if (currRange.Count == 1)
                {
                    Object objCaption = currRange.Value2;
                    if (objCaption != null && objCaption is string)
                    {
                        // The element is cast to Hierarchy. When a dimension was picked instead,
                        // the cast gives null.
                        Hierarchy currHierarchy = axisHierarchies[0] as Hierarchy;

                        Dictionary<Cell, string> currentDictionary = null;
                        if (!hierarchyToMemberStringDictionary.ContainsKey(currHierarchy))
                        {
                            hierarchyToMemberStringDictionary.Add(currHierarchy, new Dictionary<Cell, string>());
                        }
                        currentDictionary = hierarchyToMemberStringDictionary[currHierarchy];

                        string strCaption = objCaption as string;
                        currentDictionary.Add(new Cell(currRange.Row, currRange.Column), strCaption);
                    }
                }
                else
                {
                    // Value2 of a multi-cell range is a 1-based two-dimensional array. A null or
                    // non-array value ends the whole method with false.
                    Object[,] content = currRange.Value2 as Object[,];
                    if (content == null) // reads an empty cell
                    {
                        // VECTOR_SAFE_ACCESS
                        return false;
                    }
                    if (content.Rank != 2)
                    {
                        // VECTOR_SAFE_ACCESS
                        return false;
                    }
                    int maxRow = content.GetUpperBound(0);
                    int maxCol = content.GetUpperBound(1);
                    int firstCol = currRange.Column;
                    int firstRow = currRange.Row;

                    int globalMin;
                    if (currReport != null)
                    {
                        // With a report, the base is the smaller of the axis start and the range
                        // start. For a row axis with DownAxis.Left at 2 and a block starting at
                        // column 5, the first column gets index 5 + 1 - 2 - 1 = 3, the fourth
                        // entry of axisHierarchies. This matches the list built by
                        // GetHierarchiesOrDim, which starts at the earlier of the two positions.
                        globalMin = Math.Min(isDown ? currReport.DownAxis.Left : currReport.AcrossAxis.Top, isDown ? firstCol : firstRow);
                    }
                    else
                    {
                        // Without a report, the caller's index is the base, usually the first
                        // column or row of the block.
                        globalMin = axisFirstIndex;
                    }

                    // Check for captions, return if none
                    int[] index = new int[2];
                    for (int i = 1; i <= maxRow; i++)
                    {
                        for (int j = 1; j <= maxCol; j++)
                        {
                            index[0] = i;
                            index[1] = j;

                            Object objCaption = content.GetValue(index);
                            if (objCaption != null)
                            {
                                string strCaption = objCaption as string;
                                // Non-string values, such as numbers, are read from the cell's
                                // formula text instead.
                                if (strCaption == null)
                                {
                                    Range rngCurrent = currRange.Cells[i, j] as Range;
                                    strCaption = rngCurrent.Formula as string;
                                }
                                if (!string.IsNullOrEmpty(strCaption))
                                {
                                    int hierarchyIndex = isDown ? firstCol + j - globalMin : firstRow + i - globalMin;
                                    // Adjust by 1 for the 0 base in the axisHierarchies index list
                                    hierarchyIndex -= 1;
                                    // A position beyond the number of picked hierarchies has no
                                    // entry in axisHierarchies.
                                    Hierarchy currHierarchy = axisHierarchies[hierarchyIndex] as Hierarchy;
                                    
                                    Dictionary<Cell, string> currentDictionary = null;
                                    if (!hierarchyToMemberStringDictionary.ContainsKey(currHierarchy))
                                    {
                                        hierarchyToMemberStringDictionary.Add(currHierarchy, new Dictionary<Cell, string>());
                                    }
                                    currentDictionary = hierarchyToMemberStringDictionary[currHierarchy];
                                    // The cell is stored under its sheet position, found by
                                    // shifting the 1-based array indices by the range's first row
                                    // and column.
                                    currentDictionary.Add(new Cell(firstRow + i - 1, firstCol + j - 1), strCaption);
                                }
                            }
                        }
                    }
                }
            }

            // Check and create formulas
            // Note that each Hierarchy is processed independently
            bool anyFormulaCreated = false;
            // Hierarchies are handled independently. The loading box, the style creation and the
            // report list are all per hierarchy.
            foreach (KeyValuePair<Hierarchy, Dictionary<Cell, string>> currCaptions in hierarchyToMemberStringDictionary)
            {
                Hierarchy hierarchy = currCaptions.Key;
                List<string> currStringsMembersNotFound = new List<string>();
                Dictionary<string, Member> vectOfFullNamesHierarchy = new Dictionary<string, Member>();

                // A caption is first matched against names the application already knows. The
                // first candidate in the current hierarchy wins. Captions without such a candidate
                // are kept for the server query.
                foreach (string currCaptionString in currCaptions.Value.Values)
                {
                    List<Member> matchingMembers = application.GetMembersOfName(currCaptionString, EPMExcelSheet);
                    Member currMember = null;
                    // Reduce matching members to those within the right hierarchy, if possible
                    if (matchingMembers != null)
                    {
                        currMember = matchingMembers.FirstOrDefault(m => m.Hierarchy == hierarchy);
                    }
                    if (currMember != null)
                    {
                        // A caption found in several cells is stored once. All of those cells pick
                        // up the same member later.
                        if (!vectOfFullNamesHierarchy.ContainsKey(currCaptionString))
                        {
                            vectOfFullNamesHierarchy.Add(currCaptionString, currMember);
                        }
                    }
                    else
                    {
                        currStringsMembersNotFound.Add(currCaptionString);
                    }
                }

                // Dictionary of memberStrings to Members
                Dictionary<string, Member> allMembersRecognized = null;

                // List to store all non recognized strings
                List<string> nonDescriptionStrings = new List<string>();

                // The server is queried only when some captions remain unmatched. All of them go
                // in one call, restricted to this hierarchy and its dimension.
                if (currStringsMembersNotFound.Count > 0)
                {
                    try
                    {
                        // The handlers are attached only while the query runs. The finally block
                        // detaches them and hides the loading box even when the query throws.
                        EPMReportManager.LoadingUIShow += new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                        EPMReportManager.LoadingUIHide += new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                        MessageManager.MessageRequested += new EventHandler(AddIn.MessageRequested);

                        string tagText = string.Format("{0}/{1}", ((hierarchy.Parent as Dimension).Caption), hierarchy.Caption);
                        string messageText = string.Format(Resources.RecognizingMembers, tagText);
                        LoadBox.Show(messageText, true);

                        // Besides the usual arguments, this overload receives
                        // nonDescriptionStrings. Its entries later decide which unmatched cells
                        // get the unrecognized style. The last argument lets description matching
                        // be skipped for several cells at once.
                        allMembersRecognized = ConnectionManager.GetConnection(application).QueryMembers(
                            currStringsMembersNotFound,
                            SearchOption.Once,
                            "Caption",
                            hierarchy.Parent as Dimension,
                            hierarchy,
                            null,
                            true,
                            null, null,
                            nonDescriptionStrings,
                            application,
                            null,
                            skipDescriptionRecognitionForSeveralCells);
                    }
                    finally
                    {
                        LoadBox.Hide();
                        EPMReportManager.LoadingUIShow -= new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                        EPMReportManager.LoadingUIHide -= new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                        MessageManager.MessageRequested -= new EventHandler(AddIn.MessageRequested);
                    }
                }

                // The unrecognized style exists in the workbook only when the user preference asks
                // for it and at least one string was reported.
                bool displayStylingForUnrecognized = Persistence.UserPreferenceHelperBase.CreateStyleForUnrecognizedMembers;
                if (displayStylingForUnrecognized && nonDescriptionStrings.Count > 0)
                {
                    EPMExcelHelper.CreateEPMCellStyle("EPMUnrecognizedMember", worksheet.Parent as _Workbook);
                }

                // Loop through all the strings and the corresponding cells
                if (allMembersRecognized != null || vectOfFullNamesHierarchy.Count > 0)
                {
                    // Cells are revisited only when something was recognized for this hierarchy.
                    // If nothing was, no cell of the hierarchy is written or styled.
                    foreach (var cellToString in currCaptions.Value)
                    {
                        Member recognizedMember = null;

                        // A server result takes precedence over a name match for the same caption.
                        if (allMembersRecognized != null && allMembersRecognized.ContainsKey(cellToString.Value))
                        {
                            recognizedMember = allMembersRecognized[cellToString.Value];
                        }
                        else
                        {
                            if(vectOfFullNamesHierarchy.ContainsKey(cellToString.Value))
                            {
                                recognizedMember = vectOfFullNamesHierarchy[cellToString.Value];
                            }
                        }

                        if (recognizedMember != null)
                        {
                            // Without a report manager, the active report ID itself is used as the
                            // report list. With one, the list is chosen by the hierarchy's
                            // dimension, and an empty list skips the cell.
                            string reportList = ActiveReportForInputID;
                            if (reportManager != null)
                            {
                                reportList = reportManager.GetReportList(ActiveReportForInputID, hierarchy.Parent as Dimension);
                            }

                            if (reportList.Length > 0)
                            {
                                Range memberRange = cellToString.Key.GetRange(worksheet);
                                EPMFunctionUtils.WriteMemberFormula(memberRange, null, recognizedMember, null, reportList, application);
                                // Each written cell loses any earlier unrecognized styling.
                                EPMExcelHelper.SetUnrecognizedStyle(memberRange, false);
                                anyFormulaCreated = true;
                            }
                        }
                        else
                        {
                            // lock the caption in
                            if (displayStylingForUnrecognized && nonDescriptionStrings.Contains(cellToString.Value))
                            {
                                // Only captions reported in nonDescriptionStrings are marked as
                                // unrecognized. Other unmatched cells keep their current style.
                                Range range = cellToString.Key.GetRange(worksheet);
                                EPMExcelHelper.SetUnrecognizedStyle(range, true);
                            }
                        }
                    }
                }
            }

            return anyFormulaCreated;
        }

        /// <summary>
        /// Asks the user for the hierarchies or dimensions of the rows or columns of a selection
        /// </summary>
        /// <param name="currRange"></param>
        /// <param name="isDown"></param>
        /// <param name="application"></param>
        /// <param name="dynReport"></param>
        /// <returns></returns>
        protected List<ElementContainer> GetHierarchiesOrDim(Range currRange, bool isDown, OlapApplication application, IDynamicReport dynReport)
        {
            // Builds the ordered list of hierarchies or dimensions for the columns (isDown) or
            // rows of a selection. Positions before the report axis are picked by the user, the
            // report's own axis hierarchies or dimensions fill its span, and positions after the
            // axis are picked again. Without a report, every position of the selection is picked.
            List<ElementContainer> vectAnswer = new List<ElementContainer>();

            // Loop through the columns
            int firstIndex = isDown ? currRange.Column : currRange.Row;
            // For isDown the positions are columns. A selection B3:D9 gives first index 2 and last
            // index 4. Otherwise they are rows 3 to 9.
            int lastIndex = firstIndex + (isDown ? currRange.Columns.Count : currRange.Rows.Count) - 1;
            // Without a report, this start makes the final loop cover every position from
            // firstIndex to lastIndex.
            int previousLastOffsetIndex = firstIndex - 1;
            if (dynReport != null)
            {
                // With a report, the trailing loop starts after the axis end. Example: DownAxis
                // from column 3 to 4 and a selection over columns 1 to 6. The user picks for
                // columns 1 and 2, the report supplies entries for its axis, and the user picks
                // again for columns 5 and 6.
                int axisRightIndex = isDown ? dynReport.DownAxis.Left : dynReport.AcrossAxis.Top;
                
                // Create a list with all the hierarchies used on the report for the current 
                // row or columns depending on the report's axis
                previousLastOffsetIndex = isDown ? dynReport.DownAxis.Right : dynReport.AcrossAxis.Bottom;
                // In this leading loop a cancelled picker skips the position instead of aborting,
                // so the list can become shorter than the positions it covers.
                for (int currIndex = firstIndex; currIndex < axisRightIndex; currIndex++)
                {
                    // The tooltip caption is read from the selection's own positions along the
                    // axis at the position being asked about.
                    string nonEmptyCaption = this.GetNonEmptyCaption(currRange.Worksheet, firstIndex, lastIndex, currIndex, isDown);
                    
                    string offsetFilterTooltip = string.Empty;
                    if(application.CanMixHierarchyMembers)
                    {
                        offsetFilterTooltip = string.Format(
                            Resources.SelectDimensionForMemberRecognition,
                            isDown ? Resources.RowAxis : Resources.ColumnAxis,
                            nonEmptyCaption);
                    }
                    else
                    {
                        offsetFilterTooltip = string.Format(
                            Resources.SelectHierarchyForMemberRecognition,
                            isDown ? Resources.RowAxis : Resources.ColumnAxis,
                            nonEmptyCaption);
                    }
                    string selectorDisplay = application.CanMixHierarchyMembers ? Resources.DimensionSelector : Resources.HierarchySelector;
                    DimensionPickerResult pickerResult = WPFUILayer.View.Factories.DimensionPickerFactory.ShowDialog(
                        ConnectionManager.GetConnection(application),
                        string.Empty,
                        string.Empty,
                        offsetFilterTooltip,
                        HierarchyUsage.Nothing,
                        selectorDisplay);
                    ElementContainer dimHier = (pickerResult == null) ? null : pickerResult.Element as ElementContainer;
                    if (dimHier != null)
                    {
                        vectAnswer.Add(dimHier);
                    }
                }

                // Hierarchies are appended when members cannot be mixed, dimensions otherwise. In
                // both cases only those used on the data area of the axis are taken.
                if (!application.CanMixHierarchyMembers)
                {
                    List<Hierarchy> hierarchyUsed;
                    // Querying hierarchies used only on data area not on the entire parent axis
                    if (isDown)
                    {
                        hierarchyUsed = dynReport.DownAxis.GetHierarchiesUsed(true);
                    }
                    else
                    {
                        hierarchyUsed = dynReport.AcrossAxis.GetHierarchiesUsed(true);
                    }

                    vectAnswer.AddRange(hierarchyUsed.Select(h => h as ElementContainer));
                }
                else
                {
                    List<Dimension> dimensionsUsed;
                    if (isDown)
                    {
                        dimensionsUsed = dynReport.DownAxis.GetDimensionsUsed(true);
                    }
                    else
                    {
                        dimensionsUsed = dynReport.AcrossAxis.GetDimensionsUsed(true);
                    }

                    vectAnswer.AddRange(dimensionsUsed.Select(d => d as ElementContainer));
                }

            }


            // Positions after the report axis, or all positions without a report, are asked one by
            // one. A cancel here aborts with null.
            for (int currIndex = previousLastOffsetIndex + 1; currIndex <= lastIndex; currIndex++)
            {
                string nonEmptyCaption = this.GetNonEmptyCaption(currRange.Worksheet, firstIndex, lastIndex, currIndex, isDown);
                
                string localFilterTooltip = string.Empty;
                if (application.CanMixHierarchyMembers)
                {
                    localFilterTooltip = string.Format(
                        Resources.SelectDimensionForMemberRecognition,
                        isDown ? Resources.RowAxis : Resources.ColumnAxis,
                        nonEmptyCaption);
                }
                else
                {
                    localFilterTooltip = string.Format(
                        Resources.SelectHierarchyForMemberRecognition,
                        isDown ? Resources.RowAxis : Resources.ColumnAxis, 
                        nonEmptyCaption);
                }
                string selectorDisplay = application.CanMixHierarchyMembers ? Resources.DimensionSelector : Resources.HierarchySelector;
                DimensionPickerResult pickerResult = WPFUILayer.View.Factories.DimensionPickerFactory.ShowDialog(
                    ConnectionManager.GetConnection(application),
                    string.Empty,
                    string.Empty,
                    localFilterTooltip,
                    HierarchyUsage.Nothing,
                    selectorDisplay);
                ElementContainer dimHier = (pickerResult == null) ? null : pickerResult.Element as ElementContainer;
                if (dimHier != null)
                {
                    vectAnswer.Add(dimHier);
                }
                else
                {
                    // no more user action..?   
                    return null;
                }
            }

            return vectAnswer;
        }


        /// <summary>
        /// Try to parse the cell content in the selected range of cells
        /// and convert them into member formulas
        /// </summary>
        /// <returns></returns>
        protected bool ConvertCaptionsIntoFormula(bool flashIfSucceed)
        {
            // The regular caption conversion. It sends big-volume applications to their own path.
            // A single cell is converted only outside the report's data area. A multi-cell block
            // is handled cell by cell, using the previously written member as context for
            // ambiguous captions. Each processed cell's unrecognized style is set from the result.
            bool formulaWritten = false;
            _Worksheet workSheet = RangeToConvert.Worksheet;
            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(workSheet);
            // The application comes from the active connection, not from the connection chosen at
            // construction.
            OlapApplication application = ConnectionManager.GetActiveConnection().GetActiveApplication();
            
            bool hasReport = reportManager.HasReport(ActiveReportForInputID);
            var officeDocument = new OfficeDocumentBasicImpl(workSheet);
            // For big-volume applications this returns before any report or data-area lookups.
            if (application.IsBigVolume)
            {
                return this.ConvertCaptionsIntoFormulaBigVolume(flashIfSucceed);
            }

            IDynamicReport dynReport = null;
            Cell topLeftData = null;
            Cell topRightData = null;
                        
            if (hasReport)
            {
                // The data area's top-left and top-right corners bound where single cells may be
                // converted.
                dynReport = reportManager.GetDynamicReport(ActiveReportForInputID);
                topLeftData = EPMExcelHelper.GetDataTopLeft(dynReport);
                topRightData = EPMExcelHelper.GetDataTopRight(dynReport);
            }

            if (RangeToConvert.Count == 1)
            {
                if (hasReport)
                {
                    Cell cell = new Cell(RangeToConvert);
                    
                    // A non-negative OffsetRow allows cells left of or above the data's top-left
                    // corner. A negative OffsetRow instead allows cells right of or above the
                    // top-right corner. Cells inside the data area are never converted and keep
                    // their style.
                    if (dynReport.OffsetRow >= 0)
                    {
                        if ((cell.GetCol() < topLeftData.GetCol()) || (cell.GetRow() < topLeftData.GetRow()))
                        {
                            formulaWritten = this.ConvertCellCaptionIntoFormula(application, flashIfSucceed);
                            // The cell gets the unrecognized style when nothing was written, and
                            // loses it otherwise.
                            EPMExcelHelper.SetUnrecognizedStyle(RangeToConvert, !formulaWritten);
                        }
                    }
                    else if ((cell.GetCol() > topRightData.GetCol()) || (cell.GetRow() < topRightData.GetRow()))
                    {
                        formulaWritten = this.ConvertCellCaptionIntoFormula(application, flashIfSucceed);
                        EPMExcelHelper.SetUnrecognizedStyle(RangeToConvert, !formulaWritten);
                    }
                }
                else
                {
                    // Without a report, every single cell is tried. Only a non-empty cell has its
                    // style set, so empty cells are never marked.
                    formulaWritten = this.ConvertCellCaptionIntoFormula(application, flashIfSucceed);
                    if( RangeToConvert.Value2!=null && !string.IsNullOrEmpty(RangeToConvert.Value2.ToString()))
                    {
                        EPMExcelHelper.SetUnrecognizedStyle(RangeToConvert, !formulaWritten);
                    }
                }
            }
            else
            {
                // Value2 of a multi-cell range is a 1-based two-dimensional array. A null value or
                // a non-rectangular result returns false.
                Object[,] content = RangeToConvert.Value2 as Object[,];
                if (content == null)
                {
                    //Empty cell
                    return false;
                }
                if (content.Rank != 2)
                {
                    //Not a Rectangular range, return
                    return false;
                }
                // The upper bounds are the row and column counts of the block.
                int maxRow = content.GetUpperBound(0);
                int maxCol = content.GetUpperBound(1);

                int firstCol = RangeToConvert.Column;
                int firstRow = RangeToConvert.Row;
                
                // Sticked to the report
                if (hasReport)
                {
                    // Data and sticked to member row
                    if ((firstCol >= topLeftData.GetCol()) && (firstRow >= topLeftData.GetRow()))
                    {
                        // A block whose first cell lies inside the data area is rejected.
                        return false;
                    }

                    // A block whose last cell reaches into the data quadrant is rejected too. With
                    // data starting at row 5, column C, the range A1:D6 ends at column 4 and row
                    // 6, both inside, so false is returned.
                    if (((firstCol + maxCol - 1) >= topLeftData.GetCol()) && ((firstRow + maxRow - 1) >= topLeftData.GetRow()))
                    {
                        return false;
                    }
                }

                // currFirstMember holds the most recent member written in the block. It gives
                // context to the next ambiguous caption and is cleared when a cell gets a
                // not-unique formula.
                Member currFirstMember = null;

                int[] index = new int[2];

                Dimension dimension = null;
                Hierarchy hierarchy = null;

                for (int i = 1; i <= maxRow; i++)
                {
                    for (int j = 1; j <= maxCol; j++)
                    {
                        index[0] = i;
                        index[1] = j;

                        Object obj = content.GetValue(index);
                        // Numbers are turned into text, so 2019 is looked up as "2019". A null
                        // value becomes an empty string.
                        string cellContent = obj != null ? Convert.ToString(obj) : string.Empty;
                        
                        // The array indices start at 1, so the sheet cell is the block's first row
                        // and column plus i - 1 and j - 1.
                        Cell cell = new Cell(firstRow + i - 1, firstCol + j - 1);
                        Range rangeToTest = cell.GetRange(workSheet);
                        
                        if (!string.IsNullOrEmpty(cellContent))
                        {
                            // A name lookup in the persisted document. No match marks the cell as
                            // unrecognized.
                            List<Member> listMembers = application.GetMembersOfName(cellContent, reportManager.PersistHelper.UnderlyingObject, true);
                            if (listMembers != null && listMembers.Count > 0)
                            {
                                // A unique name is written at once and becomes the context for the
                                // following cells.
                                if (listMembers.Count == 1)
                                {
                                    // Convert into the formula !
                                    string reportList = reportManager.GetReportList(ActiveReportForInputID, listMembers[0].ID);

                                    if (reportList.Length > 0)
                                    {
                                        EPMFunctionUtils.WriteMemberFormula(rangeToTest, null, listMembers[0], null, reportList, application);

                                        formulaWritten = true;
                                        if (flashIfSucceed)
                                        {
                                            // The whole selection is flashed, not just the written
                                            // cell.
                                            FunctionUtils.FlashCell(RangeToConvert);
                                        }
                                        currFirstMember = listMembers[0];
                                    }
                                }
                                else
                                {
                                    Member member = null;

                                    // With a previous member as context, the caption is first
                                    // searched together with that member's ID. This covers, for
                                    // example, "Retail" next to a product written just before.
                                    if (currFirstMember != null)
                                    {
                                        // try complete search
                                        // like another operand product 'net sales' in one column and 'retail' in the other
                                        member = application.GetMemberInfoFromInfo(null, null, cellContent, currFirstMember.ID, string.Empty, officeDocument);

                                        if (member == null)
                                        {
                                            dimension = currFirstMember.Dimension;
                                            hierarchy = currFirstMember.Hierarchy;
                                        }
                                    }
                                    

                                    // When the combined search fails, dimension and hierarchy are
                                    // reset and filled anew from neighbouring member formulas.
                                    if (member == null)
                                    {
                                        dimension = null;
                                        hierarchy = null;
                                        member = this.FindMemberFromSurroundingInfo(cellContent, application, officeDocument, ref dimension, ref hierarchy, hasReport);
                                    }

                                    // If a neighbour gave a dimension, the candidates are narrowed
                                    // to it, and to its hierarchy when members cannot be mixed.
                                    // One survivor is taken, several open the ambiguity dialog,
                                    // and none leaves member null.
                                    if (member == null && dimension != null)
                                    {
                                        // There is a good chance that one of these members is the one
                                        // we search for, because we did not find it in the report and there is only 
                                        // one hierarchy or dimension in the report.
                                        List<Member> newNames = listMembers.Where(m => m.Dimension == dimension).ToList();
                                        if (hierarchy != null && !application.CanMixHierarchyMembers)
                                        {
                                            newNames = newNames.Where(m => m.Hierarchy == hierarchy).ToList();
                                        }
                                        if (newNames.Count == 1)
                                        {
                                            member = newNames[0];
                                        }
                                        else if (newNames.Count > 1)
                                        {
                                            List<object> candidateMembers = GetSelecteableMembers(newNames, application);

                                            using (ResolveAmbiguousNameDialog ambiguousNames = new ResolveAmbiguousNameDialog(AddInConfiguration.ApplicationLanguage, cellContent, candidateMembers, application, officeDocument))
                                            {
                                                if (UIHelper.ShowDialog(ambiguousNames) == DialogResult.OK)
                                                {
                                                    if (ambiguousNames.selectedItem != null)
                                                    {
                                                        member = application.GetMemberInfo(ambiguousNames.selectedItem, officeDocument);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The chosen member is written only with a non-empty report
                                    // list. It then becomes the context for the next cells.
                                    if (member != null)
                                    {
                                        // Convert into the formula !
                                        string reportList = reportManager.GetReportList(ActiveReportForInputID, member.ID);
                                        if (reportList != null && reportList.Length > 0)
                                        {
                                            EPMFunctionUtils.WriteMemberFormula(rangeToTest, null, member, null, reportList, application);

                                            formulaWritten = true;
                                            if (flashIfSucceed)
                                            {
                                                FunctionUtils.FlashCell(RangeToConvert);
                                            }

                                            currFirstMember = member;
                                        }
                                    }
                                    else
                                    {
                                        // Mapping of several concatenated supports with hierachies :
                                        // the cell content may contain also other 
                                        // concatenations which user does not mean to enter and should be not 
                                        // converted to the formula ...
                                        int listMembersCount = listMembers.Count;
                                        // With no member chosen and no report, the first candidate
                                        // is written when all candidates share a dimension or
                                        // members can be mixed. In every other case the cell
                                        // receives the formula from GetNotUniqueFormula, built
                                        // from its text.
                                        if ((listMembersCount > 0) && (hasReport == false))
                                        {
                                            if (MembersAreFromTheSameDimension(listMembers) || application.CanMixHierarchyMembers)
                                            {
                                                EPMFunctionUtils.WriteMemberFormula(rangeToTest, null, listMembers[0], null, ActiveReportForInputID, application);

                                                formulaWritten = true;
                                                if (flashIfSucceed)
                                                {
                                                    FunctionUtils.FlashCell(RangeToConvert);
                                                }
                                                currFirstMember = listMembers[0];
                                            } else
                                            {
                                                ExcelWorkAround.SetIntlFormula(rangeToTest, EPMFunctionUtils.GetNotUniqueFormula(cellContent));
                                                currFirstMember = null;
                                            }
                                        }
                                        else
                                        {
                                            ExcelWorkAround.SetIntlFormula(rangeToTest, EPMFunctionUtils.GetNotUniqueFormula(cellContent));
                                            currFirstMember = null;
                                        }
                                    }
                                }

                                // The style follows formulaWritten, which is set for the whole
                                // block, not for this cell alone.
                                EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, !formulaWritten);
                            }
                            else
                            {
                                // styling
                                EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, true);
                            }
                        }
                        else
                        {
                            // Empty cells in the block lose any unrecognized styling.
                            EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, false);
                        }
                    }
                }
            }
            return formulaWritten;
        }


        /// <summary>
        /// Determines if the provided members are from the
        /// same dimension
        /// </summary>
        /// <param name="members"></param>
        /// <returns></returns>
        public static bool MembersAreFromTheSameDimension(List<Member> members)
        {
            // Returns true when all members share a dimension, and also for an empty list. The
            // first member fixes the dimension that the others are compared with.
            Dimension dimension = null;
            foreach (Member member in members)
            {
                if (dimension == null)
                {
                    dimension = member.Dimension;
                }
                else
                {
                    if (dimension != member.Dimension)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Tells GetCaptionsToBeRecognized and RecognizeRangeOfMembersOfTheSameDimension whether a
        /// caption's position is its row (Row) or its column (Column and Page). Page also allows
        /// one cell to hold several members joined by the multi-page separator.
        /// </summary>
        enum AxisType
        {
            Row,
            Column,
            Page
        }

        /// <summary>
        /// For every cell in Target that holds a member formula or a local member formula of the
        /// active report, asks the report to complete it. The member, its hierarchy and the report
        /// list for its dimension are passed along. Any exception is logged and ends the whole
        /// pass.
        /// </summary>
        internal static void CheckForCompletion(Range Target, string activeReportID)
        {
            try
            {
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager((_Worksheet)Target.Worksheet);
                // Nothing happens unless the active report exists.
                if (reportManager.HasReport(activeReportID))
                {
                    IDynamicReport dynReport = reportManager.LoadReport(activeReportID);
                    // HideHierarchies on the report's connection tells completion whether
                    // hierarchy headers are moved away in the classic or compact display.
                    IConnection connection = ConnectionManager.GetConnection(dynReport.ConnectionDescriptor);
                    // whether hier headers are moved away in classic/compact display
                    bool hideHiers = connection.HideHierarchies();
                    foreach (Range rangeToTest in Target.Cells)
                    {
                        // We use the FormulaUtils function to parse the content of the cell
                        string activeFormula = ExcelWorkAround.GetIntlFormula(rangeToTest);
                        // Unlike most callers, this parse passes the active report ID.
                        var vectPosFunc = FormulaParams.ParseAnalyzerFunction((_Worksheet)Target.Worksheet, activeFormula, activeReportID);
                        string reportListResult = string.Empty;
                        Member member = null;
                        Hierarchy activeHierarchy = null;
                        if (vectPosFunc != null && !string.IsNullOrEmpty(vectPosFunc.fullName))
                        {
                            // The member is resolved from its full name in the report's own
                            // application.
                            member = dynReport.OlapApplication.GetMemberInfo(vectPosFunc.fullName, reportManager.PersistHelper.UnderlyingObject);
                            if (member != null)
                            {
                                reportListResult = reportManager.GetReportList(activeReportID, member.Dimension);
                                activeHierarchy = member.Hierarchy;
                            }
                        }
                        else
                        {
                            // When the cell has no analyzer member formula, it may hold a local
                            // member formula. Its ID is looked up among the report's local
                            // members.
                            var memberFormulaParams = LocalMemberFormulaParams.ParseLocalMemberFunction(activeFormula, null);
                            if (memberFormulaParams != null && !string.IsNullOrEmpty(memberFormulaParams.ID))
                            {
                                if (dynReport.LocalMembers.ContainsKey(memberFormulaParams.ID))
                                {
                                    member = dynReport.LocalMembers[memberFormulaParams.ID];
                                    Cell cell = new Cell(rangeToTest);
                                    // A local member has no hierarchy of its own, so the hierarchy
                                    // at the cell is taken from the down axis, or from the across
                                    // axis if the down axis has none there.
                                    activeHierarchy = dynReport.DownAxis.GetHierarchyAt(cell);
                                    if (activeHierarchy == null)
                                    {
                                        activeHierarchy = dynReport.AcrossAxis.GetHierarchyAt(cell);
                                    }
                                }
                                // The report list is chosen by the hierarchy's dimension, even
                                // when the local member ID was not found in the report.
                                if (activeHierarchy != null)
                                {
                                    reportListResult = reportManager.GetReportList(activeReportID, activeHierarchy.Parent as Dimension);
                                }
                            }
                        }

                        // Completion needs both a member and a non-empty report list. Cells
                        // lacking either are skipped.
                        if ((member != null) && !string.IsNullOrEmpty(reportListResult))
                        {
                            dynReport.PerformCompletion(member, activeHierarchy, rangeToTest, hideHiers, reportListResult);
                        }
                    }
                }
            } catch (Exception exception)     {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, exception);
            }
        }

        /// <summary>
        /// Decides whether a plain Excel formula should become a local member. The first direct
        /// precedent on the report that shares the formula's row makes it a column formula, and one
        /// sharing its column makes it a row formula. In creation mode the formula must also lie in
        /// an allowed spot outside the axis it extends. isColFormula is reported through the ref
        /// argument.
        /// </summary>
        internal static bool DetectFormulaType(Range range, IDynamicReport dynReport, ref bool isColFormula, bool creation)
        {
            Range usedRange = null;
            String strFormula = range.Formula as String;
            // do not allow a local member formula on top off another Analyzer formula.
            if (EPMFunctionUtils.ContainsAnIncompatibleFormulaForLocalMembers(strFormula))
            {
                // A local member formula may not be placed over another analyzer formula. Such
                // text returns false immediately.
                return false;
            }

            try
            {
                // Excel raises an error when a cell has no direct precedents. The catch turns that
                // into a null range and false.
                usedRange = range.DirectPrecedents;
            }
            catch (Exception)
            {
                // do nothing
            }
            if (usedRange == null)
            {
                return false;
            }
            int usedRangeCount = usedRange.Count;
            if (usedRangeCount <= 0)
            {
                return false;
            }
            Boolean isRowFormula = false;
            isColFormula = false;

            // The formula's own row and column are the reference. A precedent in the same row,
            // such as C10 for a formula in E10, marks a column formula. One in the same column
            // marks a row formula.
            Int32 currentRow = range.Row;
            Int32 currentCol = range.Column;

            Int32 currPrecRow, currPrecCol;
            // With LocalMemberAsCellPosition set in the sheet options, every precedent counts.
            // Otherwise only precedents on the report count.
            var sheetOptions = DocumentOptionsRepository.GetSheetOptions(new EPMExcelSheet((_Worksheet)range.Worksheet));
            foreach (Range curr in usedRange)
            {
                if (sheetOptions.LocalMemberAsCellPosition || dynReport.IsOnReport(curr))
                {
                    currPrecRow = curr.Row;
                    currPrecCol = curr.Column;
                    if (currentRow == -1)
                    {
                        currentRow = currPrecRow;
                    }
                    else
                    {
                        // Direct Column formula
                        if (currentRow == currPrecRow)
                        {
                            isColFormula = true;
                            break;
                        }
                    }
                    if (currentCol == -1)
                    {
                        currentCol = currPrecCol;
                    }
                    else
                    {
                        // Direct Row formula
                        if (currentCol == currPrecCol)
                        {
                            isRowFormula = true;
                            break;
                        }
                    }
                }
            }
            // No precedent shared a row or column, so there is nothing to turn into a local
            // member.
            if (!isColFormula && !isRowFormula)
            {
                // No direct formula on the report
                return false;
            }
            
            // In creation mode a column formula must sit on an empty index of the across axis.
            // Failing that, it must sit left of the down axis when that axis is on the right, or
            // else right of the across axis's global right or between the down axis and the across
            // axis.
            if (isColFormula)
            {
                if (creation == true)
                {
                    int rangeColIndex = range.Column;
                    //this checks if the on the right or left side of the axis there are empty area
                    isColFormula = dynReport.AcrossAxis.IsOnEmptyIndex(rangeColIndex);
                    if (isColFormula == false)
                    {
                        if (dynReport.IsDownAxisOnTheRight())
                        {
                            if (rangeColIndex < dynReport.DownAxis.Left)
                            {
                                isColFormula = true;
                            }
                        }
                        else
                        {
                            if (rangeColIndex > dynReport.AcrossAxis.GlobalRight)
                            {
                                isColFormula = true;
                            }
                            else if((rangeColIndex < dynReport.AcrossAxis.Left) && (rangeColIndex > dynReport.DownAxis.Right))
                            {
                                isColFormula = true;
                            }
                        }
                    }
                }
            }

            // The row check runs only when no column formula was detected. A column formula
            // rejected by the placement test does not fall back to a row formula, because the loop
            // already stopped before setting isRowFormula.
            if (!isColFormula)
            {
                if (isRowFormula)
                {
                    if (creation == true)
                    {
                        int rangeRowIndex = range.Row;
                        //Check if on top or the bottom side of the row axis there are empty area
                        isRowFormula = dynReport.DownAxis.IsOnEmptyIndex(rangeRowIndex);
                        if (isRowFormula == false)
                        {
                            if (rangeRowIndex > dynReport.DownAxis.GlobalBottom)
                            {
                                isRowFormula = true;
                            } 
                            else if((rangeRowIndex < dynReport.DownAxis.Top) && (rangeRowIndex > dynReport.AcrossAxis.Bottom))
                            {
                                isRowFormula = true;
                            }
                        }
                    }
                }
            }
            
            return isColFormula || isRowFormula;
        }


        /// <summary>
        /// Turns a plain Excel formula at range into a local member of the report. It checks
        /// placement and the blank cells along the axis, verifies that precedents on the report
        /// refer to members, writes the local member function into the header cell, and autofills
        /// the formula across the data. Returns that header cell, or null when any check fails.
        /// </summary>
        internal static Range ConvertXLFormulaToLocalOrCustomMember(Range range, IDynamicReport dynReport)
        {
            _Worksheet workSheet = range.Worksheet;
            // The initial true value is overwritten by DetectFormulaType.
            Boolean isColFormula = true;
            
            if (!DetectFormulaType(range, dynReport, ref isColFormula, true))
            {
                return null;
            }

            if (isColFormula)
            {
                // A column formula is refused when the across axis has an owner. A row formula is
                // refused when the down axis has one.
                if (!string.IsNullOrEmpty(dynReport.AcrossAxisOwner))
		        {
                    return null;
		        }

		        // For a down axis taller than one row, the column from DownAxis.Top to the global
		        // bottom (or to the formula's row, if lower) is checked. Its blank cells must
		        // number exactly lastRow - firstRow. For rows 5 to 9 that means 4 blanks.
		        if (dynReport.DownAxis.Height > 1) 
                {
			        int firstRow = dynReport.DownAxis.Top;
                    int lastRow = dynReport.DownAxis.GlobalBottom;
			        if (range.Row > lastRow) 
                    {
				        lastRow = range.Row;
			        }
			
                    Range verticRange = workSheet.get_Range(RangeUtil.GetRangeDesc(firstRow, range.Column, lastRow, range.Column));
                    Range rangeResult = verticRange.SpecialCells(XlCellType.xlCellTypeBlanks);
                    if (rangeResult.Count != lastRow - firstRow) 
                    {
                        return null;
                    }
		        }
            }
            else
            {
                if (!string.IsNullOrEmpty(dynReport.DownAxisOwner)) 
                {
                    return null;
                }
                // The row check mirrors the column check. It spans from AcrossAxis.Left to the
                // global right (or to the formula's column) on the formula's row.
                if (dynReport.AcrossAxis.Width > 1) 
                {
                    int firstCol = dynReport.AcrossAxis.Left;
                    int lastCol = dynReport.AcrossAxis.GlobalRight;
                    if (range.Column > lastCol) 
                    {
                        lastCol = range.Column;
                    }

                    Range horizRange = workSheet.get_Range(RangeUtil.GetRangeDesc(range.Row, firstCol, range.Row, lastCol));
                    Range rangeResult = horizRange.SpecialCells(XlCellType.xlCellTypeBlanks);
                    if (rangeResult.Count != lastCol - firstCol) 
                    {
                        return null;
                    }
		        }
            }

            Range bestRange = null;

            // Precedents on the report are checked one by one. Each is mapped to the cell that
            // should hold its header member. If that cell holds neither a member formula nor a
            // local member formula, null is returned at once.
            foreach (Range currPrec in range.Precedents)
            {
                int currRow = currPrec.Row;
                int currCol = currPrec.Column;

                // true direct precedent
                if (dynReport.IsOnReportEx(currPrec))
                {
                    try
                    {
                        FormulaParams vectPosFunc = null;
                        // For a column formula, a precedent left of the across axis, or right of
                        // it when the down axis is on the right, is its own header cell. Other
                        // precedents use the across axis's bottom cell in their column. For a row
                        // formula, a precedent above the down axis is used directly; others use
                        // the down axis's right cell in their row.
                        if (isColFormula)
                        {
                            // find which block in the row is non-blank
                            if ((currCol < dynReport.AcrossAxis.Left) || ((currCol > dynReport.AcrossAxis.GlobalRight) && dynReport.IsDownAxisOnTheRight()))
                            {
                                // Left block
                                bestRange = currPrec;
                            }
                            else
                            {
                                // Right block
                                bestRange = new Cell(dynReport.AcrossAxis.Bottom, currCol).GetRange(workSheet);
                            }
                        }
                        else
                        {
                            // find which block in the column is non-blank
                            if (currRow < dynReport.DownAxis.Top)
                            {
                                // Top block
                                bestRange = currPrec;
                            }
                            else
                            {
                                // Bottom block
                                bestRange = new Cell(currRow, dynReport.DownAxis.Right).GetRange(workSheet);
                            }
                        }
                        string strFormula;

                        strFormula = ExcelWorkAround.GetIntlFormula(bestRange);

                        vectPosFunc = FormulaParams.ParseAnalyzerFunction(workSheet, strFormula, null);
                        if ((vectPosFunc == null || string.IsNullOrEmpty(vectPosFunc.fullName)))
                        {
                            var memberFormulaParams = LocalMemberFormulaParams.ParseLocalMemberFunction(strFormula, null);
                            if ((memberFormulaParams == null || string.IsNullOrEmpty(memberFormulaParams.ID)) ) 
                            { 
                                return null;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // An exception while checking one precedent is logged and the next
                        // precedent is checked.
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, exception);
                    }

                }
            }

            // The header cell of the new local member lies on the across axis's bottom row in the
            // formula's column for a column formula, or in the down axis's right column on the
            // formula's row for a row formula. Its current text becomes the local member's
            // caption.
            Cell constructCell = new Cell(isColFormula ? dynReport.AcrossAxis.Bottom : range.Row, isColFormula ? range.Column : dynReport.DownAxis.Right);
            bestRange = constructCell.GetRange(workSheet);

            string captionToLookForBestRange = bestRange.Value2 as string;
            // The report creates the local member. Whether a cell position or a key is used
            // follows the sheet option LocalMemberAsCellPosition.
            string localMemberKey = dynReport.CreateLocalMember(range, isColFormula, captionToLookForBestRange, dynReport.ReportOptions.SheetOptions.LocalMemberAsCellPosition);

            // With an empty key, the header cell is not written, but the autofill below still runs
            // and the header range is returned.
            if (!string.IsNullOrEmpty(localMemberKey))
            {
                Member member = dynReport.LocalMembers[localMemberKey];
                ExcelWorkAround.SetIntlFormula(bestRange, EPMFunctionUtils.GetLocalMemberFunctionString(null, null, member, dynReport.ReportIdent, dynReport.OlapApplication));
            }

            // How far convert further ?
            if (isColFormula)
            {
                // A column formula above the down axis's bottom is filled down to its global
                // bottom with values fill. A formula already at or below the bottom is left as it
                // is.
                if (range.Row < dynReport.DownAxis.Bottom)
                {
                    Range range2 = workSheet.get_Range(RangeUtil.GetRangeDesc(range.Row, range.Column, dynReport.DownAxis.GlobalBottom, range.Column));
                    range.AutoFill(range2, XlAutoFillType.xlFillValues);
                }
            }
            else
            {
                // A row formula left of the across axis's right edge is filled to its global
                // right.
                if (range.Column < dynReport.AcrossAxis.Right)
                {
                    Range range2 = workSheet.get_Range(RangeUtil.GetRangeDesc(range.Row, range.Column, range.Row, dynReport.AcrossAxis.GlobalRight));
                    range.AutoFill(range2, XlAutoFillType.xlFillValues);
                }
            }

            return bestRange;
        }
        /// <summary>
        /// Checks that the formula still has the shape of a local member formula, without the
        /// creation placement rules. Then it updates the local member found on the down or across
        /// axis tuple at the cell. A cell where both tuples end in a local member is refused.
        /// </summary>
        internal static bool UpdateLocalMemberFormula(Range range, IDynamicReport dynReport)
        {
            bool isColFormula = true;
            if (!DetectFormulaType(range, dynReport, ref isColFormula, false))
            {
                return false;
            }

            LocalMember localMember = null;
            Cell currentCell = new Cell(range.Row, range.Column);
            // The local member, if any, is the last member of the tuple at this cell.
            AxisTuple axisTuple = dynReport.DownAxis.GetTupleAt(currentCell);
            if (axisTuple.HasLocalMember())
            {
                localMember = axisTuple.AxisTupleMembers.Last() as LocalMember;
            }
            axisTuple = dynReport.AcrossAxis.GetTupleAt(currentCell);
            if (axisTuple.HasLocalMember())
            {
                // Two local members at one cell are ambiguous, so false is returned.
                if (localMember != null)
                {
                    return false;
                }
                localMember = axisTuple.AxisTupleMembers.Last() as LocalMember;
            }
            
            var updated = dynReport.UpdateLocalMember(localMember, range, isColFormula);
            return updated;
            
        }

        /// <summary>
        /// Writes the blank member formula when the caption names the blank member
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="rangeToTest"></param>
        /// <param name="flashIfSucceed"></param>
        /// <param name="formulaWritten"></param>
        /// <param name="application"></param>
        /// <returns></returns>
        private bool CheckIfBlankMember(string caption, Range rangeToTest, bool flashIfSucceed, ref bool formulaWritten, IOlapApplication application)
        {
            // Only three texts count as the blank member, compared after ToLower: "blank", "blank
            // member" and "[blank member]". "Blank Member" and "[BLANK MEMBER]" therefore both
            // match.
            string tryBlank = caption.ToLower();
            if (tryBlank == "blank" || tryBlank == "blank member" || tryBlank == "[blank member]")
            {
                // The blank member is written with the active report ID as its list rather than a
                // dimension-specific one. formulaWritten is set for the caller through the ref
                // argument.
                EPMFunctionUtils.WriteMemberFormula(rangeToTest, null, MemberBlank.Instance, null, ActiveReportForInputID, application);
                formulaWritten = true;
                if (flashIfSucceed)
                {
                    FunctionUtils.FlashCell(rangeToTest);
                }
                EPMExcelHelper.SetUnrecognizedStyle(rangeToTest, false);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the hierarchy of the first resolvable member formula in the range, or null. A
        /// single cell is parsed directly. A larger range is narrowed to its formula cells first,
        /// and Excel's error when there are none is caught and gives null.
        /// </summary>
        private static Hierarchy FindHierarchyInFormulas(IOlapApplication olapApplication, Range range, IOfficeDocument officeDoc)
        {
            Hierarchy hierarchy = null;
            Range rangeFormulas = null;
            if (range.Count == 1)
            {
                if (Convert.ToBoolean(range.HasFormulaEpm()))
                {
                    // This parse uses the plain formula text, not the intl variant, and
                    // TryGetMemberInfo may fail without throwing, leaving the hierarchy null.
                    var vectPosFunc = FormulaParams.ParseAnalyzerFunction((_Worksheet)range.Worksheet, range.Formula as string, null);
                    if (vectPosFunc != null)
                    {
                        Member member = olapApplication.TryGetMemberInfo(vectPosFunc.fullName, officeDoc);
                        if (member != null)
                        {
                            hierarchy = member.Hierarchy;
                        }
                    }
                }
                return hierarchy;
            }

            try
            {
                rangeFormulas = range.SpecialCells(XlCellType.xlCellTypeFormulas);
            }
            catch
            {
                // do nothing
            }

            if (rangeFormulas != null)
            {
                // The first formula cell whose member resolves decides the hierarchy, and the rest
                // are not read.
                foreach (Range iter in rangeFormulas.Cells)
                {
                    var vectPosFunc = FormulaParams.ParseAnalyzerFunction((_Worksheet)range.Worksheet, iter.Formula as string, null);
                    if (vectPosFunc != null)
                    {
                        Member member = olapApplication.TryGetMemberInfo(vectPosFunc.fullName, officeDoc);
                        if (member != null)
                        {
                            hierarchy = member.Hierarchy;
                            break;
                        }
                    }
                }
            }
            return hierarchy;
        }

        /// <summary>
        /// Collects the captions of a header range into a case-insensitive map from caption to
        /// positions: rows for the Row axis, columns otherwise. Member formulas of the searched
        /// hierarchy are skipped, and other member formulas count by their caption. Errors are
        /// swallowed and the map built so far is returned.
        /// </summary>
        private static Dictionary<string, List<int>> GetCaptionsToBeRecognized(Range range, AxisType axisType, Hierarchy hierarchy)
        {
            // The hierarchy ID is used only in the trace label here and in the skip tests below.
            string strCurrHierarchy = hierarchy != null ? hierarchy.ID : string.Empty;

            // PerformanceTrace is disposed by the using block, which closes the method trace on
            // every exit.
            using (var performanceTrace = PerformanceTrace.StartMethodTrace(LevelLog.MoreDetailed, "GetCaptionsToBeRecognized " + strCurrHierarchy))
            {
                // Dictionary where the keys are the caption/key of the header and the values the indices
                // where they appear.
                // This is used to detect ambiguous page header positions
                Dictionary<string, List<int>> allCaptions = new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);
                
                try
                {
                    _Worksheet worksheet = range.Parent as _Worksheet;
                    foreach (Range currRange in range.Areas)
                    {
                        if (currRange.Count == 1)
                        {
                            // Single cells are read through Formula, so a member formula is seen
                            // as formula text and parsed.
                            string strCaption = currRange.Formula as string;
                            var formulaParams = FormulaParams.ParseAnalyzerFunction(worksheet, strCaption, null);
                            // A page cell that is not a member formula and contains the multi-page
                            // separator is split into parts. Each part maps to the cell's row and
                            // column as a two-item list, and the map is returned immediately, so
                            // the remaining areas are not read.
                            if (formulaParams == null && axisType == AxisType.Page && !string.IsNullOrEmpty(strCaption) && strCaption.Contains(FPMXlGlobals.SeparatorForMultiPageHeader))
                            {
                                string[] headerParts = strCaption.Split(FPMXlGlobals.SeparatorForMultiPageHeader.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                foreach (string member in headerParts)
                                {
                                    allCaptions[member] = new List<int>() { range.Row, range.Column };
                                }
                                return allCaptions;
                            }
                            if (formulaParams != null)
                            {
                                // previousFullName, when present, is preferred over fullName for
                                // this test. A formula already in the searched hierarchy needs no
                                // recognition and is skipped.
                                if (hierarchy != null && (formulaParams.previousFullName != null ? formulaParams.previousFullName : formulaParams.fullName).Contains(hierarchy.ID))
                                {
                                    // The current formula is referring to the same hierarchy as the one we are looking for 
                                    // we can skipp this cell.
                                    continue;
                                }
                                // Other member formulas are recognized by their displayed caption.
                                strCaption = formulaParams.caption;
                            }
                            if (!string.IsNullOrEmpty(strCaption))
                            {
                                List<Int32> allCurrCaptionIndices = null;
                                // Case-insensitive keys merge "Sales" and "SALES" into one entry
                                // with both positions.
                                if (!allCaptions.TryGetValue(strCaption, out allCurrCaptionIndices))
                                {
                                    allCurrCaptionIndices = new List<Int32>();
                                    allCaptions.Add(strCaption, allCurrCaptionIndices);
                                }
                                allCurrCaptionIndices.Add(axisType == AxisType.Row ? currRange.Row : currRange.Column);
                            }
                        }
                        else
                        {
                            // Multi-cell selection
                            Object[,] content = currRange.Formula as Object[,];
                            // For multi-cell areas Formula is read as a 1-based array. Areas whose
                            // result is not a two-dimensional array are skipped.
                            if (content != null)
                            {
                                if (content.Rank != 2)
                                {
                                    // VECTOR_SAFE_ACCESS
                                    continue;
                                }
                                int maxRow = content.GetUpperBound(0);
                                int maxCol = content.GetUpperBound(1);
                                int firstCol = currRange.Column;
                                int firstRow = currRange.Row;
                                
                                int[] index = new int[2];
                                // We need to read the columns and rows in the reverse order 
                                // in case of formulas.
                                for (int i = maxRow; i >= 1; i--)
                                {
                                    // Cells are read from the last row and column backwards, so
                                    // the positions of a repeated caption are listed from last to
                                    // first. "A" in rows 3 and 7 gives [7, 3].
                                    for (int j = maxCol; j >= 1; j--)
                                    {
                                        index[0] = i;
                                        index[1] = j;

                                        Object objCaption = content.GetValue(index);
                                        string strCurrMember = objCaption as string;
                                        var formulaParams = FormulaParams.ParseAnalyzerFunction(worksheet, strCurrMember, null);

                                        if (formulaParams != null)
                                        {
                                            // The same skip rule as for single cells applies.
                                            if (hierarchy != null && (formulaParams.previousFullName != null ? formulaParams.previousFullName : formulaParams.fullName).Contains(hierarchy.ID))
                                            {
                                                // The current formula is referring to the same hierarchy as the one we are looking for 
                                                // we can skipp this cell.
                                                continue;
                                            }
                                            strCurrMember = formulaParams.caption;
                                        }
                                        if (!string.IsNullOrEmpty(strCurrMember))
                                        {
                                            List<Int32> allCurrCaptionIndices = null;
                                            if (allCaptions.ContainsKey(strCurrMember))
                                            {
                                                allCurrCaptionIndices = allCaptions[strCurrMember];
                                                allCurrCaptionIndices.Add(axisType == AxisType.Row ? firstRow + i - 1 : firstCol + j - 1);
                                            }
                                            else
                                            {

                                                // A new caption starts its own position list. A
                                                // known one appends to it.
                                                allCurrCaptionIndices = new List<Int32>() { axisType == AxisType.Row ? firstRow + i - 1 : firstCol + j - 1 };
                                                allCaptions.Add(strCurrMember, allCurrCaptionIndices);
                                            }
                                        }
                                    }
                                }// the for strCaption loop
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    //nothing to do...
                }

                return allCaptions;
            }
        }

        /// <summary>
        /// Recognizes all captions of one row, column or page cell as members of a single
        /// dimension. It returns a status holding the formulas to write and the labels not
        /// recognized. Nothing is written here. Big-volume applications first ask the user for the
        /// hierarchy. Otherwise the hierarchy is fixed by the first unambiguous caption or by the
        /// user's choice in the ambiguity dialog.
        /// </summary>
        private static RecognitionStatus RecognizeRangeOfMembersOfTheSameDimension(Range range, IOfficeDocument officeDoc, string keyDate, AxisType axisType, bool flashIfSucceed, String reportIdentifier)
        {
            // The cell may be the cell where user makes its selection but
            // it may also be the position that we look for at first
            OlapApplication app = ConnectionManager.GetActiveConnection().GetActiveApplication();
            // Status starts as all recognized. Missing captions or a cancelled picker change that
            // below.
            RecognitionStatus hierarchyStatus = new RecognitionStatus() { AllRecognized = true };

            Dimension dim = null;
            Hierarchy hier = null;
            if (app.IsBigVolume)
            {
                if (hier == null)
                {
                    // The range is selected so the user sees which block the hierarchy picker
                    // refers to.
                    range.Select();
                    string tooltip = string.Format(Resources.SelectHierarchyForRangeRecognition, range.get_Address(false, false, XlReferenceStyle.xlA1));
                    string selectorDisplay = Resources.HierarchySelector;
                    DimensionPickerResult pickerResult = WPFUILayer.View.Factories.DimensionPickerFactory.ShowDialog(
                        ConnectionManager.GetConnection(app),
                        string.Empty,
                        string.Empty,
                        tooltip,
                        HierarchyUsage.Nothing,
                        selectorDisplay);
                    Element dimHier = (pickerResult == null) ? null : pickerResult.Element;
                    if (dimHier != null)
                    {
                        hier = dimHier as Hierarchy;
                        if (hier != null)
                        {
                            dim = hier.Parent as Dimension;
                        }
                    }

                    // Cancelling the picker, or choosing a dimension only, sets UserCancel and
                    // returns with no formulas.
                    if (hier == null)
                    {
                        hierarchyStatus.UserCancel = true;
                        return hierarchyStatus;
                    }
                }

                hierarchyStatus.hierarchySearchedOn = hier;
            }
            // Passing the chosen hierarchy lets formulas already in it be skipped. Without a
            // chosen hierarchy nothing is skipped.
            Dictionary<string, List<int>> allCaptions = GetCaptionsToBeRecognized(range, axisType, hier);

            // An empty map returns the status unchanged: all recognized and nothing to write.
            if (allCaptions == null || allCaptions.Count <= 0)
            {
                return hierarchyStatus;
            }

            Dictionary<string, Member> captionToMember = new Dictionary<string, Member>();
            List<string> strMembersNotFound = new List<string>();

                foreach (var iter in allCaptions)
                {
                    // For the time being just get the first not null members for the caption
                    List<Member> vectOfFullNames = null;
                    Member member = null;
                    // Big-volume lookups use the document only. Others also pass the key date,
                    // which RecognizeReport always sends as an empty string.
                    if (app.IsBigVolume)
                    {
                        vectOfFullNames = app.GetMembersOfName(iter.Key, officeDoc);
                    }
                    else
                    {
                        vectOfFullNames = app.GetMembersOfName(iter.Key, officeDoc, true, keyDate);
                    }
                    if (vectOfFullNames != null && vectOfFullNames.Count >= 1)
                    {
                        // Once a dimension is known, the first candidate in it is taken when
                        // members can be mixed. Otherwise the first candidate in the known
                        // hierarchy is taken. No such candidate leaves the caption unrecognized.
                        if (dim != null)
                        {
                            if (app.CanMixHierarchyMembers)
                            {
                                member = vectOfFullNames.FirstOrDefault(m => m.Dimension == dim);
                            }
                            else
                            {
                                member = vectOfFullNames.FirstOrDefault(m => m.Hierarchy == hier);
                            }
                        }
                        else if (vectOfFullNames.Count == 1)
                        {
                            // A unique candidate fixes the dimension, and the hierarchy when
                            // members cannot be mixed. All later captions are then matched against
                            // it.
                            member = vectOfFullNames[0];
                            dim = member.Dimension;
                            if (!app.CanMixHierarchyMembers)
                            {
                                hier = member.Hierarchy;
                            }
                        }

                        else if (app.CanMixHierarchyMembers)
                        {
                            // If we can mix Members, but there are more than one hierarchy to recognize user selection
                            if (vectOfFullNames.Select(m => m.Dimension).Distinct().Count() == 1)
                            {
                                // With mixing allowed, several candidates are accepted only when
                                // they all share one dimension, and then the first is taken.
                                // Otherwise the caption stays unrecognized without a dialog.
                                member = vectOfFullNames[0];
                                dim = member.Dimension;
                            }
                        }
                        else
                        {
                            // Without mixing, the user resolves the ambiguity. The chosen member's
                            // hierarchy and dimension then govern all remaining captions.
                            List<object> candidateMembers = GetSelecteableMembers(vectOfFullNames, app);

                            using (ResolveAmbiguousNameDialog ambiguousNames = new ResolveAmbiguousNameDialog(AddInConfiguration.ApplicationLanguage, iter.Key, candidateMembers, app, officeDoc))
                            {
                                if (UIHelper.ShowDialog(ambiguousNames) == DialogResult.OK)
                                {
                                    if (ambiguousNames.selectedItem != null)
                                    {
                                        member = app.GetMemberInfo(ambiguousNames.selectedItem, officeDoc);
                                        hier = member.Hierarchy;
                                        dim = member.Dimension;
                                        hierarchyStatus.hierarchySearchedOn = hier;
                                    }
                                }
                            }
                        }
                    }

                    // Each caption is handled once because it is a map key, so Add cannot meet a
                    // duplicate here.
                    if (member != null)
                    {
                        captionToMember.Add(iter.Key, member);
                    }
                    else
                    {
                        strMembersNotFound.Add(iter.Key);
                    }
                }

            // Big-volume captions still missing are queried together in the chosen hierarchy. Only
            // answers for captions in the map are kept.
            if (app.IsBigVolume && strMembersNotFound.Count > 0)
            {
                try
                {
                    // The loading box names the hierarchy and is hidden in the finally block even
                    // if the query throws.
                    LoadBox.Show(string.Format(Resources.QueryMemberSet, hier.Caption), true);
                    Dictionary<string, Member> queryCaption = ConnectionManager.GetConnection(app).QueryMembers(
                        strMembersNotFound,
                        SearchOption.Once,
                        "Caption",
                        dim,
                        hier,
                        null,
                        true,
                        null, null,
                        app,
                        null,
                        false);
                    foreach (var iter in queryCaption)
                    {
                        if (allCaptions.ContainsKey(iter.Key))
                        {
                            captionToMember.Add(iter.Key, iter.Value);
                        }
                    }
                }
                finally
                {
                    LoadBox.Hide();
                }
            }

            // A page cell with several captions becomes one multi-member formula. Every caption
            // must be recognized, or none is written.
            if (axisType == AxisType.Page && allCaptions.Count > 1)
            {
                if (allCaptions.Count != captionToMember.Count)
                {
                    hierarchyStatus.AllRecognized = false;
                    foreach (var iter in allCaptions)
                    {
                        if (!captionToMember.ContainsKey(iter.Key))
                        {
                            // Missing page captions are gathered under the cell's A1 address,
                            // joined with the multi-page separator when there are several.
                            string address = range.get_Address(false, false, XlReferenceStyle.xlA1);
                            string previousLabels;
                            hierarchyStatus.UnrecognizeLabels[address] = hierarchyStatus.UnrecognizeLabels.TryGetValue(address, out previousLabels) ? previousLabels + FPMXlGlobals.SeparatorForMultiPageHeader + iter.Key : iter.Key;
                        }
                    }
                    return hierarchyStatus;
                }

                // The multi-member formula is built from all recognized members for the page cell
                // itself.
                hierarchyStatus.FormulasToWrite.Add(range, EPMFunctionUtils.GetMultiMemberFunctionString(null, captionToMember.Values.ToList(), reportIdentifier, null));
            }
            else
            {
                // For row and column ranges, recognized captions are still written even when
                // others are missing. AllRecognized records the gap, which makes RecognizeReport
                // stop without writing.
                if (allCaptions.Count != captionToMember.Count)
                {
                    hierarchyStatus.AllRecognized = false;
                }
                // Now we expand all the formulas
                foreach (var iter in allCaptions)
                {
                    if (captionToMember.ContainsKey(iter.Key))
                    {
                        foreach (int m in iter.Value)
                        {
                            // Each position is a row on the Row axis, with the range's column. On
                            // other axes it is a column, with the range's row.
                            int row = axisType == AxisType.Row ? m : range.Row;
                            int col = axisType == AxisType.Row ? range.Column : m;
                            Range rangeToUse = ((_Worksheet)range.Worksheet).get_Range(RangeUtil.GetRangeDesc(row, col));
                            
                            // Formulas use the manual display type and the given report
                            // identifier.
                            hierarchyStatus.FormulasToWrite.Add(rangeToUse, EPMFunctionUtils.GetFunctionString(DisplayType.Manual, null, null, captionToMember[iter.Key], string.Empty, reportIdentifier, app));
                        }
                    }
                    else
                    {
                        foreach( int m in iter.Value )
                        {
                            int row = axisType == AxisType.Row ? m : range.Row;
                            int col = axisType == AxisType.Row ? range.Column : m;
                            // Unrecognized labels are keyed by the cell description of each
                            // position.
                            hierarchyStatus.UnrecognizeLabels[RangeUtil.GetRangeDesc(row, col)] = iter.Key;
                        }
                    }
                }
            }
            return hierarchyStatus;
        }

        /// <summary>
        /// Shows a modal summary of the labels that could not be recognized, together with the
        /// hierarchy that was searched.
        /// </summary>
        private static void DisplayUnrecognizedLabels(Dictionary<string, string> cellToLabel, Hierarchy hierarchy)
        {
            UnrecognizedMembersSummaryViewModel viewModel = new UnrecognizedMembersSummaryViewModel();
            viewModel.Initialize(cellToLabel, hierarchy);
            UnrecognizedMembersSummaryView view = new UnrecognizedMembersSummaryView();
            view.Initialize(viewModel);
            view.ShowDialog(true);
        }


        /// <summary>
        /// Recognizes the three parts of a report layout in order: each column of the row range,
        /// each row of the column range, then each non-empty page cell. Formulas are written only
        /// when every part succeeds. A failure or cancel returns false with nothing written, and a
        /// failure also shows a summary. Events are blocked for the whole run.
        /// </summary>
        public static bool RecognizeReport(Range rowRange, Range columnRange, Range pageRange, String reportIdentifier, out List<RecognitionStatus> dimRecognizedMembers)
        {
            // Events stay blocked from the start, and the finally block unblocks them on every
            // exit, including the early returns.
            BlockEvents be = new BlockEvents();
            dimRecognizedMembers = new List<RecognitionStatus>();
            try
            {
                be.Block();

                // The sheet is taken from the last non-null range, in the order row, column, page.
                // With all three null, false is returned.
                _Worksheet sheet = null;
                if (rowRange != null)
                {
                    sheet = rowRange.Worksheet;
                }
                if (columnRange != null)
                {
                    sheet = columnRange.Worksheet;
                }
                if (pageRange != null)
                {
                    sheet = pageRange.Worksheet;
                }
                if (sheet == null)
                {
                    return false;
                }
                var officeDoc = new OfficeDocumentBasicImpl(sheet);
                if (rowRange != null)
                {
                    Int32 firstCol = rowRange.Column;
                    Int32 firstRow = rowRange.Row;
                    Int32 lastRow = firstRow + rowRange.Rows.Count - 1;
                    Int32 lastColData = firstCol + rowRange.Columns.Count - 1;
                    // Each column of the row range is recognized as one hierarchy on the Row axis.
                    for (Int32 currCol = firstCol; currCol <= lastColData; currCol++)
                    {
                        Range curRow = rowRange.Worksheet.get_Range(RangeUtil.GetRangeDesc(firstRow, currCol, lastRow, currCol));

                        var currHierMemberStatus = RecognizeRangeOfMembersOfTheSameDimension(curRow, officeDoc, string.Empty, AxisType.Row, true, reportIdentifier);
                        dimRecognizedMembers.Add(currHierMemberStatus);
                        // The first failing part stops the run. A cancel returns without a
                        // summary, while unrecognized labels are shown before returning false.
                        if (!currHierMemberStatus.AllRecognized || currHierMemberStatus.UserCancel)
                        {
                            if (!currHierMemberStatus.AllRecognized)
                            {
                                DisplayUnrecognizedLabels(currHierMemberStatus.UnrecognizeLabels, currHierMemberStatus.hierarchySearchedOn);
                            }
                            return false;
                        }
                    }
                }

                if (columnRange != null)
                {
                    Int32 firstRow = columnRange.Row;
                    Int32 lastRow = firstRow + columnRange.Rows.Count - 1;
                    Int32 firstCol = columnRange.Column;
                    Int32 lastCol = firstCol + columnRange.Columns.Count - 1;
                    // Each row of the column range is recognized as one hierarchy on the Column
                    // axis.
                    for (Int32 currRow = firstRow; currRow <= lastRow; currRow++)
                    {
                        Range currCol = columnRange.Worksheet.get_Range(RangeUtil.GetRangeDesc(currRow, firstCol, currRow, lastCol));

                        var currHierMemberStatus = RecognizeRangeOfMembersOfTheSameDimension(currCol, officeDoc, string.Empty, AxisType.Column, true, reportIdentifier);
                        dimRecognizedMembers.Add(currHierMemberStatus);
                        if (!currHierMemberStatus.AllRecognized || currHierMemberStatus.UserCancel)
                        {
                            if (!currHierMemberStatus.AllRecognized)
                            {
                                DisplayUnrecognizedLabels(currHierMemberStatus.UnrecognizeLabels, currHierMemberStatus.hierarchySearchedOn);
                            }
                            return false;
                        }
                    }
                }

                if (pageRange != null)
                {
                    // For each member/d descr in the range
                    foreach (Range currRange in pageRange.Cells)
                    {
                        // Page cells are tested by their displayed Text, so a cell that shows
                        // nothing is skipped.
                        string headerRangeString = currRange.Text as string;
                        if (!string.IsNullOrEmpty(headerRangeString))
                        {
                            var currHierMemberStatus = RecognizeRangeOfMembersOfTheSameDimension(currRange, officeDoc, string.Empty, AxisType.Page, true, reportIdentifier);
                            dimRecognizedMembers.Add(currHierMemberStatus);
                            if (!currHierMemberStatus.AllRecognized || currHierMemberStatus.UserCancel)
                            {
                                if (!currHierMemberStatus.AllRecognized)
                                {
                                    DisplayUnrecognizedLabels(currHierMemberStatus.UnrecognizeLabels, currHierMemberStatus.hierarchySearchedOn);
                                }
                                return false;
                            }
                        }
                    }
                }

                // Formulas are written only here, after all parts have passed. Each one is
                // assigned through Formula, and the result is true if at least one was written.
                bool formulasWritten = false;

                // Only apply the formulas after all hierarchies were recognized by the user
                foreach (RecognitionStatus dimRecogMembers in dimRecognizedMembers)
                {
                    foreach (KeyValuePair<Range, string> cellWithFormula in dimRecogMembers.FormulasToWrite)
                    {
                        cellWithFormula.Key.Formula = cellWithFormula.Value;
                        formulasWritten = true;
                    }
                }
                return formulasWritten;
            }
            catch (Exception e)
            {
                // Any exception is logged and the method returns false. Formulas already assigned
                // at that point stay in the sheet.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                be.Unblock();
            }
            return false;
        }

        /// <summary>
        /// Splits a selection of constant cells into a row-header range, a column-header range and,
        /// optionally, a page range, using the same area classification as
        /// FigureOutBlocksAndCreateMembers. Returns true only when both the row and the column
        /// range are found.
        /// </summary>
        public static bool FigureOutRangesOfReportToBeRecognized(Range selection, out Range rowRange, out Range colRange, out Range pageRange)
        {
            rowRange = null;
            colRange = null;
            pageRange = null;

            if (selection == null)
            {
                return false;
            }

            // Figure out if we have a range or a set of ranges
            // Get all the cells of each range and split all the columns containing the same range

            Int32 rowFirstCol = -1;
            Int32 rowLastCol = -1;
            Int32 rowLastRow = -1;
            Int32 rowFirstRow = -1;

            Int32 colFirstRow = -1;
            Int32 colLastRow = -1;
            Int32 colFirstCol = -1;
            Int32 colLastCol = -1;

            List<Range> areas = null;
            try
            {
                // Only constant cells count. Excel raises an error when there are none, which
                // leaves areas null and returns false.
                Range rng = selection.SpecialCells(XlCellType.xlCellTypeConstants);
                areas = ScanningSession.GetAreas(rng);
            }
            catch (Exception)
            {
                // Do nothing
            }

            // At least two areas are needed, one for rows and one for columns.
            if (areas == null || areas.Count <= 1)
            {
                return false;
            }

            List<AreaPos> rngPosList = new List<AreaPos>();

            int areaIndex = 0;
            int currLastRowDesc;
            int currColDesc;
            bool isHead;

            foreach (Range iter in areas)
            {
                currLastRowDesc = iter.Row + iter.Rows.Count - 1;
                currColDesc = iter.Column;
                isHead = false;
                rngPosList.Add(new AreaPos(currLastRowDesc, currColDesc, areaIndex, isHead));
                areaIndex++;
            }

            // Areas are sorted by AreaPos's own ordering and then reversed before classification.
            rngPosList.Sort();
            rngPosList.Reverse();

            Int32 currFirstRow, currFirstCol, currLastRow, currLastCol;
            Range currRng = null;
            Int32 currRngIndex = -1;
            Int32 pageRngIndex = -1;
            Int32 rowRngIndex = -1;
            Int32 colRngIndex = -1;
            foreach (AreaPos currRngPos in rngPosList)
            {
                currRngIndex++;
                currRng = areas[currRngPos.AreaIndex];
                currFirstRow = currRng.Row;
                currLastRow = currFirstRow + currRng.Rows.Count - 1;
                currFirstCol = currRng.Column;
                currLastCol = currFirstCol + currRng.Columns.Count - 1;

                // The first area starts the row block. Later areas join it while no column block
                // exists and they end at or below its first row, or their last column falls within
                // its columns.
                if (rowLastRow == -1 || (colLastCol == -1 && (currLastRow >= rowFirstRow || (currLastCol <= rowLastCol && currLastCol >= rowFirstCol))))
                {
                    if (rowFirstRow < 0 || rowFirstRow > currFirstRow)
                    {
                        rowFirstRow = currFirstRow;
                    }
                    if (rowFirstCol < 0 || rowFirstCol > currFirstCol)
                    {
                        rowFirstCol = currFirstCol;
                    }
                    if (rowLastRow < 0 || currLastRow > rowLastRow)
                    {
                        rowLastRow = currLastRow;
                    }
                    if (rowLastCol < 0 || currLastCol > rowLastCol)
                    {
                        rowLastCol = currLastCol;
                    }
                    if (rowRngIndex == -1)
                    {
                        rowRngIndex = currRngIndex;
                    }
                }
                else if (colLastCol == -1 || currFirstRow >= colFirstRow ||
                    (currFirstRow < colFirstRow && currLastRow >= colFirstRow - 1 && (currFirstCol > rowFirstCol || colFirstCol < rowLastCol)))
                {
                    // Areas not joining the row block start or widen the column block when they
                    // fit its rule. The first area that fits neither marks the start of the page
                    // areas.
                    if (colFirstRow < 0 || colFirstRow > currFirstRow)
                    {
                        colFirstRow = currFirstRow;
                    }
                    if (colFirstCol < 0 || colFirstCol > currFirstCol)
                    {
                        colFirstCol = currFirstCol;
                    }
                    if (colLastCol < 0 || currLastCol > colLastCol)
                    {
                        colLastCol = currLastCol;
                    }
                    if (colLastRow < 0 || currLastRow > colLastRow)
                    {
                        colLastRow = currLastRow;
                    }
                    if (colRngIndex == -1)
                    {
                        colRngIndex = currRngIndex;
                    }
                }
                else if (pageRngIndex == -1)
                {
                    pageRngIndex = currRngIndex;
                }
            }

            // With neither a row nor a column block, nothing can be returned.
            if (rowRngIndex < 0 && colRngIndex < 0)
            {
                return false;
            }

            // The page range is the bounding box of all areas from the page position to the end of
            // the sorted list. A page position of 0 cannot occur, because that slot always belongs
            // to the row block.
            if (pageRngIndex > 0)
            {
                Int32 pageFirstRow = -1;
                Int32 pageLastRow = -1;
                Int32 pageFirstCol = -1;
                Int32 pageLastCol = -1;
                for (Int32 currPageIndex = pageRngIndex; currPageIndex < areas.Count; currPageIndex++)
                {
                    currRng = areas[rngPosList[currPageIndex].AreaIndex];
                    if (pageFirstRow == -1)
                    {
                        pageFirstRow = currRng.Row;
                        pageLastRow = pageFirstRow + currRng.Rows.Count - 1;
                        pageFirstCol = currRng.Column;
                        pageLastCol = pageFirstCol + currRng.Columns.Count - 1;
                    }
                    else
                    {
                        Int32 areaFirstRow = currRng.Row;
                        Int32 areaLastRow = areaFirstRow + currRng.Rows.Count - 1;
                        Int32 areaFirstCol = currRng.Column;
                        Int32 areaLastCol = areaFirstCol + currRng.Columns.Count - 1;
                        if (currRng.Row < pageFirstRow)
                        {
                            pageFirstRow = currRng.Row;
                        }
                        if (areaLastRow > pageLastRow)
                        {
                            pageLastRow = areaLastRow;
                        }
                        if (areaFirstCol < pageFirstCol)
                        {
                            pageFirstCol = areaFirstCol;
                        }
                        if (areaLastCol > pageLastCol)
                        {
                            pageLastCol = areaLastCol;
                        }
                    }
                }
                pageRange = ((_Worksheet)selection.Worksheet).get_Range(RangeUtil.GetRangeDesc(pageFirstRow, pageFirstCol, pageLastRow, pageLastCol));
            }

            // Both blocks must be fully set. Otherwise false is returned, even if pageRange was
            // already assigned above.
            if (rowFirstRow == -1 || rowLastRow == -1 || rowFirstCol == -1 || rowLastCol == -1 || colFirstRow == -1 || colLastRow == -1 || colFirstCol == -1 || colLastCol == -1)
            {
                return false;
            }

            // A block whose first row or column lies beyond its last is rejected.
            if (rowFirstRow > rowLastRow || rowFirstCol > rowLastCol || colFirstRow > colLastRow || colFirstCol > colLastCol)
            {
                return false;
            }

            rowRange = ((_Worksheet)selection.Worksheet).get_Range(RangeUtil.GetRangeDesc(rowFirstRow, rowFirstCol, rowLastRow, rowLastCol));
            colRange = ((_Worksheet)selection.Worksheet).get_Range(RangeUtil.GetRangeDesc(colFirstRow, colFirstCol, colLastRow, colLastCol));
            return true;
        }

        /// <summary>
        /// Converts a selection of several cells into member formulas
        /// </summary>
        /// <returns></returns>
        private bool ConvertSeveralCellsIntoFormula(bool flashIfSucceed)
        {
            // Handles a multi-cell selection. If the range holds formulas, cells without a member
            // formula are converted from their captions one by one. A single row or column filled
            // with the same member formula is replaced by that member's siblings. Without
            // formulas, the whole range goes to caption conversion.
            bool formulaWritten = false;

            // The first step is to figure out if all the cells
            // are forming a vector
            // If all the row cells contain formulas, 
            if ((RangeToConvert.HasFormulaEpm() is bool) && Convert.ToBoolean(RangeToConvert.HasFormulaEpm()) == true)
            {
                // The intl formulas come back as a 1-based two-dimensional array. Anything else
                // returns false.
                object formulas = ExcelWorkAround.GetIntlFormulas(RangeToConvert);
                
                Array content = formulas as Array;
                if (content == null)
                {
                    // VECTOR_SAFE_ACCESS
                    return false;
                }

                // We need to check if content is really a two dimension array
                if (content.Rank != 2)
                {
                    return false;
                }

                int maxRow = content.GetUpperBound(0);
                int maxCol = content.GetUpperBound(1);

                int firstCol = RangeToConvert.Column;
                int firstRow = RangeToConvert.Row;

                // allRecognized stays true only when every cell holds a member formula naming the
                // same member.
                bool allRecognized = true;
                string analyzerIdentifier = ActiveReportForInputID;

                // foundCoreString gets the first three characters of the report list from the
                // second matching formula onward. With only one member formula it stays empty and
                // is used as-is for the connection lookup.
                string foundCoreString = string.Empty;
                string analyzerReportIdToUse = string.Empty;
                for (int i = 1; i <= maxRow; i++)
                {
                    for (int j = 1; j <= maxCol; j++)
                    {
                        int[] index = new int[2] { i, j };

                        object currContent = content.GetValue(index);
                        // Every entry must be a string. Anything else throws, and this method does
                        // not catch it.
                        if ((currContent is string) == false)
                        {
                            throw new Exception("!currContent is string");
                        }

                        var vectPosFunc = FormulaParams.ParseAnalyzerFunction(this.Sheet, (string)currContent, null);
                        if (vectPosFunc != null
                            && vectPosFunc.fullName.Length > 0
                            )
                        {
                            // Despite its name, analyzerReportIdToUse holds the first formula's
                            // member full name, and later formulas are compared with it.
                            // analyzerIdentifier takes that first formula's report list for the
                            // formulas written below.
                            if (string.IsNullOrEmpty(analyzerReportIdToUse) == false)
                            {
                                if (string.Compare(analyzerReportIdToUse, vectPosFunc.fullName) != 0)
                                {
                                    allRecognized = false;
                                }
                                formulaWritten = true;

                                if (foundCoreString.Length == 0)
                                {
                                    foundCoreString = vectPosFunc.ReportList;
                                    if (foundCoreString.Length > 3)
                                        foundCoreString = foundCoreString.Substring(0, 3);
                                }
                            }
                            else
                            {
                                analyzerReportIdToUse = vectPosFunc.fullName;
                                analyzerIdentifier = vectPosFunc.ReportList;
                            }
                        }
                        else
                        {
                            // Cells without a member formula are converted from their captions.
                            // RangeToConvert is reassigned to each such cell and keeps the last
                            // one afterwards. EV function cells are skipped by the short-circuit
                            // test before any conversion is tried.
                            allRecognized = false;
                            Cell cell = new Cell(firstRow + i - 1, firstCol + j - 1);
                            Range rangeToTest = cell.GetRange(this.Sheet);
                            RangeToConvert = rangeToTest;
                            if (
                                    !EPMFunctionUtils.IsAnEVFunction(rangeToTest.Formula as string)
                                    && ConvertCaptionsIntoFormula(false)
                            )
                            {
                                formulaWritten = true;
                            }
                        }
                    }
                }

                // Sibling filling applies only when all cells name the same member and the
                // selection is a single row or column, as after dragging one member formula across
                // it.
                if (allRecognized && (maxRow == 1 || maxCol == 1))
                {
                    // All members are valid and there is one dimension to transform so we figure out
                    // the active cell to search for
                    ConnectionDescriptor conDesc = this.EPMExcelSheet.GetReportConnectionDescriptor(foundCoreString);

                    // The active cell decides the direction. Only an active cell directly above
                    // the first row, or directly left of the first column, makes directRepeat
                    // false. An active cell inside the selection leaves it true.
                    Range activeCell = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                    int currRow = activeCell.Row;
                    int currCol = activeCell.Column;

                    bool directRepeat = true;
                    int siblingsNumber = 0;
                    // One sibling is requested per cell: the row count for a column, the column
                    // count for a row.
                    if (maxCol == 1)
                    {
                        siblingsNumber = maxRow;
                        if (currRow == firstRow - 1)
                        {
                            directRepeat = false;
                        }
                    }
                    else
                    {
                        siblingsNumber = maxCol;
                        if (currCol == firstCol - 1)
                        {
                            directRepeat = false;
                        }
                    }

                    IConnection con = ConnectionManager.GetConnection(conDesc);
                    OlapApplication app = con.GetApplication(conDesc.GetApplicationName());
                    List<Member> siblingFullNames = null;
					if (app.IsBigVolume)
                    {
                        Member member = app.GetMemberInfo(analyzerReportIdToUse, null, false);
                        if (member != null)
                        {
                            siblingFullNames = con.GetMemberSiblings(app, member, directRepeat, siblingsNumber, ProviderSupport.HasCapability(conDesc, ProviderCapability.AccurateHierarchySiblings));
                        }
                    }
                    else
                    {
                        siblingFullNames = app.GetMemberNSiblings(analyzerReportIdToUse, directRepeat, siblingsNumber, ProviderSupport.HasCapability(conDesc, ProviderCapability.AccurateHierarchySiblings));
                    }
                    

                    // A null sibling list throws and is not caught here. An empty list leaves the
                    // cells as they are.
                    if ((siblingFullNames == null))
                    {
                        throw new Exception("siblingFullNames == null");
                    }

                    if (siblingFullNames.Count > 0)
                    {
                        // Loop
                        int positionsToTreat = directRepeat ? (maxCol == 1 ? maxRow : maxCol) : 1;
                        // With directRepeat true, positions run from the last cell back to the
                        // first while the sibling index runs from the end of the list down. With
                        // false, both run forward from the start.
                        int firstPosition = directRepeat ? 1 : (maxCol == 1 ? maxRow : maxCol);
                        int iterationIndex = directRepeat ? -1 : 1;
                        int siblingIndex = directRepeat ? siblingFullNames.Count - 1 : 0;
                        Range sels = null;
                        // Both orders put sibling k into cell k + 1 when the counts match. With 4
                        // cells, directRepeat true and only 2 siblings, cell 4 gets sibling 1 and
                        // cell 3 gets sibling 0, after which the index drops below zero and the
                        // loop stops. With directRepeat false, cells 1 and 2 are filled instead.
                        for (int currPosition = positionsToTreat; (directRepeat ? currPosition >= firstPosition : currPosition <= firstPosition); currPosition += iterationIndex)
                        {
                            if (siblingIndex < 0 || siblingIndex >= siblingFullNames.Count)
                            {
                                break;
                            }
                            // For a single column, the position selects the row. For a single row,
                            // it selects the column.
                            Cell cell = new Cell((firstRow + ((maxCol == 1) ? currPosition - 1 : 0)), (firstCol + ((maxCol == 1) ? 0 : currPosition - 1)));
                            Range sel = cell.GetRange(this.Sheet);
                            EPMFunctionUtils.WriteMemberFormula(sel, null, siblingFullNames[siblingIndex], null, analyzerIdentifier, app);

                            if (flashIfSucceed)
                            {
                                if (sels == null)
                                {
                                    sels = sel;
                                }
                                else
                                {
                                    // Written cells are merged into one range, so they flash
                                    // together once the loop ends.
                                    sels = sel.Application.Union(sel, sels);
                                }
                            }

                            formulaWritten = true;

                            siblingIndex += iterationIndex;
                        }

                        if (flashIfSucceed && sels != null)
                        {
                            FunctionUtils.FlashCell(sels);
                        }
                    }
                }
            }
            else
            {
                // A range with no formulas is converted as a whole. Flashing is off here, as for
                // the per-cell calls above.
                if (ConvertCaptionsIntoFormula(false))
                {
                    formulaWritten = true;
                }
            }

            return formulaWritten;
        }
    }
}
