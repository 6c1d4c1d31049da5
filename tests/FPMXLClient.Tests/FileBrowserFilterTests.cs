/*
 * Plays the add-in's file browser dialogs through the DialogPlay helpers and checks what each
 * browser lists. In is given a dialog title, what to do in the dialog and the button to press, and
 * the ribbon action inside its using block raises that dialog. Each test runs under Connected, and
 * the values read in a dialog are kept in locals and asserted only once the workbooks are closed.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class FileBrowserFilterTests
    {
        private readonly AddInFixture _addIn;

        public FileBrowserFilterTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // A validated conversion file is sent with its rows beside it (<name>.xml); the conversion browser, asked for workbooks,
        // lists the file alone, and it opens.
        [Fact]
        public void TheConversionBrowserListsTheValidatedFileAndNotItsRows()
        {
            Connected(Api, () =>
            {
                // The conversion and data preview actions work through the data manager
                // connection, so it is set first.
                Api.SetActiveDataManagerConnection(Finance);
                using (DismissPlatformError())
                using (In("Conversion", form =>
                {
                    // With team Company and file Entity.xlsx chosen, OK opens that conversion file
                    // as the active workbook.
                    Find<ComboBox>(form, "Teams").SelectedItem = "Company";
                    Find<ListBox>(form, "Files").SelectedItem = "Entity.xlsx";
                }, "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ManageConversionFiles"));
                string told = null;
                // Validation reports in a message box with this resource title; its text is kept
                // in told and compared at the end.
                using (In(Common.Properties.Resources.IDMPS_TITLE_QBEX, form => told = MessageText(form), "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ValidateConversionFile"));
                // The opened conversion file is discarded before the browser is run again, so the
                // second open reads the file from the server.
                _addIn.App.ActiveWorkbook.Close(false);

                object[] listed = null;
                using (DismissPlatformError())
                using (In("Conversion", form =>
                {
                    Find<ComboBox>(form, "Teams").SelectedItem = "Company";
                    var files = Find<ListBox>(form, "Files");
                    // The items are captured before a file is selected, so listed holds what the
                    // browser showed for the team.
                    listed = files.Items.Cast<object>().ToArray();
                    files.SelectedItem = "Entity.xlsx";
                }, "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ManageConversionFiles"));
                var workbook = _addIn.App.ActiveWorkbook;
                // Name and A1 are read before Close, since the workbook cannot be read once it is
                // closed.
                var opened = new[] { workbook.Name, Cell(workbook, "A1").Value2 };
                workbook.Close(false);
                Assert.Equal(Common.Properties.Resources.Conversion_ValidationSuccess, told);
                // Only Entity.xlsx is expected, not the rows file sent beside it.
                Assert.Equal(new object[] { "Entity.xlsx" }, listed);
                Assert.Equal(new object[] { "Entity.xlsx", "EXTERNAL" }, opened);
            });
        }

        // A hot link's browser is given a filter for each sub-module: the Word files filter browses the documents' folders,
        // and lists none of their workbooks.
        [Fact]
        public void TheHotLinkBrowsersFilterChosenBrowsesItsSubModule()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // The link is added on a data cell, so a report is built, given the active
                // connection, and its data cell B2 is selected.
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                Api.SetActiveConnection(sheet, Finance);
                sheet.get_Range("B2").Select();
                object[] macroFolders = null, documentFolders = null, templates = null;
                using (In("Macro", form =>
                {
                    Find<ComboBox>(form, "Teams").SelectedItem = "Company";
                    var folders = Find<ListBox>(form, "Folders");
                    macroFolders = folders.Items.Cast<object>().ToArray();
                    // Switching to the second filter reloads the same Folders list box, so it is
                    // read again after the switch.
                    Find<ComboBox>(form, "Filters").SelectedIndex = 1;
                    documentFolders = folders.Items.Cast<object>().ToArray();
                    // Selecting Templates fills the Files list; with the document filter it is
                    // expected to hold no workbooks.
                    folders.SelectedItem = "Templates";
                    templates = Find<ListBox>(form, "Files").Items.Cast<object>().ToArray();
                }, "Cancel"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("AddDataCellLink"));
                book.Close(false);
                Assert.Contains("Links", macroFolders);
                Assert.DoesNotContain("Links", documentFolders);
                Assert.Contains("Templates", documentFolders);
                Assert.Empty(templates);
            });
        }

        // The data preview's browser is given the filter of all files ("*.*"): it lists a data file without an extension too.
        [Fact]
        public void TheDataPreviewBrowserListsEveryDataFile()
        {
            Connected(Api, () =>
            {
                Api.SetActiveDataManagerConnection(Finance);
                // Uploads a two-line CSV named "rent", with no extension, into DataFiles for team
                // COMPANY, so the browser has a file without an extension to list.
                new EPMAddInDMAutomation().Upload(System.Text.Encoding.UTF8.GetBytes("Account,Amount\nRENT,120"), "DataManagement", "DataManagementFile", "DataFiles", "rent", "COMPANY");
                object[] listed = null;
                using (In("DataManagementFile", form =>
                {
                    Find<ComboBox>(form, "Teams").SelectedItem = "Company";
                    Find<ListBox>(form, "Folders").SelectedItem = "DataFiles";
                    listed = Find<ListBox>(form, "Files").Items.Cast<object>().ToArray();
                }, "Cancel"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("DataPreview"));
                Assert.Contains("rent", listed);
                // sales.csv is expected among the team's data files as well, next to the uploaded
                // rent.
                Assert.Contains("sales.csv", listed);
            });
        }
    }
}
