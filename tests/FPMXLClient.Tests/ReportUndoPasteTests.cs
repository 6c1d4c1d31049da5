using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using FPMXLClient.OlapUtilities;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The undo of an expansion, the page axis's collapse, the workbook option to clear data on save and the special copy and
    // paste of a sheet's custom members, on reports of the local server's Finance model (context Entity US).
    [Collection("AddIn")]
    public class ReportUndoPasteTests
    {
        private readonly AddInFixture _addIn;

        public ReportUndoPasteTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        // A report of NETINCOME by 2024.Q1 at A1 of a new workbook.
        private void WithReport(Action<Excel.Worksheet> test)
        {
            var book = DialogPlay.NewWorkbook(_addIn.App);
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            try
            {
                DialogPlay.Connected(Api, () =>
                {
                    Api.SetContextMember(DialogPlay.Finance, "Entity", "US");
                    Api.CreateReport(sheet, DialogPlay.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    sheet.get_Range("A2").Select();
                    test(sheet);
                });
            }
            finally
            {
                _addIn.App.Workbooks.Cast<Excel.Workbook>().Where(b => b != null).ToList().ForEach(b => b.Close(false));
            }
        }

        [Fact]
        public void AnUndoneExpansionLeavesNoDataOfTheRowsItRemoved()
        {
            WithReport(sheet =>
            {
                Api.ExpandMember("A2");
                Assert.NotNull(sheet.get_Range("B3").Value2);
                Click("UndoButton");
                Assert.Equal(1800d, sheet.get_Range("B2").Value2);
                Assert.Null(sheet.get_Range("B3").Value2);
                Assert.Null(sheet.get_Range("B4").Value2);
            });
        }

        [Fact]
        public void APageAxisMemberCollapsesToItsParentAndItsDataFollows()
        {
            WithReport(sheet =>
            {
                sheet.get_Range("E10").Value = "US";
                sheet.get_Range("F12").Value = "2024.Q1";
                sheet.get_Range("E13").Value = "REVENUE";
                sheet.get_Range("E10:F13").Select();
                Click("ScanForMemberRecognitionButton");
                Assert.Equal(1200d, sheet.get_Range("F13").Value2);

                Api.CollapseMember("E10");
                Assert.Equal(new[] { "[Entity].[PARENTH1].[WORLD]" }, Api.GetPageAxisMembers(sheet, "001"));
                Assert.Contains("[WORLD]", (string)sheet.get_Range("E10").Formula);
                Assert.Equal(2000d, sheet.get_Range("F13").Value2);
            });
        }

        [Fact]
        public void ABookSavedWithTheOptionToClearDataHoldsNoReportValueUntilARefresh()
        {
            WithReport(sheet =>
            {
                Api.SetSheetOption(sheet, (int)FPMXLClient.AutoConnection.SheetOptionType.WorkbookOptionClearDataOnSave, true);
                // The book saved is not the active one: its data is cleared, not the active book's.
                var book = (Excel.Workbook)sheet.Parent;
                DialogPlay.NewWorkbook(_addIn.App);
                book.SaveAs(Path.Combine(Path.GetTempPath(), "ReportUndoPasteTests.xlsx"));
                Assert.Null(sheet.get_Range("B2").Value2);
                book.Activate();
                Click("RefreshDefaultButton");
                Assert.Equal(1800d, sheet.get_Range("B2").Value2);
            });
        }

        [Fact]
        public void APastedReportBringsTheCustomMembersOfItsSheetAndAFailedPasteSaysWhy()
        {
            WithReport(sheet =>
            {
                System.Windows.Forms.Clipboard.SetText("plain text");
                string told = null;
                using (DialogPlay.In("Special paste error title", form => told = DialogPlay.MessageText(form), "OK"))
                    Click("SpecialPaste");
                Assert.Contains("Special Copy", told);

                var application = (OlapApplication)Connection.ConnectionManager.GetActiveConnection().GetActiveApplication();
                var account = application.GetAllHierarchyInfo().First(h => (string)h.Parent.ID == "Account");
                account.AddCustomMember(sheet, new CustomMember("MARGIN", "Margin", "[Account].[PARENTH1].[REVENUE]-[Account].[PARENTH1].[EXPENSES]") { ID = "[Account].[PARENTH1].[MARGIN]", IsEnabled = true });
                sheet.get_Range("B2").Select();
                Click("SpecialCopy");
                var target = (Excel.Worksheet)DialogPlay.NewWorkbook(_addIn.App).ActiveSheet;
                target.get_Range("C3").Select();
                Click("SpecialPaste");
                Assert.Single(Api.GetAllReportNames(target));
                Assert.Equal(new[] { "MARGIN" }, account.GetCustomMembers(target).Select(m => (string)m.Name));
            });
        }

        // Expands the report's NETINCOME, types the formulas under its rows (local members, the first converted to a custom
        // member after the formula of that index, if any) and pastes a special copy of the report on C3 of a new sheet of the book.
        private Excel.Worksheet PastedWithFormulaRow(Excel.Worksheet sheet, int convertAfter, params string[] formulas)
        {
            Api.SetSheetOption(sheet, (int)FPMXLClient.AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
            Api.ExpandMember("A2");
            for (int i = 0; i < formulas.Length; i++)
            {
                sheet.get_Range("B" + (5 + i)).Select();
                sheet.get_Range("B" + (5 + i)).Formula = formulas[i];
                if (i != convertAfter)
                    continue;
                sheet.get_Range("B5").Select();
                Assert.Equal(true, _addIn.App.Run("ConvertToCustomMember"));
            }
            sheet.get_Range("B2").Select();
            Click("SpecialCopy");
            var target = (Excel.Worksheet)((Excel.Workbook)sheet.Parent).Worksheets.Add();
            target.get_Range("C3").Select();
            Click("SpecialPaste");
            return target;
        }

        // The pasted report has the copied one's custom-member row, also in its book saved and opened again.
        [Fact]
        public void APastedReportKeepsTheCustomMemberRowOfTheCopiedOneInItsReopenedBook()
        {
            WithReport(sheet =>
            {
                var target = PastedWithFormulaRow(sheet, 0, "=B3*2");
                Assert.Equal("[Account].[PARENTH1].[LM1]", Api.GetRowAxisMembers(target, "000").Last());
                Assert.Equal(2400d, target.get_Range("D7").Value2);
                OptionsInFileTests.Reopened(_addIn.App, (Excel.Workbook)sheet.Parent, (opened, reopened) =>
                {
                    Api.RefreshActiveSheet();
                    Assert.Equal("[Account].[PARENTH1].[LM1]", Api.GetRowAxisMembers(reopened, "000").Last());
                });
            });
        }

        // The pasted report has the copied one's local-member rows, their formulas on the pasted rows (the
        // second's on the first's row too), also in its book saved and opened again.
        [Fact]
        public void APastedReportKeepsTheLocalMemberRowOfTheCopiedOneInItsReopenedBook()
        {
            WithReport(sheet =>
            {
                var target = PastedWithFormulaRow(sheet, -1, "=B3-B4", "=B5*2+B4");
                Assert.Equal("LM2", Api.GetRowAxisMembers(target, "000").Last());
                Assert.Equal("=D5-D6", target.get_Range("D7").Formula);
                OptionsInFileTests.Reopened(_addIn.App, (Excel.Workbook)sheet.Parent, (opened, reopened) =>
                {
                    Api.RefreshActiveSheet();
                    Assert.Equal("LM2", Api.GetRowAxisMembers(reopened, "000").Last());
                    Assert.Equal("=D5-D6", reopened.get_Range("D7").Formula);
                    Assert.Equal("=D7*2+D6", reopened.get_Range("D8").Formula);
                });
            });
        }

        // After LM1 is converted to a custom member, LM2 built on it and LM3 made after it on LM2 keep their rows in
        // the pasted report and its reopened book.
        [Fact]
        public void LocalMembersBuiltOnAConvertedOneKeepTheirRowsInAPasteAndAReopenedBook()
        {
            WithReport(sheet =>
            {
                var target = PastedWithFormulaRow(sheet, 1, "=B3+B4*2", "=B5-B3", "=B6*2");
                Assert.Equal(new[] { "[Account].[PARENTH1].[LM1]", "LM2", "LM3" }, Api.GetRowAxisMembers(target, "000").Skip(3));
                OptionsInFileTests.Reopened(_addIn.App, (Excel.Workbook)sheet.Parent, (opened, reopened) =>
                {
                    Api.RefreshActiveSheet();
                    Assert.Equal("=D7-D5", reopened.get_Range("D8").Formula);
                    Assert.Equal(new object[] { 1200d, 2400d }, new[] { reopened.get_Range("D8").Value2, reopened.get_Range("D9").Value2 });
                });
            });
        }

        // A formula typed past an empty row under the report is one local member on its own row; the row between
        // keeps the formula it holds.
        [Fact]
        public void AFormulaTypedPastAnEmptyRowIsOneLocalMemberOnItsRow()
        {
            WithReport(sheet =>
            {
                Api.SetSheetOption(sheet, (int)FPMXLClient.AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                Api.ExpandMember("A2");
                sheet.get_Range("B5").Formula = "=7*2";
                sheet.get_Range("B6").Select();
                sheet.get_Range("B6").Formula = "=B3+B4";
                Api.RefreshActiveSheet();
                Assert.Equal(new[] { "LM1" }, Api.GetRowAxisMembers(sheet, "000").Where(m => m.StartsWith("LM")));
                Assert.Equal("=7*2", sheet.get_Range("B5").Formula);
                Assert.Null(sheet.get_Range("A5").Value2);
                Assert.Equal("=B3+B4", sheet.get_Range("B6").Formula);
            });
        }
    }
}
