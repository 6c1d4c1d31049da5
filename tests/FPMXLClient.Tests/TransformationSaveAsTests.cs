/*
 * Drives two ribbon actions through their dialogs with a Data Manager connection: the first opens
 * the Company team's transformation file Import.xlsx, and the second validates it against a data
 * file and saves it under a new name. Each dialog is answered by DialogPlay's In, whose using
 * blocks are set up before the ribbon call that shows the dialogs, and a platform error box is
 * dismissed during the first action. The messages of the validation status form are copied before
 * it is closed, and the active workbook is closed without saving.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class TransformationSaveAsTests
    {
        private readonly AddInFixture _addIn;

        public TransformationSaveAsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // The right to save a validated transformation file is a Data Manager task of the user: it holds while the Data
        // Manager is connected, whatever the active workbook's connection.
        [Fact]
        public void AValidatedTransformationFileIsSavedAsAnotherFileOfTheServer()
        {
            Connected(Api, () =>
            {
                Api.SetActiveDataManagerConnection(Finance);
                using (DismissPlatformError())
                using (In("Transformation", form =>
                {
                    Find<ComboBox>(form, "Teams").SelectedItem = "Company";
                    Find<ListBox>(form, "Files").SelectedItem = "Import.xlsx";
                }, "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ManageTransformationFiles"));

                using (In("Transformation", form =>
                {
                    Find<ComboBox>(form, "Teams").SelectedItem = "Company";
                    Find<TextBox>(form, "FileName").Text = "Import copy.xlsx";
                }, "OK"))
                using (In("Validate transformation file", form =>
                {
                    // Index 1 picks the second data file in the list, the one the first status
                    // message reports two records for.
                    Find<ListBox>(form, "DataFiles").SelectedIndex = 1;
                    Find<CheckBox>(form, "SaveAs").Checked = true;
                }, "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ValidateTransformationFile"));
                // The status form is read after the ribbon call returns because it stays open,
                // unlike the modal dialogs; Single fails if it isn't there or is there twice.
                var status = Application.OpenForms.OfType<Connection.TransformationFileValidationStatusForm>().Single();
                var messages = Find<ListBox>(status, "Messages").Items.Cast<string>().ToArray();
                status.Close();
                _addIn.App.ActiveWorkbook.Close(false);
                Assert.Equal(new[] { "2 records in the data file.", "The transformation file is valid.", "Saved on the server: Import copy.xlsx" }, messages);
            });
        }
    }
}
