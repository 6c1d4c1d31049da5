/*
 * Checks that custom members stay with their host: converted members read their expressions after
 * a new logon, a manager's member survives a saved and reopened workbook, and one added in Word or
 * PowerPoint is read by a second instance. Costs builds the expanded report the Excel tests use,
 * and AddMargin plays the manager. Model reads members from the active connection, so it is only
 * called while one is open. With Entity US and 2024.Q1 the data shows SALARIES 500 and RENT 100,
 * as the first test derives.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // Custom members are kept with their workbook (document, presentation): after a new logon a report row of
    // one reads its expression in the new context, a saved workbook reopened has them on its report's rows, a Word document or a
    // presentation opened has them.
    [Collection("AddIn")]
    public class CustomMembersKeptTests
    {
        private const string Margin = "[Account].[PARENTH1].[SALARIES]+[Account].[PARENTH1].[RENT]*3";
        private readonly AddInFixture _addIn;

        public CustomMembersKeptTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        /// <summary>
        /// Resolved at each call against whatever connection is active then.
        /// </summary>
        private static OlapApplication Model => ConnectionManager.GetActiveConnection().GetApplication("Finance");

        // A report of Expenses expanded to Salaries and Rent (rows 2-4, data in B) on the workbook's sheet.
        private Excel.Worksheet Costs(Excel.Workbook book)
        {
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            // The first report on the sheet; its rows hold EXPENSES, then SALARIES and RENT after
            // the expansion below.
            Api.CreateReport(sheet, Finance, "Costs", "2024.Q1", 0, "EXPENSES", 0, null);
            // ExpandMember is given the address, with A2 selected first.
            sheet.get_Range("A2").Select();
            Api.ExpandMember("A2");
            return sheet;
        }

        // Adds MARGIN in the custom members' manager to the first document's connection.
        private static void AddMargin(Connect connect)
        {
            using (In("New custom member", editor =>
            {
                Find<ComboBox>(editor, "Hierarchy").SelectedIndex = 0;
                Find<TextBox>(editor, "MemberName").Text = "MARGIN";
                Find<TextBox>(editor, "Expression").Text = Margin;
            }, "OK"))
            using (In("Custom members manager", form =>
            {
                var tree = Find<TreeView>(form, "tvConnectionTree");
                // The first document's node, then its first connection; it fails when no document
                // is open.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Find<ToolStrip>(form, "ManagerToolStrip").Items["AddToolStripButton"].PerformClick();
            }, "buttonOk"))
                connect.RibbonOnAction(new RibbonControl("ManageCustomMembersButton"));
        }

        [Fact]
        public void ConvertedCustomMembersReadTheirExpressionsInTheContextOfANewLogon()
        {
            var book = NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                // Local member recognition is turned on before the formulas are typed, so that
                // they can be converted.
                Api.SetSheetOption(book.ActiveSheet, (int)AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                var sheet = Costs(book);
                sheet.get_Range("B5").Select();
                // B3 is the SALARIES row; converted, this becomes SALARIES*2.
                sheet.get_Range("B5").Formula = "=B3*2";
                // App.Run must answer true for the conversion to count.
                Assert.Equal(true, _addIn.App.Run("ConvertToCustomMember"));
                sheet.get_Range("B6").Select();
                sheet.get_Range("B6").Formula = "=B3-B4+7";
                Assert.Equal(true, _addIn.App.Run("ConvertToCustomMember"));

                // Logoff and logon again, so the results must come from the kept expressions in
                // the new context.
                Api.Logoff();
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.SetContextMember(Finance, "Entity", "US");
                Api.RefreshActiveSheet();

                // Worked: 1000 = SALARIES*2 gives SALARIES 500, and 407 = 500 − RENT + 7 gives
                // RENT 100.
                Assert.Equal(new object[] { 1000d, 407d }, new[] { sheet.get_Range("B5").Value2, sheet.get_Range("B6").Value2 });
                // B3 and B4 appear replaced by the member names they stood for.
                Assert.Equal(new[] { "[Account].[PARENTH1].[SALARIES]*2", "[Account].[PARENTH1].[SALARIES]-[Account].[PARENTH1].[RENT]+7" }, Model.GetAllCustomMembers(sheet).Select(m => m.Expression));
            }
            finally
            {
                Api.Logoff();
                book.Close(false);
            }
        }

        [Fact]
        public void ACustomMemberOfTheManagerOnAReportRowIsThereInTheSavedWorkbookReopened()
        {
            var book = NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.SetContextMember(Finance, "Entity", "US");
                var sheet = Costs(book);
                AddMargin(_addIn.Connect);
                // On-the-fly recognition lets A5's formula add a MARGIN row to report "000".
                Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.ActiveOnTheFlyMemberRecognition, true);
                sheet.get_Range("A5").Select();
                sheet.get_Range("A5").Formula = "=EPMOlapMember(\"[Account].[PARENTH1].[MARGIN]\",\"\",\"MARGIN\",\"\",\"000\")";
                // With the US values, MARGIN = 500 + 100*3 = 800.
                Assert.Equal(800d, sheet.get_Range("B5").Value2);

                OptionsInFileTests.Reopened(_addIn.App, book, (opened, reopened) =>
                {
                    // Refreshed so the reopened report reads its data again.
                    Api.RefreshActiveSheet();
                    // MARGIN must come back as the last row member.
                    Assert.Equal("[Account].[PARENTH1].[MARGIN]", Api.GetRowAxisMembers(reopened, "000").Last());
                    Assert.Equal(800d, reopened.get_Range("B5").Value2);
                    Assert.Equal(new[] { Margin }, Model.GetAllCustomMembers(reopened).Select(m => m.Expression));
                });
            }
            finally
            {
                Api.Logoff();
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AWordDocumentOrAPresentationOpenedHasTheCustomMembersItKeeps(bool word)
        {
            // file is an object because Word's SaveAs and Open take it by ref; the name is new on
            // each run.
            object missing = Missing.Value, file = Path.Combine(Path.GetTempPath(), "h72a-" + Guid.NewGuid().ToString("N") + (word ? ".docx" : ".pptx"));
            // Each call makes a new instance, so the reopen happens in a host that did not add the
            // member.
            Func<object> office = () => word ? (object)new Word.Application() : new PowerPoint.Application();
            var first = office();
            WordPowerPointTokenTests.InOffice(_addIn, first, (connect, api) =>
            {
                // Exactly one of document and presentation is non-null, depending on the
                // instance's type.
                var document = (first as Word.Application)?.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                var presentation = (first as PowerPoint.Application)?.Presentations.Add();
                AddMargin(connect);
                document?.SaveAs(ref file);
                presentation?.SaveAs((string)file);
            });
            var second = office();
            try
            {
                WordPowerPointTokenTests.InOffice(_addIn, second, (connect, api) =>
                {
                    // Word's Open needs a ref argument for each of its sixteen parameters; the
                    // PowerPoint branch is taken when the cast gives null.
                    var opened = (second as Word.Application)?.Documents.Open(ref file, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing)
                        ?? (object)((PowerPoint.Application)second).Presentations.Open((string)file);
                    Assert.Equal(new[] { Margin }, Model.GetAllCustomMembers(opened).Select(m => m.Expression));
                });
            }
            finally
            {
                // Removes the file the first instance saved.
                File.Delete((string)file);
            }
        }
    }
}
