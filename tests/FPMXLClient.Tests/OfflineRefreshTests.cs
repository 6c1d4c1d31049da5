/*
 * One test creates a Finance report and turns the WorkOfflineButton toggle on. It then overwrites
 * a member cell and a data cell and checks that a ribbon refresh leaves both untouched. Finally it
 * turns the toggle off and checks that the same refresh rewrites them from the server.
 */
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A workbook put offline with the ribbon's toggle is not refreshed from the server: its report cells stay as they are
    // until it goes online again.
    [Collection("AddIn")]
    public class OfflineRefreshTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public OfflineRefreshTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void ARefreshOfAnOfflineWorkbookLeavesItsCells()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                // RibbonOnActionToggle receives the pressed state as its second argument; true
                // here puts the workbook offline.
                _addIn.Connect.RibbonOnActionToggle(new RibbonControl("WorkOfflineButton"), true);
                sheet.get_Range("A2").Value2 = "typed";
                sheet.get_Range("B2").Value2 = 5d;
                _addIn.Connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));
                Assert.Equal("typed", sheet.get_Range("A2").Value2);
                Assert.Equal(5d, sheet.get_Range("B2").Value2);

                _addIn.Connect.RibbonOnActionToggle(new RibbonControl("WorkOfflineButton"), false);
                _addIn.Connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));
                // 2600 in B2 and an EPMOlapMember formula back in A2 show that the online refresh
                // replaced both the typed value and the typed member text.
                Assert.Equal(2600d, sheet.get_Range("B2").Value2);
                Assert.StartsWith("=EPMOlapMember", (string)sheet.get_Range("A2").Formula);
            }
            finally
            {
                // The connection and book are closed even when an assertion fails, so later tests
                // start disconnected.
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
