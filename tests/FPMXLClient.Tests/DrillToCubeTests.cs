/*
 * Runs a whole cube drill-through against the local server. It writes the drill-through file and
 * reloads the manager, then builds a report on a connected workbook, selects a data cell and fires
 * the ribbon action. Afterwards it checks the sheet that comes out. The finally block restores the
 * user's file and re-reads it so later tests see the old lists, then closes the connection and
 * discards the workbook.
 */
using System.IO;
using FPMXLClient.Common;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A drill-through to a cube from a data cell of a report: the drill-through file names the local server's Headcount model,
    // and the query takes the entity of the cell; the result goes on a new sheet.
    [Collection("AddIn")]
    public class DrillToCubeTests
    {
        /// <summary>
        /// Connection string of the local server's Finance model, used for connecting, for the
        /// report and for closing.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        /// <summary>
        /// The columns are fixed to the 2024 total, which gives the "Year 2024" header expected in
        /// B1 of the result; the rows come from the placeholder, and "World" is expected in A2.
        /// </summary>
        private const string DrillFile = "<DrillThroughToApplication xmlns=\"http://xml.sap.com/2010/02/bpc\"><DrillThroughList><DrillThroughToCubeInfo>"
            + "<MDXQuery>SELECT {[Time].[PARENTH1].[2024.TOTAL]} ON COLUMNS, {##Entity.PARENTH1##} ON ROWS FROM [Headcount]</MDXQuery>"
            + "<DisplayName>Headcount</DisplayName><ConnectionInfo><Connection>local</Connection><CommandText>Headcount</CommandText>"
            + "<EPMProviderAuthenticationMethod>Windows</EPMProviderAuthenticationMethod></ConnectionInfo>"
            + "</DrillThroughToCubeInfo></DrillThroughList></DrillThroughToApplication>";

        private readonly AddInFixture _addIn;

        public DrillToCubeTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void DrillingToACubeFromADataCellWritesTheTargetModelsValuesForItsMembersOnANewSheet()
        {
            Directory.CreateDirectory(FPMXlConst.ApplicationDataBaseFolderPath);
            string file = Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, "DrillThrough.xml");
            // Null means no user file existed; the finally block then deletes the test's file
            // rather than writing it back.
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            var api = (EPMAddInAutomation)_addIn.ComAddIn.Object;
            var book = _addIn.App.Workbooks.Add();
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                File.WriteAllText(file, DrillFile);
                // The cube list has to hold the Headcount entry before the action runs, so the
                // file is re-read right after it is written.
                DrillThroughFileManager.ReadDrillThroughFileFromXsd();
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                // B2 is the report's first data cell; selecting it makes its members the ones the
                // query takes.
                sheet.get_Range("B2").Select();

                _addIn.Connect.ExecuteDrillThrough(new RibbonControl("DrillCubeID1", "DrillCubeID1"));

                var result = (Excel.Worksheet)book.ActiveSheet;
                // The drill-through result is expected on a sheet other than the report's, and
                // that sheet is left active.
                Assert.NotSame(sheet, result);
                Assert.Equal("Year 2024", result.get_Range("B1").Value2);
                Assert.Equal("World", result.get_Range("A2").Value2);
                Assert.Equal(59.0, result.get_Range("B2").Value2);
            }
            finally
            {
                if (saved == null) File.Delete(file); else File.WriteAllText(file, saved);
                // Re-reading after the restore keeps the Headcount entry out of the shared lists
                // for the tests that run next.
                DrillThroughFileManager.ReadDrillThroughFileFromXsd();
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
