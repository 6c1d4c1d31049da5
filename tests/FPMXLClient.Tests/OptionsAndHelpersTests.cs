using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.ReportManagement;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class OptionsAndHelpersTests
    {
        private readonly AddInFixture _addIn;

        public OptionsAndHelpersTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Runs the test's body with a new workbook, closed at the end.
        private void WithBook(Action<Excel.Workbook> body)
        {
            var book = _addIn.App.Workbooks.Add();
            try
            {
                body(book);
            }
            finally
            {
                book.Close(false);
            }
        }

        // Acts on the first dialog of type T that shows up (the add-in shows it modally, so a timer of its loop acts).
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        private static TControl Find<TControl>(Control parent) where TControl : Control =>
            parent.Controls.OfType<TControl>().FirstOrDefault() ?? parent.Controls.Cast<Control>().Select(Find<TControl>).FirstOrDefault(c => c != null);

        private static void ClickOk(Form dialog) => ((Button)dialog.AcceptButton).PerformClick();

        [Fact]
        public void SheetOptionsSetThroughVbaAsXmlAreReadBack()
        {
            WithBook(book =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                string xml = Api.GetSheetOptions(sheet);
                Assert.Contains("<UseAsInputForm>false</UseAsInputForm>", xml);

                Api.SetSheetOptions(sheet, xml.Replace("<UseAsInputForm>false</UseAsInputForm>", "<UseAsInputForm>true</UseAsInputForm>"));

                Assert.Contains("<UseAsInputForm>true</UseAsInputForm>", Api.GetSheetOptions(sheet));
                Assert.Equal(true, Api.GetSheetOption(sheet, (int)FPMXLClient.AutoConnection.SheetOptionType.UseFormDataEntry));
            });
        }

        [Fact]
        public void TheSheetOptionsDialogKeepsAChangeOnOk()
        {
            WithBook(book =>
            {
                WhenShown<FPMXLClient.OlapUtilities.ProviderAbstraction.SheetAndWorkbookOptionsDialog>(dialog =>
                {
                    ((SheetOptions)Find<PropertyGrid>(dialog).SelectedObject).TotalsAtTheTop = true;
                    ClickOk(dialog);
                });
                _addIn.Connect.RibbonOnAction(new RibbonControl("SheetOptionsButton"));

                Assert.Equal(true, Api.GetSheetOption(book.ActiveSheet, (int)FPMXLClient.AutoConnection.SheetOptionType.TotalsAtTheTop));
            });
        }

        [Fact]
        public void AGroupUncheckedInTheVisibilityOptionsIsHiddenFromTheRibbon()
        {
            var analysis = new RibbonControl("AnalysisGroup");
            Assert.True(_addIn.Connect.RibbonGetVisible(analysis));
            try
            {
                WhenShown<FPMXLClient.RibbonUtilies.Actions.Office.VisibilityOptions>(dialog =>
                {
                    var groups = Find<CheckedListBox>(dialog);
                    groups.SetItemChecked(groups.Items.IndexOf("DataAnalysisAll"), false);
                    ClickOk(dialog);
                });
                _addIn.Connect.RibbonOnAction(new RibbonControl("VisibilityOptionsButton"));

                Assert.False(_addIn.Connect.RibbonGetVisible(analysis));
            }
            finally
            {
                FPMXLClient.Persistence.UserPreferenceHelperBase.VisibilityDataAnalysisAll = true;
                FPMXLClient.AddInState.AddInCommandManager.ApplyUserPreference();
            }
        }

        [Fact]
        public void OpenExcelWorkbookOpensASavedFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "h19-open-" + Guid.NewGuid().ToString("N") + ".xlsx");
            WithBook(book =>
            {
                ((Excel.Worksheet)book.ActiveSheet).get_Range("A1").Value = "saved";
                book.SaveAs(path);
            });
            try
            {
                Api.OpenExcelWorkbook(path);

                var opened = _addIn.App.ActiveWorkbook;
                Assert.Equal(path, opened.FullName);
                Assert.Equal("saved", ((Excel.Worksheet)opened.ActiveSheet).get_Range("A1").Value);
                opened.Close(false);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TheWorksheetTypeChosenInTheDropDownIsTheSheetsType()
        {
            WithBook(book =>
            {
                var dropDown = new RibbonControl("WorkSheetTypeDropDownControl");
                int count = _addIn.Connect.RibbonGetItemCount(dropDown);
                string last = _addIn.Connect.RibbonGetItemID(dropDown, count - 1);
                Assert.NotEqual(last, _addIn.Connect.RibbonGetSelectedItemID(dropDown));

                _addIn.Connect.RibbonOnActionDropDown(dropDown, last, count - 1);

                Assert.Equal(last, _addIn.Connect.RibbonGetSelectedItemID(dropDown));
                Assert.Equal(last, Api.GetSheetOption(book.ActiveSheet, (int)FPMXLClient.AutoConnection.SheetOptionType.WorkSheetType));
            });
        }

        [Fact]
        public void ARecordingEndsInAZip()
        {
            string before = Environment.GetEnvironmentVariable("TEMP");
            string temp = Path.Combine(Path.GetTempPath(), "h19-rec-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            Environment.SetEnvironmentVariable("TEMP", temp);
            try
            {
                WithBook(book =>
                {
                    var recorder = new RibbonControl("Recorder");
                    _addIn.Connect.RibbonOnAction(recorder);
                    WhenShown<Form>(message => message.Close());
                    _addIn.Connect.RibbonOnAction(recorder);
                });

                Assert.True(File.Exists(Path.Combine(temp, "log", "Recording1.zip")));
                Assert.False(Directory.Exists(Path.Combine(temp, "log", "Recording1")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TEMP", before);
                Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void TheLogDialogShowsTheLog()
        {
            string shown = null;
            WhenShown<FPMXLClient.XLServices.Table.LogPreviewDialog>(dialog =>
            {
                shown = Find<TextBox>(dialog).Text;
                dialog.Close();
            });
            _addIn.Connect.RibbonOnAction(new RibbonControl("UserLog"));

            Assert.Contains("RibbonOnActionId UserLog", shown);
        }

        [Fact]
        public void AClickOnAPlugInControlReachesThePlugIn()
        {
            var plugIn = new PlugIn();
            FPMXLClient.RibbonReader.RibbonReader.Extensions.Add(plugIn);
            try
            {
                _addIn.Connect.RibbonOnActionForDynamicExtension(new RibbonControl("PlugInButton"));

                Assert.Equal("PlugInButton", plugIn.Clicked);
            }
            finally
            {
                FPMXLClient.RibbonReader.RibbonReader.Extensions.Remove(plugIn);
            }
        }

        private sealed class PlugIn : FPMXLClient.RibbonUtilies.IEpmRibbonExtensibility
        {
            public string Clicked { get; private set; }
            public void RibbonOnAction(IRibbonControl ribbonControl) => Clicked = ribbonControl.Id;
            public void RibbonOnActionToggle(IRibbonControl ribbonControl, bool isPressed) => Clicked = ribbonControl.Id;
            public string GetExtensionDescription() => "Test plug-in";
            public string RibbonGetContent(IRibbonControl ribbonControl) => null;
            public string RibbonGetDescription(IRibbonControl ribbonControl) => null;
            public string RibbonGetKeyTip(IRibbonControl ribbonControl) => null;
            public string RibbonGetLabel(IRibbonControl ribbonControl) => null;
            public bool RibbonGetEnabled(IRibbonControl ribbonControl) => true;
            public bool RibbonGetPressed(IRibbonControl ribbonControl) => false;
            public bool RibbonGetVisible(IRibbonControl ribbonControl) => true;
            public stdole.IPictureDisp RibbonGetImage(IRibbonControl ribbonControl, bool horizontalFlip) => null;
            public stdole.IPictureDisp RibbonGetImageWithHorizontalFlip(IRibbonControl ribbonControl) => null;
            public stdole.IPictureDisp RibbOnGetImageWithNoHorizontalFlip(IRibbonControl ribbonControl) => null;
        }
    }
}
