/*
 * Lets the user pick a custom-member import file, loads it into the import/export manager passed
 * to the constructor, and raises the step-state event with the manager's validity result so the
 * wizard knows whether the step may continue. A path comes either from the open-file dialog or
 * from the read-only text box, which is checked again when the step loads and whenever its text
 * changes. Initialize must run before either handler can fire.
 */
using System.Windows.Forms;
using FPMXLClient.Office;
using FPMXLClient.UILayer.UI.Controls;
using FPMXLClient.UILayer.Classes;
using System.IO;
using System;
using FPMXLClient.UILayer.Components.ExcelClienttyClasses;

namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    public partial class CustomMemberImportStepSelectFile : BaseWizardStepControl
    {
        private CustomMemberImportExportManager _calculatedMemberImportManager;

        public CustomMemberImportStepSelectFile(ref CustomMemberImportExportManager calculatedMemberImportManager)
        {
            InitializeComponent();
            _calculatedMemberImportManager = calculatedMemberImportManager;
        }

        public override void Initialize()
        {
            buttonOpenFile.Click += buttonOpenFile_Click;
            textBoxFile.TextChanged += textBoxFile_TextChanged;
        }

        public override void LoadControl()
        {
            CustomMemberFileCheck();
        }

        void textBoxFile_TextChanged(object sender, EventArgs e)
        {
            CustomMemberFileCheck();
        }

        private void CustomMemberFileCheck()
        {
            var fileName = textBoxFile.Text;

            // File.Exists is false for an empty or missing path, so the step is disabled without
            // calling the manager. Exceptions from Load or IsFileValid here go to the caller.
            if (File.Exists(fileName))
            {
                _calculatedMemberImportManager.Load(textBoxFile.Text);
                bool isFileValid = _calculatedMemberImportManager.IsFileValid();
                this.RaiseWizardStepStateChangedEvent(isFileValid);
            }
            else
            {
                this.RaiseWizardStepStateChangedEvent(false);
            }
        }

        void buttonOpenFile_Click(object sender, EventArgs e)
        {
            if (UIHelper.ShowDialog(openFileDialog) == DialogResult.OK)
            {
                _calculatedMemberImportManager.Load(openFileDialog.FileName);

                bool isFileValid = false;

                try
                {
                    isFileValid = _calculatedMemberImportManager.IsFileValid();
                }
                catch (Exception exception)
                {
                    ErrorMessageHelper.ShowErrorDialog(exception);
                }

                this.RaiseWizardStepStateChangedEvent(isFileValid);

                // Dirty fix - don't know why the OnTextChanged event of the textbox is not properly called !
                if (isFileValid)
                {
                    // Setting Text raises TextChanged, so CustomMemberFileCheck loads and
                    // validates the same path again and raises the state event a second time. An
                    // invalid pick leaves the earlier path in the box.
                    textBoxFile.Text = openFileDialog.FileName;
                }
            }
        }
    }
}
