/*
 * Specializes the shared custom-members manager dialog for up-level alerts. It reapplies localized
 * resources to the inherited grid and tool strips and builds three read-only bound columns. It
 * switches the enable feature off by hiding its button and leaving the enable, enable-button
 * refresh and data update hooks empty. The base class drives the flow and calls these overrides.
 * This class only unbinds the grid when the sheet connection is invalid or no application is
 * present, and it can map the selected row back to its alert object.
 */
using System;
using System.Windows.Forms;

using FPMXLClient.Actions.Data;
using FPMXLClient.Forms.Controls;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.XLServices;

namespace FPMXLClient.Forms
{
    public partial class UpLevelAlertsManagerDialog : CustomMembersManagerDialog
    {
        #region Constants
        /// <summary>
        /// Points at the Dimension column: CreateGridViewColumns adds Name at index 0, Member at 1
        /// and Dimension at 2, so reordering those columns means changing this value.
        /// </summary>
        protected override Int32 HierarchyColumnIndex { get { return 2; } }
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent applies resources only to this form's group box and caption, so the
        /// inherited grid and tool strip items get their localized resources here, afterwards.
        /// </summary>
        public UpLevelAlertsManagerDialog()
        {
            InitializeComponent();

            //Apply translations here
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpLevelAlertsManagerDialog));
            resources.ApplyResources(this.dgvData, "dgvData");

            resources.ApplyResources(this.ManagerToolStrip, "ManagerToolStrip");
            resources.ApplyResources(this.MoveToolStrip, "MoveToolStrip");
            resources.ApplyResources(this.MoveTopToolStripButton, "MoveTopToolStripButton");
            resources.ApplyResources(this.MoveUpToolStripButton, "MoveUpToolStripButton");
            resources.ApplyResources(this.MoveDownToolStripButton, "MoveDownToolStripButton");
            resources.ApplyResources(this.MoveBottomToolStripButton, "MoveBottomToolStripButton");
            resources.ApplyResources(this.AddToolStripButton, "AddToolStripButton");
            resources.ApplyResources(this.EditToolStripButton, "EditToolStripButton");
            resources.ApplyResources(this.DeleteToolStripButton, "DeleteToolStripButton");
            resources.ApplyResources(this.DeleteAllToolStripButton, "DeleteAllToolStripButton");
            resources.ApplyResources(this.EnableToolStripButton, "EnableToolStripButton");
            // Hidden because EnableItem and UpdadeEnableButton below do nothing, so the button
            // would have no effect.
            this.EnableToolStripButton.Visible = false;
        }

        #endregion

        #region Private Methods

        protected override void AddItem()
        {
            base.AddItem();
        }

        protected override void EnableItem() { }

        protected override void UpdadeEnableButton() { }

        protected override void UpdateData() { }

        protected override void InitializeManagementData()
        {
            // Only the missing-connection case is handled: the grid is unbound so no rows remain
            // shown, and with a valid connection the data source is left untouched.
            if ((!ucActiveSheetConnection.IsElementValid) || (ActiveApplication == null))
            {
                dgvData.DataSource = null;
            }
        }

        protected override void CreateGridViewColumns()
        {
            // Clearing first keeps repeated calls from stacking duplicate columns;
            // DataPropertyName binds each column to the Name, Member or Dimension property of the
            // items, and Dimension fills the width left after the fixed 100 and 200 pixel columns.
            dgvData.Columns.Clear();
            int nameColumnIndex = dgvData.Columns.Add("NameColumn", Common.Properties.Resources.Name);
            DataGridViewColumn nameColumn = dgvData.Columns[nameColumnIndex];
            nameColumn.DataPropertyName = "Name";
            nameColumn.ReadOnly = true;
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            nameColumn.Width = 100;

            int memberColumnIndex = dgvData.Columns.Add("MemberColumn", Common.Properties.Resources.Member);
            DataGridViewColumn memberColumn = dgvData.Columns[memberColumnIndex];
            memberColumn.DataPropertyName = "Member";
            memberColumn.ReadOnly = true;
            memberColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            memberColumn.Width = 200;

            int dimensionColumnIndex = dgvData.Columns.Add("DimensionColumn", Common.Properties.Resources.Dimension);
            DataGridViewColumn dimensionColumn = dgvData.Columns[dimensionColumnIndex];
            dimensionColumn.DataPropertyName = "Dimension";
            dimensionColumn.ReadOnly = true;
            dimensionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private UpLevelAlert GetSelectedAlert()
        {
            // A negative index gives null, and the as cast also yields null when the row's bound
            // item is not an UpLevelAlert.
            int index = GetSelectedIndex();
            if (index >= 0)
            {
                return dgvData.Rows[index].DataBoundItem as UpLevelAlert;
            }

            return null;
        }

        #endregion
    }
}
