/*
 * Two tests of the model's report folders run inside DialogPlay's Connected. In each, In is given
 * a dialog title, a step that fills the dialog and a button, and it wraps the call that shows that
 * dialog. The first test points FilesManagementHelper.LocalRootPath at a fresh temp folder, saves
 * a one-cell book through My Reports, reopens it from the ribbon, and restores the old root in a
 * finally. The second test picks a library report by team and file name, then checks the path it
 * was opened from and its content.
 */
using System.IO;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class ModelFoldersTests
    {
        private readonly AddInFixture _addIn;

        public ModelFoldersTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        [Fact]
        public void AReportSavedToMyReportsIsKeptInTheModelsReportsFolderAndOpensFromThere()
        {
            var root = FilesManagementHelper.LocalRootPath;
            // A random folder name makes sure no earlier run left Mine.xlsx behind, so File.Exists
            // proves this save.
            FilesManagementHelper.LocalRootPath = Path.Combine(Path.GetTempPath(), "ModelFoldersTests-" + Path.GetRandomFileName());
            try
            {
                Connected(Api, () =>
                {
                    var workbook = NewWorkbook(_addIn.App);
                    Cell(workbook, "A1").Value2 = "Mine";
                    using (In("Addin opensave save report", form => ByLabel(form, "File name:").Text = "Mine.xlsx", "Save"))
                        Api.SaveMyReports();
                    workbook.Close(false);
                    Assert.True(File.Exists(Path.Combine(FilesManagementHelper.LocalRootPath, "Reports", "Mine.xlsx")));

                    using (DismissPlatformError())
                    using (In("Addin opensave select report", form => ByLabel(form, "File name:").Text = "Mine.xlsx", "Open"))
                        _addIn.Connect.RibbonOnAction(new RibbonControl("OpenMyReports"));
                    // The book opened from My Reports is the active one, and its A1 still holds
                    // the text written before saving.
                    Assert.Equal("Mine", Cell(_addIn.App.ActiveWorkbook, "A1").Value2);
                    _addIn.App.ActiveWorkbook.Close(false);
                });
            }
            finally
            {
                FilesManagementHelper.LocalRootPath = root;
            }
        }

        [Fact]
        public void AReportOfTheLibraryIsOpenedThroughTheModelsReportsFolder()
        {
            Connected(Api, () =>
            {
                using (DismissPlatformError())
                using (In("Reports", form =>
                {
                    Find<System.Windows.Forms.ComboBox>(form, "Teams").SelectedItem = "Company";
                    Find<System.Windows.Forms.ListBox>(form, "Files").SelectedItem = "Revenue.xlsx";
                }, "OK"))
                    Api.OpenServerReportFolder();
                var workbook = _addIn.App.ActiveWorkbook;
                // The library report opens from a copy under LocalTempRootPath's Reports folder.
                Assert.Equal(Path.Combine(FilesManagementHelper.LocalTempRootPath, "Reports", "Revenue.xlsx"), workbook.FullName);
                // 1200 in B2 shows that the opened file holds the library's Revenue content.
                Assert.Equal(1200d, Cell(workbook, "B2").Value2);
                workbook.Close(false);
            });
        }
    }
}
