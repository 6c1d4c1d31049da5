using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Connection;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A parent member's total on the local server, the send functions of a workbook submit and the functions that write
    // after a calculation, on the sheet of SubmitDataTests' report (NETINCOME down, 2024.Q2 across at A1, context US and
    // ACTUAL: the server keeps no actual under it; expanded, B3 is the input cell of REVENUE, B5 and B6 those of SALARIES
    // and RENT under EXPENSES, B4). Each test takes what it wrote away from the server again.
    [Collection("AddIn")]
    public class TotalsAndSendTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public TotalsAndSendTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private static object Compute(Excel.Worksheet sheet, string cell, string formula)
        {
            sheet.get_Range(cell).Formula = formula;
            return sheet.get_Range(cell).Value2;
        }

        private void WithReport(Action<Excel.Worksheet> test) => SubmitDataTests.WithInputCell(_addIn, test);

        [Fact]
        public void AParentReadsTheTotalOfTheValuesSubmittedUnderIt()
        {
            WithReport(sheet =>
            {
                try
                {
                    Api.ExpandMember("A4");
                    sheet.get_Range("B3").Value2 = 300d;
                    sheet.get_Range("B5").Value2 = 200d;
                    sheet.get_Range("B6").Value2 = 100d;
                    Api.SubmitWorkSheet(sheet);
                    Api.RefreshActiveSheet();
                    Assert.Equal(600d, sheet.get_Range("B2").Value2);
                    Assert.Equal(300d, sheet.get_Range("B4").Value2);
                    Assert.Equal(600m, Convert.ToDecimal(Compute(sheet, "H1", "=EVGET(\"Finance\",\"NETINCOME\",\"2024.Q2\")")));
                }
                finally
                {
                    foreach (var account in new[] { "SALARIES", "RENT" })
                        LocalServer.Instance.SetValue("SAMPLE", "Finance", new Dictionary<string, string>(SubmitDataTests.Revenue) { ["Account"] = account }, null);
                }
            });
        }

        [Fact]
        public void AWorkbookSubmitSendsTheValueOfAnEvsndCellAndTheCommentOfAnEvcomCell()
        {
            WithReport(sheet =>
            {
                var book = (Excel.Workbook)sheet.Parent;
                sheet.get_Range("H1").Value2 = 700d;
                sheet.get_Range("H2").Formula = "=EVSND(H1,\"Finance\",\"REVENUE\",\"2024.Q2\")";
                sheet.get_Range("H3").Value2 = "Revenue of the new shop";
                sheet.get_Range("H4").Formula = "=EVCOM(H3,\"Finance\",\"REVENUE\",\"2024.Q2\")";
                try
                {
                    // A second sheet: the submit activates the report's sheet, then this one again.
                    Api.SetActiveConnection(book.Worksheets.Add(), Finance);
                }
                catch (FPMXLClient.Common.FPMXLClientException)
                {
                    // Under Mono the current view's WPF pane stops the change event after the sheet took its connection.
                }
                Api.SubmitWorkBook(book);
                sheet.Activate();
                Api.RefreshActiveSheet();
                Assert.Equal(700d, sheet.get_Range("B3").Value2);
                Assert.Equal(700d, sheet.get_Range("B2").Value2);
                Assert.Equal("Revenue of the new shop", Compute(sheet, "H5", "=EVCGT(\"Finance\",\"REVENUE\",\"2024.Q2\")"));
                foreach (var comment in LocalServer.Through((object)ConnectionManager.GetActiveConnection()).FindComments("Finance", null, "Revenue of the new shop"))
                    comment.Remove();
            });
        }

        [Fact]
        public void EvprpListsTheDimensionsPropertiesInItsRangeAfterItsCalculation()
        {
            WithReport(sheet =>
            {
                Assert.Equal(FPMXLClient.Common.Properties.Resources.True, Compute(sheet, "H1", "=EVPRP(\"Finance\",\"Account\",J1:J4)"));
                Assert.Equal(new object[] { "ID", "DESCRIPTION", "PARENTH1", null }, new[] { "J1", "J2", "J3", "J4" }.Select(c => sheet.get_Range(c).Value2));
            });
        }

        [Fact]
        public void EpmDimensionListSeparatesTheNamesByTheCulturesListSeparator()
        {
            WithReport(sheet =>
                Assert.Equal(string.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator, "Account", "Entity", "Time", "Category"),
                    Compute(sheet, "H1", "=EPMDimensionList(\"Finance\")")));
        }

        [Fact]
        public void EpmDimensionPropertyValuesWritesTheDistinctValuesOfTheProperty()
        {
            WithReport(sheet =>
            {
                Assert.StartsWith("Property Values of Entities.DESCRIPTION", (string)Compute(sheet, "H1", "=EPMDimensionPropertyValues(\"Finance\",\"Entity\",\"DESCRIPTION\",D1,J1:J3)"));
                Assert.Equal(new object[] { "World", "United States", "France" }, new[] { "J1", "J2", "J3" }.Select(c => sheet.get_Range(c).Value2));
            });
        }
    }
}
