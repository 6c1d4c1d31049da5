using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A refresh reads again the sheets that the reports alone left out: a sheet of EPM functions without a report (its
    // EVGET shows the server's value of now), and each EVDRE sheet of the book at the EVDRE workbook refresh.
    [Collection("AddIn")]
    public class FunctionSheetsRefreshTests
    {
        private static readonly Dictionary<string, string> Rent = new Dictionary<string, string> { { "Account", "RENT" }, { "Entity", "US" }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" } };
        private readonly AddInFixture _addIn;

        public FunctionSheetsRefreshTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        private void InNewBook(Action<Excel.Workbook> test)
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                try { test(book); }
                finally
                {
                    LocalServer.Instance.SetValue("SAMPLE", "Finance", Rent, 100m);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                    book.Close(false);
                }
            });
        }

        [Fact]
        public void TheRefreshOfASheetOfFunctionsWithoutAReportReadsTheServer()
        {
            InNewBook(book =>
            {
                var cell = ((Excel.Worksheet)book.ActiveSheet).get_Range("A1");
                cell.Formula = "=EVGET(\"Finance\",\"RENT\",\"US\",\"2024.Q1\",\"ACTUAL\")";
                Assert.Equal(100m, Convert.ToDecimal(cell.Value2));
                LocalServer.Instance.SetValue("SAMPLE", "Finance", Rent, 321m);

                Click("RefreshDefaultButton");

                Assert.Equal(321m, Convert.ToDecimal(cell.Value2));
            });
        }

        // A RENT report (US) with an EVDRE on the book's sheet and one without on a sheet added, 8 and 9 typed over their values.
        private Excel.Worksheet EvdreAndPlainSheets(Excel.Workbook book, out Excel.Worksheet plain)
        {
            var evdre = (Excel.Worksheet)book.ActiveSheet;
            Api.SetContextMember(Finance, "Entity", "US");
            Api.CreateReport(evdre, Finance, "Rent", "2024.Q1", 0, "RENT", 0, null);
            evdre.get_Range("H1").Formula = "=EVDRE(\"Finance\")";
            plain = (Excel.Worksheet)book.Worksheets.Add(After: evdre);
            Api.CreateReport(plain, Finance, "Rent", "2024.Q1", 0, "RENT", 0, null);
            evdre.get_Range("B2").Value2 = 8d;
            plain.get_Range("B2").Value2 = 9d;
            return evdre;
        }

        // The EVDRE expand of the book reads each EVDRE sheet again as the EVDRE refresh does, that of the worksheet
        // the active sheet.
        [Theory]
        [InlineData("ResfreshWorkbookEvdre")]
        [InlineData("ExpandWorkbookEvdre")]
        public void TheEvdreWorkbookRefreshRefreshesEachEvdreSheet(string command)
        {
            InNewBook(book =>
            {
                var evdre = EvdreAndPlainSheets(book, out var plain);

                Click(command);

                Assert.Equal(100d, Convert.ToDouble(evdre.get_Range("B2").Value2));
                Assert.Equal(9d, Convert.ToDouble(plain.get_Range("B2").Value2));
                plain.Activate();
                Click("ExpandWorksheetEvdre");
                Assert.Equal(100d, Convert.ToDouble(plain.get_Range("B2").Value2));
            });
        }

        // The EVDRE refresh and expand ask the book's VBA hooks around them; a Before hook answering False stops them.
        [Fact]
        public void TheEvdreRefreshAndExpandAskTheBooksHooks()
        {
            var asked = new List<string>();
            bool? allow = true;
            var hooks = new[] { "BeforeRefresh", "AfterRefresh", "BeforeExpand", "AfterExpand" };
            foreach (var hook in hooks)
                Macro(_addIn.App, hook, () => { if (allow == null) return null; asked.Add(hook); return allow; });
            try
            {
                InNewBook(book =>
                {
                    var evdre = EvdreAndPlainSheets(book, out var plain);
                    evdre.Activate();
                    Click("RefreshDefaultButtonEvdre");
                    Click("ExpandWorkbookEvdre");
                    // Each add-in that the test run connected answers the request, so a hook may run more than once.
                    Assert.Equal(hooks, asked.Distinct());
                    Assert.Equal(100d, Convert.ToDouble(evdre.get_Range("B2").Value2));
                    allow = false;
                    asked.Clear();
                    evdre.get_Range("B2").Value2 = 8d;
                    Click("ResfreshWorkbookEvdre");
                    Click("ExpandWorksheetEvdre");
                    Assert.Equal(new[] { "BeforeRefresh", "BeforeExpand" }, asked.Distinct());
                    Assert.Equal(8d, Convert.ToDouble(evdre.get_Range("B2").Value2));
                    // So does the expand of grouped tabs.
                    asked.Clear();
                    evdre.Select();
                    plain.Select(false);
                    Click("ExpandWorksheetEvdre");
                    Assert.Equal(new[] { "BeforeExpand" }, asked.Distinct());
                    Assert.Equal(8d, Convert.ToDouble(evdre.get_Range("B2").Value2));
                });
            }
            finally
            {
                allow = null;
            }
        }
    }
}
