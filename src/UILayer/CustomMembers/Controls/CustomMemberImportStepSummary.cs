/*
 * Builds the text of a read-only summary box for a custom member import wizard step. The counts of
 * invalid and valid members come from an import/export manager supplied at construction. The text
 * is rebuilt on every LoadControl call, so it shows the manager's counts at that moment.
 */
using System.Text;
using System.Windows.Forms;
using FPMXLClient.UILayer.UI.Controls;
using FPMXLClient.Common.Properties;
using FPMXLClient.Common;
using FPMXLClient.Office;

namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    public class CustomMemberImportStepSummary : BaseWizardStepControl
    {
        private System.ComponentModel.IContainer components;
        private CustomMemberImportExportManager _calculatedMemberImportManager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMemberImportStepSummary));
            this.textBoxSummary = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxSummary
            // 
            resources.ApplyResources(this.textBoxSummary, "textBoxSummary");
            this.textBoxSummary.Name = "textBoxSummary";
            this.textBoxSummary.ReadOnly = true;
            // 
            // CustomMemberImportStepSummary
            // 
            this.Controls.Add(this.textBoxSummary);
            this.Name = "CustomMemberImportStepSummary";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	
	    #endregion
	    private System.Windows.Forms.TextBox textBoxSummary;

        /// <summary>
        /// The manager arrives by ref, but only the reference held at construction is stored, so
        /// reassigning the caller's variable afterwards is not seen here.
        /// </summary>
        public CustomMemberImportStepSummary(ref CustomMemberImportExportManager calculatedMemberImportManager)
        {
            InitializeComponent();
            _calculatedMemberImportManager = calculatedMemberImportManager;
        }

        public override void LoadControl()
        {
            StringBuilder txtBoxStringBuilder = new StringBuilder();
            int nbInvalidCustomMembers = _calculatedMemberImportManager.GetNbInvalidCustomMembers();
            // A count of zero adds no line, and invalid members are listed before valid ones. For
            // example, 2 invalid and 0 valid gives a single line, and an import with no members at
            // all leaves the box empty.
            if (nbInvalidCustomMembers > 0)
            {
                txtBoxStringBuilder.AppendLine(string.Format(Resources.CustomMemberImportNbInvalid, nbInvalidCustomMembers));
            }
            int nbValidCustomMembers = _calculatedMemberImportManager.GetNbValidCustomMembers();
            if (nbValidCustomMembers > 0)
            {
                txtBoxStringBuilder.AppendLine(string.Format(Resources.CustomMemberImportNbValid, nbValidCustomMembers));
            }
            // Assigning the text replaces any earlier summary rather than appending to it.
            textBoxSummary.Text = txtBoxStringBuilder.ToString();
        }
    }
}
