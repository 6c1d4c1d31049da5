/*
 * Lets the user build, edit, group and delete filter criteria for the column and row axes of a
 * report. The criteria are stored straight in _engine.FilteringInfo, and the control also handles
 * the retain-members, keep-blocks and filtering-before-ranking options. The lower form area works
 * as a scratch editor: InitFromFilteringElementInfo loads one criterion into the controls, and
 * SaveOrUpdateCommon plus the AND/OR helpers write the controls back into a criterion. Each list
 * view mirrors its axis's expression list row by row, with the FilteringElementInfo held in the
 * item's Tag. Init must run before any handler fires, because almost every handler reads _engine
 * or _application. A non-null _editingCriteriaIndex switches the form from add mode to modify
 * mode, and UpdateControlEnableState recomputes which buttons apply after each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.Common.Exception;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    public partial class FilteringUserControl : UserControl
    {
        #region properties

        /// <summary>
        /// This is a settable property rather than an event, so the owner assigns it. Only
        /// checkBoxRankingVsFiltering_CheckedChanged invokes it, and when it is null nobody is told
        /// that the filtering/ranking order changed.
        /// </summary>
        public EventHandler OnFilteringVsCriteriaOrderChange { get; set; }
        /// <summary>
        /// Exposes the filtering-before-ranking check box so the owner can read its state when the
        /// order-change callback runs. This control reads PerformFilteringBeforeRanking into the
        /// box but never writes the box back to the engine itself.
        /// </summary>
        public CheckBox OrderCheckBox { get { return this.checkBoxRankingVsFiltering; } }


        /// <summary>
        /// Write-only. The stored date is passed only to the retain-members dialog in
        /// retainButton_Click. Member refreshes in buttonSelectCriteria_Click use _engine.KeyDate
        /// instead.
        /// </summary>
        public string KeyDate
        {
            set
            {
                _keydate = value;
            }
        }
        #endregion


        #region member variables

        /// <summary>
        /// Null until Init and set back to null by Clean. Most handlers dereference it without a
        /// check.
        /// </summary>
        private ReportManagerEngine _engine = null;
        /// <summary>
        /// Recreated together with the working selection lists when filtering is deactivated by the
        /// engine.
        /// </summary>
        private FilteringElementInfo _filteringElementInfo= null;
        /// <summary>
        /// Members picked through the "rows where" button and shown in textBoxSelectRows. A loaded
        /// criterion's Members are copied in, and SaveOrUpdateCommon stores a copy of it back.
        /// </summary>
        private List<Member> _listSelectRowMembers = null;
        /// <summary>
        /// Member objects picked as the comparison operand. They are used only to build the caption
        /// text in textBoxSelectValues.
        /// </summary>
        private List<Member> _listSelectValueMembers = null;
        /// <summary>
        /// IDs of _listSelectValueMembers in the same order. This string list, turned into an
        /// array, becomes FilteringElementInfo.Value for member comparisons, so it has to be
        /// rebuilt whenever the operand selection changes.
        /// </summary>
        private List<String> _listSelectValueMemberIds = null;
        /// <summary>
        /// Last value the user gave the "only show" check box. It starts true to match the
        /// designer's checked default, and it is restored once the axis no longer forces the box
        /// off.
        /// </summary>
        private bool _lastCheckBoxOnlyShowState = true;
        private IOlapApplication _application;
        private String _keydate;


        #region "Editing a criteria" member variables


        // _editingCriteriaIndex is set when we start editing an expression
        // it is equal to the position of the expression being edited in the expression table
        // or is null
        //
        // It is used by the [buttonCancelEditCriteria_Click][buttonModifyCriteria_Click][UpdateControlEnableState] methods
        private ListView _editingCriteriaListView = null;
        /// <summary>
        /// Outside editing, _editingCriteriaListView still tracks the last list view that had a
        /// selection. This is how the Delete, Edit, Group and Ungroup buttons know which list to
        /// act on.
        /// </summary>
        private int? _editingCriteriaIndex = null;

        #endregion
        #region helper properties

        /// <summary>
        /// select the AXIS_TYPE based on the current selection in the comboBoxCriteria box.
        /// </summary>
        private AXIS_TYPE CurrentCriteriaAxis
        {
            get
            {
                // Index 0 is the first item InitializeComboBox adds, the column axis. Any other
                // index maps to ROW, including -1 when nothing is selected.
                return (this.comboBoxCriteriaBasedOn.SelectedIndex == 0 ? AXIS_TYPE.COLUMN : AXIS_TYPE.ROW);
            }
        }

        #endregion

        #endregion


        #region constructor

        /// <summary>
        /// Creates the empty working lists and tags each list view with its axis. DeleteCriteria
        /// and buttonModifyCriteria_Click rely on that Tag to find the matching engine expression
        /// list.
        /// </summary>
        public FilteringUserControl()
        {
            InitializeComponent();
            InitializeComboBox();
            // The combo indices are set before WireEvents on purpose. Their SelectedIndexChanged
            // handlers call UpdateControlEnableState, which reads _engine, and _engine is still
            // null until Init.
            this.comboBoxOperatorEmpty.SelectedIndex = 0;
            this.comboBoxOperatorMemberValue.SelectedIndex = 0;
            this.comboBoxOperatorValue.SelectedIndex = 0;
            this.comboBoxCriteriaBasedOn.SelectedIndex = 0;

            _listSelectValueMembers = new List<Member>();
            _filteringElementInfo = new FilteringElementInfo();
            _listSelectRowMembers = new List<Member>();
            _listSelectValueMemberIds = new List<string>();

            this.listViewColExpression.Tag = AXIS_TYPE.COLUMN;
            this.listViewRowExpression.Tag = AXIS_TYPE.ROW;

            WireEvents();
        }

        /// <summary>
        /// Replaces the items of the axis combo and the empty-test combo with resource strings. The
        /// order matters: CurrentCriteriaAxis and SaveOrUpdateCommon read these combos by index,
        /// with 0 meaning column / "is" and 1 meaning row / "is not".
        /// </summary>
        private void InitializeComboBox()
        {
            this.comboBoxCriteriaBasedOn.Items.Clear();
            this.comboBoxCriteriaBasedOn.Items.Add(Resources.ColumnAxis);
            this.comboBoxCriteriaBasedOn.Items.Add(Resources.RowAxis);

            this.comboBoxOperatorEmpty.Items.Clear();
            this.comboBoxOperatorEmpty.Items.Add(Resources.FilteringOperatorIs);
            this.comboBoxOperatorEmpty.Items.Add(Resources.FilteringOperatorIsNot);
            
        }
        #endregion


        #region events
        /// <summary>
        /// Attaches the handlers in code so UnwireEvents can detach exactly the same set while
        /// controls are being set programmatically. WireEvents and UnwireEvents must list the same
        /// handlers; otherwise a handler could end up attached twice and run twice per change.
        /// </summary>
        private void WireEvents()
        {
            this.listViewColExpression.SelectedIndexChanged += new EventHandler(this.listViewExpression_SelectedIndexChanged);
            this.listViewRowExpression.SelectedIndexChanged += new EventHandler(this.listViewExpression_SelectedIndexChanged);
            this.buttonSelectRowsWhereColumn.Click += new EventHandler(this.buttonSelectCriteria_Click);
            this.buttonSelectOperand.Click += new EventHandler(this.buttonSelectCriteria_Click);
            this.buttonAddCriteria.Click += new EventHandler(this.buttonAddCriteria_Click);
            this.buttonModifyCriteria.Click += new EventHandler(this.buttonModifyCriteria_Click);
            this.buttonCancelEditCriteria.Click += new EventHandler(this.buttonCancelEditCriteria_Click);
            this.buttonDeleteCriteria.Click += new EventHandler(this.buttonDeleteCriteria_Click);
            this.buttonEditCriteria.Click += new EventHandler(this.buttonEditCriteria_Click);
            this.buttonClearAllExpressions.Click += new EventHandler(this.buttonClearAllExpressions_Click);

            this.comboBoxCriteriaBasedOn.SelectedIndexChanged += new EventHandler(this.comboBoxCriteriaBasedOn_SelectedIndexChanged);
            this.comboBoxOperatorEmpty.SelectedIndexChanged += new EventHandler(this.comboBoxOperatorEmpty_SelectedIndexChanged);
            this.comboBoxOperatorMemberValue.SelectedIndexChanged += new EventHandler(this.comboBoxOperatorMemberValue_SelectedIndexChanged);
            this.comboBoxOperatorValue.SelectedIndexChanged += new EventHandler(this.comboBoxOperatorValue_SelectedIndexChanged);

            this.radioButtonOperatorEmpty.Click += new EventHandler(this.radioButton_Click);
            this.radioButtonOperatorMemberValue.Click += new EventHandler(this.radioButton_Click);
            this.radioButtonOperatorValue.Click += new EventHandler(this.radioButton_Click);
            this.radioButtonAND.Click += new EventHandler(this.radioButton_Click);
            this.radioButtonOR.Click += new EventHandler(this.radioButton_Click);

            this.textBoxNumericValue.TextChanged += new EventHandler(this.textBoxNumericValue_TextChanged);

            this.keepBlocsCheckBox.CheckedChanged += new EventHandler(this.keepBlocsCheckBox_CheckedChanged);

            this.checkBoxOnlyShow.CheckedChanged += new EventHandler(CheckBoxOnlyShowOnCheckedChanged);
            
        }

        /// <summary>
        /// Removing a delegate that is not attached has no effect, so a call without a matching
        /// earlier WireEvents leaves things as they were.
        /// </summary>
        private void UnwireEvents()
        {
            this.listViewColExpression.SelectedIndexChanged -= new EventHandler(this.listViewExpression_SelectedIndexChanged);
            this.listViewRowExpression.SelectedIndexChanged -= new EventHandler(this.listViewExpression_SelectedIndexChanged);
            this.buttonSelectRowsWhereColumn.Click -= new EventHandler(this.buttonSelectCriteria_Click);
            this.buttonSelectOperand.Click -= new EventHandler(this.buttonSelectCriteria_Click);
            this.buttonAddCriteria.Click -= new EventHandler(this.buttonAddCriteria_Click);
            this.buttonModifyCriteria.Click -= new EventHandler(this.buttonModifyCriteria_Click);
            this.buttonCancelEditCriteria.Click -= new EventHandler(this.buttonCancelEditCriteria_Click);
            this.buttonDeleteCriteria.Click -= new EventHandler(this.buttonDeleteCriteria_Click);
            this.buttonEditCriteria.Click -= new EventHandler(this.buttonEditCriteria_Click);
            this.buttonClearAllExpressions.Click -= new EventHandler(this.buttonClearAllExpressions_Click);

            this.comboBoxCriteriaBasedOn.SelectedIndexChanged -= new EventHandler(this.comboBoxCriteriaBasedOn_SelectedIndexChanged);
            this.comboBoxOperatorEmpty.SelectedIndexChanged -= new EventHandler(this.comboBoxOperatorEmpty_SelectedIndexChanged);
            this.comboBoxOperatorMemberValue.SelectedIndexChanged -= new EventHandler(this.comboBoxOperatorMemberValue_SelectedIndexChanged);
            this.comboBoxOperatorValue.SelectedIndexChanged -= new EventHandler(this.comboBoxOperatorValue_SelectedIndexChanged);

            this.radioButtonOperatorEmpty.Click -= new EventHandler(this.radioButton_Click);
            this.radioButtonOperatorMemberValue.Click -= new EventHandler(this.radioButton_Click);
            this.radioButtonOperatorValue.Click -= new EventHandler(this.radioButton_Click);
            this.radioButtonAND.Click -= new EventHandler(this.radioButton_Click);
            this.radioButtonOR.Click -= new EventHandler(this.radioButton_Click);

            this.textBoxNumericValue.TextChanged -= new EventHandler(this.textBoxNumericValue_TextChanged);

            this.keepBlocsCheckBox.CheckedChanged -= new EventHandler(this.keepBlocsCheckBox_CheckedChanged);

            this.checkBoxOnlyShow.CheckedChanged -= new EventHandler(CheckBoxOnlyShowOnCheckedChanged);
        }

        /// <summary>
        /// Only records the value. UpdateCheckBoxShowOnlyMembersFromReport detaches this handler
        /// while it forces the box off, so that forced false never replaces the user's own choice.
        /// </summary>
        void CheckBoxOnlyShowOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _lastCheckBoxOnlyShowState = checkBoxOnlyShow.Checked;
        }

        /// <summary>
        /// Writes directly to the engine. UpdateControlEnableState later assigns Checked from
        /// KeepBlocs, which raises this handler again only when the value actually differs.
        /// </summary>
        private void keepBlocsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _engine.FilteringInfo.KeepBlocs = this.keepBlocsCheckBox.Checked;
        }

        /// <summary>
        /// Typing a number selects the numeric-value criterion, so the user does not have to click
        /// its radio button first. InitFromFilteringElementInfo unwires this handler so that
        /// loading a stored value does not override the loaded radio choice.
        /// </summary>
        private void textBoxNumericValue_TextChanged(object sender, EventArgs e)
        {
            this.radioButtonOperatorValue.Checked = true;
            UpdateControlEnableState();
        }

        /// <summary>
        /// Shared by all criterion and AND/OR radio buttons. A radio change can make Add or Modify
        /// legal or illegal, so the enable state is recomputed.
        /// </summary>
        private void radioButton_Click(object sender, EventArgs e)
        {
            UpdateControlEnableState();
        }

        /// <summary>
        /// Switching axis clears the row-member caption text, since members chosen on one axis do
        /// not apply to the other. The "only show" box is re-evaluated because its
        /// default-selection test depends on the axis.
        /// </summary>
        private void comboBoxCriteriaBasedOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.textBoxSelectRows.Clear();
            UpdateControlEnableState();
            UpdateCheckBoxShowOnlyMembersFromReport();
        }

        /// <summary>
        /// Picking a numeric operator implies a numeric comparison, so that radio button is
        /// selected before the enable state is recomputed.
        /// </summary>
        private void comboBoxOperatorValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.radioButtonOperatorValue.Checked = true;
            UpdateControlEnableState();
        }

        /// <summary>
        /// Picking a member operator implies a member comparison, so that radio button is selected
        /// before the enable state is recomputed.
        /// </summary>
        private void comboBoxOperatorMemberValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.radioButtonOperatorMemberValue.Checked = true;
            UpdateControlEnableState();
        }

        /// <summary>
        /// Picking "is" or "is not" implies an empty-cell test, so that radio button is selected
        /// before the enable state is recomputed.
        /// </summary>
        private void comboBoxOperatorEmpty_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.radioButtonOperatorEmpty.Checked = true;
            UpdateControlEnableState();
        }
        #endregion

        #region helper Methods

        /// <summary>
        /// Looks at the hierarchies of the axis currently chosen in comboBoxCriteriaBasedOn. It
        /// returns true as soon as one of them has a selected cell whose member info is MemberAll.
        /// It returns false when that hierarchy list is null, empty, or has no such cell.
        /// </summary>
        protected bool AxisContainsDefaultSelection(AXIS_TYPE axis)
        {
            List<ReportManagerElement> hierarchies = CurrentCriteriaAxis == AXIS_TYPE.COLUMN
                                                         ? _engine.ColumnHeaderHierarchies
                                                         : _engine.RowHeaderHierarchies;
            if (hierarchies == null)
            {
                return false;
            }

            foreach (ReportManagerElement hierarchy in hierarchies)
            {
                if (hierarchy.SelectedMembers.Any(c => c.GetMemberInfo() is MemberAll))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the "only show members from report" box in a fixed priority order. Big-volume mode
        /// hides and unchecks it. Filtering on all columns only disables it and keeps its check
        /// state. An axis with a MemberAll selection disables and unchecks it. Otherwise the box is
        /// enabled and restored to the user's last value.
        /// </summary>
        protected void UpdateCheckBoxShowOnlyMembersFromReport()
        {
            if (_application.IsBigVolume)
            {
                this.checkBoxOnlyShow.Checked = false;
                this.checkBoxOnlyShow.Visible = false;
                return;
            }

            if (this.checkBoxFilterOnAllColumns.Checked)
            {
                this.checkBoxOnlyShow.Enabled = false;
                return;
            }

            //if one of the axis contains the default selection (ALL Caption, for ex) then set checkBoxShowOnlyMembersFromReport to false 
            if (AxisContainsDefaultSelection(CurrentCriteriaAxis))
            {
                this.checkBoxOnlyShow.Enabled = false;

                //never update the value FilteringOnlyShowInReport setting being false.
                this.checkBoxOnlyShow.CheckedChanged -= CheckBoxOnlyShowOnCheckedChanged;
                this.checkBoxOnlyShow.Checked = false;
                this.checkBoxOnlyShow.CheckedChanged += CheckBoxOnlyShowOnCheckedChanged;
            }
            else
            {
                this.checkBoxOnlyShow.Enabled = true;

                //set the default value back to what is was last set
                this.checkBoxOnlyShow.Checked = _lastCheckBoxOnlyShowState;
            }
        }

        /// <summary>
        /// Connects the control to an engine and an application, and must run before the control is
        /// used. Each engine handler is removed before it is added, so calling Init again with the
        /// same engine does not attach it twice.
        /// </summary>
        public void Init(ReportManagerEngine engine, IOlapApplication application)
        {
            _engine = engine;
            _application = application;
            _engine.FilteringSortingRankingDeactivated -= new EventHandler(_engine_FilteringSortingRankingDeactivated);
            _engine.FilteringSortingRankingDeactivated += new EventHandler(_engine_FilteringSortingRankingDeactivated);
            _engine.HierarchyUsageChanged -= new EventHandler(_engine_HierarchyUsageChanged);
            _engine.HierarchyUsageChanged += new EventHandler(_engine_HierarchyUsageChanged);
           

            // Needs _engine set first. If the value changes, chkbxActivateFiltering_CheckedChanged
            // runs, writes UseFilteringInfo back to the engine and enables or disables the editing
            // groups.
            this.chkbxActivateFiltering.Checked = _engine.FilteringInfo.UseFilteringInfo;
            
             // Big-volume mode offers no empty-cell criterion, no all-columns filtering and no
             // retain buttons. The numeric-value criterion becomes the default there instead of
             // the empty test.
             if (application.IsBigVolume)
             {
                 this.radioButtonOperatorEmpty.Checked = false;
                 this.radioButtonOperatorEmpty.Visible = false;
                 this.comboBoxOperatorEmpty.Visible = false;
                 this.labelEmpty.Visible = false;
                 this.radioButtonOperatorValue.Checked = true;
                 this.checkBoxFilterOnAllColumns.Visible = false;
                 this.retainButton.Visible = false;
                 this.cleanRetainMembersButton.Visible = false;
             }
             else
             {
                this.radioButtonOperatorEmpty.Checked = true;
                this.radioButtonOperatorEmpty.Visible = true;
                this.comboBoxOperatorEmpty.Visible = true;
                this.labelEmpty.Visible = false;
                this.radioButtonOperatorValue.Checked = false;
                this.checkBoxFilterOnAllColumns.Visible = true;
             }



            // Runs after the visibility switch above, because it reads IsBigVolume and the state
            // of checkBoxFilterOnAllColumns.
            UpdateCheckBoxShowOnlyMembersFromReport();

            ConnectionManager.GetConnection(application);

            InitControls();
        }

        private ListView ExpressionListView(AXIS_TYPE axis)
        {
            return axis == AXIS_TYPE.COLUMN
                       ? this.listViewColExpression
                       : this.listViewRowExpression;
        }

        /// <summary>
        /// Returns the engine's live lists, not copies. Adding to or clearing the returned list
        /// changes the stored filter directly.
        /// </summary>
        private List<FilteringElementInfo> Expressions(AXIS_TYPE axis)
        {
            return axis == AXIS_TYPE.COLUMN
                       ? _engine.FilteringInfo.ColumnExpressionElements
                       : _engine.FilteringInfo.RowExpressionElements;
        }

        /// <summary>
        /// Rebuilds one list view from scratch out of the engine's stored expressions. BeginUpdate
        /// and EndUpdate keep the view from repainting after every item.
        /// </summary>
        private void InitExpressionListView(AXIS_TYPE axis)
        {
            ListView expressionListView = ExpressionListView(axis);
            List<FilteringElementInfo> expressions = Expressions(axis);

            expressionListView.BeginUpdate();
            expressionListView.Items.Clear();
            if (expressions.Count > 0)
            {
                foreach (FilteringElementInfo filteringElementInfo in expressions)
                {
                    CreateFilteringElementInfoListViewItem(filteringElementInfo,
                                                           expressions, expressionListView);
                }
            }
            expressionListView.EndUpdate();
        }

        /// <summary>
        /// Brings every control in line with _engine.FilteringInfo: both expression lists, the
        /// default criterion radio, the order box, the retain label, both member captions and the
        /// enable states.
        /// </summary>
        private void InitControls()
        {
            InitExpressionListView(AXIS_TYPE.COLUMN);
            InitExpressionListView(AXIS_TYPE.ROW);

            this.radioButtonOperatorEmpty.Checked = true;
            // AND is preselected only when some criterion exists, because the first criterion of
            // an axis has nothing to link to.
            if (_engine.FilteringInfo.ColumnExpressionElements.Count > 0 || _engine.FilteringInfo.RowExpressionElements.Count > 0)
            {
                this.radioButtonAND.Checked = true;
            }

            // Assigning Checked raises checkBoxRankingVsFiltering_CheckedChanged when the value
            // changes, so the owner's callback can run during initialization.
            this.checkBoxRankingVsFiltering.Checked = _engine.FilteringInfo.PerformFilteringBeforeRanking;

            UpdateRetainMembersLabel();

            RefreshMembersSelection(textBoxSelectRows, _listSelectRowMembers);
            RefreshMembersSelection(textBoxSelectValues, _listSelectValueMembers);

            UpdateControlEnableState();
        }

        /// <summary>
        /// Lists the member IDs of every dimension, separated by ", ". For example, two dimensions
        /// holding [A, B] and [C] give "A, B, C". A dimension with a null list is skipped, and with
        /// no retained members the label becomes empty.
        /// </summary>
        private void UpdateRetainMembersLabel()
        {
            StringBuilder memberBuilder = new StringBuilder();
            if (_engine.FilteringInfo.RetainMembers.Count > 0)
            {
                foreach (KeyValuePair<Dimension, List<Member>> retainMemberForDimension in _engine.FilteringInfo.RetainMembers)
                {
                    if (retainMemberForDimension.Value != null)
                    {
                        foreach (Member member in retainMemberForDimension.Value)
                        {
                            if (memberBuilder.Length > 0)
                            {
                                memberBuilder.Append(", ");
                            }

                            memberBuilder.Append(member.ID);
                        }
                    }
                }
            }
            retainMembersLabel.Text = memberBuilder.ToString();
        }

        /// <summary>
        /// Unchecking the activate box raises its handler if it was checked, which disables the
        /// editing groups and sets UseFilteringInfo to false. The working selections are then
        /// thrown away and all controls are rebuilt from the engine.
        /// </summary>
        private void _engine_FilteringSortingRankingDeactivated(object sender, EventArgs e)
        {
            this.chkbxActivateFiltering.Checked = false;
            _listSelectValueMembers = new List<Member>();
            _filteringElementInfo = new FilteringElementInfo();
            _listSelectRowMembers = new List<Member>();
            _listSelectValueMemberIds = new List<string>();
            InitControls();
        }


        /// <summary>
        /// For the owner to call after the engine's filtering data was changed elsewhere. It
        /// reloads the lists and selections but does not touch _editingCriteriaIndex.
        /// </summary>
        public void SynchronizeMemberDisplay()
        {
            InitControls();
        }

        /// <summary>
        /// Hiding the box also unchecks it. Through keepBlocsCheckBox_CheckedChanged this sets
        /// KeepBlocs to false on the engine, so blocks are not kept while the option is not
        /// offered.
        /// </summary>
        private void _engine_HierarchyUsageChanged(object sender, EventArgs e)
        {
            if (ShowKeepBlockOption)
            {
                this.keepBlocsCheckBox.Visible = true;
            }
            else
            {
                this.keepBlocsCheckBox.Checked = false;
                this.keepBlocsCheckBox.Visible = false;
            }
        }
        /// <summary>
        /// A null _application counts as not big volume. For example, 2 row hierarchies and 1
        /// column hierarchy give true, while 1 and 1 give false.
        /// </summary>
        private bool ShowKeepBlockOption
        {
            get
            {
                bool isBigVolume = (_application != null ? _application.IsBigVolume : false);

                return !isBigVolume && (_engine.RowHeaderHierarchies.Count > 1 || _engine.ColumnHeaderHierarchies.Count > 1);
            }
        }

        /// <summary>
        /// select in the comboBox the item that corresponds to the conditionalOperator.
        /// </summary>
        /// <param name="conditionalOperator"></param>
        /// <param name="combo"></param>
        private void SelectOperatorInComboBox(CONDITION_OP conditionalOperator, ComboBox combo)
        {
            // Assumes the operator items are in the order EQUAL, GREATER_THAN, GREATER_OR_EQ,
            // LESS_THAN, LESS_OR_EQ, NOT_EQUAL. ConvertToConditionalOperator reads the chosen item
            // text back when saving, so both must agree. Any other operator leaves the combo's
            // selection unchanged.
            switch (conditionalOperator)
            {
                case CONDITION_OP.EQUAL: combo.SelectedIndex = 0; break;
                case CONDITION_OP.NOT_EQUAL: combo.SelectedIndex = 5; break;
                case CONDITION_OP.GREATER_OR_EQ: combo.SelectedIndex = 2; break;
                case CONDITION_OP.GREATER_THAN: combo.SelectedIndex = 1; break;
                case CONDITION_OP.LESS_OR_EQ: combo.SelectedIndex = 4; break;
                case CONDITION_OP.LESS_THAN: combo.SelectedIndex = 3; break;
                default: break;
            }
        }

        /// <summary>
        /// Init all controls with the given FilteringElementInfo parameters content
        /// </summary>
        /// <param name="filteringElementInfo"></param>
        private void InitFromFilteringElementInfo(FilteringElementInfo filteringElementInfo)
        {
            // Events stay detached for the whole method. Otherwise setting combos, numeric text
            // and radio buttons would trigger handlers that flip the criterion radio or recompute
            // states halfway through. Passing null resets the form: all-columns off, column axis,
            // no members, an empty-cell test with "is", and AND enabled and checked.
            UnwireEvents();

            // Cleared in place and refilled from the stored IDs below, so the value-member list
            // always matches the criterion being loaded.
            _listSelectValueMembers.Clear();

            //FilterOnAllColumns and AllColumnsOperatorControls
            if (filteringElementInfo != null && filteringElementInfo.FilterOnAllColumns)
            {
                // checkBoxFilterOnAllColumns_CheckedChanged is detached here, so the panel
                // visibility and the all-columns AND/OR choice are set by hand instead.
                this.checkBoxFilterOnAllColumns.Checked = true;

                this.allColumnsOperatorPanel.Visible = true;
                this.allColumnsRadioButtonAnd.Checked = filteringElementInfo.AllColumnsOperator == LOGICAL_OP.AND;
                this.allColumnsRadioButtonOr.Checked = filteringElementInfo.AllColumnsOperator == LOGICAL_OP.OR;


            }
            else
            {
                this.checkBoxFilterOnAllColumns.Checked = false;


                this.allColumnsOperatorPanel.Visible = false;
            }

            //comboBoxCriteriaBasedOn Combobox (set the one that is selected)
            if (filteringElementInfo != null)
            {
                switch (filteringElementInfo.FilterAxis)
                {
                    case AXIS_TYPE.COLUMN:
                        this.comboBoxCriteriaBasedOn.SelectedIndex = 0;
                        break;
                    case AXIS_TYPE.ROW:
                        this.comboBoxCriteriaBasedOn.SelectedIndex = 1;
                        break;
                }
            }
            else
            {
                this.comboBoxCriteriaBasedOn.SelectedIndex = 0;
            }

            //textBoxSelectRows TextBox (set the Members)
            if (filteringElementInfo != null && filteringElementInfo.Members!=null)
            {
                // A copy, so picking members or checking all columns leaves the stored criterion
                // as it was until it is saved.
                _listSelectRowMembers = new List<Member>(filteringElementInfo.Members);
            }
            else
            {
                _listSelectRowMembers = new List<Member>();
            }
            
            
            //textBoxSelectValues and Radiobutton
            if (filteringElementInfo != null && filteringElementInfo.Value != null && filteringElementInfo.Value is String[])
            {
                // Each stored ID is resolved back to a Member through the application so its
                // caption can be shown. The order follows the stored array.
                _listSelectValueMemberIds = new List<string>((string[])filteringElementInfo.Value);
                foreach (String id in _listSelectValueMemberIds)
                {
                    Member member = _engine.FilteringInfo.Application.GetMemberInfo(id, _engine.OfficeDocument);
                    _listSelectValueMembers.Add(member);
                }
            }
            else
            {
                _listSelectValueMemberIds = new List<string>();
            }

            // The runtime type of Value decides the criterion kind. Null is an empty-cell test, a
            // double is a numeric comparison, and anything else, such as the string[] of member
            // IDs, is a member comparison. For an empty test, NOT_EQUAL selects "is not" (index 1)
            // and any other operator selects "is" (index 0).
            if (filteringElementInfo == null || filteringElementInfo.Value == null)
            {
                //operations on empty
                radioButtonOperatorEmpty.Checked = true;
                textBoxNumericValue.Text = String.Empty;
                if (filteringElementInfo == null || filteringElementInfo.ConditionalOperator != CONDITION_OP.NOT_EQUAL)
                {
                    this.comboBoxOperatorEmpty.SelectedIndex = 0;
                }
                else
                {
                    this.comboBoxOperatorEmpty.SelectedIndex = 1;
                }
            }


            else if (filteringElementInfo != null && filteringElementInfo.Value is double)
            {
                //operations on numeral values
                radioButtonOperatorValue.Checked = true;
                textBoxNumericValue.Text = filteringElementInfo.Value.ToString();
                SelectOperatorInComboBox(filteringElementInfo.ConditionalOperator, comboBoxOperatorValue);
            }
            else
            {
                //operations on members
                radioButtonOperatorMemberValue.Checked = true;
                textBoxNumericValue.Text = String.Empty;
                if (filteringElementInfo != null)
                {
                    SelectOperatorInComboBox(filteringElementInfo.ConditionalOperator, comboBoxOperatorMemberValue);
                }
                else
                {
                    this.comboBoxOperatorMemberValue.SelectedIndex = 0;
                }
            }

            //radioButtonAND/radioButtonOR combo
            if (filteringElementInfo == null)
            {
                // A fresh form enables both operators and preselects AND. A loaded criterion
                // instead shows its own operator, which is its link to the next row. NONE, as on
                // the last row, leaves both unchecked.
                radioButtonAND.Enabled = true;
                radioButtonOR.Enabled = true;

                radioButtonAND.Checked = true;
                radioButtonOR.Checked = false;
            }
            else
            {
                switch (filteringElementInfo.LogicalOperator)
                {
                    case LOGICAL_OP.AND:
                        radioButtonAND.Checked = true;
                        break;
                    case LOGICAL_OP.OR:
                        radioButtonOR.Checked = true;
                        break;
                    case LOGICAL_OP.NONE:
                        radioButtonOR.Checked = false;
                        radioButtonAND.Checked = false;
                        break;
                }
            }


            // Captions are rebuilt only after both member lists are settled. Enable states are
            // then recomputed while events are still detached.
            RefreshMembersSelection(textBoxSelectRows, _listSelectRowMembers);
            RefreshMembersSelection(textBoxSelectValues, _listSelectValueMembers);
            UpdateControlEnableState();

            WireEvents();
        }

        // make the text bold
        private void SetEditingStyle()
        {
            // Requires _editingCriteriaListView and _editingCriteriaIndex to be set. Both list
            // views are disabled so the selection cannot move while a criterion is being modified.
            ListViewItem listViewItem = _editingCriteriaListView.Items[_editingCriteriaIndex.Value];

            // first set the selected item...
            FontStyle fontStyle = listViewItem.Font.Style;
            fontStyle |= FontStyle.Bold;
            listViewItem.Font = new Font(listViewItem.Font, fontStyle);
            this.listViewColExpression.Enabled = false;
            this.listViewRowExpression.Enabled = false;
        }

        /// <summary>
        /// Removes the bold from the edited row, then reselects and focuses it so the user sees
        /// which criterion just changed. It must run before _editingCriteriaIndex is cleared. With
        /// no index it only re-enables both lists, and _editingCriteriaListView must still be
        /// non-null because Focus is called on it in every case.
        /// </summary>
        private void ClearEditingStyle()
        {
            ListViewItem listViewItem = null;
            if (_editingCriteriaIndex.HasValue)
            {
                listViewItem = _editingCriteriaListView.Items[_editingCriteriaIndex.Value];
                FontStyle fontStyle = listViewItem.Font.Style;
                fontStyle &= ~FontStyle.Bold;
                listViewItem.Font = new Font(listViewItem.Font, fontStyle);

                _editingCriteriaListView.SelectedIndices.Clear();
                _editingCriteriaListView.SelectedIndices.Add(_editingCriteriaIndex.Value);
                _editingCriteriaListView.FocusedItem = listViewItem;
            }
            this.listViewColExpression.Enabled = true;
            this.listViewRowExpression.Enabled = true;
            _editingCriteriaListView.Focus();
        }

        private void DeleteCriteria(ListView listView)
        {
            // Does nothing when there is no list, no rows or no selection.
            if (listView != null && listView.Items.Count > 0 && listView.SelectedItems.Count > 0)
            {
                AXIS_TYPE selectedAxis = (AXIS_TYPE) listView.Tag;
                List<FilteringElementInfo> expressions = Expressions(selectedAxis);
                listView.BeginUpdate();
                // Walks the selected indices from highest to lowest, so removing one row never
                // shifts a row still waiting to be removed. For example, with rows 1 and 3
                // selected, row 3 goes first and row 1 is still at index 1.
                for (int i = listView.SelectedIndices.Count - 1; i >= 0; i-- )
                {
                    int selectedIndex = listView.SelectedIndices[i];
                    
                    ListViewItem listViewItem = listView.Items[selectedIndex];
                    FilteringElementInfo filteringElementInfo = listViewItem.Tag as FilteringElementInfo;
                    // The neighbours are read before the removal, so
                    // DataFiltering.UpdateParentheses gets the rows that surrounded the deleted
                    // criterion.
                    FilteringElementInfo prevElementInfo = selectedIndex > 0 ? listView.Items[selectedIndex - 1].Tag as FilteringElementInfo : null;
                    FilteringElementInfo nextElementInfo = selectedIndex + 1 < listView.Items.Count ? listView.Items[selectedIndex + 1].Tag as FilteringElementInfo : null;
                    DataFiltering.UpdateParentheses(prevElementInfo, nextElementInfo, filteringElementInfo);

                    // Removes the criterion from both the engine list and the list view, which
                    // keeps their order and count in step.
                    expressions.Remove(filteringElementInfo);
                    listView.Items.RemoveAt(selectedIndex);
                }

                //make sure last element has no operator
                if (expressions.Count > 0)
                {
                    // The last criterion links to nothing, so its operator is reset to NONE. For
                    // example, deleting B from "A AND B" leaves A with NONE.
                    FilteringElementInfo filteringElementInfo = expressions[expressions.Count - 1];
                    filteringElementInfo.LogicalOperator = LOGICAL_OP.NONE;
                }

                //update to display properly
                foreach (ListViewItem updatedListViewItem in listView.Items)
                {
                    // Every remaining row is redrawn, because the parentheses or operator of any
                    // neighbour may have changed.
                    UpdateFilteringElementInfoListViewItem(updatedListViewItem.Tag as FilteringElementInfo, updatedListViewItem.Index, listView);
                }
                listView.EndUpdate();

                // If a criterion was being modified, the form is reset and modify mode is ended,
                // because the edited row may have moved or been removed.
                if (_editingCriteriaIndex.HasValue)
                {
                    InitFromFilteringElementInfo(null);
                    _editingCriteriaIndex = null;
                    ClearEditingStyle();
                    this.buttonCancelEditCriteria.Enabled = false;
                }
                else
                {
                    //This will set 'and' and 'or' button correctly
                    UpdateControlEnableState();
                }
            }
        }

        private void EditCriteria(ListView listView)
        {
            // Only the first selected row is loaded, even when several rows are selected.
            if (listView != null && listView.SelectedItems!=null && listView.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = listView.SelectedItems[0];
                FilteringElementInfo filteringElementInfo = listViewItem.Tag as FilteringElementInfo;
                InitFromFilteringElementInfo(filteringElementInfo);

                this.comboBoxCriteriaBasedOn.Enabled = false; //can't change criteria type while editing
                _editingCriteriaListView = listView;
                // Stores the row position, not the item. buttonModifyCriteria_Click later takes
                // the element from that position's Tag.
                _editingCriteriaIndex = listViewItem.Index;
                if (_editingCriteriaIndex == listView.Items.Count - 1)
                {
                    this.radioButtonAND.Checked = false; //for last criteria, no operation is possible
                    this.radioButtonAND.Enabled = false;
                    this.radioButtonOR.Checked = false;
                    this.radioButtonOR.Enabled = false;
                }

                // Cancel becomes available and Edit is disabled, so a second edit cannot start
                // over this one.
                this.buttonCancelEditCriteria.Enabled = true;
                this.buttonEditCriteria.Enabled = false;
                SetEditingStyle();
                UpdateControlEnableState();
            }
        }

        /// <summary>
        /// Shared by both list views, and sender tells which one changed. Delete works on any
        /// selection, while Edit needs exactly one row.
        /// </summary>
        private void listViewExpression_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView.SelectedItems.Count > 0)
            {
                this._editingCriteriaListView = listView; //always save last selected

                this.buttonDeleteCriteria.Enabled = true;
                if (listView.SelectedItems.Count == 1)
                {
                    this.buttonEditCriteria.Enabled = true;
                }
                else
                {
                    this.buttonEditCriteria.Enabled = false;
                }
            }
            else
            {
                this.buttonDeleteCriteria.Enabled = false;
                this.buttonEditCriteria.Enabled = false;
            }

            // Leaves Group and Ungroup availability to DataFiltering, based on the selected
            // elements in selection order. With no selection the list passed is empty.
            List<FilteringElementInfo> selectedFilteringElementInfos = GetSelectedItems(listView).ToList<FilteringElementInfo>();
            buttonUngroup.Enabled = DataFiltering.CanUngroup(selectedFilteringElementInfos);
            buttonGroup.Enabled = DataFiltering.CanGroup(selectedFilteringElementInfos);
        }

        /// <summary>
        /// Turns the whole editing area and the retain, keep-blocks and order options on or off
        /// together, and records the choice on the engine.
        /// </summary>
        private void chkbxActivateFiltering_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                groupBoxFilteringInfo.Enabled = checkBox.Checked;
                groupBoxFilterExpression.Enabled = checkBox.Checked;
                _engine.FilteringInfo.UseFilteringInfo = checkBox.Checked;

                checkBoxRankingVsFiltering.Enabled = checkBox.Checked;
                this.keepBlocsCheckBox.Enabled = checkBox.Checked;
                this.retainButton.Enabled = checkBox.Checked;
                this.cleanRetainMembersButton.Enabled = checkBox.Checked;
            }

            //Set the correct controls otherwise they all are set to default
            if (checkBox.Checked)
            {
                // Recomputes the button states when filtering is switched on, because re-enabling
                // the groups would otherwise leave their children in their plain enabled state.
                UpdateControlEnableState();
            }
        }

        /// <summary>
        /// The view is cleared first, then the engine's live list, so both end up empty.
        /// </summary>
        private void ClearExpressions(AXIS_TYPE axis)
        {
            ListView expressionListView = ExpressionListView(axis);
            expressionListView.BeginUpdate();
            expressionListView.Items.Clear();
            expressionListView.EndUpdate();
            Expressions(axis).Clear();
        }

        /// <summary>
        /// Clears both axes, whichever axis is currently chosen in the combo.
        /// </summary>
        private void buttonClearAllExpressions_Click(object sender, EventArgs e)
        {
            ClearExpressions(AXIS_TYPE.COLUMN);
            ClearExpressions(AXIS_TYPE.ROW);
            UpdateControlEnableState();
        }

        private void buttonAddCriteria_Click(object sender, EventArgs e)
        {
            FilteringElementInfo filteringElementInfo = new FilteringElementInfo();
            List<FilteringElementInfo> expressions = Expressions(this.CurrentCriteriaAxis);
            ListView expressionListView = ExpressionListView(this.CurrentCriteriaAxis);

            // The element is added to the list before it is saved, because SaveAndOrSpecific finds
            // it with IndexOf to set the previous element's operator. For example, with two
            // criteria already stored, the new one lands at index 2; if OR is checked, criterion 1
            // gets OR and the new one gets NONE.
            expressions.Add(filteringElementInfo);
            SaveFilteringElementInfo(filteringElementInfo, expressions);
            CreateFilteringElementInfoListViewItem(filteringElementInfo, expressions, expressionListView);

            //as a new element will be added, new the "and"/"or" operator of the current last element into the list
            //should appear on the listView. 
            int newIndex = expressions.Count - 1;
            if (newIndex > 0)
            {
                // Redraws the previous row so the operator just written on it appears in the list.
                UpdateFilteringElementInfoListViewItem(expressions[newIndex - 1], newIndex - 1, expressionListView);
            }

            //clear current selection.
            InitFromFilteringElementInfo(null);
            UpdateControlEnableState();
        }

        /// <summary>
        /// Returns at once unless modify mode is active. The edited element is updated in place,
        /// its row and the previous row are redrawn, and the form is reset. ClearEditingStyle runs
        /// only after that, because it still needs _editingCriteriaIndex, and the index is cleared
        /// last.
        /// </summary>
        private void buttonModifyCriteria_Click(object sender, EventArgs e)
        {
            if (_editingCriteriaListView == null || !_editingCriteriaIndex.HasValue)
            {
                return;
            }

            int itemIndex = _editingCriteriaIndex.Value;

            FilteringElementInfo filteringElementInfo = _editingCriteriaListView.Items[_editingCriteriaIndex.Value].Tag as FilteringElementInfo;
            // The Tag and the engine list refer to the same object, so updating it changes the
            // stored filter without reinserting anything.
            UpdateFilteringElementInfo(filteringElementInfo);

            UpdateFilteringElementInfoListViewItem(filteringElementInfo, itemIndex,
                                                   _editingCriteriaListView);

            //the "and"/"or" operator of the previous element in the list
            //should appear on the listView.
            if (itemIndex > 0)
            {
                AXIS_TYPE selectedAxis = (AXIS_TYPE)_editingCriteriaListView.Tag;
                UpdateFilteringElementInfoListViewItem(Expressions(selectedAxis)[itemIndex - 1], itemIndex - 1,
                                                       _editingCriteriaListView);
            }

            this.comboBoxCriteriaBasedOn.Enabled = true;
            this.buttonCancelEditCriteria.Enabled = false;

            this.buttonModifyCriteria.Enabled = false;
            //clear current selection.
            InitFromFilteringElementInfo(null);
            UpdateControlEnableState();

            ClearEditingStyle();
            _editingCriteriaIndex = null;
        }

        /// <summary>
        /// Discards the form's changes. The stored element is untouched, because only
        /// buttonModifyCriteria_Click writes into it. Setting the axis combo back to 0 raises
        /// comboBoxCriteriaBasedOn_SelectedIndexChanged if the index actually changes.
        /// </summary>
        private void buttonCancelEditCriteria_Click(object sender, EventArgs e)
        {
            InitFromFilteringElementInfo(null);
            this.comboBoxCriteriaBasedOn.Enabled = true;
            this.comboBoxCriteriaBasedOn.SelectedIndex = 0;
            this.buttonCancelEditCriteria.Enabled = false;
            this.buttonModifyCriteria.Enabled = false;
            UpdateControlEnableState();

            ClearEditingStyle();
            _editingCriteriaIndex = null;
        }
        
        private void buttonDeleteCriteria_Click(object sender, EventArgs e)
        {
            // Acts on the last list view that had a selection. Before any selection that is null,
            // and DeleteCriteria then does nothing.
            DeleteCriteria(this._editingCriteriaListView);
        }

        private void buttonEditCriteria_Click(object sender, EventArgs e)
        {
            // Acts on the last list view that had a selection. EditCriteria does nothing when it
            // is null or has no selected row.
            EditCriteria(this._editingCriteriaListView);
        }

        /// <summary>
        /// Shared by two buttons, and sender decides the target. The "rows where" button fills the
        /// row-member text box and list, and any other sender fills the operand's.
        /// </summary>
        private void buttonSelectCriteria_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            TextBox selectedCriteriaRows = null; // Specify if we select the rows (ex: Rows where... ) or Select operand
            List<Member> selectedMemberList = null;
            if (sender == this.buttonSelectRowsWhereColumn)
            {
                selectedCriteriaRows = this.textBoxSelectRows;
                selectedMemberList = this._listSelectRowMembers;
            }
            else
            {
                selectedCriteriaRows = this.textBoxSelectValues;
                selectedMemberList = this._listSelectValueMembers;
            }

            // Only hierarchies on the axis chosen in comboBoxCriteriaBasedOn are offered.
            List<ReportManagerElement> hierarchies = CurrentCriteriaAxis == AXIS_TYPE.COLUMN
                                                         ? _engine.ColumnHeaderHierarchies
                                                         : _engine.RowHeaderHierarchies;



            // When "only show" is checked, the user picks from member combinations taken from the
            // report's own selections. Otherwise ColumnMemberSelector is opened over the axis
            // hierarchies.
            if (this.checkBoxOnlyShow.Checked)
            {
                List<List<CellInfo>> cellInfos = new List<List<CellInfo>>();
                
                foreach (ReportManagerElement hierarchy in hierarchies)
                {
                    try
                    {
                        // Refreshes the dimension's members for the engine's key date before its
                        // selected cells are read.
                        hierarchy.RpDimension.UpdateMembers(_engine.KeyDate);
                    }
                    catch (CustomApplicationServerErrorException err)
                    {
                        // The code is compared without regard to case, and only this code shows a
                        // warning. Any exception of this type restores the cursor and returns
                        // without opening a selector, leaving the current selection as it was.
                        if (String.Compare(err.Code, "UJXO_META_EXCEPTION_021", true) == 0)
                        {
                            ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.Error, err);
                        }
                        this.Cursor = Cursors.Default;
                        return;
                    }
                    catch (InvalidCSVException errcsv)
                    {
                        ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.Error, errcsv);
                        this.Cursor = Cursors.Default;
                        return;
                    }

                    List<CellInfo> hierarchyCellInfos = new List<CellInfo>();
                    foreach (CellInfo cellInfo in hierarchy.SelectedMembers)
                    {
                        // Writes onto the report's own selected cells. For columns TotalBefore
                        // follows the totals-at-the-left option, and for rows it follows
                        // totals-at-the-top.
                        cellInfo.ExpandParameters.TotalBefore = CurrentCriteriaAxis == AXIS_TYPE.COLUMN ? _engine.ReportOptions.TotalAtTheLeft : _engine.ReportOptions.TotalsAtTheTop;

                        List<Member> members = new List<Member>();
                        // A named set supplies its members directly. Other cells are resolved to
                        // members through the application.
                        if (cellInfo is NamedSetCellInfo)
                        {
                            members = (cellInfo as NamedSetCellInfo).NamedSet.Members;
                        }
                        else
                        {
                            members = cellInfo.GetMembers(_application);
                        }

                        
                        //As the expansion can be decided through primary expansion in SimpleMemberSelector the correct member expansion needs to be calculated for these members.
                        //A proper members list is impetative as SimpleMemberSelector does not manage this in case of multiple dimensions in each ReportManagerElement 
                        foreach (Member member in members)
                        {
                            CellInfo expandedCell = new CellInfo(member, DynamicExpansionType.ONLY_PRIMARY);
                            hierarchyCellInfos.Add(expandedCell);
                        }
                    }
                    // One inner list per hierarchy, in axis order. For example, two hierarchies
                    // give cellInfos two lists, which CartesianProductHelper.CartesianProduct then
                    // combines.
                    cellInfos.Add(hierarchyCellInfos);
                }

                var uniqueCombinations = CartesianProductHelper.CartesianProduct(cellInfos);

                using (SimpleMemberSelector columnMemberSelector = new SimpleMemberSelector())
                {
                    columnMemberSelector.MemberCaptionCustomizationInfo = _engine.MemberCaptionCustomizationInfo;
                    columnMemberSelector.DisplayPropertiesByDimension = _engine.DisplayPropertyByDimensions; 
                    // The current selection list is passed in. On OK the caption text is rebuilt
                    // from that same list object, so the result is read back through it.
                    columnMemberSelector.Init(uniqueCombinations, selectedMemberList, _application);
                    if (UIHelper.ShowDialog(columnMemberSelector) == DialogResult.OK)
                    {
                        RefreshMembersSelection(selectedCriteriaRows, selectedMemberList);
                    }
                }
            }
            else
            {
                using (ColumnMemberSelector columnMemberSelector = new ColumnMemberSelector(_application))
                {
                    columnMemberSelector.MemberCaptionCustomizationInfo = _engine.MemberCaptionCustomizationInfo;
                    columnMemberSelector.DisplayPropertyByDimensions = _engine.DisplayPropertyByDimensions;
                    columnMemberSelector.Init(hierarchies, selectedMemberList);
                    if (UIHelper.ShowDialog(columnMemberSelector) == DialogResult.OK)
                    {
                        RefreshMembersSelection(selectedCriteriaRows, selectedMemberList);
                    }
                }
            }
            //need to copy the string of the list that contains the ids of the selected valued member.
            //Where if the list has changed and if it is the one relative to the expression on the TextBox.
            if (selectedMemberList == this._listSelectValueMembers)
            {
                // Rebuilt in place in the same order as the members, so SaveOrUpdateCommon stores
                // IDs that match the captions shown.
                this._listSelectValueMemberIds.Clear();
                foreach (Member member in _listSelectValueMembers)
                {
                    this._listSelectValueMemberIds.Add(member.ID);
                }
            }

            if (sender == this.buttonSelectOperand)
            {
                // Choosing an operand implies a member comparison.
                this.radioButtonOperatorMemberValue.Checked = true;
            }

            UpdateControlEnableState();
            this.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Creates a new listItem in the List of FilteringelementInfo based on the given FilteringElementInfo Parameter 
        /// </summary>
        /// <param name="filteringElementInfo"></param>
        private void CreateFilteringElementInfoListViewItem(FilteringElementInfo filteringElementInfo, List<FilteringElementInfo> expressions, 
            ListView expressionListView)
        {
            //creation of the string structure to be added to the listView.
            string subExpression =
                String.Format("{0} {1} {2}",
                              filteringElementInfo.GetMDXColumnForDisplay(),
                              filteringElementInfo.GetMDXConditional(),
                              filteringElementInfo.GetMDXValueForDisplay(_engine.FilteringInfo.Application, _engine.OfficeDocument));
            // The four strings fill the list view columns in order: opening parentheses, criterion
            // text, closing parentheses and operator. For example, OpeningParentheses 2 and
            // ClosingParentheses 0 give "((" and an empty string.
            string[] expression =
                new string[] {
                    new string('(', filteringElementInfo.OpeningParentheses),
                    subExpression, 
                    new string(')', filteringElementInfo.ClosingParentheses), 
                    filteringElementInfo.GetMDXLogicalOp() };
            
            ListViewItem newExpressionListViewItem = new ListViewItem(expression);
            newExpressionListViewItem.Tag = filteringElementInfo;

            //add the creted listView to the list of expression.
            expressionListView.Items.Add(newExpressionListViewItem);

            //There is an existing element with a undefined and/or operator. This has to be updated.
            if (expressions.Count > 1)
            {
                // Redraws the previous row, whose operator may have just been set. During
                // InitExpressionListView the list already holds every element, so this index can
                // point past the rows created so far. With 3 stored elements, creating row 0
                // targets row 1, which does not exist yet and is skipped.
                int newIndex = expressions.Count - 1;
                UpdateFilteringElementInfoListViewItem(expressions[newIndex - 1], newIndex - 1, expressionListView);
            }
        }

        /// <summary>
        /// update the content of listViewItem that corresponds to the provided FilteringElementInfo parameter
        /// </summary>
        /// <param name="filteringElementInfo"></param>
        /// <param name="index"></param>
        private void UpdateFilteringElementInfoListViewItem(
            FilteringElementInfo filteringElementInfo, int index, ListView expressionListView)
        {
            // An index past the last row is ignored.
            if (index >= expressionListView.Items.Count)
            {
                return;
            }
            { 
                //updation of the string structure to be added to the listView.
                string[] expression =
                    new string[] {
                new string('(', filteringElementInfo.OpeningParentheses),  
                filteringElementInfo.GetMDXColumnForDisplay() + " " +
                filteringElementInfo.GetMDXConditional() + " " +
                filteringElementInfo.GetMDXValueForDisplay(_engine.FilteringInfo.Application, _engine.OfficeDocument),
                new string(')', filteringElementInfo.ClosingParentheses),
                filteringElementInfo.GetMDXLogicalOp() };
            
                // The whole item is replaced rather than its sub-items edited, so a per-item font
                // such as the bold editing style is not carried over. Tag is set again to keep the
                // link from row to element.
                ListViewItem newExpressionListViewItem = new ListViewItem(expression);
                newExpressionListViewItem.Tag = filteringElementInfo;

                //replace the created listView of the list of expression.
                expressionListView.Items[index] = newExpressionListViewItem;
            }
        }

        /// <summary>
        /// save content of the given FilteringelementInfo or create a new one an update this expressions list of FilteringelementInfo 
        /// </summary>
        /// <param name="filteringElementInfo"></param>
        private void SaveFilteringElementInfo(FilteringElementInfo filteringElementInfo, List<FilteringElementInfo> expressions)
        {
            UnwireEvents();

            // Common fields are written first, then the operator rule for a newly appended
            // element.
            SaveOrUpdateCommon(filteringElementInfo);

            /************ AND, OR Variable*************************/
            SaveAndOrSpecific(filteringElementInfo, expressions);
            WireEvents();
        }

        /// <summary>
        /// Update content of the given FilteringelementInfo 
        /// </summary>
        /// <param name="filteringElementInfo"></param>
        private void UpdateFilteringElementInfo(FilteringElementInfo filteringElementInfo)
        {
            UnwireEvents();

            SaveOrUpdateCommon(filteringElementInfo);

            /************ AND, OR Variable*************************/
            UpdateAndOrSpecific(filteringElementInfo);

            WireEvents();
        }


        /// <summary>
        /// For an edited criterion the checked radio is its link to the following row. When neither
        /// is checked, as for the last row, the operator becomes NONE.
        /// </summary>
        private void UpdateAndOrSpecific(FilteringElementInfo filteringElementInfo)
        {
            if (this.radioButtonAND.Checked)
            {
                filteringElementInfo.LogicalOperator = LOGICAL_OP.AND;
            }
            else if (this.radioButtonOR.Checked)
            {
                filteringElementInfo.LogicalOperator = LOGICAL_OP.OR;
            }
            else
            {
                filteringElementInfo.LogicalOperator = LOGICAL_OP.NONE;
            }            
        }

        /// <summary>
        /// For a new element the radio choice links the previous element to it, so it is written on
        /// expressions[index-1]. The new element is last and gets NONE. When the element is first
        /// (index 0), or not found (-1), only NONE is written.
        /// </summary>
        private void SaveAndOrSpecific(FilteringElementInfo filteringElementInfo, List<FilteringElementInfo> expressions)
        {
            int lastIndex = expressions.IndexOf(filteringElementInfo);
            if (this.radioButtonAND.Checked)
            {
                if (lastIndex > 0)
                {
                    expressions[lastIndex - 1].LogicalOperator = LOGICAL_OP.AND;                    
                }
            }
            else if (this.radioButtonOR.Checked)
            {
                if (lastIndex > 0)
                {
                    expressions[lastIndex - 1].LogicalOperator = LOGICAL_OP.OR;
                }
            }

            filteringElementInfo.LogicalOperator = LOGICAL_OP.NONE;        
        }

        private void SaveOrUpdateCommon(FilteringElementInfo filteringElementInfo)
        {
            /********* Set the expression value according to the selected radio button *************/
            if (this.radioButtonOperatorEmpty.Checked)
            {
                filteringElementInfo.Value = null;
                if (this.comboBoxOperatorEmpty.SelectedIndex == 0)
                {
                    filteringElementInfo.ConditionalOperator = CONDITION_OP.EQUAL;
                }
                else
                {
                    filteringElementInfo.ConditionalOperator = CONDITION_OP.NOT_EQUAL;
                }
            }
            else if (this.radioButtonOperatorValue.Checked)
            {
                filteringElementInfo.ConditionalOperator = ConvertToConditionalOperator(this.comboBoxOperatorValue.SelectedItem.ToString());
                filteringElementInfo.Value = Convert.ToDouble(this.textBoxNumericValue.Value);
            }
            else if (this.radioButtonOperatorMemberValue.Checked)
            {
                filteringElementInfo.ConditionalOperator = ConvertToConditionalOperator(this.comboBoxOperatorMemberValue.SelectedItem.ToString());
                filteringElementInfo.Value = _listSelectValueMemberIds.ToArray();
            }

            filteringElementInfo.FilterOnAllColumns = this.checkBoxFilterOnAllColumns.Checked;
            if (filteringElementInfo.FilterOnAllColumns)
            {
                // AllColumnsOperator is written only when all-columns filtering is on; otherwise
                // the element keeps whatever value it had.
                filteringElementInfo.AllColumnsOperator = this.allColumnsRadioButtonAnd.Checked ? LOGICAL_OP.AND : LOGICAL_OP.OR;
            }

            filteringElementInfo.FilterAxis = this.CurrentCriteriaAxis;

            // Stores a copy, so later changes to the working row-member list do not alter the
            // saved criterion.
            filteringElementInfo.Members = new List<Member>(_listSelectRowMembers);
        }

        /// <summary>
        /// update internal boolea buttonAnd, buttonOr, buttonClearAllExpressions, buttonRemoveLatestExpression properties and update the controls with correct enable state regarding 
        /// all the current parameters
        /// </summary>
        private void UpdateControlEnableState()
        {
            // Clear All is available only outside modify mode, and only when either axis holds at
            // least one criterion.
            this.buttonClearAllExpressions.Enabled = ((_editingCriteriaIndex==null) && (_engine.FilteringInfo.ColumnExpressionElements.Count > 0 ||
                                                     _engine.FilteringInfo.RowExpressionElements.Count > 0));

            List<FilteringElementInfo> expressions = Expressions(this.CurrentCriteriaAxis);
            // AND/OR only apply once the current axis already has a criterion to link from.
            this.radioButtonAND.Enabled = this.radioButtonOR.Enabled = (expressions.Count > 0);


            // A criterion is complete when it has a target (row members chosen, or all columns)
            // and a test. The test is an empty-cell check, a member comparison with operand text,
            // or a numeric comparison with text. For example, members chosen with the numeric
            // radio and empty text give false.
            bool isLegalOperation = ((this.textBoxSelectRows.Text.Length > 0 || checkBoxFilterOnAllColumns.Checked) &&
                                     (this.radioButtonOperatorEmpty.Checked ||
                                      (this.radioButtonOperatorMemberValue.Checked && this.textBoxSelectValues.Text.Length > 0) ||
                                      (this.radioButtonOperatorValue.Checked && this.textBoxNumericValue.Text.Length > 0)));

            if (this._editingCriteriaIndex == null)
            {
                if (isLegalOperation)
                {
                    // In add mode, a criterion that is not the first needs an operator. For
                    // example, with 2 criteria on the axis and neither AND nor OR checked, Add
                    // stays disabled.
                    isLegalOperation = expressions.Count == 0 || this.radioButtonAND.Checked || this.radioButtonOR.Checked;
                }
                this.buttonAddCriteria.Enabled = isLegalOperation;

                this.buttonModifyCriteria.Enabled = false; //can't modify if we have add button enable
            }
            else
            {
                // In modify mode the last row links to nothing, so it is valid without an
                // operator, and AND/OR are locked for it.
                bool isLastSelectedItem = (this._editingCriteriaIndex == this._editingCriteriaListView.Items.Count - 1);
                if (isLegalOperation)
                {
                    isLegalOperation = isLastSelectedItem||this.radioButtonAND.Checked || this.radioButtonOR.Checked;
                }
                this.buttonModifyCriteria.Enabled = isLegalOperation;
                if (isLastSelectedItem)
                {
                    this.radioButtonAND.Enabled = false;
                    this.radioButtonOR.Enabled = false;
                }

                this.buttonAddCriteria.Enabled = false; //can't add while modifying
            }

            if (ShowKeepBlockOption)
            {
                this.keepBlocsCheckBox.Visible = true;
            }
            else
            {
                this.keepBlocsCheckBox.Visible = false;
            }
            // Follows the engine's KeepBlocs on every call. Assigning Checked raises
            // keepBlocsCheckBox_CheckedChanged only when the value changes.
            this.keepBlocsCheckBox.Checked = _engine.FilteringInfo.KeepBlocs;

            this.cleanRetainMembersButton.Enabled = _engine.FilteringInfo.HasRetainMembers;
        }

        /// <summary>
        /// update the content of the given text box regarding thge perameters in the given member list
        /// </summary>
        /// <param name="txtbxCriteria"></param>
        /// <param name="members"></param>
        private void RefreshMembersSelection(TextBox txtbxCriteria, List<Member> members)
        {
            // Joins the captions with ", ", for example A and B give "A, B, ", which the trim
            // below turns into "A, B". Null members are skipped, and an empty or null list leaves
            // the box empty.
            txtbxCriteria.Text = String.Empty;
            if (members != null && members.Count > 0)
            {
                foreach (Member member in members)
                {
                    if (member != null)
                    {
                        txtbxCriteria.Text += EPMFunctionUtils.GetMemberCaption(member, _engine.MemberCaptionCustomizationInfo, _engine.DisplayPropertyByDimensions, _application) + ", ";
                    }
                }

                if (txtbxCriteria.Text.Length > 2)
                {
                    // TrimEnd removes every trailing space and comma, so a last caption that
                    // itself ends with a comma loses it too.
                    txtbxCriteria.Text = txtbxCriteria.Text.TrimEnd(new char[] { ' ', ',' });
                }
            }
        }


        /// <summary>
        /// convert a string to a ConditionOp
        /// </summary>
        /// <param name="parsedText"> a string containing SQL logical operation ("<", "<=", "=", "<>", ">=", ">")</param>
        /// <returns> equivalent CONDITION_OP value</returns>
        /// <exception cref="InvalidArgException">if parsedText is not supported.</exception>
        private static CONDITION_OP ConvertToConditionalOperator(string parsedText)
        {
            // parsedText must equal the combo item text exactly, case included. Anything else
            // throws InvalidArgException, which then surfaces from SaveOrUpdateCommon.
            switch (parsedText)
            {
                case "=": return CONDITION_OP.EQUAL;
                case ">": return CONDITION_OP.GREATER_THAN;
                case ">=": return CONDITION_OP.GREATER_OR_EQ;
                case "<": return CONDITION_OP.LESS_THAN;
                case "<=": return CONDITION_OP.LESS_OR_EQ;
                case "<>": return CONDITION_OP.NOT_EQUAL;
                default: throw new InvalidArgException("parsedText");
            }
        }

        /// <summary>
        /// convert CONDITION_OP to a string.
        /// </summary>
        /// <param name="conditionalOperator"></param>
        /// <returns>conditionalOperator as string.</returns>
        /// <exception cref="InvalidArgException">if conditionalOperator is not supported.</exception>
        private static string ConvertToString(CONDITION_OP conditionalOperator)
        {
            // The reverse of ConvertToConditionalOperator, using the same six symbols.
            switch (conditionalOperator)
            {
                case CONDITION_OP.EQUAL: return "=";
                case CONDITION_OP.GREATER_THAN: return ">";
                case CONDITION_OP.GREATER_OR_EQ: return ">=";
                case CONDITION_OP.LESS_THAN: return "<";
                case CONDITION_OP.LESS_OR_EQ: return "<=";
                case CONDITION_OP.NOT_EQUAL: return "<>";
                default: throw new InvalidArgException("conditionalOperator");
            }
        }

        /// <summary>
        /// convert a string to a LOGICAL_OP
        /// </summary>
        /// <param name="parsedText"> a string containing SQL logical operation ("AND", "OR")</param>
        /// <returns>equivalent LOGICAL_OP value.</returns>
        /// <exception cref="InvalidArgException">if parsedText does not match "or" or "and" pattern match case.</exception>
        private static LOGICAL_OP ConvertToLogicalOperator(string parsedText)
        {
            // Null or empty text means no operator. Otherwise only the exact upper-case "AND" and
            // "OR" are accepted, and anything else throws.
            if (String.IsNullOrEmpty(parsedText))
            {
                return LOGICAL_OP.NONE;
            }
            else
            {
                switch (parsedText)
                {
                    case "AND": return LOGICAL_OP.AND;
                    case "OR": return LOGICAL_OP.OR;
                }
                throw new InvalidArgException("parsedText");
            }
        }

        /// <summary>
        /// convert LOGICAL_OP to a string.
        /// </summary>
        /// <param name="logicalOperator"></param>
        /// <returns>logicalOperator as string.</returns>
        /// <exception cref="InvalidArgException">if logicalOperator is not supported.</exception>
        private static string ConvertToString(LOGICAL_OP logicalOperator)
        {
            // NONE maps to an empty string, which is how a last criterion shows no operator.
            switch (logicalOperator)
            {
                case LOGICAL_OP.AND: return "AND";
                case LOGICAL_OP.NONE: return String.Empty;
                case LOGICAL_OP.OR: return "OR";
                default: throw new InvalidArgException("conditionalOperator");
            }
        }

        #endregion

        /// <summary>
        /// Only forwards the change to the owner's callback; the setting itself is not stored here.
        /// </summary>
        private void checkBoxRankingVsFiltering_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null && this.OnFilteringVsCriteriaOrderChange != null)
            {
                // to trigger a collect eventually
                this.OnFilteringVsCriteriaOrderChange(sender, e);
            }
        }

        private void retainButton_Click(object sender, EventArgs e)
        {
            // The dialog opens on the engine's current retained members and on _keydate. On OK the
            // engine's selection is replaced by the dialog's MemberSelection and the label is
            // refreshed. Cancel leaves everything unchanged.
            using (FilteringRetainMembersDialog filteringRetainMembersDialog = new FilteringRetainMembersDialog(_application, _engine.FilteringInfo.RetainMembers))
            {
                filteringRetainMembersDialog.MemberCaptionCustomizationInfo = _engine.MemberCaptionCustomizationInfo;
                filteringRetainMembersDialog.DisplayPropertyByDimensions = _engine.DisplayPropertyByDimensions;
                filteringRetainMembersDialog.KeyDate = _keydate;

                if (UIHelper.ShowDialog(filteringRetainMembersDialog) == DialogResult.OK)
                {
                    _engine.FilteringInfo.RetainMembers = filteringRetainMembersDialog.MemberSelection;
                    this.cleanRetainMembersButton.Enabled = _engine.FilteringInfo.HasRetainMembers;
                    UpdateRetainMembersLabel();
                }
            }
        }

        private void cleanRetainMembersButton_Click(object sender, EventArgs e)
        {
            // Empties the engine's dictionary in place and refreshes the label to match.
            _engine.FilteringInfo.RetainMembers.Clear();
            UpdateRetainMembersLabel();
        }

        private void checkBoxFilterOnAllColumns_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box disables row selection, empties both the row-member list and its
            // text, and shows the all-columns AND/OR panel reset to AND. Unchecking re-enables
            // selection but does not bring back the cleared members.
            if (this.checkBoxFilterOnAllColumns.Checked)
            {
                this.buttonSelectRowsWhereColumn.Enabled = false;
                this._listSelectRowMembers.Clear();
                this.textBoxSelectRows.Clear();

                this.allColumnsOperatorPanel.Visible = true;
                this.allColumnsRadioButtonAnd.Checked = true;
            }
            else
            {
                this.buttonSelectRowsWhereColumn.Enabled = true;

                this.allColumnsOperatorPanel.Visible = false;
            }

            this.UpdateCheckBoxShowOnlyMembersFromReport();
            UpdateControlEnableState();
        }

        /// <summary>
        /// Teardown: detaches the control and engine handlers and drops both references. Most
        /// handlers dereference _engine, so call this only once the control is no longer used.
        /// </summary>
        internal void Clean()
        {
            UnwireEvents();

            if (this._engine != null)
            {
                this._engine.FilteringSortingRankingDeactivated -= new EventHandler(_engine_FilteringSortingRankingDeactivated);
                this._engine.HierarchyUsageChanged -= new EventHandler(_engine_HierarchyUsageChanged);
                this._engine = null;
            }
            _application = null;
        }

        #region expressions edition

        /// <summary>
        /// The context menu is shared by both list views, and SourceControl tells which one opened
        /// it. Edit needs exactly one selected row; Delete accepts one or more.
        /// </summary>
        private void expressionsContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            ListView expressionListView = this.expressionsContextMenuStrip.SourceControl as ListView;
            if (expressionListView == null || expressionListView.SelectedIndices == null || expressionListView.SelectedIndices.Count == 0)
            {
                this.editToolStripMenuItem.Enabled = false;
                this.deleteToolStripMenuItem.Enabled = false;
                return;
            }

            if (expressionListView.SelectedIndices.Count > 1)
            {
                this.editToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.editToolStripMenuItem.Enabled = true;
            }
            this.deleteToolStripMenuItem.Enabled = true;

        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts on the list view under the menu, not on _editingCriteriaListView.
            ListView expressionListView = this.expressionsContextMenuStrip.SourceControl as ListView;
            EditCriteria(expressionListView);
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ListView expressionListView = this.expressionsContextMenuStrip.SourceControl as ListView;
            DeleteCriteria(expressionListView);
        }
        #endregion

        #region grouping

        /// <summary>
        /// A lazy iterator that yields the elements in SelectedIndices order, and nothing for a
        /// null list or an empty selection. Callers turn it into a list with ToList before anything
        /// is changed.
        /// </summary>
        private IEnumerable<FilteringElementInfo> GetSelectedItems(ListView listView)
        {
            if (listView != null && listView.SelectedItems.Count > 0)
            {
                for (int i = 0; i < listView.SelectedIndices.Count; i++)
                {
                    int selectedIndex = listView.SelectedIndices[i];
                    ListViewItem listViewItem = listView.Items[selectedIndex];
                    yield return listViewItem.Tag as FilteringElementInfo;
                }
            }
        }

        /// <summary>
        /// Needs at least two selected rows in the last-selected list. DataFiltering.Ungroup
        /// changes the selected elements, and only their rows are redrawn.
        /// </summary>
        private void buttonUngroup_Click(object sender, EventArgs e)
        {
            if (this._editingCriteriaListView != null && _editingCriteriaListView.SelectedItems.Count > 1)
            {
                try
                {
                    List<FilteringElementInfo> selectedFilteringElementInfos = GetSelectedItems(_editingCriteriaListView).ToList<FilteringElementInfo>();
                    if (DataFiltering.CanUngroup(selectedFilteringElementInfos))
                    {
                        DataFiltering.Ungroup(selectedFilteringElementInfos);

                        _editingCriteriaListView.BeginUpdate();
                        foreach (int selectedIndex in _editingCriteriaListView.SelectedIndices)
                        {
                            UpdateFilteringElementInfoListViewItem(_editingCriteriaListView.Items[selectedIndex].Tag as FilteringElementInfo, selectedIndex,
                                                                   _editingCriteriaListView);
                        }
                    }
                }
                catch (Exception)
                {
                    
                }
                finally
                {
                    _editingCriteriaListView.EndUpdate();
                }
                
            }
        }

        /// <summary>
        /// Needs at least two selected rows in the last-selected list. DataFiltering.Group changes
        /// the selected elements, and only their rows are redrawn to show the new parentheses.
        /// </summary>
        private void buttonGroup_Click(object sender, EventArgs e)
        {
            if (this._editingCriteriaListView != null && _editingCriteriaListView.SelectedItems.Count > 1)
            {
                try
                {
                    List<FilteringElementInfo> selectedFilteringElementInfos = GetSelectedItems(_editingCriteriaListView).ToList<FilteringElementInfo>();
                    if (DataFiltering.CanGroup(selectedFilteringElementInfos))
                    {
                        DataFiltering.Group(selectedFilteringElementInfos);

                        _editingCriteriaListView.BeginUpdate();
                        foreach (int selectedIndex in _editingCriteriaListView.SelectedIndices)
                        {
                            UpdateFilteringElementInfoListViewItem(_editingCriteriaListView.Items[selectedIndex].Tag as FilteringElementInfo, selectedIndex,
                                                                   _editingCriteriaListView);
                        }
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    _editingCriteriaListView.EndUpdate();
                }
            }
        }
        #endregion
    }
}
