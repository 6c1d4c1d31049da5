/*
 * Checks that a request made by an override formula only lasts as long as the formula does. A
 * SALARIES report gets a dimension override in H1 and a member sort in H2. After each refresh
 * through the ribbon button the test reads the row axis, first with both formulas, then with the
 * sort cleared, then with the override typed over.
 */
using System.Linq;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A report request of an EPM function (here a dimension override and a member sort) acts at a refresh while its formula
    // is on the sheet, and no longer once its cell is cleared or typed over.
    [Collection("AddIn")]
    public class OverrideFormulaGoneTests
    {
        private readonly AddInFixture _addIn;

        public OverrideFormulaGoneTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Builds full member names under PARENTH1 in the order given, so Assert.Equal also checks
        /// row order.
        /// </summary>
        private static string[] Accounts(params string[] ids) => ids.Select(id => "[Account].[PARENTH1].[" + id + "]").ToArray();

        [Fact]
        public void ARequestWhoseFormulaIsGoneNoLongerActsAtTheNextRefresh()
        {
            var book = DialogPlay.NewWorkbook(_addIn.App);
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            try
            {
                DialogPlay.Connected(Api, () =>
                {
                    Api.CreateReport(sheet, DialogPlay.Finance, "Salaries", "2024.Q1", 0, "SALARIES", 0, null);
                    sheet.get_Range("H1").Formula = "=EPMDimensionOverride(\"000\",\"Account\",\"REVENUE,RENT\")";
                    sheet.get_Range("H2").Formula = "=EPMMemberSortingOverride(\"000\",\"Account\",TRUE,TRUE,\"DESCRIPTION\",FALSE,FALSE)";
                    _addIn.Connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));
                    // With both formulas, the sort puts the override's REVENUE, RENT in the order
                    // RENT, REVENUE.
                    Assert.Equal(Accounts("RENT", "REVENUE"), Api.GetRowAxisMembers(sheet, "000"));
                    sheet.get_Range("H2").Value = "";
                    _addIn.Connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));
                    // With the sort cleared, the rows come back in the order H1 lists them.
                    Assert.Equal(Accounts("REVENUE", "RENT"), Api.GetRowAxisMembers(sheet, "000"));
                    sheet.get_Range("H1").Value = "gone";
                    _addIn.Connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));
                    // Once H1 holds text instead of the formula, the report's own SALARIES row
                    // comes back.
                    Assert.Equal(Accounts("SALARIES"), Api.GetRowAxisMembers(sheet, "000"));
                });
            }
            finally
            {
                // The book is closed in finally even when the connection or an assertion fails.
                book.Close(false);
            }
        }
    }
}
