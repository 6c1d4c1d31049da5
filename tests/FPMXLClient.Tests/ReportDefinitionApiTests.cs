/*
 * These tests run a report API call and check one result each: a definition read by a worksheet
 * formula, a plug-in button loaded from the ribbon extension file, the PromptAllQueries state, a
 * filter built in its dialog, property values, a custom member added through a definition, and
 * display names. Most of them work on a Finance report at E10 inside
 * ReportCommandsTests.WithSheet. The plug-in test and the query test change shared state: the
 * extension file, Excel's visibility and a connection. Each of them undoes that in finally.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using FPMXLClient.ReportManagement.ReportDefinition;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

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
                // The worksheet function writes the definition of report "000" into A1 as text,
                // and it is read back through Value2.
                sheet.get_Range("A1").Formula = "=GetReportDefinition(\"000\")";

                string definition = (string)sheet.get_Range("A1").Value2;
                // After E11 is expanded, the range computed from the definition and anchored at
                // E10 is E10:G14.
                Assert.Equal("E10:G14", ((EPMAddInOOAutomation)Api).GetReportRangeFromDefinition(definition, sheet.get_Range("E10")));
            });
        }

        [Fact]
        public void APlugInsButtonOfTheExtensionFileReachesThePlugIn()
        {
            // The extension file sits in the add-in's application data folder; the folder is
            // created first in case it does not exist yet.
            var path = Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, "RibbonExtension.xml");
            Directory.CreateDirectory(FPMXlConst.ApplicationDataBaseFolderPath);
            File.WriteAllText(path, "<customUI><group id='PlugGroup' label='Plug-in'><button id='CustomerPlugInButton' getLabel='RibbonGetLabel' onAction='RibbonOnAction'/></group></customUI>");
            var plugIn = FPMXLClient.RibbonReader.RibbonReader.Extensions.OfType<CustomerPlugIn>().Single();
            // Clicked is cleared through reflection, so a value left over from an earlier click
            // cannot pass the assertion.
            typeof(CustomerPlugIn).GetProperty("Clicked").SetValue(plugIn, null);
            try
            {
                // Rebuilding the custom UI makes the ribbon read the new file, and only then can
                // the button's action reach the plug-in.
                _addIn.Connect.GetCustomUI("Microsoft.Excel.Workbook");
                _addIn.Connect.RibbonOnAction(new RibbonControl("CustomerPlugInButton"));
                Assert.Equal("CustomerPlugInButton", plugIn.Clicked);
            }
            finally
            {
                File.Delete(path);
                // The file is deleted and the UI rebuilt again, so the plug-in's button does not
                // stay loaded.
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
            // This connection is made directly through ConnectionManager rather than through
            // SilentConnect, and it is closed the same way in finally.
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                string[] names = null, values = null;
                // The names and values arrays start as null and are passed by reference to
                // OpenQuery.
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

        [Fact]
        public void AFilterMadeInTheFilterDialogAndAppliedKeepsItsMembersOnTheReportsRows()
        {
            ReportCommandsTests.WithSheet(_addIn, sheet =>
            {
                Api.CreateReport(sheet, ReportCommandsTests.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, sheet.get_Range("E10"));
                string[] filter;
                // DialogPlay.In fills the Filter dialog that the next call opens and presses OK.
                // The call returns the filter's name at index 0 and its definition at index 1.
                using (In("Filter", form =>
                {
                    Find<TextBox>(form, "FilterName").Text = "Revenue and rent";
                    Find<ComboBox>(form, "Hierarchy").SelectedItem = "Account.PARENTH1";
                    var members = Find<CheckedListBox>(form, "Members");
                    members.SetItemChecked(members.Items.IndexOf("REVENUE"), true);
                    members.SetItemChecked(members.Items.IndexOf("RENT"), true);
                }, "OK"))
                    filter = Api.CreateEditFilterOnActiveConnection(string.Empty, string.Empty, "Entity;Time");
                Assert.Equal("Revenue and rent", filter[0]);

                Api.ApplyFilter("000", filter[1]);
                Api.RefreshActiveSheet();
                // After the refresh, the checked members fill the rows below the anchor, shown by
                // caption in E11 and E12.
                Assert.Equal(new[] { "Revenue", "Rent" }, new[] { "E11", "E12" }.Select(a => (string)sheet.get_Range(a).Value2).ToArray());
            });
        }

        [Fact]
        public void GetPropertyValueAnswersTheMembersValueOfTheProperty()
        {
            ReportCommandsTests.WithSheet(_addIn, sheet =>
            {
                Assert.Equal("Revenue", Api.GetPropertyValue(ReportCommandsTests.Finance, "REVENUE", "DESCRIPTION"));
                // Asked for the PARENTH1 property, RENT answers its parent EXPENSES; asked for
                // DESCRIPTION, REVENUE answers its caption.
                Assert.Equal("EXPENSES", Api.GetPropertyValue(ReportCommandsTests.Finance, "RENT", "PARENTH1"));
            });
        }

        [Fact]
        public void AReportMadeFromADefinitionWithACustomMemberAddsItToItsHierarchy()
        {
            ReportCommandsTests.WithSheet(_addIn, sheet =>
            {
                Api.CreateReport(sheet, ReportCommandsTests.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, sheet.get_Range("E10"));
                var serializer = new XmlSerializer(typeof(ReportDefinition));
                // The definition is deserialized, given a custom member MARGIN and serialized
                // again, so the new report is built from changed XML.
                var definition = (ReportDefinition)serializer.Deserialize(new StringReader(Api.GetReportDefinition(sheet, "000", false)));
                definition.customMembers = new ReportDefinition.customMembersType { new CustomMember { name = "MARGIN", caption = "Margin", hierarchy = "[Account].[PARENTH1]", expression = "[Account].[PARENTH1].[REVENUE]-[Account].[PARENTH1].[EXPENSES]" } };
                var xml = new StringWriter();
                serializer.Serialize(xml, definition);

                Assert.True(Api.CreateReportFromDefinition2(sheet, ReportCommandsTests.Finance, xml.ToString(), sheet.get_Range("J10")));
                var hierarchy = ConnectionManager.GetConnection(EPMAddInAutomation.GetConnectionDescriptor(ReportCommandsTests.Finance)).GetApplication("Finance").GetHierarchyInfo("Account.PARENTH1");
                // GetCustomMembers is called for this sheet; the Account hierarchy then holds
                // exactly one custom member, MARGIN.
                Assert.Equal("[Account].[PARENTH1].[MARGIN]", ((System.Collections.Generic.List<FPMXLClient.OlapUtilities.CustomMember>)hierarchy.GetCustomMembers(sheet)).Single().ID);
            });
        }

        [Fact]
        public void SetDisplayNameShowsTheDimensionsMembersByThePropertyInTheReport()
        {
            ReportCommandsTests.WithSheet(_addIn, sheet =>
            {
                Api.CreateReport(sheet, ReportCommandsTests.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, sheet.get_Range("E10"));
                Api.SetDisplayName("000", "Account", "ID");
                Api.RefreshActiveSheet();
                // Only Account switches to IDs: E11 shows NETINCOME, while the Time header in F10
                // keeps its caption.
                Assert.Equal("NETINCOME", (string)sheet.get_Range("E11").Value2);
                Assert.Equal("Q1 2024", (string)sheet.get_Range("F10").Value2);
            });
        }
    }
}
