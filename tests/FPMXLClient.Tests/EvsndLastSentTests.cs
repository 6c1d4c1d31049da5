using System;
using System.Collections.Generic;
using FPMXLClient.Connection;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// A workbook submit sends an EVSND cell's value only when it differs from the one the server last accepted from that
    /// cell: an unchanged cell leaves alone what another user put on the server since; a changed one and one refused
    /// before are sent.
    /// </summary>
    [Collection("AddIn")]
    public class EvsndLastSentTests
    {
        private readonly AddInFixture _addIn;

        public EvsndLastSentTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private static Dictionary<string, string> Us(string account) => new Dictionary<string, string>
        {
            { "Account", account }, { "Entity", "US" }, { "Time", "2024.Q2" }, { "Category", "ACTUAL" },
        };

        private static double Read(Excel.Worksheet sheet, string account)
        {
            sheet.get_Range("J1").Formula = "=EVGET(\"Finance\",\"" + account + "\",\"US\",\"2024.Q2\",\"ACTUAL\")";
            return Convert.ToDouble(sheet.get_Range("J1").Value2);
        }

        [Fact]
        public void AWorkbookSubmitSendsAChangedOrRefusedEvsndValueAndLeavesAnUnchangedOneAlone()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                Api.SetContextMember(Finance, "Entity", "US");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    sheet.get_Range("H1").Value2 = 444d;
                    sheet.get_Range("H2").Formula = "=EVSND(H1,\"Finance\",\"SALARIES\",\"2024.Q2\")";
                    sheet.get_Range("H3").Value2 = 55d;
                    sheet.get_Range("H4").Formula = "=EVSND(H3,\"Finance\",\"RENT\",\"2024.Q2\")";
                    sheet.get_Range("H5").Value2 = 77d;
                    sheet.get_Range("H6").Formula = "=EVSND(H5,\"Finance\",\"REVENU\",\"2024.Q2\")";
                    // A second sheet: the submit activates the sheet, then this one (SetActiveConnection stops at the platform).
                    Record.Exception(() => Api.SetActiveConnection(book.Worksheets.Add(After: sheet), Finance));
                    Api.SubmitWorkBook(book);
                    Assert.Equal(444d, Read(sheet, "SALARIES"));

                    // Another user puts 600 on SALARIES and RENT; here RENT changes, and the refused cell names a member.
                    LocalServer.Instance.SetValue("SAMPLE", "Finance", Us("SALARIES"), 600m);
                    LocalServer.Instance.SetValue("SAMPLE", "Finance", Us("RENT"), 600m);
                    sheet.get_Range("H3").Value2 = 66d;
                    sheet.get_Range("H6").Formula = "=EVSND(H5,\"Finance\",\"REVENUE\",\"2024.Q2\")";
                    Api.SubmitWorkBook(book);

                    Assert.Equal(600d, Read(sheet, "SALARIES"));
                    Assert.Equal(66d, Read(sheet, "RENT"));
                    Assert.Equal(77d, Read(sheet, "REVENUE"));
                }
                finally
                {
                    foreach (var account in new[] { "SALARIES", "RENT", "REVENUE" })
                        LocalServer.Instance.SetValue("SAMPLE", "Finance", Us(account), null);
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }
    }
}
