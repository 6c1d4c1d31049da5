/*
 * Keeps an editable list of custom display captions for members of a multidimensional model, with
 * one row per member. A BindingList feeds the grid. Each time it changes, a snapshot of the list
 * goes to the WinForms member selector and listeners are notified. The user picks a member in
 * either the WinForms selector or a hosted WPF selector, types a caption and presses Customize,
 * which adds a row or updates the existing one. Rows are first marked for removal in a check box
 * column and only leave the list when the remove button is pressed. Initialize must run before any
 * user interaction, and Clean reverses it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Controls;
using System.Linq;
using WPFUILayer.ViewModel.Options;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    public partial class MemberCaptionCustomizationUserControl : UserControl
    {
        #region attributes

        /// <summary>
        /// Rows marked in the check box column. They stay in _dataSource until btRemove_Click runs,
        /// and RemoveElement toggles their membership here.
        /// </summary>
        private List<MemberCaptionCustomizationElementInfo> _elementsToRemove;
        /// <summary>
        /// The only store of rows: the grid is bound to it, and member lookups search it.
        /// </summary>
        private BindingList<MemberCaptionCustomizationElementInfo> _dataSource;
        /// <summary>
        /// Decides whether the first grid column shows the dimension caption or the hierarchy
        /// caption.
        /// </summary>
        private bool _hideHierarchies;
        /// <summary>
        /// Assigned only when the application uses the WPF selector, and null otherwise.
        /// </summary>
        private WPFUILayer.View.Controls.MultiDimensionMemberSelectorUC _wpfControl;

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new object on each read. ToList copies the list, but the element objects are
        /// shared, so changing a caption on one of them changes the row too.
        /// </summary>
        public MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo
        {
            get
            {
                MemberCaptionCustomizationInfo memberCaptionCustomizationInfo = new MemberCaptionCustomizationInfo();
                if (_dataSource != null)
                {
                    memberCaptionCustomizationInfo.CustomMemberCaptions = _dataSource.ToList();
                }
                return memberCaptionCustomizationInfo;
            }
        }

        /// <summary>
        /// Passes through to the WinForms selector; the getter returns null when that selector is
        /// absent.
        /// </summary>
        public Dictionary<Dimension, Property> DisplayPropertiesByDimension
        {
            get
            {
                return ucDimensionMemberSelector != null ? ucDimensionMemberSelector.DisplayPropertiesByDimension : null;
            }
            set
            {
                if (ucDimensionMemberSelector != null)
                {
                    ucDimensionMemberSelector.DisplayPropertiesByDimension = value;
                }
            }
        }

        public IOlapApplication Application { get; private set; }

        /// <summary>
        /// Write-only, and forwarded to the WinForms selector.
        /// </summary>
        public string KeyDate
        {
            set
            {
                ucDimensionMemberSelector.KeyDate = value;
            }
        }

        #endregion

        #region Events
      
        /// <summary>
        /// Raised from _dataSource_ListChanged with null event args, so handlers must not read
        /// them.
        /// </summary>
        public event EventHandler MemberCaptionCustomizationElementInfoChanged;

        #endregion

        #region Constructors

        public MemberCaptionCustomizationUserControl()
        {
            InitializeComponent();

            // Screen readers announce the text box by the label's text.
            txtCustomCaption.AccessibleName = label1.Text;

            _elementsToRemove = new List<MemberCaptionCustomizationElementInfo>();

            _dataSource = new BindingList<MemberCaptionCustomizationElementInfo>();
            // Subscribed before any Add, so rows loaded in Initialize also reach the selector and
            // the listeners.
            _dataSource.ListChanged += new ListChangedEventHandler(_dataSource_ListChanged);

            btnCustomize.Click += new EventHandler(btnCustomize_Click);

            btRemove.Click += new EventHandler(btRemove_Click);

            txtCustomCaption.TextChanged += new EventHandler(txtCustomCaption_TextChanged);

            // Only the designer's columns appear. Only CustomCaption has a DataPropertyName; the
            // other columns are filled in CellFormatting.
            dgvCustomMemberCaptions.AutoGenerateColumns = false;
            dgvCustomMemberCaptions.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvCustomMemberCaptions_CellFormatting);
            dgvCustomMemberCaptions.CellClick += new DataGridViewCellEventHandler(dgvCustomMemberCaptions_CellClick);
            dgvCustomMemberCaptions.DataSource = _dataSource;
            dgvCustomMemberCaptions.MultiSelect = false;

            // Starts with no member: the text box and Customize are disabled and the text is
            // emptied.
            InitializeCustomizeControls(null);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must run before the user interacts with the control, because the selection, text and
        /// button handlers all read Application, which stays null until this point.
        /// </summary>
        public void Initialize(IOlapApplication application, bool hideHierarchies, MemberCaptionCustomizationInfo memberCaptionCustomizationInfo)
        {
            Application = application;
            _hideHierarchies = hideHierarchies;

            // WPF mode takes the WinForms selector out of the layout and hosts the WPF selector in
            // the same cell with the same three-row span.
            if (Application.UseWpfMemberSelector)
            {
                tableLayoutPanel1.Controls.Remove(ucDimensionMemberSelector);
                IConnection connection = ConnectionManager.GetConnection(Application);
                MultiDimensionMemberSelectorOptions memberSelectorOptions = MultiDimensionMemberSelectorOptions.GetMemberCaptionCustomizationMode(connection);

                _wpfControl = new WPFUILayer.View.Controls.MultiDimensionMemberSelectorUC(connection, memberSelectorOptions);
                // Both selectors use the same handler, so the caption box follows whichever
                // selector is active.
                _wpfControl.SelectedMemberChanged += new EventHandler(ucDimensionMemberSelector_SelectedMemberChanged);

                System.Windows.Forms.Integration.ElementHost elementHost = new System.Windows.Forms.Integration.ElementHost();
                elementHost.Child = _wpfControl;
                elementHost.Dock = DockStyle.Fill;
                tableLayoutPanel1.Controls.Add(elementHost, 0, 0);
                tableLayoutPanel1.SetRowSpan(elementHost, 3);
            }
            else
            {
                ucDimensionMemberSelector.Init(Application, null, true);
            }


            // El orden de estas llamadas responde a las creadas en el control de Member Selector de los formatting sheets
            if (memberCaptionCustomizationInfo != null &&
                memberCaptionCustomizationInfo.IsValid())
            {
                // Each Add raises ListChanged, so the selector and listeners are notified once per
                // loaded row.
                foreach (MemberCaptionCustomizationElementInfo element in memberCaptionCustomizationInfo.CustomMemberCaptions)
                {
                    _dataSource.Add(element);
                }
            }

            // Wired only after loading, so selection changes caused by adding rows don't push
            // members into the selector.
            dgvCustomMemberCaptions.SelectionChanged += new System.EventHandler(dgvCustomMemberCaptions_SelectionChanged);
            ucDimensionMemberSelector.SelectedMemberChanged += new System.EventHandler(ucDimensionMemberSelector_SelectedMemberChanged);    
        }

        /// <summary>
        /// Undoes Initialize and drops references. Application is null afterwards, so Initialize
        /// must run again before the control is reused.
        /// </summary>
        public void Clean()
        {
            // A failure while closing the WPF selector is logged and not thrown, so the remaining
            // cleanup still runs.
            try
            {
                if (Application.UseWpfMemberSelector)
                {
                    _wpfControl.SelectedMemberChanged -= new System.EventHandler(ucDimensionMemberSelector_SelectedMemberChanged);
                    _wpfControl.Close(); // We must close it, otherwise we have memory leaks
                    foreach (System.Windows.Forms.Integration.ElementHost host in tableLayoutPanel1.Controls.OfType<System.Windows.Forms.Integration.ElementHost>().Where(h => h.Child == _wpfControl).ToList())
                    {
                        tableLayoutPanel1.Controls.Remove(host);
                        host.Child = null;
                        host.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LoggingCategory.UILayer, ex);
            }

            // A new delegate for the same method and target equals the one added earlier, so -=
            // removes the earlier subscription.
            dgvCustomMemberCaptions.SelectionChanged -= new System.EventHandler(dgvCustomMemberCaptions_SelectionChanged);
            ucDimensionMemberSelector.SelectedMemberChanged -= new System.EventHandler(ucDimensionMemberSelector_SelectedMemberChanged);
            Application = null;

            // Marked rows may already be gone from _dataSource, so their references are dropped
            // separately.
            foreach (MemberCaptionCustomizationElementInfo element in _elementsToRemove)
            {
                element.Application = null;
            }
            _elementsToRemove.Clear();

            foreach (MemberCaptionCustomizationElementInfo element in _dataSource)
            {
                element.Application = null;
            }
            // Clear raises ListChanged with a reset, so the selector and listeners see an empty
            // list.
            _dataSource.Clear();

            DisplayPropertiesByDimension.Clear();
            
            ucDimensionMemberSelector.Clean();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Gives the WinForms selector a fresh snapshot on every add, remove or reset, then
        /// forwards the change to subscribers.
        /// </summary>
        void _dataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            ucDimensionMemberSelector.MemberCaptionCustomizationInfo = this.MemberCaptionCustomizationInfo;
            if (MemberCaptionCustomizationElementInfoChanged != null)
            {
                MemberCaptionCustomizationElementInfoChanged(this, null);
            }
        }

        /// <summary>
        /// Only the WinForms selector follows the grid; in WPF mode a row selection doesn't move
        /// the selector.
        /// </summary>
        private void dgvCustomMemberCaptions_SelectionChanged(object sender, EventArgs e)
        {
            MemberCaptionCustomizationElementInfo selectedItem = GetSelectedItem();

            if(!Application.UseWpfMemberSelector)
            {
                if (selectedItem != null)
                {
                    ucDimensionMemberSelector.SelectMember(selectedItem.Member);
                }
            }            
        }

        /// <summary>
        /// RowIndex is -1 for header clicks. Column 3 is RemoveColumn, and clicking it only toggles
        /// the mark without removing anything.
        /// </summary>
        void dgvCustomMemberCaptions_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _dataSource.Count)
            {
                return;
            }

            MemberCaptionCustomizationElementInfo element = _dataSource[e.RowIndex];

            int columnIndex = e.ColumnIndex;
            switch (columnIndex)
            {
                case 3:
                    //Remove Element
                    RemoveElement(element);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each Remove raises ListChanged. BindingList.Remove does nothing for an element that is
        /// no longer in the list.
        /// </summary>
        private void btRemove_Click(object sender, EventArgs e)
        {
            foreach (MemberCaptionCustomizationElementInfo element in _elementsToRemove)
            {
                _dataSource.Remove(element);
            }
        }

        /// <summary>
        /// Re-evaluates the Customize button against whichever member the active selector currently
        /// holds.
        /// </summary>
        private void txtCustomCaption_TextChanged(object sender, EventArgs e)
        {
            if (Application.UseWpfMemberSelector)
            {
                EnableButtonCustomize(_wpfControl.SelectedMember as Member);
            }
            else
            {
                EnableButtonCustomize(ucDimensionMemberSelector.SelectedMember); 
            }
            
        }

        /// <summary>
        /// For a WPF selection that isn't a Member, the as cast yields null, which disables editing
        /// just as no selection does.
        /// </summary>
        void ucDimensionMemberSelector_SelectedMemberChanged(object sender, EventArgs e)
        {
            if (Application.UseWpfMemberSelector)
            {
                InitializeCustomizeControls(_wpfControl.SelectedMember as Member);
            }
            else
            {
                InitializeCustomizeControls(ucDimensionMemberSelector.SelectedMember);
            }
        }

        /// <summary>
        /// Rejects header cells (index -1) and rows outside _dataSource before any row is read.
        /// </summary>
        private void dgvCustomMemberCaptions_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if(e.RowIndex < 0 || e.RowIndex >= _dataSource.Count)
            {
                return;            
            }

            MemberCaptionCustomizationElementInfo element = dgvCustomMemberCaptions.Rows[e.RowIndex].DataBoundItem as MemberCaptionCustomizationElementInfo;
            if (element != null)
            {
                DataGridViewCell cell = dgvCustomMemberCaptions.Rows[e.RowIndex].Cells[e.ColumnIndex];
                int columnIndex = e.ColumnIndex;

                switch (columnIndex)
                {
                    // Needs member, dimension and hierarchy all non-null, otherwise the cell is
                    // empty. Example: for dimension Time with hierarchy Fiscal, the cell shows
                    // Time when hierarchies are hidden and Fiscal otherwise.
                    case 0:
                        // Dimension Column
                        string value = string.Empty;
                        if (element.Member != null && element.Member.Dimension != null && element.Member.Hierarchy != null)
                        {
                            value = _hideHierarchies ? element.Member.Dimension.Caption : element.Member.Hierarchy.Caption;
                        }
                        cell.Value = value;
                        break;
                    case 1:
                        // Member Caption Column
                        if (element.Member != null)
                        {
                            cell.Value = element.Member.Caption;      
                        }
                        break;
                    // Filled by data binding through the column's DataPropertyName.
                    case 2:
                        // Do Nothing for Custom Caption
                        break;
                    // The check state is recomputed from _elementsToRemove on each formatting pass
                    // instead of being stored in the row.
                    case 3:
                        cell.Value = _elementsToRemove.Contains(element);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps one row per member: it overwrites the caption of an existing row or adds a new
        /// row. The button is only enabled with a member and non-empty text.
        /// </summary>
        void btnCustomize_Click(object sender, EventArgs e)
        {
            Member member = null;
            if (Application.UseWpfMemberSelector)
            {
                member = _wpfControl.SelectedMember as Member;
            }
            else
            {
                member = ucDimensionMemberSelector.SelectedMember;
            }

            MemberCaptionCustomizationElementInfo element = GetCustomMemberCaption(member);
            if(element != null)
            {
                element.CustomCaption = txtCustomCaption.Text;
            }
            else
            {
                element = new MemberCaptionCustomizationElementInfo(Application, member, txtCustomCaption.Text);
                _dataSource.Add(element);
            }

            // With MultiSelect off, the old selection is cleared and the edited row is then
            // selected.
            int elementIndex = _dataSource.IndexOf(element);
            if (elementIndex >= 0 && elementIndex < dgvCustomMemberCaptions.Rows.Count)
            {
                dgvCustomMemberCaptions.ClearSelection();
                dgvCustomMemberCaptions.Rows[elementIndex].Selected = true;
            }

            // Pushed explicitly because an in-place caption change doesn't add or remove a row,
            // and this code raises no ListChanged for it.
            ucDimensionMemberSelector.MemberCaptionCustomizationInfo = this.MemberCaptionCustomizationInfo; 
        }

        #endregion

        #region Private Methods

        private void InitializeDataGridView()
        {
            this.dgvCustomMemberCaptions.DataSource = new BindingList<MemberCaptionCustomizationElementInfo>(this.MemberCaptionCustomizationInfo.CustomMemberCaptions);
        }

        /// <summary>
        /// With MultiSelect off and full-row selection there is at most one selected row. Its index
        /// maps straight into _dataSource because the grid is bound to it.
        /// </summary>
        private MemberCaptionCustomizationElementInfo GetSelectedItem()
        {
            MemberCaptionCustomizationElementInfo selectedItem = null;
            if (dgvCustomMemberCaptions.SelectedRows.Count > 0)
            {
                selectedItem = _dataSource[dgvCustomMemberCaptions.SelectedRows[0].Index];
            }
            return selectedItem;
        }

        /// <summary>
        /// Setting Text raises TextChanged, which enables or disables the button again based on the
        /// selector's current member.
        /// </summary>
        private void InitializeCustomizeControls(Member member)
        {
            bool isMemberSelected = (member != null);

            EnableButtonCustomize(member);
            txtCustomCaption.Enabled = isMemberSelected;

            MemberCaptionCustomizationElementInfo element = GetCustomMemberCaption(member);
            if(element != null)
            {
                txtCustomCaption.Text = element.CustomCaption;
            }
            else
            {
                txtCustomCaption.Text = string.Empty;
            }   
        }

        /// <summary>
        /// A selected member with empty text leaves the button disabled, but a caption of only
        /// spaces passes.
        /// </summary>
        private void EnableButtonCustomize(Member member)
        {
            btnCustomize.Enabled = (member != null && !string.IsNullOrEmpty(txtCustomCaption.Text));
        }

        /// <summary>
        /// Returns null for a null member without searching. SingleOrDefault throws
        /// InvalidOperationException if two rows share a member, so the one-row-per-member rule
        /// must hold.
        /// </summary>
        private MemberCaptionCustomizationElementInfo GetCustomMemberCaption(Member member)
        {
            MemberCaptionCustomizationElementInfo element = null;
            if (member != null)
            {
                element = _dataSource.SingleOrDefault(p => p.Member == member);    
            }
            return element;
        }

        /// <summary>
        /// Toggles the mark: a second click on the same row unmarks it.
        /// </summary>
        private void RemoveElement(MemberCaptionCustomizationElementInfo element)
        {
            if (element != null)
            {
                bool isDeleted = _elementsToRemove.Contains(element);
                if (isDeleted)
                {
                    _elementsToRemove.Remove(element);
                }
                else
                {
                    _elementsToRemove.Add(element);
                }
            }
        }

        #endregion
    }
}
