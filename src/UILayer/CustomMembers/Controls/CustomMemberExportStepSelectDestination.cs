/*
 * Wizard step that wraps the same connection-list control, but in export mode with multiple
 * selection. It exposes both the chosen connection/container pairs and, for each pair, the custom
 * members picked under it. Unlike the import step, it lets the wizard proceed only when at least
 * one custom member is selected, not merely a connection. That check runs both when the step loads
 * and on every selection change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.UILayer.UI.Controls;
using FPMXLClient.XLServices;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;

namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    public class CustomMemberExportStepSelectDestination : BaseWizardStepControl
    {
        private IContainer components;
        private FPMXLClient.Forms.Controls.CustomMembersImportExportActiveSheetConnectionUserControl activeSheetConnectionUserControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMemberExportStepSelectDestination));
            this.activeSheetConnectionUserControl1 = new FPMXLClient.Forms.Controls.CustomMembersImportExportActiveSheetConnectionUserControl();
            this.SuspendLayout();
            // 
            // activeSheetConnectionUserControl1
            // 
            this.activeSheetConnectionUserControl1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.activeSheetConnectionUserControl1, "activeSheetConnectionUserControl1");
            this.activeSheetConnectionUserControl1.Name = "activeSheetConnectionUserControl1";
            this.Controls.Add(this.activeSheetConnectionUserControl1);
            // 
            // CustomMemberExportStepSelectDestination
            // 
            this.Name = "CustomMemberExportStepSelectDestination";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Maps each chosen connection/container pair to its selected custom members; it is read
        /// straight from the inner control on every call.
        /// </summary>
        public Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, List<CustomMember>> SelectedCustomMembers
        {
            get
            {
                return activeSheetConnectionUserControl1.SelectedCustomMembers;
            }
        }

        public List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>> SelectedElements
        {
            get
            {
                return activeSheetConnectionUserControl1.SelectedElements;
            }
        }

        public CustomMemberExportStepSelectDestination()
        {
            InitializeComponent();
            activeSheetConnectionUserControl1.Mode = FPMXLClient.Forms.Controls.Mode.Export;
            activeSheetConnectionUserControl1.MultiSelect(true);
            activeSheetConnectionUserControl1.SelectedElementChanged += new EventHandler(activeSheetConnectionUserControl1_SelectedElementChanged);
        }

        public override void LoadControl()
        {
            // Uses the custom-member flag, so ticking only a connection with no members under it
            // keeps the step blocked.
            RaiseWizardStepStateChangedEvent(activeSheetConnectionUserControl1.HasAtLeastOneCustomMemberSelected);
        }

        void activeSheetConnectionUserControl1_SelectedElementChanged(object sender, EventArgs e)
        {
            // Same check as at load, repeated on each change so that clearing the last member
            // blocks the step again.
            RaiseWizardStepStateChangedEvent(activeSheetConnectionUserControl1.HasAtLeastOneCustomMemberSelected);
        }
    }
}
