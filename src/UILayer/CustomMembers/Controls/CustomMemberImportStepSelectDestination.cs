/*
 * Wizard step that wraps a connection-list control set to import mode with multiple selection,
 * exposes the connection/container pairs the user picked, and tells the wizard whether it may move
 * on. The step state is sent both when the step loads and each time the selection changes, and
 * always comes from the control's HasAtLeastOneConnOfccSelected flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Office;
using FPMXLClient.UILayer.UI.Controls;
using FPMXLClient.XLServices;

namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    public class CustomMemberImportStepSelectDestination : BaseWizardStepControl
    {
        private IContainer components;
        private FPMXLClient.Forms.Controls.CustomMembersImportExportActiveSheetConnectionUserControl activeSheetConnectionUserControl1;
        private CustomMemberImportExportManager _customMemberImportManager;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMemberImportStepSelectDestination));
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
            // CustomMemberImportStepSelectDestination
            // 
            this.Name = "CustomMemberImportStepSelectDestination";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reads the inner control's list on every call instead of caching it, so it follows the
        /// current selection.
        /// </summary>
        public List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>> SelectedElements
        {
            get
            {
                return activeSheetConnectionUserControl1.SelectedElements;
            }
        }

        /// <summary>
        /// The manager comes by ref, but only its current reference is stored; if the caller later
        /// reassigns its variable, this field keeps the old object.
        /// </summary>
        public CustomMemberImportStepSelectDestination(ref CustomMemberImportExportManager customMemberImportManager)
        {
            InitializeComponent();
            _customMemberImportManager = customMemberImportManager;
            activeSheetConnectionUserControl1.Mode = FPMXLClient.Forms.Controls.Mode.Import;
            activeSheetConnectionUserControl1.MultiSelect(true);
            activeSheetConnectionUserControl1.SelectedElementChanged += new EventHandler(activeSheetConnectionUserControl1_SelectedElementChanged);
        }

        public override void LoadControl()
        {
            // Needed at load because no selection event may have fired yet; without it the wizard
            // would keep the state it had before.
            RaiseWizardStepStateChangedEvent(activeSheetConnectionUserControl1.HasAtLeastOneConnOfccSelected);
        }

        void activeSheetConnectionUserControl1_SelectedElementChanged(object sender, EventArgs e)
        {
            RaiseWizardStepStateChangedEvent(activeSheetConnectionUserControl1.HasAtLeastOneConnOfccSelected);
        }
    }
}
