/*
 * Dialog that lists one grid row per column hierarchy of a report and lets the user pick one
 * member for each by clicking the row's link cell. Init builds the rows from the hierarchies and
 * from a list of previously chosen members, matched by dimension ID. Each click opens either the
 * WPF member selector or SimpleMemberSelector, depending on the application, and writes the result
 * back to the row. OK stays disabled until enough rows hold a Member; pressing OK rewrites the
 * member list from the rows before the base class handles the click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using WPFUILayer.View.Factories;
using WPFUILayer.ViewModel.Options;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    public class ColumnMemberSelector : BaseFormOkCancel
    {
        private IContainer components;
        private DataGridView dataGridView1;

        /// <summary>
        /// Holds the very list passed to Init, not a copy, so the rewrite in ButtonOk_Click is seen
        /// by the caller through its own reference; when Init receives null, a new private list is
        /// used instead.
        /// </summary>
        private List<Member> _membersByDimensionByLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Must be set before Init, which uses it to build the captions of preselected members; it
        /// is also passed to the member selectors.
        /// </summary>
        public Dictionary<Dimension, Property> DisplayPropertyByDimensions
        {
            get;
            set;
        }

        /// <summary>
        /// Like DisplayPropertyByDimensions, it must be set before Init so that the first captions
        /// use it.
        /// </summary>
        public MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Number of rows that must hold a Member before OK is enabled.
        /// </summary>
        private int _nbHierarchies;
        /// <summary>
        /// Used to build captions, to choose between the two selectors and to get the connection
        /// for the WPF selector.
        /// </summary>
        private IOlapApplication _application;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnMemberSelector));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.dataGridView1);
            resources.ApplyResources(this.panelMain, "panelMain");
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            // 
            // ColumnMemberSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ButtonCancelVisible = true;
            this.ButtonOkVisible = true;
            this.Name = "ColumnMemberSelector";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        public ColumnMemberSelector(IOlapApplication application)
        {
            _application = application;
            InitializeComponent();

        }

        public void Init(List<ReportManagerElement> hierarchies, List<Member> membersByDimension)
        {
            _membersByDimensionByLevel = membersByDimension;
            // With an empty hierarchy list the count is 0, so OK is enabled at once.
            _nbHierarchies = hierarchies.Count();
            if (_membersByDimensionByLevel == null)
            {
                _membersByDimensionByLevel = new List<Member>();
            }
            var rowDataList = new List<ColumnSelectorRow>();
            // One row per hierarchy, in the given order.
            hierarchies.ForEach(p => AddToCustomList(p, rowDataList, this.MemberCaptionCustomizationInfo, this.DisplayPropertyByDimensions));

            // Set before DataSource so the grid shows only the two columns declared below, not one
            // per ColumnSelectorRow property such as SourceItem.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = rowDataList;

            var textColumn = new DataGridViewTextBoxColumn();
            // DataPropertyName must match the ColumnSelectorRow property names exactly, or the
            // column stays empty.
            textColumn.DataPropertyName = "DimensionId";
            textColumn.Name = "DimensionId";
            textColumn.HeaderText = "Dimension";

            var linkColumn = new DataGridViewLinkColumn();
            linkColumn.DataPropertyName = "MemberSelectedCaption";
            linkColumn.ActiveLinkColor = System.Drawing.Color.White;
            linkColumn.LinkBehavior = System.Windows.Forms.LinkBehavior.SystemDefault;
            linkColumn.LinkColor = System.Drawing.Color.Blue;
            linkColumn.VisitedLinkColor = System.Drawing.Color.YellowGreen;
            linkColumn.HeaderText = "Select Member";
            linkColumn.Name = "MemberSelectedCaption";

            dataGridView1.Columns.Add(textColumn);
            // The link column is added second, which is why CellClickEvent tests for column index
            // 1.
            dataGridView1.Columns.Add(linkColumn);

            dataGridView1.CellClick += CellClickEvent;
            CheckButtonOkState();
        }

        private void CheckButtonOkState()
        {
            int nbMemberSelected = 0;
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.DataBoundItem != null)
                {
                    ColumnSelectorRow columnSelectorRow = row.DataBoundItem as ColumnSelectorRow;
                    if (columnSelectorRow != null)
                    {
                        // MemberSelected is typed Element; only values that are a Member count as
                        // selected.
                        Member member = columnSelectorRow.MemberSelected as Member;
                        if (member != null)
                        {
                            nbMemberSelected++;
                        }
                    }
                }
            }
            // For example, three hierarchies with two rows holding a Member gives 2 < 3, so OK
            // stays disabled.
            if (nbMemberSelected >= _nbHierarchies)
            {
                this.ButtonOkEnabled = true;
            }
            else
            {
                this.ButtonOkEnabled = false;
            }
        }

        private void AddToCustomList(ReportManagerElement element, List<ColumnSelectorRow> rows, MemberCaptionCustomizationInfo memberCaptionCustomizationInfo, Dictionary<Dimension, Property> displayPropertiesByDimension)
        {
            var csr = new ColumnSelectorRow();
            csr.DimensionId = element.RpDimension.ID;
            // The row keeps the cloned element as SourceItem; the WPF path rewrites
            // SelectedMembers on it before opening the selector.
            csr.SourceItem = element.Clone() as ReportManagerElement;

            if (_membersByDimensionByLevel.Count > 0
                && _membersByDimensionByLevel.Where(p => p.Dimension.ID == csr.DimensionId).Count() > 0)
            {
                // The first member whose dimension ID equals the row's dimension is used; any
                // further members for the same dimension are ignored.
                Member member = _membersByDimensionByLevel.Where(p => p.Dimension.ID == csr.DimensionId).First();
                csr.MemberSelectedCaption = EPMFunctionUtils.GetMemberCaption(member, memberCaptionCustomizationInfo, displayPropertiesByDimension, _application);
                csr.MemberSelected = member;
                rows.Add(csr);
            }
            else
            {
                csr.MemberSelectedCaption = "No member selected";
                csr.MemberSelected = null;
                rows.Add(csr);
            }
        }

        private void CellClickEvent(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = sender as DataGridView;
            // Column 1 is the link column; header clicks arrive with RowIndex -1 and are ignored.
            if (dgv != null && e.ColumnIndex == 1 && e.RowIndex >= 0)
            {
                ColumnSelectorRow columnSelectorRow = dgv.Rows[e.RowIndex].DataBoundItem as ColumnSelectorRow;
                if (columnSelectorRow != null && columnSelectorRow.SourceItem != null)
                {
                    if (_application.UseWpfMemberSelector)
                    {
                        Member member = columnSelectorRow.MemberSelected as Member;
                        // SelectedMembers is reset to hold only the row's current member, or
                        // nothing, before the dialog opens; only the first returned CellInfo is
                        // used, and a null or empty result leaves the row unchanged.
                        columnSelectorRow.SourceItem.SelectedMembers.Clear();
                        if (member != null)
                        {
                            columnSelectorRow.SourceItem.SelectedMembers.Add(new CellInfo(columnSelectorRow.MemberSelected as Member));
                        }
                        var connection = ConnectionManager.GetConnection(_application);
                        var memberSelectorOptions = MemberSelectorOptions.GetColumnMemberOptions(connection);
                        List<CellInfo> result = MemberSelectorFactory.ShowDialog(connection, _application, columnSelectorRow.SourceItem, memberSelectorOptions);

                        if (result != null && result.Count > 0)
                        {
                            UpdateCellWithMember(e, dgv, result[0].GetMember(_application), columnSelectorRow);
                        }
                    }
                    else
                    {
                        // The using block disposes the selector after it closes, whatever the
                        // outcome.
                        using (var selector = new SimpleMemberSelector())
                        {
                            selector.MemberCaptionCustomizationInfo = MemberCaptionCustomizationInfo;
                            selector.DisplayPropertiesByDimension = DisplayPropertyByDimensions;
                            if (columnSelectorRow.MemberSelected != null)
                            {
                                selector.Init(columnSelectorRow.SourceItem, columnSelectorRow.MemberSelected);
                            }
                            else
                            {
                                selector.Init(columnSelectorRow.SourceItem, null);
                            }

                            if (UIHelper.ShowDialog(selector) == DialogResult.OK)
                            {
                                // A tree selection that is not a Member becomes null, which clears
                                // the row's member and can disable OK again.
                                var member = selector.SelectedElementInTreeView as Member;
                                UpdateCellWithMember(e, dgv, member, columnSelectorRow);
                            }
                        }
                    }
                }
            }
        }

        private void UpdateCellWithMember(DataGridViewCellEventArgs e, DataGridView dgv, Member member, ColumnSelectorRow columnSelectorRow)
        {
            // The cell value is written directly rather than through MemberSelectedCaption. The
            // row's MemberSelected changes only when the cell is a link cell, but the OK state is
            // always rechecked.
            var linkCell = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewLinkCell;
            if (linkCell != null)
            {
                linkCell.Value = EPMFunctionUtils.GetMemberCaption(member, this.MemberCaptionCustomizationInfo, this.DisplayPropertyByDimensions, _application);
                columnSelectorRow.MemberSelected = member;
            }
            CheckButtonOkState();
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            // The list is rebuilt only from rows that hold a Member, in grid order, so unselected
            // dimensions drop out.
            _membersByDimensionByLevel.Clear();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.DataBoundItem != null)
                {
                    ColumnSelectorRow columnSelectorRow = row.DataBoundItem as ColumnSelectorRow;
                    if (columnSelectorRow != null)
                    {
                        Member member = columnSelectorRow.MemberSelected as Member;
                        if (member != null)
                        {
                            _membersByDimensionByLevel.Add(member);
                        }
                    }
                }
            }

            base.ButtonOk_Click(sender, e);

        }

        /// <summary>
        /// Bound item for one grid row: the dimension ID, the shown caption, the cloned source
        /// element and the chosen element.
        /// </summary>
        public class ColumnSelectorRow
        {
            public string DimensionId
            {
                get;
                set;
            }

            public string MemberSelectedCaption
            {
                get;
                set;
            }

            public ReportManagerElement SourceItem
            {
                get;
                set;
            }

            public Element MemberSelected
            {
                get;
                set;
            }
        }
    }
}
