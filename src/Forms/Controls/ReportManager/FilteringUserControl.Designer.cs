namespace FPMXLClient.Forms.Controls.ReportManager
{
    partial class FilteringUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilteringUserControl));
            this.panelFiltering = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.retainButton = new System.Windows.Forms.Button();
            this.keepBlocsCheckBox = new System.Windows.Forms.CheckBox();
            this.cleanRetainMembersButton = new System.Windows.Forms.Button();
            this.retainMembersLabel = new System.Windows.Forms.Label();
            this.checkBoxRankingVsFiltering = new System.Windows.Forms.CheckBox();
            this.groupBoxFilterExpression = new System.Windows.Forms.GroupBox();
            this.ExpressionSplitContainer = new System.Windows.Forms.SplitContainer();
            this.listViewColExpression = new System.Windows.Forms.ListView();
            this.columnOpeningParenthesesCol = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFilterCriteria = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAndOr = new System.Windows.Forms.ColumnHeader();
            this.columnClosingParenthesesCol = new System.Windows.Forms.ColumnHeader();
            this.expressionsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listViewRowExpression = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnOpeningParenthesesRow = new System.Windows.Forms.ColumnHeader();
            this.columnClosingParenthesesRow = new System.Windows.Forms.ColumnHeader();
            this.groupBoxFilteringInfo = new System.Windows.Forms.GroupBox();
            this.allColumnsOperatorPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.allColumnsRowsOperatorLabel = new System.Windows.Forms.Label();
            this.allColumnsRadioButtonAnd = new System.Windows.Forms.RadioButton();
            this.allColumnsRadioButtonOr = new System.Windows.Forms.RadioButton();
            this.comboBoxCriteriaBasedOn = new System.Windows.Forms.ComboBox();
            this.checkBoxFilterOnAllColumns = new System.Windows.Forms.CheckBox();
            this.textBoxNumericValue = new System.Windows.Forms.NumericUpDown();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonClearAllExpressions = new System.Windows.Forms.Button();
            this.buttonAddCriteria = new System.Windows.Forms.Button();
            this.buttonModifyCriteria = new System.Windows.Forms.Button();
            this.buttonCancelEditCriteria = new System.Windows.Forms.Button();
            this.buttonEditCriteria = new System.Windows.Forms.Button();
            this.buttonDeleteCriteria = new System.Windows.Forms.Button();
            this.buttonGroup = new System.Windows.Forms.Button();
            this.buttonUngroup = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelUsing = new System.Windows.Forms.Label();
            this.radioButtonAND = new System.Windows.Forms.RadioButton();
            this.radioButtonOR = new System.Windows.Forms.RadioButton();
            this.radioButtonOperatorEmpty = new System.Windows.Forms.RadioButton();
            this.comboBoxOperatorEmpty = new System.Windows.Forms.ComboBox();
            this.labelEmpty = new System.Windows.Forms.Label();
            this.radioButtonOperatorValue = new System.Windows.Forms.RadioButton();
            this.buttonSelectOperand = new System.Windows.Forms.Button();
            this.comboBoxOperatorValue = new System.Windows.Forms.ComboBox();
            this.checkBoxOnlyShow = new System.Windows.Forms.CheckBox();
            this.textBoxSelectValues = new System.Windows.Forms.TextBox();
            this.buttonSelectRowsWhereColumn = new System.Windows.Forms.Button();
            this.radioButtonOperatorMemberValue = new System.Windows.Forms.RadioButton();
            this.textBoxSelectRows = new System.Windows.Forms.TextBox();
            this.comboBoxOperatorMemberValue = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkbxActivateFiltering = new System.Windows.Forms.CheckBox();
            this.panelFiltering.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxFilterExpression.SuspendLayout();
            this.ExpressionSplitContainer.Panel1.SuspendLayout();
            this.ExpressionSplitContainer.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExpressionSplitContainer)).BeginInit();
            this.ExpressionSplitContainer.SuspendLayout();
            this.expressionsContextMenuStrip.SuspendLayout();
            this.groupBoxFilteringInfo.SuspendLayout();
            this.allColumnsOperatorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNumericValue)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFiltering
            // 
            resources.ApplyResources(this.panelFiltering, "panelFiltering");
            this.panelFiltering.Controls.Add(this.tableLayoutPanel1);
            this.panelFiltering.Controls.Add(this.groupBoxFilterExpression);
            this.panelFiltering.Controls.Add(this.groupBoxFilteringInfo);
            this.panelFiltering.Controls.Add(this.chkbxActivateFiltering);
            this.panelFiltering.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelFiltering.Name = "panelFiltering";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.retainButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.keepBlocsCheckBox, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.cleanRetainMembersButton, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.retainMembersLabel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxRankingVsFiltering, 3, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // retainButton
            // 
            resources.ApplyResources(this.retainButton, "retainButton");
            this.retainButton.Name = "retainButton";
            this.tableLayoutPanel1.SetRowSpan(this.retainButton, 2);
            this.retainButton.UseVisualStyleBackColor = true;
            this.retainButton.Click += new System.EventHandler(this.retainButton_Click);
            // 
            // keepBlocsCheckBox
            // 
            resources.ApplyResources(this.keepBlocsCheckBox, "keepBlocsCheckBox");
            this.keepBlocsCheckBox.Name = "keepBlocsCheckBox";
            this.keepBlocsCheckBox.UseVisualStyleBackColor = true;
            // 
            // cleanRetainMembersButton
            // 
            resources.ApplyResources(this.cleanRetainMembersButton, "cleanRetainMembersButton");
            this.cleanRetainMembersButton.Name = "cleanRetainMembersButton";
            this.tableLayoutPanel1.SetRowSpan(this.cleanRetainMembersButton, 2);
            this.cleanRetainMembersButton.UseVisualStyleBackColor = true;
            this.cleanRetainMembersButton.Click += new System.EventHandler(this.cleanRetainMembersButton_Click);
            // 
            // retainMembersLabel
            // 
            this.retainMembersLabel.AutoEllipsis = true;
            resources.ApplyResources(this.retainMembersLabel, "retainMembersLabel");
            this.retainMembersLabel.Name = "retainMembersLabel";
            this.tableLayoutPanel1.SetRowSpan(this.retainMembersLabel, 2);
            // 
            // checkBoxRankingVsFiltering
            // 
            resources.ApplyResources(this.checkBoxRankingVsFiltering, "checkBoxRankingVsFiltering");
            this.checkBoxRankingVsFiltering.Name = "checkBoxRankingVsFiltering";
            this.checkBoxRankingVsFiltering.UseVisualStyleBackColor = true;
            this.checkBoxRankingVsFiltering.CheckedChanged += new System.EventHandler(this.checkBoxRankingVsFiltering_CheckedChanged);
            // 
            // groupBoxFilterExpression
            // 
            resources.ApplyResources(this.groupBoxFilterExpression, "groupBoxFilterExpression");
            this.groupBoxFilterExpression.Controls.Add(this.ExpressionSplitContainer);
            this.groupBoxFilterExpression.Name = "groupBoxFilterExpression";
            this.groupBoxFilterExpression.TabStop = false;
            // 
            // ExpressionSplitContainer
            // 
            resources.ApplyResources(this.ExpressionSplitContainer, "ExpressionSplitContainer");
            this.ExpressionSplitContainer.Name = "ExpressionSplitContainer";
            // 
            // ExpressionSplitContainer.Panel1
            // 
            this.ExpressionSplitContainer.Panel1.Controls.Add(this.listViewColExpression);
            // 
            // ExpressionSplitContainer.Panel2
            // 
            this.ExpressionSplitContainer.Panel2.Controls.Add(this.listViewRowExpression);
            // 
            // listViewColExpression
            // 
            this.listViewColExpression.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnOpeningParenthesesCol,
            this.columnHeaderFilterCriteria,
            this.columnClosingParenthesesCol,
            this.columnHeaderAndOr});
            this.listViewColExpression.ContextMenuStrip = this.expressionsContextMenuStrip;
            resources.ApplyResources(this.listViewColExpression, "listViewColExpression");
            this.listViewColExpression.FullRowSelect = true;
            this.listViewColExpression.HideSelection = false;
            this.listViewColExpression.Name = "listViewColExpression";
            this.listViewColExpression.UseCompatibleStateImageBehavior = false;
            this.listViewColExpression.View = System.Windows.Forms.View.Details;
            this.listViewColExpression.SelectedIndexChanged += new System.EventHandler(this.listViewExpression_SelectedIndexChanged);
            // 
            // columnOpeningParenthesesCol
            // 
            resources.ApplyResources(this.columnOpeningParenthesesCol, "columnOpeningParenthesesCol");
            // 
            // columnHeaderFilterCriteria
            // 
            resources.ApplyResources(this.columnHeaderFilterCriteria, "columnHeaderFilterCriteria");
            // 
            // columnHeaderAndOr
            // 
            resources.ApplyResources(this.columnHeaderAndOr, "columnHeaderAndOr");
            // 
            // columnClosingParenthesesCol
            // 
            resources.ApplyResources(this.columnClosingParenthesesCol, "columnClosingParenthesesCol");
            // 
            // expressionsContextMenuStrip
            // 
            this.expressionsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.expressionsContextMenuStrip.Name = "expressionsContextMenuStrip";
            resources.ApplyResources(this.expressionsContextMenuStrip, "expressionsContextMenuStrip");
            this.expressionsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.expressionsContextMenuStrip_Opening);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // listViewRowExpression
            // 
            this.listViewRowExpression.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnOpeningParenthesesRow,
            this.columnHeader1,
            this.columnClosingParenthesesRow,
            this.columnHeader2});
            this.listViewRowExpression.ContextMenuStrip = this.expressionsContextMenuStrip;
            resources.ApplyResources(this.listViewRowExpression, "listViewRowExpression");
            this.listViewRowExpression.FullRowSelect = true;
            this.listViewRowExpression.HideSelection = false;
            this.listViewRowExpression.Name = "listViewRowExpression";
            this.listViewRowExpression.UseCompatibleStateImageBehavior = false;
            this.listViewRowExpression.View = System.Windows.Forms.View.Details;
            this.listViewRowExpression.SelectedIndexChanged += new System.EventHandler(this.listViewExpression_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnOpeningParenthesesRow
            // 
            resources.ApplyResources(this.columnOpeningParenthesesRow, "columnOpeningParenthesesRow");
            // 
            // columnClosingParenthesesRow
            // 
            resources.ApplyResources(this.columnClosingParenthesesRow, "columnClosingParenthesesRow");
            // 
            // groupBoxFilteringInfo
            // 
            resources.ApplyResources(this.groupBoxFilteringInfo, "groupBoxFilteringInfo");
            this.groupBoxFilteringInfo.Controls.Add(this.allColumnsOperatorPanel);
            this.groupBoxFilteringInfo.Controls.Add(this.comboBoxCriteriaBasedOn);
            this.groupBoxFilteringInfo.Controls.Add(this.checkBoxFilterOnAllColumns);
            this.groupBoxFilteringInfo.Controls.Add(this.textBoxNumericValue);
            this.groupBoxFilteringInfo.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxFilteringInfo.Controls.Add(this.flowLayoutPanel1);
            this.groupBoxFilteringInfo.Controls.Add(this.radioButtonOperatorEmpty);
            this.groupBoxFilteringInfo.Controls.Add(this.comboBoxOperatorEmpty);
            this.groupBoxFilteringInfo.Controls.Add(this.labelEmpty);
            this.groupBoxFilteringInfo.Controls.Add(this.radioButtonOperatorValue);
            this.groupBoxFilteringInfo.Controls.Add(this.buttonSelectOperand);
            this.groupBoxFilteringInfo.Controls.Add(this.comboBoxOperatorValue);
            this.groupBoxFilteringInfo.Controls.Add(this.checkBoxOnlyShow);
            this.groupBoxFilteringInfo.Controls.Add(this.textBoxSelectValues);
            this.groupBoxFilteringInfo.Controls.Add(this.buttonSelectRowsWhereColumn);
            this.groupBoxFilteringInfo.Controls.Add(this.radioButtonOperatorMemberValue);
            this.groupBoxFilteringInfo.Controls.Add(this.textBoxSelectRows);
            this.groupBoxFilteringInfo.Controls.Add(this.comboBoxOperatorMemberValue);
            this.groupBoxFilteringInfo.Controls.Add(this.label1);
            this.groupBoxFilteringInfo.Name = "groupBoxFilteringInfo";
            this.groupBoxFilteringInfo.TabStop = false;
            // 
            // allColumnsOperatorPanel
            // 
            resources.ApplyResources(this.allColumnsOperatorPanel, "allColumnsOperatorPanel");
            this.allColumnsOperatorPanel.Controls.Add(this.allColumnsRowsOperatorLabel);
            this.allColumnsOperatorPanel.Controls.Add(this.allColumnsRadioButtonAnd);
            this.allColumnsOperatorPanel.Controls.Add(this.allColumnsRadioButtonOr);
            this.allColumnsOperatorPanel.Name = "allColumnsOperatorPanel";
            // 
            // allColumnsRowsOperatorLabel
            // 
            resources.ApplyResources(this.allColumnsRowsOperatorLabel, "allColumnsRowsOperatorLabel");
            this.allColumnsRowsOperatorLabel.Name = "allColumnsRowsOperatorLabel";
            // 
            // allColumnsRadioButtonAnd
            // 
            resources.ApplyResources(this.allColumnsRadioButtonAnd, "allColumnsRadioButtonAnd");
            this.allColumnsRadioButtonAnd.Checked = true;
            this.allColumnsRadioButtonAnd.Name = "allColumnsRadioButtonAnd";
            this.allColumnsRadioButtonAnd.TabStop = true;
            this.allColumnsRadioButtonAnd.UseVisualStyleBackColor = true;
            // 
            // allColumnsRadioButtonOr
            // 
            resources.ApplyResources(this.allColumnsRadioButtonOr, "allColumnsRadioButtonOr");
            this.allColumnsRadioButtonOr.Name = "allColumnsRadioButtonOr";
            this.allColumnsRadioButtonOr.UseVisualStyleBackColor = true;
            // 
            // comboBoxCriteriaBasedOn
            // 
            this.comboBoxCriteriaBasedOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCriteriaBasedOn.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCriteriaBasedOn, "comboBoxCriteriaBasedOn");
            this.comboBoxCriteriaBasedOn.Name = "comboBoxCriteriaBasedOn";
            // 
            // checkBoxFilterOnAllColumns
            // 
            resources.ApplyResources(this.checkBoxFilterOnAllColumns, "checkBoxFilterOnAllColumns");
            this.checkBoxFilterOnAllColumns.Name = "checkBoxFilterOnAllColumns";
            this.checkBoxFilterOnAllColumns.UseVisualStyleBackColor = true;
            this.checkBoxFilterOnAllColumns.CheckedChanged += new System.EventHandler(this.checkBoxFilterOnAllColumns_CheckedChanged);
            // 
            // textBoxNumericValue
            // 
            resources.ApplyResources(this.textBoxNumericValue, "textBoxNumericValue");
            this.textBoxNumericValue.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.textBoxNumericValue.Minimum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            -2147483648});
            this.textBoxNumericValue.Name = "textBoxNumericValue";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonClearAllExpressions, 7, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonAddCriteria, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonModifyCriteria, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonCancelEditCriteria, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonEditCriteria, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonDeleteCriteria, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonGroup, 8, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonUngroup, 9, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonClearAllExpressions
            // 
            resources.ApplyResources(this.buttonClearAllExpressions, "buttonClearAllExpressions");
            this.buttonClearAllExpressions.Name = "buttonClearAllExpressions";
            this.buttonClearAllExpressions.UseVisualStyleBackColor = true;
            // 
            // buttonAddCriteria
            // 
            resources.ApplyResources(this.buttonAddCriteria, "buttonAddCriteria");
            this.buttonAddCriteria.Name = "buttonAddCriteria";
            this.buttonAddCriteria.UseVisualStyleBackColor = true;
            // 
            // buttonModifyCriteria
            // 
            resources.ApplyResources(this.buttonModifyCriteria, "buttonModifyCriteria");
            this.buttonModifyCriteria.Name = "buttonModifyCriteria";
            this.buttonModifyCriteria.UseVisualStyleBackColor = true;
            // 
            // buttonCancelEditCriteria
            // 
            resources.ApplyResources(this.buttonCancelEditCriteria, "buttonCancelEditCriteria");
            this.buttonCancelEditCriteria.Name = "buttonCancelEditCriteria";
            this.buttonCancelEditCriteria.UseVisualStyleBackColor = true;
            // 
            // buttonEditCriteria
            // 
            resources.ApplyResources(this.buttonEditCriteria, "buttonEditCriteria");
            this.buttonEditCriteria.Name = "buttonEditCriteria";
            this.buttonEditCriteria.UseVisualStyleBackColor = true;
            // 
            // buttonDeleteCriteria
            // 
            resources.ApplyResources(this.buttonDeleteCriteria, "buttonDeleteCriteria");
            this.buttonDeleteCriteria.Name = "buttonDeleteCriteria";
            this.buttonDeleteCriteria.UseVisualStyleBackColor = true;
            // 
            // buttonGroup
            // 
            resources.ApplyResources(this.buttonGroup, "buttonGroup");
            this.buttonGroup.Name = "buttonGroup";
            this.buttonGroup.UseVisualStyleBackColor = true;
            this.buttonGroup.Click += new System.EventHandler(this.buttonGroup_Click);
            // 
            // buttonUngroup
            // 
            resources.ApplyResources(this.buttonUngroup, "buttonUngroup");
            this.buttonUngroup.Name = "buttonUngroup";
            this.buttonUngroup.UseVisualStyleBackColor = true;
            this.buttonUngroup.Click += new System.EventHandler(this.buttonUngroup_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelUsing);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonAND);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonOR);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // labelUsing
            // 
            resources.ApplyResources(this.labelUsing, "labelUsing");
            this.labelUsing.Name = "labelUsing";
            // 
            // radioButtonAND
            // 
            resources.ApplyResources(this.radioButtonAND, "radioButtonAND");
            this.radioButtonAND.Name = "radioButtonAND";
            this.radioButtonAND.TabStop = true;
            this.radioButtonAND.UseVisualStyleBackColor = true;
            // 
            // radioButtonOR
            // 
            resources.ApplyResources(this.radioButtonOR, "radioButtonOR");
            this.radioButtonOR.Name = "radioButtonOR";
            this.radioButtonOR.TabStop = true;
            this.radioButtonOR.UseVisualStyleBackColor = true;
            // 
            // radioButtonOperatorEmpty
            // 
            resources.ApplyResources(this.radioButtonOperatorEmpty, "radioButtonOperatorEmpty");
            this.radioButtonOperatorEmpty.Checked = true;
            this.radioButtonOperatorEmpty.Name = "radioButtonOperatorEmpty";
            this.radioButtonOperatorEmpty.TabStop = true;
            this.radioButtonOperatorEmpty.UseVisualStyleBackColor = true;
            // 
            // comboBoxOperatorEmpty
            // 
            resources.ApplyResources(this.comboBoxOperatorEmpty, "comboBoxOperatorEmpty");
            this.comboBoxOperatorEmpty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperatorEmpty.FormattingEnabled = true;
            this.comboBoxOperatorEmpty.Name = "comboBoxOperatorEmpty";
            // 
            // labelEmpty
            // 
            resources.ApplyResources(this.labelEmpty, "labelEmpty");
            this.labelEmpty.Name = "labelEmpty";
            // 
            // radioButtonOperatorValue
            // 
            resources.ApplyResources(this.radioButtonOperatorValue, "radioButtonOperatorValue");
            this.radioButtonOperatorValue.Name = "radioButtonOperatorValue";
            this.radioButtonOperatorValue.TabStop = true;
            this.radioButtonOperatorValue.UseVisualStyleBackColor = true;
            // 
            // buttonSelectOperand
            // 
            resources.ApplyResources(this.buttonSelectOperand, "buttonSelectOperand");
            this.buttonSelectOperand.Name = "buttonSelectOperand";
            this.buttonSelectOperand.UseVisualStyleBackColor = true;
            // 
            // comboBoxOperatorValue
            // 
            resources.ApplyResources(this.comboBoxOperatorValue, "comboBoxOperatorValue");
            this.comboBoxOperatorValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperatorValue.FormattingEnabled = true;
            this.comboBoxOperatorValue.Items.AddRange(new object[] {
            resources.GetString("comboBoxOperatorValue.Items"),
            resources.GetString("comboBoxOperatorValue.Items1"),
            resources.GetString("comboBoxOperatorValue.Items2"),
            resources.GetString("comboBoxOperatorValue.Items3"),
            resources.GetString("comboBoxOperatorValue.Items4"),
            resources.GetString("comboBoxOperatorValue.Items5")});
            this.comboBoxOperatorValue.Name = "comboBoxOperatorValue";
            // 
            // checkBoxOnlyShow
            // 
            resources.ApplyResources(this.checkBoxOnlyShow, "checkBoxOnlyShow");
            this.checkBoxOnlyShow.Checked = true;
            this.checkBoxOnlyShow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOnlyShow.Name = "checkBoxOnlyShow";
            this.checkBoxOnlyShow.UseVisualStyleBackColor = true;
            // 
            // textBoxSelectValues
            // 
            resources.ApplyResources(this.textBoxSelectValues, "textBoxSelectValues");
            this.textBoxSelectValues.Name = "textBoxSelectValues";
            this.textBoxSelectValues.ReadOnly = true;
            this.textBoxSelectValues.TabStop = false;
            // 
            // buttonSelectRowsWhereColumn
            // 
            resources.ApplyResources(this.buttonSelectRowsWhereColumn, "buttonSelectRowsWhereColumn");
            this.buttonSelectRowsWhereColumn.Name = "buttonSelectRowsWhereColumn";
            this.buttonSelectRowsWhereColumn.UseVisualStyleBackColor = true;
            // 
            // radioButtonOperatorMemberValue
            // 
            resources.ApplyResources(this.radioButtonOperatorMemberValue, "radioButtonOperatorMemberValue");
            this.radioButtonOperatorMemberValue.Name = "radioButtonOperatorMemberValue";
            this.radioButtonOperatorMemberValue.TabStop = true;
            this.radioButtonOperatorMemberValue.UseVisualStyleBackColor = true;
            // 
            // textBoxSelectRows
            // 
            resources.ApplyResources(this.textBoxSelectRows, "textBoxSelectRows");
            this.textBoxSelectRows.Name = "textBoxSelectRows";
            this.textBoxSelectRows.ReadOnly = true;
            this.textBoxSelectRows.TabStop = false;
            // 
            // comboBoxOperatorMemberValue
            // 
            resources.ApplyResources(this.comboBoxOperatorMemberValue, "comboBoxOperatorMemberValue");
            this.comboBoxOperatorMemberValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperatorMemberValue.FormattingEnabled = true;
            this.comboBoxOperatorMemberValue.Items.AddRange(new object[] {
            resources.GetString("comboBoxOperatorMemberValue.Items"),
            resources.GetString("comboBoxOperatorMemberValue.Items1"),
            resources.GetString("comboBoxOperatorMemberValue.Items2"),
            resources.GetString("comboBoxOperatorMemberValue.Items3"),
            resources.GetString("comboBoxOperatorMemberValue.Items4"),
            resources.GetString("comboBoxOperatorMemberValue.Items5")});
            this.comboBoxOperatorMemberValue.Name = "comboBoxOperatorMemberValue";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkbxActivateFiltering
            // 
            resources.ApplyResources(this.chkbxActivateFiltering, "chkbxActivateFiltering");
            this.chkbxActivateFiltering.Name = "chkbxActivateFiltering";
            this.chkbxActivateFiltering.UseVisualStyleBackColor = true;
            this.chkbxActivateFiltering.CheckedChanged += new System.EventHandler(this.chkbxActivateFiltering_CheckedChanged);
            // 
            // FilteringUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFiltering);
            this.Name = "FilteringUserControl";
            this.panelFiltering.ResumeLayout(false);
            this.panelFiltering.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxFilterExpression.ResumeLayout(false);
            this.ExpressionSplitContainer.Panel1.ResumeLayout(false);
            this.ExpressionSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ExpressionSplitContainer)).EndInit();
            this.ExpressionSplitContainer.ResumeLayout(false);
            this.expressionsContextMenuStrip.ResumeLayout(false);
            this.groupBoxFilteringInfo.ResumeLayout(false);
            this.groupBoxFilteringInfo.PerformLayout();
            this.allColumnsOperatorPanel.ResumeLayout(false);
            this.allColumnsOperatorPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNumericValue)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelFiltering;
        private System.Windows.Forms.GroupBox groupBoxFilteringInfo;
        private System.Windows.Forms.CheckBox chkbxActivateFiltering;
        private System.Windows.Forms.Button buttonAddCriteria;
        private System.Windows.Forms.Button buttonClearAllExpressions;
        private System.Windows.Forms.Button buttonModifyCriteria;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxSelectRows;
        private System.Windows.Forms.Button buttonSelectOperand;
        private System.Windows.Forms.TextBox textBoxSelectValues;
        private System.Windows.Forms.Label labelEmpty;
        private System.Windows.Forms.ComboBox comboBoxOperatorMemberValue;
        private System.Windows.Forms.ComboBox comboBoxOperatorValue;
        private System.Windows.Forms.ComboBox comboBoxOperatorEmpty;
        private System.Windows.Forms.RadioButton radioButtonOperatorValue;
        private System.Windows.Forms.RadioButton radioButtonOperatorMemberValue;
        private System.Windows.Forms.RadioButton radioButtonOperatorEmpty;
        private System.Windows.Forms.CheckBox checkBoxOnlyShow;
        private System.Windows.Forms.Button buttonSelectRowsWhereColumn;
        private System.Windows.Forms.ListView listViewColExpression;
        private System.Windows.Forms.GroupBox groupBoxFilterExpression;
        private System.Windows.Forms.ColumnHeader columnHeaderFilterCriteria;
        private System.Windows.Forms.ColumnHeader columnHeaderAndOr;
        private System.Windows.Forms.RadioButton radioButtonOR;
        private System.Windows.Forms.RadioButton radioButtonAND;
        private System.Windows.Forms.Label labelUsing;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxRankingVsFiltering;
        private System.Windows.Forms.CheckBox keepBlocsCheckBox;
        private System.Windows.Forms.Button retainButton;
        private System.Windows.Forms.Label retainMembersLabel;
        private System.Windows.Forms.Button cleanRetainMembersButton;
        private System.Windows.Forms.CheckBox checkBoxFilterOnAllColumns;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.NumericUpDown textBoxNumericValue;
        private System.Windows.Forms.ComboBox comboBoxCriteriaBasedOn;
        private System.Windows.Forms.SplitContainer ExpressionSplitContainer;
        private System.Windows.Forms.ListView listViewRowExpression;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ContextMenuStrip expressionsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.Button buttonCancelEditCriteria;
        private System.Windows.Forms.Button buttonEditCriteria;
        private System.Windows.Forms.Button buttonDeleteCriteria;
        private System.Windows.Forms.RadioButton allColumnsRadioButtonOr;
        private System.Windows.Forms.RadioButton allColumnsRadioButtonAnd;
        private System.Windows.Forms.Label allColumnsRowsOperatorLabel;
        private System.Windows.Forms.FlowLayoutPanel allColumnsOperatorPanel;
        private System.Windows.Forms.ColumnHeader columnOpeningParenthesesCol;
        private System.Windows.Forms.ColumnHeader columnClosingParenthesesCol;
        private System.Windows.Forms.Button buttonGroup;
        private System.Windows.Forms.Button buttonUngroup;
        private System.Windows.Forms.ColumnHeader columnOpeningParenthesesRow;
        private System.Windows.Forms.ColumnHeader columnClosingParenthesesRow;

    }
}
