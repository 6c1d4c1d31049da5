/*
 * Provides the panel that edits one level of a report's sorting or ranking criterion. Init must
 * run before use: it stores the engine, the 1-based level and a member list shared with the
 * caller, subscribes to the engine's HierarchyUsageChanged event, and sets the radio buttons from
 * the engine's sorting or ranking info. Member selection opens one of two dialogs that are given
 * the shared list, and the caption box is re-read from that list when a dialog closes with OK. The
 * direction buttons write straight into the engine's SortingModes slot for this level, while
 * first/last column choices are passed to the owner through OnStaticCriteriaChanged. Clean
 * detaches from the engine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Utilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.Common;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    /// <summary>
    /// This class represents the control that is used to specify sorting or ranking criteria
    /// for a specific level.
    /// </summary>
    public class SortingCriteriaUserControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClearCriteria;
        private System.Windows.Forms.Button buttonSelectCriteria;
        private System.Windows.Forms.TextBox txtbxCriteria;
        private System.Windows.Forms.CheckBox chkbxShowOnlyMembersInReportForCriteria;
        private System.Windows.Forms.Label labelLevel;
        private System.Windows.Forms.Button buttonSupressCriteria;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbSortAscending;
        private System.Windows.Forms.RadioButton rbSortDescending;
        private System.Windows.Forms.GroupBox grpType;
        private System.Windows.Forms.RadioButton rbLastColBased;
        private System.Windows.Forms.RadioButton rbFirstColBased;
        private System.Windows.Forms.RadioButton rbMemberBased;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// The members chosen as the criterion. This same instance is handed to both selector
        /// dialogs and is cleared in place by the clear button, so the caller holding it sees those
        /// changes.
        /// </summary>
        private List<Member> _listMembers;
        /// <summary>
        /// May be null; Init then skips the big-volume setting, and this value is passed as is to
        /// the selectors and the caption lookup.
        /// </summary>
        private IOlapApplication _application;
        /// <summary>
        /// 1-based, so it is used as SortingModes[_level - 1]; level 1 reads and writes slot 0.
        /// </summary>
        private int _level; // indicates the level of the criteria control
        /// <summary>
        /// Set by Init and nulled by Clean. Most handlers use it without a null check, so they
        /// depend on Init having run.
        /// </summary>
        private ReportManagerEngine _engine;
        private bool _isSorting; // to identify if this control is used for sorting or ranking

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortingCriteriaUserControl));
            this.btnClearCriteria = new System.Windows.Forms.Button();
            this.buttonSelectCriteria = new System.Windows.Forms.Button();
            this.txtbxCriteria = new System.Windows.Forms.TextBox();
            this.chkbxShowOnlyMembersInReportForCriteria = new System.Windows.Forms.CheckBox();
            this.labelLevel = new System.Windows.Forms.Label();
            this.buttonSupressCriteria = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.rbSortAscending = new System.Windows.Forms.RadioButton();
            this.rbSortDescending = new System.Windows.Forms.RadioButton();
            this.grpType = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.rbMemberBased = new System.Windows.Forms.RadioButton();
            this.rbLastColBased = new System.Windows.Forms.RadioButton();
            this.rbFirstColBased = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.grpType.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClearCriteria
            // 
            resources.ApplyResources(this.btnClearCriteria, "btnClearCriteria");
            this.btnClearCriteria.Name = "btnClearCriteria";
            this.btnClearCriteria.UseVisualStyleBackColor = true;
            this.btnClearCriteria.Click += new System.EventHandler(this.btnClearCriteria_Click);
            // 
            // buttonSelectCriteria
            // 
            resources.ApplyResources(this.buttonSelectCriteria, "buttonSelectCriteria");
            this.buttonSelectCriteria.Name = "buttonSelectCriteria";
            this.buttonSelectCriteria.UseVisualStyleBackColor = true;
            this.buttonSelectCriteria.Click += new System.EventHandler(this.buttonSelectCriteria_Click);
            // 
            // txtbxCriteria
            // 
            resources.ApplyResources(this.txtbxCriteria, "txtbxCriteria");
            this.txtbxCriteria.Name = "txtbxCriteria";
            this.txtbxCriteria.ReadOnly = true;
            this.txtbxCriteria.TabStop = false;
            this.txtbxCriteria.Tag = "";
            // 
            // chkbxShowOnlyMembersInReportForCriteria
            // 
            resources.ApplyResources(this.chkbxShowOnlyMembersInReportForCriteria, "chkbxShowOnlyMembersInReportForCriteria");
            this.chkbxShowOnlyMembersInReportForCriteria.Checked = true;
            this.chkbxShowOnlyMembersInReportForCriteria.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbxShowOnlyMembersInReportForCriteria.Name = "chkbxShowOnlyMembersInReportForCriteria";
            this.chkbxShowOnlyMembersInReportForCriteria.UseVisualStyleBackColor = true;
            // 
            // labelLevel
            // 
            resources.ApplyResources(this.labelLevel, "labelLevel");
            this.labelLevel.Name = "labelLevel";
            // 
            // buttonSupressCriteria
            // 
            resources.ApplyResources(this.buttonSupressCriteria, "buttonSupressCriteria");
            this.buttonSupressCriteria.Name = "buttonSupressCriteria";
            this.buttonSupressCriteria.UseVisualStyleBackColor = true;
            this.buttonSupressCriteria.Click += new System.EventHandler(this.buttonSupressCriteria_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbSortAscending
            // 
            resources.ApplyResources(this.rbSortAscending, "rbSortAscending");
            this.rbSortAscending.Name = "rbSortAscending";
            this.rbSortAscending.TabStop = true;
            this.rbSortAscending.UseVisualStyleBackColor = true;
            this.rbSortAscending.CheckedChanged += new System.EventHandler(this.rbSortAscending_CheckedChanged);
            // 
            // rbSortDescending
            // 
            resources.ApplyResources(this.rbSortDescending, "rbSortDescending");
            this.rbSortDescending.Name = "rbSortDescending";
            this.rbSortDescending.TabStop = true;
            this.rbSortDescending.UseVisualStyleBackColor = true;
            this.rbSortDescending.CheckedChanged += new System.EventHandler(this.rbSortDescending_CheckedChanged);
            // 
            // grpType
            // 
            this.grpType.Controls.Add(this.tableLayoutPanel2);
            this.grpType.Controls.Add(this.rbLastColBased);
            this.grpType.Controls.Add(this.rbFirstColBased);
            resources.ApplyResources(this.grpType, "grpType");
            this.grpType.Name = "grpType";
            this.grpType.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.rbMemberBased, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtbxCriteria, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonSelectCriteria, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // rbMemberBased
            // 
            resources.ApplyResources(this.rbMemberBased, "rbMemberBased");
            this.rbMemberBased.Name = "rbMemberBased";
            this.rbMemberBased.TabStop = true;
            this.rbMemberBased.UseVisualStyleBackColor = true;
            this.rbMemberBased.CheckedChanged += new System.EventHandler(this.rbBased_CheckedChanged);
            // 
            // rbLastColBased
            // 
            resources.ApplyResources(this.rbLastColBased, "rbLastColBased");
            this.rbLastColBased.Name = "rbLastColBased";
            this.rbLastColBased.TabStop = true;
            this.rbLastColBased.UseVisualStyleBackColor = true;
            this.rbLastColBased.CheckedChanged += new System.EventHandler(this.rbBased_CheckedChanged);
            // 
            // rbFirstColBased
            // 
            resources.ApplyResources(this.rbFirstColBased, "rbFirstColBased");
            this.rbFirstColBased.Name = "rbFirstColBased";
            this.rbFirstColBased.TabStop = true;
            this.rbFirstColBased.UseVisualStyleBackColor = true;
            this.rbFirstColBased.CheckedChanged += new System.EventHandler(this.rbBased_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.chkbxShowOnlyMembersInReportForCriteria, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnClearCriteria, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonSupressCriteria, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this.rbSortAscending);
            this.flowLayoutPanel1.Controls.Add(this.rbSortDescending);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // SortingCriteriaUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.grpType);
            this.Controls.Add(this.labelLevel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "SortingCriteriaUserControl";
            this.grpType.ResumeLayout(false);
            this.grpType.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the column headers hierarchies defined in the generated report
        /// </summary>
        private List<ReportManagerElement> _columnHeaderHierarchies { get { return _engine.ColumnHeaderHierarchies; } }
        /// <summary>
        /// Function called when the user remove a criteria.
        /// This function must be define by the owner of the control.
        /// </summary>
        public EventHandler OnCriteriaRemoved { get; set; }
        /// <summary>
        /// Raised by rbBased_CheckedChanged with a StaticSortingEventArg that holds the chosen
        /// static mode. When it is unset, that handler does nothing at all, including its manual
        /// unchecking of the other type buttons.
        /// </summary>
        public EventHandler OnStaticCriteriaChanged { get; set; }
        /// <summary>
        /// Gets the level of the criteria control.
        /// </summary>
        public int Level { get { return _level; } }
        /// <summary>
        /// Gets or sets the function when the parent defines a sorting or ranking criteria.
        /// </summary>
        public SortingUserControl SortingParent { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only builds the child controls; Init must follow before any handler touches the engine.
        /// </summary>
        public SortingCriteriaUserControl()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// Initializes this control with the specified parameters.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="listMembers">List of Members</param>
        /// <param name="engine"></param>
        /// <param name="uc">Parent control of this criteria</param>
        /// <param name="isSorting">Used to know if this control is used for sorting or ranking</param>
        public void Init(int level, List<Member> listMembers, ReportManagerEngine engine, SortingUserControl uc, bool isSorting, IOlapApplication application)
        {
            _application = application;
            _level = level;
            _listMembers = listMembers;
            _engine = engine;
            // Clean removes this subscription; until it runs, the engine keeps a reference to this
            // control.
            _engine.HierarchyUsageChanged += new EventHandler(_engine_HierarchyUsageChanged);
            // Member-based is the default type; the engine's static setting below may replace it.
            rbMemberBased.Checked = true;

            _isSorting = isSorting;
            // Without a parent control, neither the static setting for sorting nor the sort
            // direction is read, and those buttons keep their designer defaults.
            if (uc != null)
            {
                SortingParent = uc;
                if (isSorting)
                {
                    // rbMemberBased sits in tableLayoutPanel2 while the column-based buttons sit
                    // directly in grpType, so Windows Forms does not uncheck it automatically and
                    // it is cleared by hand. Setting Checked also fires rbBased_CheckedChanged,
                    // which reports the choice if the owner has already attached
                    // OnStaticCriteriaChanged.
                    switch (_engine.SortingInfo.StaticSorting)
                    {
                        case STATIC_SORTING.FIRST_COL_BASED: rbFirstColBased.Checked = true; rbMemberBased.Checked = false; break;
                        case STATIC_SORTING.LAST_COL_BASED: rbLastColBased.Checked = true; rbMemberBased.Checked = false; break;
                        case STATIC_SORTING.NONE: rbMemberBased.Checked = true; break;
                        default: break;
                    }
                }
                // Read for both sorting and ranking. Each top-down mode maps to the same button as
                // its plain counterpart. Checking a button fires its handler, which writes the
                // mode back according to SortingParent.SortInsideLevel. For example, DESCENDING on
                // a parent with SortInsideLevel set is stored back as TOPDOWN_PARENT_BEFORE.
                switch (_engine.SortingInfo.SortingModes[_level - 1])
                {
                    case SORTING_MODE.ASCENDING: rbSortAscending.Checked = true; break;
                    case SORTING_MODE.DESCENDING: rbSortDescending.Checked = true; break;
                    case SORTING_MODE.TOPDOWN_PARENT_AFTER: rbSortAscending.Checked = true; break;
                    case SORTING_MODE.TOPDOWN_PARENT_BEFORE: rbSortDescending.Checked = true; break;
                    default: break;
                }
            }
            labelLevel.Text = string.Format(Common.Properties.Resources.SORTING_LEVEL, _level);
            // Only level 1 can sort on the first or last column, and it cannot be removed. Deeper
            // levels keep the remove button but hide and disable the column-based options.
            if (_level == 1)
            {
                buttonSupressCriteria.Enabled = false;
                buttonSupressCriteria.Visible = false;
            }
            else
            {
                rbFirstColBased.Enabled = false;
                rbLastColBased.Enabled = false;
                rbFirstColBased.Visible = false;
                rbLastColBased.Visible = false;
            }

            // Ranking reads its static mode from RankingInfo instead of SortingInfo and hides the
            // direction controls entirely.
            if (!isSorting)
            {
                switch (_engine.RankingInfo.StaticRanking)
                {
                    case STATIC_SORTING.FIRST_COL_BASED: rbFirstColBased.Checked = true; rbMemberBased.Checked = false; break;
                    case STATIC_SORTING.LAST_COL_BASED: rbLastColBased.Checked = true; rbMemberBased.Checked = false; break;
                    case STATIC_SORTING.NONE: rbMemberBased.Checked = true; break;
                    default: break;
                }
                rbSortAscending.Visible = false;
                rbSortDescending.Visible = false;
                label2.Visible = false;
            }

            this.RefreshMembersSelection();

            // When the application is not big volume, the setter shows the only-in-report checkbox
            // and, at level 1, the column-based options; for big volume it hides them.
            if (_application != null)
            {
            this.IsCheckBoxOnlyMemberEnable = !_application.IsBigVolume;
            }
        }

        /// <summary>
        /// The getter reports only whether the checkbox is visible. The setter drives the
        /// checkbox's checked state and visibility, as well as the visibility of the two
        /// column-based buttons.
        /// </summary>
        public bool IsCheckBoxOnlyMemberEnable
        {
            get { return chkbxShowOnlyMembersInReportForCriteria.Visible; }
            set
            {
                chkbxShowOnlyMembersInReportForCriteria.Checked = value;
                chkbxShowOnlyMembersInReportForCriteria.Visible = value;

                rbFirstColBased.Visible = value && _level == 1;
                rbLastColBased.Visible = value && _level == 1;
                if (value)
                {
                    foreach (ReportManagerElement cell in _columnHeaderHierarchies)
                    {
                        // One MemberAll selection in any column header hierarchy is enough to
                        // force the checkbox unchecked and disabled, and the loop stops at the
                        // first one found. Passing false never re-enables it.
                        if ((from c in cell.SelectedMembers where c.GetMemberInfo() is MemberAll select c).Any())
                        {
                            chkbxShowOnlyMembersInReportForCriteria.Checked = false;
                            chkbxShowOnlyMembersInReportForCriteria.Enabled = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the UI if the report manager engine notifies that the hierarchy usage has been modified
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _engine_HierarchyUsageChanged(object sender, EventArgs e)
        {
            RefreshMembersSelection();
        }

        /// <summary>
        /// When the user clicks on the button to modify its criteria, this function
        /// displays its criteria or give the possibility to select some
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSelectCriteria_Click(object sender, EventArgs e)
        {
            // The checkbox chooses between a selector built from the members actually on the
            // report's columns and the full column member selector.
            if (chkbxShowOnlyMembersInReportForCriteria.Checked)
            {
                SelectMembersInReport();
            }
            else
            {
                SelectAllMembers();
            }
        }

        /// <summary>
        /// Displays members criteria selector
        /// </summary>
        private void SelectAllMembers()
        {
            // The dialog receives the column hierarchies and the shared list. The caption text is
            // rebuilt only when the dialog closes with OK.
            using (ColumnMemberSelector f = new ColumnMemberSelector(_application))
            {
                f.MemberCaptionCustomizationInfo = _engine.MemberCaptionCustomizationInfo;
                f.DisplayPropertyByDimensions = _engine.DisplayPropertyByDimensions;
                f.Init(_columnHeaderHierarchies, _listMembers);
                if (UIHelper.ShowDialog(f) == DialogResult.OK)
                {
                    RefreshMembersSelection();
                }
            }
        }

        /// <summary>
        /// Display members selector with only member present in report.
        /// </summary>
        private void SelectMembersInReport()
        {
            // Holds one inner list per column header hierarchy, in hierarchy order; their
            // cartesian product becomes the tuples offered in the selector.
            List<List<CellInfo>> listCellinfo = new List<List<CellInfo>>();
            foreach (ReportManagerElement cell in _columnHeaderHierarchies)
            {
                if (_engine != null)
                {
                    try
                    {
                        // Members are refreshed for the engine's key date before selections are
                        // read. Either handled failure aborts the whole selection and no selector
                        // is shown.
                        cell.RpDimension.UpdateMembers(_engine.KeyDate);
                    }
                    catch (Common.Exception.CustomApplicationServerErrorException exception)
                    {
                        // Only this server error code is shown to the user; any other server error
                        // of this type returns silently.
                        if (string.Compare(exception.Code, "UJXO_META_EXCEPTION_021", true) == 0)
                        {
                            ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.Error, exception);
                        }
                        return;
                    }
                    catch (Common.InvalidCSVException ex)
                    {
                        ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.Error, ex);
                        return;
                    }
                }

                List<CellInfo> list = new List<CellInfo>();
                // Only the members in report are taken into the sorting criteria.
                foreach (CellInfo selectedMember in cell.SelectedMembers)
                {
                    List<Member> tempList = new List<Member>();
                    // This writes onto the report's own CellInfo, copying the total-at-the-left
                    // option before its members are read.
                    selectedMember.ExpandParameters.TotalBefore = _engine.ReportOptions.TotalAtTheLeft;
                    if (selectedMember is PropertyCellInfo)
                    {
                        //If property falls as a member selection in report, pickup members only associated with the properties.
                        PropertyCellInfo cellInfo = selectedMember as PropertyCellInfo;
                        List<Member> members = new List<Member>();

                        if (cellInfo.hierarchy != null)
                        {
                            members = cellInfo.hierarchy.GetAllMembers(_application).ToList();
                        }
                        else //This is to support older client templates.
                        {
                            members = cellInfo.dimension.GetAllMembers(cell.Application).ToList();
                        }

                        // A property selection with no candidate members adds nothing for this
                        // cell, while the hierarchy's other selections still contribute.
                        if (members.Count == 0)
                        {
                            continue;
                        }

                        tempList = MembersFilterByProperty.Filter(cellInfo.filteringRules, members, cell.Application).ToList();
                        
                    }
                    else if (selectedMember is NamedSetCellInfo)
                    {
                        // A named set supplies its stored member list directly, without a call to
                        // the application.
                        tempList = ((NamedSetCellInfo)selectedMember).NamedSet.Members;
                    }
                    else
                    {
                        tempList = selectedMember.GetMembers(_application);
                    }

                    foreach (Member member in tempList)
                    {
                        // Each member is wrapped in its own cell with expansion type NO, so the
                        // list holds single members only.
                        CellInfo tempCell = new CellInfo(member, DynamicExpansionType.NO);
                       
                        list.Add(tempCell);
                    }
                }

                // A hierarchy whose selections yield no members still adds its list, even when
                // that list is empty.
                listCellinfo.Add(list);
            }

            List<List<CellInfo>> cartesianList = CartesianProductHelper.CartesianProduct(listCellinfo);
            DisplaySimpleMemberSelector(cartesianList);
        }

        /// <summary>
        /// Shows the tuple list together with the shared criterion list, and refreshes the caption
        /// only when the dialog closes with OK.
        /// </summary>
        void DisplaySimpleMemberSelector(List<List<CellInfo>> cartesianList)
        {
            using (SimpleMemberSelector f = new SimpleMemberSelector())
            {
                f.MemberCaptionCustomizationInfo = _engine.MemberCaptionCustomizationInfo;
                f.DisplayPropertiesByDimension = _engine.DisplayPropertyByDimensions;

                f.Init(cartesianList, _listMembers, _application);
                if (UIHelper.ShowDialog(f) == DialogResult.OK)
                {
                    RefreshMembersSelection();
                }
            }
        }

        /// <summary>
        /// If the user wants to remove the selected members from its criteria, calls this function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearCriteria_Click(object sender, EventArgs e)
        {
            // Empties the shared list in place, so the owner's reference also ends up empty. An
            // already empty list leaves the text untouched.
            if (_listMembers.Count > 0)
            {
                _listMembers.Clear();
                txtbxCriteria.Text = string.Empty;
            }
        }

        /// <summary>
        /// Sets the criteria sorting to Ascending
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSortAscending_CheckedChanged(object sender, EventArgs e)
        {
            // Acts only when a parent is set, because SortInsideLevel chooses between the plain
            // and the top-down mode. The button being unchecked also raises this event but writes
            // nothing, leaving the mode to the handler of the newly checked button.
            RadioButton rb = sender as RadioButton;
            if (rb != null && this.SortingParent != null)
            {
                if (rb.Checked && this.SortingParent.SortInsideLevel)
                {
                    _engine.SortingInfo.SortingModes[_level - 1] = SORTING_MODE.TOPDOWN_PARENT_AFTER;
                }
                else if (rb.Checked && !this.SortingParent.SortInsideLevel)
                {
                    _engine.SortingInfo.SortingModes[_level - 1] = SORTING_MODE.ASCENDING;
                }
            }
        }

        /// <summary>
        /// Sets the criteria sorting to Descending
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSortDescending_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the ascending handler: with SortInsideLevel set, the mode stored is
            // TOPDOWN_PARENT_BEFORE, otherwise it is DESCENDING.
            RadioButton rb = sender as RadioButton;
            if (rb != null && this.SortingParent != null)
            {
                if (rb.Checked && this.SortingParent.SortInsideLevel)
                {
                    _engine.SortingInfo.SortingModes[_level - 1] = SORTING_MODE.TOPDOWN_PARENT_BEFORE;
                }
                else if(rb.Checked && !this.SortingParent.SortInsideLevel)
                {
                    _engine.SortingInfo.SortingModes[_level - 1] = SORTING_MODE.DESCENDING;
                }
            }
        }

        private void RefreshMembersSelection()
        {
            // The text is rebuilt from scratch on each call. Captions are joined with ", " and
            // null entries are skipped. For example, members A and B give "A, B, ", which is then
            // trimmed to "A, B".
            txtbxCriteria.Text = string.Empty;
            if (_listMembers != null && _listMembers.Count > 0)
            {
                foreach (Member item in _listMembers)
                {
                    if (item != null)
                    {
                        txtbxCriteria.Text += ReportManagement.EPMFunctionUtils.GetMemberCaption(item,
                            _engine.MemberCaptionCustomizationInfo, _engine.DisplayPropertyByDimensions,_application) + ", ";
                    }
                }
                // Removes the last ","
                if (txtbxCriteria.Text.Length > 2)
                {
                    // TrimEnd strips every trailing space and comma, including any that end the
                    // last caption itself.
                    txtbxCriteria.Text = txtbxCriteria.Text.TrimEnd(new char[] { ' ', ',' });
                }
            }
        }

        /// <summary>
        /// If user wants to remove the criteria
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSupressCriteria_Click(object sender, EventArgs e)
        {
            // This case should not happen
            if (OnCriteriaRemoved != null && _level > 1)
            {
                // The owner is notified first, with null event args, and then the control disposes
                // itself. Level 1 never reaches this point, because Init hides and disables its
                // button.
                OnCriteriaRemoved.Invoke(this, null);
                base.Dispose();
            }
        }

        private void rbBased_CheckedChanged(object sender, EventArgs e)
        {
            if (OnStaticCriteriaChanged != null)
            {
                STATIC_SORTING static_sorting = STATIC_SORTING.NONE;
                RadioButton rbSender = sender as RadioButton;
                // Both the button being unchecked and the one being checked raise this event; only
                // the newly checked button carries on.
                if (!(rbSender.Checked))
                {
                    return;
                }
                if (sender == rbLastColBased)
                {
                    static_sorting = STATIC_SORTING.LAST_COL_BASED;
                }
                else if (sender == rbFirstColBased)
                {
                    static_sorting = STATIC_SORTING.FIRST_COL_BASED;
                }
                // Exclusivity is set by hand because the member-based button is in a different
                // container. Clearing the other buttons re-enters this handler, which returns
                // early because they are now unchecked.
                rbLastColBased.Checked = (sender == rbLastColBased);
                rbFirstColBased.Checked = (sender == rbFirstColBased);
                rbMemberBased.Checked = (sender == rbMemberBased);
                // Member-based is reported as NONE, the initial value of static_sorting.
                StaticSortingEventArg staticSortingArgs = new StaticSortingEventArg();
                staticSortingArgs.StaticSorting = static_sorting;
                OnStaticCriteriaChanged.Invoke(this, staticSortingArgs);
            }
        }

        /// <summary>
        /// Disables the column-based options but leaves their visibility and checked state as they
        /// are.
        /// </summary>
        internal void DisableStatic()
        {
            rbFirstColBased.Enabled = false;
            rbLastColBased.Enabled = false;
        }

        public void Clean()
        {
            if (_engine != null)
            {
                // A new delegate for the same method and target still matches the earlier
                // subscription, so this removes it. After Clean, any handler that reads _engine
                // would throw until Init runs again.
                _engine.HierarchyUsageChanged -= new EventHandler(_engine_HierarchyUsageChanged);
                _engine = null;
            }
            _listMembers = null;
            SortingParent = null;
        }
    }
}
