/*
 * Three tests run on the REVENUE sheet that SubmitDataTests.WithInputCell builds, each working
 * through the add-in's automation object. A value written to B3 by hand is submitted, counted or
 * left out according to the report's settings, and the test checks the result by the submit count
 * or by what SubmitDataTests.Kept reports the server received. Deleting the report with true is
 * checked on both its member cell A3 and its data cell B3.
 */
using FPMXLClient.Connection;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A report's data cells that a submit leaves out (its read-only members, EPMReadOnlyData's ranges) and the cells that a
    // delete clears; on the report of SubmitDataTests, whose B3 is the input cell of REVENUE.
    [Collection("AddIn")]
    public class ReadOnlyDataTests
    {
        private readonly AddInFixture _addIn;

        public ReadOnlyDataTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// The COM object is cast directly, so an object of another type fails with an
        /// InvalidCastException rather than an assertion.
        /// </summary>
        private EPMAddInOOAutomation Api => (EPMAddInOOAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void AReportDeletedWithItsCellsClearedLeavesNoDataCell()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                // The value set on the local server reaches B3 only through the refresh; Value2
                // hands it back as the double 700.
                LocalServer.Instance.SetValue("SAMPLE", "Finance", SubmitDataTests.Revenue, 700m);
                Api.RefreshActiveSheet();
                Assert.Equal(700d, sheet.get_Range("B3").Value2);
                // The second argument true is the case the test name calls cells cleared:
                // afterwards both the member cell A3 and the data cell B3 read null.
                Api.DeleteReportFromActiveSheet(new[] { "000" }, true);
                Assert.Null(sheet.get_Range("A3").Value2);
                Assert.Null(sheet.get_Range("B3").Value2);
            });
        }

        [Fact]
        public void TheGetOnlyMembersComeBackAndASubmitSendsNoneOfTheirCells()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                Api.SetGetOnlyMembers(sheet, "000", "<GetOnlyMembers><Dimension Name='Account'><Member>revenue</Member></Dimension></GetOnlyMembers>");
                // The member is given in lower case with single-quoted attributes and comes back
                // upper-cased as REVENUE, with double quotes and an added AnyOrAll="Any".
                Assert.Equal("<GetOnlyMembers AnyOrAll=\"Any\"><Dimension Name=\"Account\"><Member>REVENUE</Member></Dimension></GetOnlyMembers>", Api.GetGetOnlyMembers(sheet, "000"));
                sheet.get_Range("B3").Value2 = 1500d;
                // B3 now differs from the server, yet the count is 0 because REVENUE is get-only;
                // once the set is emptied below, the same change counts as 1.
                Assert.Equal(0, Api.GetReportsDataCountToSubmit(sheet));
                Api.SetGetOnlyMembers(sheet, "000", "<GetOnlyMembers/>");
                Assert.Equal(1, Api.GetReportsDataCountToSubmit(sheet));
            });
        }

        [Fact]
        public void ASubmitSendsNoCellOfAnEPMReadOnlyDataRange()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                // The range names B3, so the 1500 written next is not sent and Kept() stays null.
                sheet.get_Range("H1").Formula = "=EPMReadOnlyData(\"000\",B3)";
                sheet.get_Range("B3").Value2 = 1500d;
                Api.SubmitWorkSheet(sheet);
                Assert.Null(SubmitDataTests.Kept());
                // Moving the range to B4 frees B3, which still holds 1500, so this second submit
                // sends it.
                sheet.get_Range("H1").Formula = "=EPMReadOnlyData(\"000\",B4)";
                Api.SubmitWorkSheet(sheet);
                Assert.Equal(1500m, SubmitDataTests.Kept());
            });
        }
    }
}
