using System;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// A refresh with several sheet tabs selected (grouped by a Ctrl-click) refreshes those sheets, each with the context
    /// locked on it, leaves the others as they are and then selects the active sheet alone.
    /// </summary>
    [Collection("AddIn")]
    public class GroupedSheetsRefreshTests
    {
        private readonly AddInFixture _addIn;

        public GroupedSheetsRefreshTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // SetContextOptions ends, once its work is done, in the platform's stop (the context bar's WPF view under Mono).
        private void Lock(Excel.Worksheet sheet, string member)
        {
            var stop = Record.Exception(() => Api.SetContextOptions(sheet, Finance, "Entity", member));
            Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
        }

        private static double B2(Excel.Worksheet sheet) => Convert.ToDouble(sheet.get_Range("B2").Value2);

        // Three sheets with a revenue report each: Sheet1 locked on US, Sheet2 on FR, Sheet3 without a lock; the selected
        // context is WORLD and every report's B2 is overwritten. The test gets the three sheets, then the book is closed.
        private void WithThreeReports(Action<Excel.Worksheet, Excel.Worksheet, Excel.Worksheet> test)
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                try
                {
                    var sheets = new Excel.Worksheet[3];
                    for (int i = 0; i < 3; i++)
                    {
                        sheets[i] = i == 0 ? (Excel.Worksheet)book.ActiveSheet : (Excel.Worksheet)book.Worksheets.Add(After: sheets[i - 1]);
                        if (i < 2)
                            Lock(sheets[i], i == 0 ? "US" : "FR");
                        Api.CreateReport(sheets[i], Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
                    }
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                    foreach (var sheet in sheets)
                        sheet.get_Range("B2").Value = 1;
                    test(sheets[0], sheets[1], sheets[2]);
                }
                finally
                {
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        [Fact]
        public void RefreshWithTwoTabsGroupedRefreshesEachInItsOwnContextAndSelectsTheActiveSheetAlone()
        {
            WithThreeReports((us, fr, free) =>
            {
                fr.Select();
                us.Select(false);
                Assert.Equal(2, _addIn.App.ActiveWindow.SelectedSheets.Count);

                Click("RefreshDefaultButton");

                Assert.Equal(1200, B2(us));
                Assert.Equal(800, B2(fr));
                Assert.Equal(1, B2(free));
                Assert.Same(fr, _addIn.App.ActiveSheet);
                Assert.Equal(1, _addIn.App.ActiveWindow.SelectedSheets.Count);
                Assert.Equal("[Entity].[PARENTH1].[FR]", Api.GetContextMember(Finance, "Entity"));
            });
        }

        [Fact]
        public void TheEvdreExpandWithTabsGroupedRefreshesTheGroupedSheets()
        {
            WithThreeReports((us, fr, free) =>
            {
                us.Select();
                free.Select(false);

                Click("ExpandDefaultButtonEvdre");

                Assert.Equal(1200, B2(us));
                Assert.Equal(2000, B2(free));
                Assert.Equal(1, B2(fr));
            });
        }
    }
}
