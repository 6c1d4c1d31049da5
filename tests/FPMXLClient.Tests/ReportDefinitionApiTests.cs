using System.IO;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    // A report's definition from a worksheet formula, a plug-in's control of the extension file, the prompt of all queries,
    // and report API calls.
    [Collection("AddIn")]
    public class ReportDefinitionApiTests
    {
        private readonly AddInFixture _addIn;

        public ReportDefinitionApiTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void GetReportDefinitionGivesTheDefinitionThatTheReportsRangeIsTakenFrom()
        {
            ReportCommandsTests.WithSheet(_addIn, sheet =>
            {
                Api.CreateReport(sheet, ReportCommandsTests.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, sheet.get_Range("E10"));
                Api.ExpandMember("E11");
                sheet.get_Range("A1").Formula = "=GetReportDefinition(\"Net income\")";

                string definition = (string)sheet.get_Range("A1").Value2;
                Assert.Equal("E10:G14", ((EPMAddInOOAutomation)Api).GetReportRangeFromDefinition(definition, sheet.get_Range("E10")));
            });
        }

        [Fact]
        public void APlugInsButtonOfTheExtensionFileReachesThePlugIn()
        {
            var path = Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, "RibbonExtension.xml");
            Directory.CreateDirectory(FPMXlConst.ApplicationDataBaseFolderPath);
            File.WriteAllText(path, "<customUI><group id='PlugGroup' label='Plug-in'><button id='CustomerPlugInButton' getLabel='RibbonGetLabel' onAction='RibbonOnAction'/></group></customUI>");
            var plugIn = FPMXLClient.RibbonReader.RibbonReader.Extensions.OfType<CustomerPlugIn>().Single();
            typeof(CustomerPlugIn).GetProperty("Clicked").SetValue(plugIn, null);
            try
            {
                _addIn.Connect.GetCustomUI("Microsoft.Excel.Workbook");
                _addIn.Connect.RibbonOnAction(new RibbonControl("CustomerPlugInButton"));
                Assert.Equal("CustomerPlugInButton", plugIn.Clicked);
            }
            finally
            {
                File.Delete(path);
                _addIn.Connect.GetCustomUI("Microsoft.Excel.Workbook");
            }
        }

        [Fact]
        public void PromptAllQueriesIsEnabledWhileAQueryWithVariablesIsOpen()
        {
            const string system = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
            var book = _addIn.App.Workbooks.Add();
            _addIn.App.Visible = true;
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(system);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                string[] names = null, values = null;
                Api.OpenQuery(string.Empty, "ZFIN_Q01", null, ref names, ref values);
                Assert.True(_addIn.Connect.RibbonGetEnabled(new RibbonControl("PromptAllQueries")));
            }
            finally
            {
                ConnectionManager.Disconnect(descriptor);
                _addIn.App.Visible = false;
                book.Close(false);
            }
        }
    }
}
