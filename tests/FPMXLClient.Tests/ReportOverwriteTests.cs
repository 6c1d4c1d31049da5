/*
 * Checks that the add-in refuses to write a report over another report's cells, whether the job is
 * started by an automation call or a ribbon click. WithReports creates the two reports inside
 * DialogPlay.Connected and then closes every open workbook without saving. Snapshot records the
 * formula and value of six cells of the two reports, so each test can show that a refused job
 * wrote nothing. Message boxes are answered through DialogPlay.In, which is given a title, a
 * handler that reads the message, and the button to press.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A report created, expanded or pasted over another report of the sheet is refused before anything is written, and the
    // other report keeps its cells: reports 000 (NETINCOME at A1:B2) and 001 (REVENUE at A4:B5) of the local server's Finance model.
    [Collection("AddIn")]
    public class ReportOverwriteTests
    {
        private readonly AddInFixture _addIn;

        public ReportOverwriteTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        /// <summary>
        /// Three cells of each report: A2, B1 and B2 of 000, and A5, B4 and B5 of 001.
        /// </summary>
        private static readonly string[] Cells = { "A2", "B1", "B2", "A5", "B4", "B5" };

        /// <summary>
        /// Joins each cell's formula and Value2 with "|", so a change in either one shows up;
        /// Assert.Equal compares the arrays item by item.
        /// </summary>
        private static object[] Snapshot(Excel.Worksheet sheet) => Cells.Select(c => (object)(sheet.get_Range(c).Formula + "|" + sheet.get_Range(c).Value2)).ToArray();

        private void WithReports(Action<Excel.Worksheet> test)
        {
            var book = DialogPlay.NewWorkbook(_addIn.App);
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            try
            {
                DialogPlay.Connected(Api, () =>
                {
                    Api.CreateReport(sheet, DialogPlay.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    // 001 starts at row 4, two rows below 000's last row, so 000 has room for only
                    // one more row. Expanding NETINCOME into REVENUE and EXPENSES would fill rows
                    // 3 and 4 and reach 001.
                    Api.CreateReport(sheet, DialogPlay.Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, sheet.get_Range("A4"));
                    test(sheet);
                });
            }
            finally
            {
                // Closes every workbook of the application, skipping nulls; ToList copies the list
                // first, so closing a book does not change the collection while it is being
                // enumerated.
                _addIn.App.Workbooks.Cast<Excel.Workbook>().Where(b => b != null).ToList().ForEach(b => b.Close(false));
            }
        }

        [Fact]
        public void AReportCreatedOverAnotherIsRefusedAndTheOtherKeepsItsCells()
        {
            WithReports(sheet =>
            {
                var before = Snapshot(sheet);
                // Creating a report at A1, 000's top-left cell, throws instead of writing.
                var refused = Assert.ThrowsAny<Exception>(() => Api.CreateReport(sheet, DialogPlay.Finance, "Over", "2024.Q1", 0, "SALARIES", 0, sheet.get_Range("A1")));
                // The message names the report whose cells would be covered.
                Assert.Contains("over the cells of the report 000", refused.Message);
                Assert.Equal(before, Snapshot(sheet));
                Assert.Equal(new[] { "000", "001" }, Api.GetAllReportNames(sheet));
            });
        }

        [Fact]
        public void AnExpansionOrAPasteOverAnotherReportIsRefusedWithItsMessageAndBothKeepTheirCells()
        {
            WithReports(sheet =>
            {
                var before = Snapshot(sheet);
                string told = null;
                sheet.get_Range("A2").Select();
                // The handler keeps the text of the box that has this title and presses OK;
                // ExpandMember still ends in an exception after the box closes.
                using (DialogPlay.In(Common.Properties.Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, form => told = DialogPlay.MessageText(form), "OK"))
                    Assert.ThrowsAny<Exception>(() => Api.ExpandMember("A2"));
                // The message names 001, the report that the expanded rows would reach.
                Assert.Contains("report 001", told);
                Assert.Equal(before, Snapshot(sheet));

                // The refused report still is the one its cells show: a refresh writes both again, each on its own cells.
                Click("RefreshDefaultButton");
                Assert.Equal(before, Snapshot(sheet));
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]" }, Api.GetRowAxisMembers(sheet, "000"));

                sheet.get_Range("B2").Select();
                Click("SpecialCopy");
                // A copy of 000 pasted at A5 would cover 001's cells.
                sheet.get_Range("A5").Select();
                told = null;
                // The paste shows a box with the overwrite title instead of making a third report;
                // OK closes it.
                using (DialogPlay.In(Common.Properties.Resources.SpecialPaste_OverWrittingTitle, form => told = DialogPlay.MessageText(form), "OK"))
                    Click("SpecialPaste");
                Assert.Contains("report 001", told);
                Assert.Equal(before, Snapshot(sheet));
                Assert.Equal(new[] { "000", "001" }, Api.GetAllReportNames(sheet));
            });
        }
    }
}
