using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Office;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The jobs on context members, dimensions and local members: the filter of EPMContextMember, captions shown
    // by the display preference, EPMDimensionSelection on a BW query, EVPRP on an unknown dimension, a sheet of EV formulas
    // opened on a query, local members of a report.
    [Collection("AddIn")]
    public class ContextFilterAndLocalMemberTests
    {
        private const string Query = "ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public ContextFilterAndLocalMemberTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Runs the test on a new sheet whose active connection is the sample model, as admin.
        private void OnSheet(System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetActiveConnection(sheet, Finance);
                try
                {
                    test(sheet);
                }
                finally
                {
                    book.Close(false);
                }
            });
        }

        // Opens the BW query of the local server on a new sheet, after the step given has filled it (the logon of a Firefly
        // connection stops at the platform, so the connection is opened through the connection manager).
        private void OnQuery(System.Action<Excel.Worksheet> fill, System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor("Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=" + Query);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                fill(sheet);
                string[] names = null, values = null;
                Api.OpenQuery(string.Empty, Query, null, ref names, ref values);
                test(sheet);
            }
            finally
            {
                ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }

        // Double-clicks the cell with the double-click option on and answers the member selector it opens with Cancel;
        // hands back the members it listed and the message it showed.
        private string[] SelectorOf(Excel.Range cell)
        {
            string[] shown = null;
            Api.SetUserOption("DoubleClick", true);
            try
            {
                using (In("Member Selector", form => shown = Find<ListBox>(form, "Members").Items.Cast<string>()
                    .Concat(form.Controls.OfType<Label>().Select(l => l.Text)).ToArray(), "Cancel"))
                {
                    cell.Select();
                    _addIn.App.DoubleClick();
                }
            }
            finally
            {
                Api.SetUserOption("DoubleClick", false);
            }
            return shown;
        }

        [Fact]
        public void TheFilterOfEpmContextMemberLimitsItsSelectorAndABadOneGivesItsMessage()
        {
            OnSheet(sheet =>
            {
                sheet.get_Range("B2").Formula = "=EPMContextMember(\"\",\"Entity\",\"PARENTH1=WORLD\")";
                Assert.Equal(new[] { "United States", "France" }, SelectorOf(sheet.get_Range("B2")));
                sheet.get_Range("B3").Formula = "=EPMContextMember(\"\",\"Entity\",\"ZONE=EU\")";
                Assert.Contains("names no property of the dimension Entity: ZONE.", SelectorOf(sheet.get_Range("B3")).Last());
            });
        }

        [Fact]
        public void ContextAndSelectedMembersShownByTheDisplayPreferenceShowTheirCaptions()
        {
            OnSheet(sheet =>
            {
                sheet.get_Range("B2").Formula = "=EPMContextMember(\"\",\"Entity\",\"\",TRUE)";
                sheet.get_Range("B3").Formula = "=EPMSelectMember(\"\",\"FR\",\"\",\"Entity\",TRUE)";
                Assert.Equal("World", sheet.get_Range("B2").Value2);
                Assert.Equal("France", sheet.get_Range("B3").Value2);
            });
        }

        [Fact]
        public void EpmDimensionSelectionOnAQueryListsTheMembersItsVariablesSet()
        {
            OnQuery(sheet => { }, sheet =>
            {
                sheet.get_Range("B2").Formula = "=EPMDimensionSelection(\"\",\"Entity\")";
                Assert.Equal("US", sheet.get_Range("B2").Value2);
            });
        }

        [Fact]
        public void EvprpNamesAnUnknownDimension()
        {
            OnSheet(sheet =>
            {
                sheet.get_Range("C1").Formula = "=EVPRP(\"Finance\",\"Zone\",K6:K7)";
                Assert.Equal("Invalid dimension name Zone", sheet.get_Range("C1").Value2);
            });
        }

        [Fact]
        public void AQueryOpenedOnASheetOfEvFormulasWritesNoDefaultReportIntoIt()
        {
            OnQuery(sheet => sheet.get_Range("B2").Formula = "=EVGET(\"Finance\",\"REVENUE\",\"US\",\"2024.Q1\",\"ACTUAL\")",
                sheet => Assert.Equal(0, EPMExcelReportManagerRepository.GetReportManager(sheet).GetReportsCount()));
        }

        // A report of Net income expanded to Revenue and Expenses (rows 2-4, data in B), with local member recognition on.
        private void OnExpandedReport(System.Action<Excel.Worksheet> test)
        {
            OnSheet(sheet =>
            {
                Api.SetSheetOption(sheet, (int)FPMXLClient.AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                sheet.get_Range("A2").Select();
                Api.ExpandMember("A2");
                test(sheet);
            });
        }

        // Types a formula in the cell, as a user does.
        private static void Type(Excel.Worksheet sheet, string cell, string formula)
        {
            sheet.get_Range(cell).Select();
            sheet.get_Range(cell).Formula = formula;
        }

        [Fact]
        public void AFormulaTypedUnderTheRowsBecomesALocalMemberThatAnEditChangesAndARefreshLaysOutAgain()
        {
            OnExpandedReport(sheet =>
            {
                Type(sheet, "B5", "=B3-B4");
                Assert.Equal("=EPMLocalMember(\"LM1\",\"LM1\",\"000\")", sheet.get_Range("A5").Formula);
                Assert.Equal(1400d, sheet.get_Range("B5").Value2);
                Type(sheet, "B5", "=B3+B4");
                sheet.get_Range("A4").Select();
                Api.ExpandMember("A4");
                Assert.Equal("=EPMLocalMember(\"LM1\",\"LM1\",\"000\")", sheet.get_Range("A7").Formula);
                Assert.Equal("=B3+B4", sheet.get_Range("B7").Formula);
            });
        }

        [Fact]
        public void ALocalMemberConvertsToACustomMemberWhoseExpressionGivesItsData()
        {
            OnExpandedReport(sheet =>
            {
                Type(sheet, "B5", "=B3-B4");
                // From its member cell (the other tests convert from a data cell).
                sheet.get_Range("A5").Select();
                Assert.Equal(true, _addIn.App.Run("ConvertToCustomMember"));
                Assert.Equal("=EPMOlapMember(\"[Account].[PARENTH1].[LM1]\",\"\",\"LM1\",\"\",\"000\")", sheet.get_Range("A5").Formula);
                Assert.Equal(1400d, sheet.get_Range("B5").Value2);
            });
        }
    }
}
