/*
 * Shows the calculated custom members of the document picked in the connection selector and lets
 * the user change them in a grid. The grid is bound to a per-document BindingList that is cached
 * for the dialog's lifetime. Add, edit and the move, enable and delete buttons work on that list.
 * Add, edit and OK then call UpdateData, which diffs the list against the application's stored
 * members, applies the differences to their hierarchies, strips removed members from reports on
 * the same application and saves. Delete and reorder change only the list until the next add, edit
 * or OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Controls;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.RibbonExtension;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.Forms
{
    public class CustomMembersManagerDialog : BaseFormOkCancel
    {
        /// <summary>
        /// Must match the position of the hierarchy column built in CreateGridViewColumns (Name is
        /// 0, Hierarchy is 1), because dgvData_CellFormatting uses it to pick the cells whose value
        /// is replaced by a caption.
        /// </summary>
        protected virtual int HierarchyColumnIndex
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns null while the selector holds no valid element, so callers such as UpdateData
        /// and InitializeManagementData treat null as "nothing to manage".
        /// </summary>
        protected IConnection ActiveConnection
        {
            get
            {
                if (ucActiveSheetConnection.IsElementValid)
                    return ConnectionManager.GetConnection(ucActiveSheetConnection.SelectedElement.Key);

                return null;
            }
        }

        /// <summary>
        /// Re-reads ActiveConnection on each access and resolves the application from the
        /// application name carried by the selected element's key; null when no valid connection is
        /// selected.
        /// </summary>
        protected OlapApplication ActiveApplication
        {
            get
            {
                if (ActiveConnection != null)
                    return ActiveConnection.GetApplication(ucActiveSheetConnection.SelectedElement.Key.GetApplicationName());

                return null;
            }
        }

        /// <summary>
        /// Keyed by the selected element's Value (an IOfficeDocument), so switching the selector
        /// back to a document shows the same list, including edits not yet saved, instead of
        /// reloading it.
        /// </summary>
        private Dictionary<IOfficeDocument, BindingList<CustomMember>> _OfficeDocumentDataSource = new Dictionary<IOfficeDocument, BindingList<CustomMember>>();

        private IContainer components;
        protected ToolStrip MoveToolStrip;
        protected ToolStripButton MoveUpToolStripButton;
        protected ToolStripButton MoveTopToolStripButton;
        protected ToolStripButton MoveDownToolStripButton;
        protected ToolStripButton MoveBottomToolStripButton;
        protected GroupBox gbManager;
        protected ToolStrip ManagerToolStrip;
        protected ToolStripButton AddToolStripButton;
        protected ToolStripButton EditToolStripButton;
        protected ToolStripButton DeleteToolStripButton;
        protected ToolStripButton DeleteAllToolStripButton;
        protected ToolStripButton EnableToolStripButton;
        protected ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.DataGridView dgvData;
        protected Forms.Controls.ActiveSheetConnectionUserControl ucActiveSheetConnection;
        protected GroupBox gbActive;

        public CustomMembersManagerDialog()
        {
            InitializeComponent();

            // Changing the selected connection enables or disables the manager group and rebinds
            // the grid to that document's list.
            ucActiveSheetConnection.SelectedElementChanged += activeSheetConnectionUserControl1_SelectedElementChanged;

            Load += CustomMembersManagerDialog_Load;
            AddToolStripButton.Click += AddToolStripButton_Click;
            EditToolStripButton.Click += EditToolStripButton_Click;
            DeleteAllToolStripButton.Click += DeleteAllToolStripButton_Click;
            DeleteToolStripButton.Click += DeleteToolStripButton_Click;
            EnableToolStripButton.Click += EnableToolStripButton_Click;
            MoveTopToolStripButton.Click += MoveTopToolStripButton_Click;
            MoveUpToolStripButton.Click += MoveUpToolStripButton_Click;
            MoveDownToolStripButton.Click += MoveDownToolStripButton_Click;
            MoveBottomToolStripButton.Click += MoveBottomToolStripButton_Click;
            dgvData.SelectionChanged += dgvData_SelectionChanged;
            dgvData.DataSourceChanged += dgvData_DataSourceChanged;
            dgvData.EnabledChanged += dgvData_EnabledChanged;
            dgvData.CellFormatting += dgvData_CellFormatting;

            // Without this, binding a CustomMember list would add a column per public property
            // next to the three columns built on Load.
            dgvData.AutoGenerateColumns = false;

        }

        /// <summary>
        /// The base handler runs first, and the pending grid changes are then committed by
        /// UpdateData; deletions and reorders made since the last add or edit are saved only here.
        /// </summary>
        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            base.ButtonOk_Click(sender, e);

            UpdateData();
        }

        #region DataBinding

        /// <summary>
        /// Keeps the move buttons and the enable toggle in step with the newly selected row.
        /// </summary>
        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            EnableMove();
            UpdadeEnableButton();
        }

        private void dgvData_DataSourceChanged(object sender, EventArgs e)
        {
            EnableMove();
        }

        private void activeSheetConnectionUserControl1_SelectedElementChanged(object sender, EventArgs e)
        {
            EnableManagement();
            InitializeManagementData();
        }

        private void CustomMembersManagerDialog_Load(object sender, EventArgs e)
        {
            CreateGridViewColumns();
            EnableMove();
        }

        private void lwData_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableMove();
        }

        /// <summary>
        /// Removing and then inserting at Count appends the item. For example, with 5 rows and row
        /// 2 selected, the list shrinks to 4, the item goes in at 4, and row 4 is selected.
        /// </summary>
        private void MoveBottomToolStripButton_Click(object sender, EventArgs e)
        {
            int index = GetSelectedIndex();
            
            if (index < 0)
                return;

            var dataSource = dgvData.DataSource as System.ComponentModel.IBindingList;

            if (dataSource == null)
                return;

            var item = dataSource[index];
            dataSource.RemoveAt(index);
            dataSource.Insert(dataSource.Count, item);

            ForceSelection(dataSource.Count - 1);
        }

        private void dgvData_EnabledChanged(object sender, EventArgs e)
        {
            dgvData.BackgroundColor = dgvData.Enabled ? SystemColors.ControlLightLight : SystemColors.ControlDark;
        }

        /// <summary>
        /// The Hierarchy column is bound to the Hierarchy object, so its displayed value is swapped
        /// for that hierarchy's Caption here.
        /// </summary>
        private void dgvData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == HierarchyColumnIndex)
            {
                CustomMember cm = dgvData.Rows[e.RowIndex].DataBoundItem as CustomMember;
                e.Value = cm.Hierarchy.Caption;
            }
        }

        /// <summary>
        /// EnableMove disables this button on the last row, so index + 1 stays within the list
        /// after the item is removed and reinserted.
        /// </summary>
        private void MoveDownToolStripButton_Click(object sender, EventArgs e)
        {
            int index = GetSelectedIndex();
            if (index < 0)
                return;

            var dataSource = dgvData.DataSource as System.ComponentModel.IBindingList;

            if (dataSource == null)
                return;

            var item = dataSource[index];
            dataSource.RemoveAt(index);
            dataSource.Insert(index + 1, item);

            ForceSelection(index + 1);
        }

        /// <summary>
        /// EnableMove disables this button on row 0, so index - 1 is not negative here.
        /// </summary>
        private void MoveUpToolStripButton_Click(object sender, EventArgs e)
        {
            int index = GetSelectedIndex();
            if (index < 0)
                return;

            var dataSource = dgvData.DataSource as System.ComponentModel.IBindingList;

            if (dataSource == null)
                return;

            var item = dataSource[index];
            dataSource.RemoveAt(index);
            dataSource.Insert(index - 1, item);

            ForceSelection(index - 1);
        }

        private void MoveTopToolStripButton_Click(object sender, EventArgs e)
        {
            int index = GetSelectedIndex();
            
            if (index < 0)
                return;

            var dataSource = dgvData.DataSource as System.ComponentModel.IBindingList;

            if (dataSource == null)
                return;

            var item = dataSource[index];
            dataSource.RemoveAt(index);
            dataSource.Insert(0, item);

            ForceSelection(0);
        }

        private void EnableToolStripButton_Click(object sender, EventArgs e)
        {
            EnableItem();
            UpdadeEnableButton();
        }

        /// <summary>
        /// Only the bound list changes; the member is removed from its hierarchy and from reports
        /// when UpdateData next runs.
        /// </summary>
        private void DeleteToolStripButton_Click(object sender, EventArgs e)
        {
            int index = GetSelectedIndex();
            if (index < 0)
                return;

            var dataSource = dgvData.DataSource as System.ComponentModel.IBindingList;

            if (dataSource == null)
                return;

            dataSource.RemoveAt(index);
        }

        private void DeleteAllToolStripButton_Click(object sender, EventArgs e)
        {
            var dataSource = dgvData.DataSource as System.ComponentModel.IBindingList;

            if (dataSource == null)
                return;

            dataSource.Clear();
        }

        private void EditToolStripButton_Click(object sender, EventArgs e)
        {
            EditItem();
        }

        private void AddToolStripButton_Click(object sender, EventArgs e)
        {
            AddItem();
        }

        #endregion

        #region Action

        /// <summary>
        /// Opens the editor for a new member. If the grid list already has an entry with the same
        /// ID whose Hierarchy equals the new member's Parent, a warning is shown and nothing is
        /// added. In both cases the list is then committed through UpdateData.
        /// </summary>
        protected virtual void AddItem()
        {
            using (var dialog = new CustomMembersEditorDialog(ActiveConnection, ActiveApplication))
            {
                if (UILayer.Classes.UIHelper.ShowDialog(dialog) == DialogResult.OK)
                {

                    var dataSource = dgvData.DataSource as BindingList<CustomMember>;
                    if (dataSource != null)
                    {
                        // A match needs both conditions, so an equal ID under a different
                        // hierarchy is not treated as a duplicate.
                        if (dataSource.FirstOrDefault(p => p.ID == dialog.CustomMember.ID && p.Hierarchy == dialog.CustomMember.Parent) != null)
                        {
                            MessageBoxControler.Show(this, Resources.CustomMemberAlreadyExists, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            dataSource.Add(dialog.CustomMember);
                        }
                        
                            EnableMove();
                            UpdateData();
                        
                    }
                }
            }
        }

        /// <summary>
        /// Copies ID, Name, Expression, Caption and IsEnabled from the editor's result onto the
        /// selected instance, so the grid row keeps the same object and its position. Hierarchy and
        /// Order are not copied. Nothing changes if no row is selected.
        /// </summary>
        protected virtual void EditItem()
        {
            var member = GetSelectedMember();

            using (var dialog = new CustomMembersEditorDialog(ActiveConnection, ActiveApplication, member, true))
            {
                if (UILayer.Classes.UIHelper.ShowDialog(dialog) == DialogResult.OK)
                {
                    if (member != null)
                    {
                        member.ID = dialog.CustomMember.ID;
                        member.Name = dialog.CustomMember.Name;
                        member.Expression = dialog.CustomMember.Expression;
                        member.Caption = dialog.CustomMember.Caption;
                        member.IsEnabled = dialog.CustomMember.IsEnabled;

                        EnableMove();
                        UpdateData();
                    }
                }
            }
        }

        /// <summary>
        /// Flips IsEnabled on the selected bound member. The click handler then calls
        /// UpdadeEnableButton so the toggle's checked state follows it.
        /// </summary>
        protected virtual void EnableItem()
        {
                var member = GetSelectedMember();
                if (member != null)
                    member.IsEnabled = !member.IsEnabled;
        }

        #endregion

        #region Common Methods

        /// <summary>
        /// Leaves the toggle's checked state unchanged when no row is selected.
        /// </summary>
        protected virtual void UpdadeEnableButton()
        {
                var member = GetSelectedMember();
                if (member != null)
                    EnableToolStripButton.Checked = member.IsEnabled;
        }

        /// <summary>
        /// Commits the grid list for the selected document. Members are matched by ID, with stored
        /// members on one side and grid members on the other. IDs found in both lists are updates,
        /// stored members outside that set are removed, and grid members outside it are added. For
        /// example, stored {A, B} and grid {B, C} give update B, remove A and add C. Order is the
        /// one-based grid position, and screen updating is blocked only around the save and report
        /// checks.
        /// </summary>
        protected virtual void UpdateData()
        {
            var blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());

            try
            {
                var dataSource = dgvData.DataSource as BindingList<CustomMember>;

                // Returns before any change when nothing is bound or no application is resolved;
                // the finally block still refreshes the grid.
                if (dataSource == null || ActiveApplication == null)
                    return;

                //CRUD
                List<CustomMember> realList = ActiveApplication.GetAllCustomMembers(ucActiveSheetConnection.SelectedElement.Value);

                List<CustomMember> curList = dataSource.ToList();

                // The update set is built from the stored list's instances, so the Order assigned
                // below lands on the stored objects.
                List<string> memberIDsToUpdate = realList.Select(p => p.ID).Intersect(curList.Select(p => p.ID)).ToList();
                List<CustomMember> memberToUpdate = realList.Where(p => memberIDsToUpdate.Contains(p.ID) && curList.Any(k => k.ID == p.ID && k.Hierarchy == p.Hierarchy)).ToList();

                List<CustomMember> memberToRemove = realList.Except(memberToUpdate).ToList();
                List<CustomMember> memberToAdd = curList.Except(memberToUpdate).ToList();

                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(ucActiveSheetConnection.SelectedElement.Value);
                // Reports are collected before removals so that each one can drop its references
                // to deleted members.
                List<ReportManagement.IDynamicReport> reportsToUpdate = reportManager.GetReportsUsingSameApplication(ActiveConnection.GetConnectionDescriptor(), ActiveApplication.ApplicationName);


                //Remove custom members not in the list anymore
                foreach (var cmToRemove in memberToRemove)
                {
                    cmToRemove.Hierarchy.RemoveCustomMember(ucActiveSheetConnection.SelectedElement.Value, cmToRemove);

                    foreach (var reportToUpdate in reportsToUpdate)
                    {
                        reportToUpdate.RemoveCustomMemberReference(cmToRemove);
                    }
                }

                //Update custom members
                foreach (var memberUpdate in memberToUpdate)
                {
                    CustomMember realMember = realList.Single(p => p.ID == memberUpdate.ID && p.Hierarchy == memberUpdate.Hierarchy);

                    realMember = memberUpdate;
                    // FindIndex is zero-based, so the third grid row gets Order 3.
                    realMember.Order = curList.FindIndex(p => p.ID == memberUpdate.ID && p.Hierarchy == memberUpdate.Hierarchy) + 1;
                }

                //Add custom members
                foreach (var cmToAdd in memberToAdd)
                {
                    // New members take their grid position in the same way before they are
                    // attached to their hierarchy for this document.
                    cmToAdd.Order = curList.FindIndex(p => p.ID == cmToAdd.ID && p.Hierarchy == cmToAdd.Hierarchy) + 1;
                    cmToAdd.Hierarchy.AddCustomMember(ucActiveSheetConnection.SelectedElement.Value, cmToAdd);
                }

                blockScreenUpdate.Block();

                // Persists the hierarchy changes made above for the active connection and
                // application.
                CustomMemberHelper.SaveCustomMembers(ActiveConnection, ActiveApplication);

                foreach (var report in reportsToUpdate)
                {
                    // The first report that has custom members and an empty axis shows an error
                    // and ends the method. The worksheet refresh below is then skipped, although
                    // the save has already happened.
                    if (reportManager.ReportHasCustomMembers(report) && reportManager.ReportHasEmptyAxis(report))
                    {
                        MessageBoxControler.Show(Resources.ReportCreation_InvalidAxis, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // The refresh runs only when this global option is on.
                if (FPMXlGlobals.RefreshReportAfterCustomMemberUpdate)
                    AddIn.ExecuteUICommand("ResfreshWorksheet");
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the grid repaints with
                // the updated members and Excel screen updating is released.
                dgvData.Refresh();
                blockScreenUpdate.Unblock();
            }
        }

        /// <summary>
        /// Binds the grid to the cached list for the selected document, or loads the application's
        /// custom members into a new list and caches it the first time. An invalid selection or
        /// missing application clears the binding.
        /// </summary>
        protected virtual void InitializeManagementData()
        {
            if (!ucActiveSheetConnection.IsElementValid || ActiveApplication == null)
            {
                dgvData.DataSource = null;
                return;    
            }
                

            BindingList<CustomMember> dataSource = new BindingList<CustomMember>();

            // TryGetValue overwrites the list created above; when it returns false the variable is
            // reassigned before use.
            if (_OfficeDocumentDataSource.TryGetValue(ucActiveSheetConnection.SelectedElement.Value, out dataSource))
            {
                dgvData.DataSource = dataSource;
                return;
            }

            dataSource = new BindingList<CustomMember>(ActiveApplication.GetAllCustomMembers(ucActiveSheetConnection.SelectedElement.Value));
            _OfficeDocumentDataSource.Add(ucActiveSheetConnection.SelectedElement.Value, dataSource);

            dgvData.DataSource = dataSource;
        }

        /// <summary>
        /// Runs on Load. The column order sets the indexes that HierarchyColumnIndex relies on, and
        /// the Expression column fills the remaining width.
        /// </summary>
        protected virtual void CreateGridViewColumns()
        {
            // create column: Name
            dgvData.Columns.Clear();
            int i;

            i = dgvData.Columns.Add("NameColumn", Resources.Name);
            var nameColumn = dgvData.Columns[i];
            nameColumn.DataPropertyName = "Caption";
            nameColumn.ReadOnly = true;
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            nameColumn.Width = 100;

            // create column: Hierarchy
            i = dgvData.Columns.Add("HierarchyColumn", Resources.Hierarchy);
            var hierarchyColumn = dgvData.Columns[i];
            hierarchyColumn.DataPropertyName = "Hierarchy";
            hierarchyColumn.ReadOnly = true;
            hierarchyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            hierarchyColumn.Width = 200;

            // create column: Expression
            i = dgvData.Columns.Add("ExpressionColumn", Resources.Expression);
            var expressionColumn = dgvData.Columns[i];
            expressionColumn.DataPropertyName = "Expression";
            expressionColumn.ReadOnly = true;
            expressionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// For example, with 3 rows: on row 0 only down and bottom are enabled, on row 2 only top
        /// and up, and with no selection (-1) all four are disabled.
        /// </summary>
        protected void EnableMove()
        {
            int index = GetSelectedIndex();

            MoveTopToolStripButton.Enabled = index > 0;
            MoveUpToolStripButton.Enabled = index > 0;
            MoveDownToolStripButton.Enabled = index >= 0 && index < dgvData.Rows.Count - 1;
            MoveBottomToolStripButton.Enabled = index >= 0 && index < dgvData.Rows.Count - 1;


        }

        #endregion

        #region Enable Disable UI
        /// <summary>
        /// Disabling the group also disables the grid, which triggers dgvData_EnabledChanged to
        /// darken its background.
        /// </summary>
        protected void EnableManagement()
        {
            gbManager.Enabled = ucActiveSheetConnection.IsElementValid;
        }
        #endregion
        #region GridView Methods
        /// <summary>
        /// The designer turns MultiSelect off and uses full-row selection, so the first selected
        /// row is the only selected row; -1 means no selection.
        /// </summary>
        protected int GetSelectedIndex()
        {
            if (dgvData.SelectedRows.Count == 0)
                return -1;

            return dgvData.SelectedRows[0].Index;
        }

        /// <summary>
        /// Setting CurrentCell as well as Selected moves the grid's current row, so the moved item
        /// stays highlighted and the next move starts from it. Indexes at or past the row count are
        /// ignored.
        /// </summary>
        protected void ForceSelection(int index)
        {
            if (dgvData.Rows.Count > index)
            {
                dgvData.Rows[index].Selected = true;
                dgvData.CurrentCell = dgvData.Rows[index].Cells[0];
            }
        }

        /// <summary>
        /// Returns the object bound to the selected row, which is the same instance held in the
        /// cached BindingList, or null when no row is selected.
        /// </summary>
        CustomMember GetSelectedMember()
        {
            int index = GetSelectedIndex();

            if (index >= 0)
                return dgvData.Rows[index].DataBoundItem as CustomMember;

            return null;
        }

        #endregion GridView Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMembersManagerDialog));
            this.gbActive = new System.Windows.Forms.GroupBox();
            this.ucActiveSheetConnection = new FPMXLClient.Forms.Controls.ActiveSheetConnectionUserControl();
            this.gbManager = new System.Windows.Forms.GroupBox();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.MoveToolStrip = new System.Windows.Forms.ToolStrip();
            this.MoveTopToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.MoveUpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.MoveDownToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.MoveBottomToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ManagerToolStrip = new System.Windows.Forms.ToolStrip();
            this.AddToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.EditToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.DeleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.DeleteAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.EnableToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.panelMain.SuspendLayout();
            this.gbActive.SuspendLayout();
            this.gbManager.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.MoveToolStrip.SuspendLayout();
            this.ManagerToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.gbManager);
            this.panelMain.Controls.Add(this.gbActive);
            // 
            // panelButton
            // 
            resources.ApplyResources(this.panelButton, "panelButton");
            // 
            // gbActive
            // 
            this.gbActive.Controls.Add(this.ucActiveSheetConnection);
            resources.ApplyResources(this.gbActive, "gbActive");
            this.gbActive.Name = "gbActive";
            this.gbActive.TabStop = false;
            // 
            // ucActiveSheetConnection
            // 
            this.ucActiveSheetConnection.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.ucActiveSheetConnection, "ucActiveSheetConnection");
            this.ucActiveSheetConnection.Name = "ucActiveSheetConnection";
            // 
            // gbManager
            // 
            resources.ApplyResources(this.gbManager, "gbManager");
            this.gbManager.Controls.Add(this.dgvData);
            this.gbManager.Controls.Add(this.MoveToolStrip);
            this.gbManager.Controls.Add(this.ManagerToolStrip);
            this.gbManager.Name = "gbManager";
            this.gbManager.TabStop = false;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvData, "dgvData");
            this.dgvData.GridColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvData.MultiSelect = false; 
            this.dgvData.Name = "dgvData";
            this.dgvData.ReadOnly = true;
            this.dgvData.RowHeadersVisible = false;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // MoveToolStrip
            // 
            resources.ApplyResources(this.MoveToolStrip, "MoveToolStrip");
            this.MoveToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MoveToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MoveTopToolStripButton,
            this.MoveUpToolStripButton,
            this.MoveDownToolStripButton,
            this.MoveBottomToolStripButton});
            this.MoveToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.MoveToolStrip.Name = "MoveToolStrip";
            this.MoveToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.MoveToolStrip.TabStop = true;
            // 
            // MoveTopToolStripButton
            // 
            resources.ApplyResources(this.MoveTopToolStripButton, "MoveTopToolStripButton");
            this.MoveTopToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MoveTopToolStripButton.Name = "MoveTopToolStripButton";
            // 
            // MoveUpToolStripButton
            // 
            resources.ApplyResources(this.MoveUpToolStripButton, "MoveUpToolStripButton");
            this.MoveUpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MoveUpToolStripButton.Name = "MoveUpToolStripButton";
            // 
            // MoveDownToolStripButton
            // 
            resources.ApplyResources(this.MoveDownToolStripButton, "MoveDownToolStripButton");
            this.MoveDownToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MoveDownToolStripButton.Name = "MoveDownToolStripButton";
            // 
            // MoveBottomToolStripButton
            // 
            resources.ApplyResources(this.MoveBottomToolStripButton, "MoveBottomToolStripButton");
            this.MoveBottomToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MoveBottomToolStripButton.Name = "MoveBottomToolStripButton";
            // 
            // ManagerToolStrip
            // 
            this.ManagerToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ManagerToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddToolStripButton,
            this.EditToolStripButton,
            this.DeleteToolStripButton,
            this.DeleteAllToolStripButton,
            this.toolStripSeparator1,
            this.EnableToolStripButton});
            resources.ApplyResources(this.ManagerToolStrip, "ManagerToolStrip");
            this.ManagerToolStrip.Name = "ManagerToolStrip";
            this.ManagerToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ManagerToolStrip.TabStop = true;
            // 
            // AddToolStripButton
            // 
            resources.ApplyResources(this.AddToolStripButton, "AddToolStripButton");
            this.AddToolStripButton.Name = "AddToolStripButton";
            // 
            // EditToolStripButton
            // 
            resources.ApplyResources(this.EditToolStripButton, "EditToolStripButton");
            this.EditToolStripButton.Name = "EditToolStripButton";
            // 
            // DeleteToolStripButton
            // 
            resources.ApplyResources(this.DeleteToolStripButton, "DeleteToolStripButton");
            this.DeleteToolStripButton.Name = "DeleteToolStripButton";
            // 
            // DeleteAllToolStripButton
            // 
            resources.ApplyResources(this.DeleteAllToolStripButton, "DeleteAllToolStripButton");
            this.DeleteAllToolStripButton.Name = "DeleteAllToolStripButton";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // EnableToolStripButton
            // 
            resources.ApplyResources(this.EnableToolStripButton, "EnableToolStripButton");
            this.EnableToolStripButton.Name = "EnableToolStripButton";
            // 
            // CustomMembersManagerDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ButtonCancelVisible = true;
            this.ButtonOkVisible = true;
            this.Name = "CustomMembersManagerDialog";
            this.panelMain.ResumeLayout(false);
            this.gbActive.ResumeLayout(false);
            this.gbManager.ResumeLayout(false);
            this.gbManager.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.MoveToolStrip.ResumeLayout(false);
            this.MoveToolStrip.PerformLayout();
            this.ManagerToolStrip.ResumeLayout(false);
            this.ManagerToolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
