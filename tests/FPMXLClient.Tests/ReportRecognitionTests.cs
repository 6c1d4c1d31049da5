/*
 * Runs the member-recognition jobs and checks the resulting report axes and member formulas
 * through the automation getters. OnSheet adds a workbook and logs on to Finance, then either
 * creates reports 000 (at A1) and 001 (at E10) or only makes Finance active on the empty sheet; in
 * both cases it closes the connection and the workbook. The add-in's dialogs are answered through
 * DialogPlay.In, and Ranges chains one answer per range dialog, in the order the dialogs open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.AutoConnection;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The member recognition jobs on a sheet of the local server's Finance model: the members no report holds, a member
    // typed beside a report, a caption that two members share, and the guided recognition of a report with a filter range.
    [Collection("AddIn")]
    public class ReportRecognitionTests
    {
        /// <summary>
        /// The same connection string that DialogPlay connects with.
        /// </summary>
        private const string Finance = DialogPlay.Finance;

        private readonly AddInFixture _addIn;

        public ReportRecognitionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// With withReports false, the sheet only has an active connection, so each recognition
        /// test starts from typed values alone.
        /// </summary>
        private void OnSheet(bool withReports, Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                if (withReports)
                {
                    Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    Api.CreateReport(sheet, Finance, "Revenue", "2024.Q2", 0, "REVENUE", 0, sheet.get_Range("E10"));
                }
                else
                    Api.SetActiveConnection(sheet, Finance);
                test(sheet);
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void TheUnrecognizedMembersAreTheMemberFormulasThatNoReportHolds()
        {
            OnSheet(true, sheet =>
            {
                // H1's member formula names no report; H3's names 001 but lies outside both
                // reports.
                sheet.get_Range("H1").Formula = "=EPMOlapMember(\"[Account].[PARENTH1].[RENT]\",\"\",\"Rent\",\"\",\"\")";
                sheet.get_Range("H3").Formula = "=EPMOlapMember(\"[Entity].[PARENTH1].[FR]\",\"\",\"France\",\"\",\"001\")";
                // Both cells count as unrecognized, and they are listed by absolute address.
                Assert.Equal(new[] { "$H$1", "$H$3" }, Api.GetUnrecognizedMembers(sheet, "001", 2));
            });
        }

        [Fact]
        public void WithOnTheFlyRecognitionAMemberTypedUnderEitherReportBecomesItsMemberFormulaAndJoinsItsRows()
        {
            OnSheet(true, sheet =>
            {
                // The sheet option is passed as the int value of its enum member.
                Api.SetSheetOption(sheet, (int)SheetOptionType.ActiveOnTheFlyMemberRecognition, true);
                sheet.get_Range("E12").Select();
                // RENT typed at E12, under 001's REVENUE at E11, becomes 001's next row.
                sheet.get_Range("E12").Value = "RENT";
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[RENT]" }, Api.GetRowAxisMembers(sheet, "001"));
                sheet.get_Range("A3").Select();
                // REVENUE typed at A3, under 000's NETINCOME at A2, becomes 000's second row.
                sheet.get_Range("A3").Value = "REVENUE";
                // The typed text is replaced by a member formula with the member's caption and the
                // id of the report that took it.
                Assert.Equal("=EPMOlapMember(\"[Account].[PARENTH1].[REVENUE]\",\"\",\"Revenue\",\"\",\"000\")", sheet.get_Range("A3").Formula);
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void TheGuidedRecognitionPutsTheMemberOfTheFilterRangeOnThePageAxis()
        {
            OnSheet(false, sheet =>
            {
                sheet.get_Range("A1").Value = "BUDGET";
                sheet.get_Range("B3").Value = "2024.Q1";
                sheet.get_Range("A4").Value = "REVENUE";
                // The queue answers the dialogs in their order: rows at A4, columns at B3, then
                // the filter at A1.
                using (Ranges(new Queue<string>(new[] { "A4", "B3", "A1" })))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ScanForMemberRecognitionButtonGuided"));
                // BUDGET, given as the filter range, is found as a Category member and placed on
                // the page axis.
                Assert.Equal(new[] { "[Category].[PARENTH1].[BUDGET]" }, Api.GetPageAxisMembers(sheet, "000"));
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void ACaptionOfTwoMembersOffersBothWithTheirAncestorsAndTheChosenOneBecomesTheRow()
        {
            OnSheet(false, sheet =>
            {
                sheet.get_Range("B1").Value = "2024.Q1";
                // This caption matches two members, one among the Accounts and one among the
                // Categories.
                sheet.get_Range("A2").Value = "Salaries";
                sheet.get_Range("A1:B2").Select();
                string[] offered = null;
                using (DialogPlay.In("Several members are named Salaries", form =>
                {
                    var list = DialogPlay.Find<ListBox>(form, "Members");
                    offered = new string[list.Items.Count];
                    list.Items.CopyTo(offered, 0);
                    // Index 1 is the Account member's line, the first member listed under the
                    // "Accounts.PARENTH1" header.
                    list.SelectedIndex = 1;
                }, "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ScanForMemberRecognitionButton"));
                // Each dimension header is followed by its member's path, indented by four spaces.
                Assert.Equal(new[] { "Accounts.PARENTH1", "    Net income.Expenses.Salaries", "Categories.PARENTH1", "    Salaries" }, offered);
                Assert.Equal(new[] { "[Account].[PARENTH1].[SALARIES]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        // Answers the range dialogs (rows, columns, filter) one after the other with these addresses.
        private static IDisposable Ranges(Queue<string> addresses) =>
            DialogPlay.In(string.Format(Common.Properties.Resources.ReportRecognitionDialogTitle, ""), form =>
            {
                // Dequeue takes the next address in order; when the queue is empty, Dequeue
                // throws.
                DialogPlay.Find<TextBox>(form, "tbRange").Text = addresses.Dequeue();
                // Before this dialog's OK is pressed, a handler is registered for the next range
                // dialog, which has the same title; chaining stops after the last address.
                if (addresses.Count > 0)
                    Ranges(addresses);
            }, "OK");
    }
}
