/*
 * Tests of ribbon extensions, the book and package-link dialogs and a VBA-style call. Each dialog
 * test uses In to wait for a form by title, act on its controls and close it with the named button
 * while a ribbon click is running. Connected wraps the steps in a logon to the Finance connection.
 * The API tests log on with SilentConnect and close the connection and any workbook in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FPMXLClient.Common;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    // The ribbon's extension XML bound to VBA macros, a book's empty rows, the removal of a package link, and a row tuple removed
    // with the string array that VBA passes.
    [Collection("AddIn")]
    public class RibbonExtensionAndDialogTests
    {
        /// <summary>
        /// Same application as Finance, but with the BPCNW10 class, which the package-link test
        /// needs for its Data Manager connection.
        /// </summary>
        private const string NetWeaver = "Class=BPCNW10;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public RibbonExtensionAndDialogTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        [Fact]
        public void AControlOfTheExtensionFileRunsItsMacroAndTakesItsEnabledStateFromItsMacro()
        {
            var path = Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, "RibbonExtension.xml");
            Directory.CreateDirectory(FPMXlConst.ApplicationDataBaseFolderPath);
            // The extension file is written before GetCustomUI is called, so the ribbon XML it
            // returns includes the macro group.
            File.WriteAllText(path, "<customUI><group id='MacroGroup' label='Macros'><button id='HelloButton' label='Hello' onAction='SayHello' getEnabled='HelloEnabled'/></group></customUI>");
            var ran = new List<string>();
            Macro(_addIn.App, "SayHello", () => { ran.Add("SayHello"); return null; });
            // The macro registered for getEnabled returns false, so the button's enabled state is
            // expected to be false.
            Macro(_addIn.App, "HelloEnabled", () => false);
            try
            {
                var ribbon = XDocument.Parse(_addIn.Connect.GetCustomUI("Microsoft.Excel.Workbook"));
                var button = ribbon.Descendants().Single(e => (string)e.Attribute("id") == "HelloButton");
                // The button's grandparent has the id ADDIN_MENU, so the extension group is
                // expected under that element of the ribbon XML.
                Assert.Equal("ADDIN_MENU", (string)button.Parent.Parent.Attribute("id"));
                Click((string)button.Attribute("id"));
                Assert.Equal(new[] { "SayHello" }, ran);
                Assert.False(_addIn.Connect.RibbonGetEnabled(new RibbonControl("HelloButton")));
            }
            finally
            {
                File.Delete(path);
                // Asking for the ribbon XML again after the file is deleted rebuilds it without
                // the extension for later tests.
                _addIn.Connect.GetCustomUI("Microsoft.Excel.Workbook");
            }
        }

        [Fact]
        public void ABookWithEmptyRowsPublishesOnlyTheSectionsWithMembers()
        {
            Connected(Api, () =>
            {
                using (In("Book", form =>
                {
                    // The first cell of each row is a field name; known fields get their value
                    // from the dictionary, and the other rows keep their current value.
                    foreach (DataGridViewRow row in Find<DataGridView>(form, "Rows").Rows)
                        row.Cells[1].Value = new Dictionary<string, string> { { "Name", "Quarterly book" }, { "Report", "Revenue.xlsx" }, { "Entity", "US;FR" } }
                            .TryGetValue(Convert.ToString(row.Cells[0].Value), out var value) ? value : row.Cells[1].Value;
                }, "OK"))
                    Click("NewBookMenuButton");
                string published = null;
                using (In("Book publication", form =>
                {
                    Find<ListBox>(form, "Publications").SelectedItem = "Quarterly book";
                    Find<Button>(form, "Publish").PerformClick();
                    published = Find<Label>(form, "Status").Text;
                }, "Close"))
                    Click("BookPublicationWizardButton");
                // Entity "US;FR" gives one publication of Revenue.xlsx per member, in the listed
                // order.
                Assert.Equal("Published Quarterly book: Revenue.xlsx (Entity=US), Revenue.xlsx (Entity=FR)", published);
            });
        }

        [Fact]
        public void APackageLinkRemovedInTheOrganizeListIsGoneFromTheServersList()
        {
            Api.SilentConnect(NetWeaver, "admin", "sample-admin");
            try
            {
                Api.SetActiveDataManagerConnection(NetWeaver);
                using (In("Organize package links", form =>
                {
                    Find<ListBox>(form, "PackageLinks").SelectedItem = "Budget reset - Clear the budget";
                    Find<Button>(form, "Remove").PerformClick();
                }, "Close"))
                    Click("OrganizePackageLinkList");
                // EPMAddInDMAutomation reads the list through the Data Manager connection set
                // active above; only MonthlyLoad is left after the removal.
                Assert.Equal(new[] { "MonthlyLoad" }, new EPMAddInDMAutomation().GetPackageLinkList().Select(l => l.Id));
            }
            finally
            {
                Api.CloseConnection(NetWeaver);
            }
        }

        [Fact]
        public void RemoveRowTupleTakesTheRowOfTheMembersOfVbasStringArray()
        {
            var book = NewWorkbook(_addIn.App);
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                Api.ExpandMember("A2");
                // Array.CreateInstance with lower bound 1 builds a one-based string array like the
                // ones VBA passes; its only element is at index 1.
                var members = Array.CreateInstance(typeof(string), new[] { 1 }, new[] { 1 });
                members.SetValue("[Account].[PARENTH1].[REVENUE]", 1);
                Api.RemoveRowTuple(sheet, "000", members);
                // After the expansion, the rows are NETINCOME, REVENUE and EXPENSES; removing the
                // REVENUE tuple leaves the other two in order.
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[EXPENSES]" }, Api.GetRowAxisMembers(sheet, "000"));
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
