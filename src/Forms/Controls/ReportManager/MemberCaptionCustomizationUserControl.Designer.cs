namespace FPMXLClient.Forms.Controls.ReportManager
{
    partial class MemberCaptionCustomizationUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberCaptionCustomizationUserControl));
            this.dgvCustomMemberCaptions = new System.Windows.Forms.DataGridView();
            this.DimensionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MemberCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CustomCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RemoveColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtCustomCaption = new System.Windows.Forms.TextBox();
            this.btnCustomize = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ucDimensionMemberSelector = new FPMXLClient.UILayer.Controls.MultiDimensionMemberSelectorUserControl();
            this.btRemove = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomMemberCaptions)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvCustomMemberCaptions
            // 
            this.dgvCustomMemberCaptions.AllowUserToAddRows = false;
            this.dgvCustomMemberCaptions.AllowUserToDeleteRows = false;
            this.dgvCustomMemberCaptions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCustomMemberCaptions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DimensionColumn,
            this.MemberCaption,
            this.CustomCaption,
            this.RemoveColumn});
            resources.ApplyResources(this.dgvCustomMemberCaptions, "dgvCustomMemberCaptions");
            this.dgvCustomMemberCaptions.Name = "dgvCustomMemberCaptions";
            this.dgvCustomMemberCaptions.ReadOnly = true;
            this.dgvCustomMemberCaptions.RowHeadersVisible = false;
            this.dgvCustomMemberCaptions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // DimensionColumn
            // 
            this.DimensionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.DimensionColumn, "DimensionColumn");
            this.DimensionColumn.Name = "DimensionColumn";
            this.DimensionColumn.ReadOnly = true;
            // 
            // MemberCaption
            // 
            this.MemberCaption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.MemberCaption, "MemberCaption");
            this.MemberCaption.Name = "MemberCaption";
            this.MemberCaption.ReadOnly = true;
            // 
            // CustomCaption
            // 
            this.CustomCaption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CustomCaption.DataPropertyName = "CustomCaption";
            resources.ApplyResources(this.CustomCaption, "CustomCaption");
            this.CustomCaption.Name = "CustomCaption";
            this.CustomCaption.ReadOnly = true;
            // 
            // RemoveColumn
            // 
            this.RemoveColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.RemoveColumn, "RemoveColumn");
            this.RemoveColumn.Name = "RemoveColumn";
            this.RemoveColumn.ReadOnly = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txtCustomCaption, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnCustomize, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ucDimensionMemberSelector, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txtCustomCaption
            // 
            resources.ApplyResources(this.txtCustomCaption, "txtCustomCaption");
            this.txtCustomCaption.Name = "txtCustomCaption";
            // 
            // btnCustomize
            // 
            resources.ApplyResources(this.btnCustomize, "btnCustomize");
            this.btnCustomize.Name = "btnCustomize";
            this.btnCustomize.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ucDimensionMemberSelector
            // 
            resources.ApplyResources(this.ucDimensionMemberSelector, "ucDimensionMemberSelector");
            this.ucDimensionMemberSelector.DisplayPropertiesByDimension = null;
            this.ucDimensionMemberSelector.IsCvEnabled = false;
            this.ucDimensionMemberSelector.IsMultiSelect = false;
            this.ucDimensionMemberSelector.MemberCaptionCustomizationInfo = null;
            this.ucDimensionMemberSelector.Name = "ucDimensionMemberSelector";
            this.tableLayoutPanel1.SetRowSpan(this.ucDimensionMemberSelector, 3);
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btRemove, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.dgvCustomMemberCaptions, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // MemberCaptionCustomizationUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "MemberCaptionCustomizationUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomMemberCaptions)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvCustomMemberCaptions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtCustomCaption;
        private System.Windows.Forms.Button btnCustomize;
        private System.Windows.Forms.Label label1;
        private FPMXLClient.UILayer.Controls.MultiDimensionMemberSelectorUserControl ucDimensionMemberSelector;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.DataGridViewTextBoxColumn DimensionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MemberCaption;
        private System.Windows.Forms.DataGridViewTextBoxColumn CustomCaption;
        private System.Windows.Forms.DataGridViewCheckBoxColumn RemoveColumn;
    }
}
