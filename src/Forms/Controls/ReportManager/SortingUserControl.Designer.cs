namespace FPMXLClient.Forms.Controls.ReportManager
{
    partial class SortingUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortingUserControl));
            this.panelSorting = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelCriterias = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonAddCriteria = new System.Windows.Forms.Button();
            this.btnClearAllExpressions = new System.Windows.Forms.Button();
            this.chkbxSortInsideLevel = new System.Windows.Forms.CheckBox();
            this.chkbxActivateSorting = new System.Windows.Forms.CheckBox();
            this.panelSorting.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSorting
            // 
            this.panelSorting.Controls.Add(this.groupBox1);
            this.panelSorting.Controls.Add(this.chkbxActivateSorting);
            resources.ApplyResources(this.panelSorting, "panelSorting");
            this.panelSorting.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelSorting.Name = "panelSorting";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanelCriterias);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanelCriterias
            // 
            resources.ApplyResources(this.tableLayoutPanelCriterias, "tableLayoutPanelCriterias");
            this.tableLayoutPanelCriterias.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tableLayoutPanelCriterias.Name = "tableLayoutPanelCriterias";
            this.tableLayoutPanelCriterias.TabStop = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonAddCriteria);
            this.panel1.Controls.Add(this.btnClearAllExpressions);
            this.panel1.Controls.Add(this.chkbxSortInsideLevel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel1.Name = "panel1";
            // 
            // buttonAddCriteria
            // 
            resources.ApplyResources(this.buttonAddCriteria, "buttonAddCriteria");
            this.buttonAddCriteria.Name = "buttonAddCriteria";
            this.buttonAddCriteria.UseVisualStyleBackColor = true;
            this.buttonAddCriteria.Click += new System.EventHandler(this.buttonAddCriteria_Click);
            // 
            // btnClearAllExpressions
            // 
            resources.ApplyResources(this.btnClearAllExpressions, "btnClearAllExpressions");
            this.btnClearAllExpressions.Name = "btnClearAllExpressions";
            this.btnClearAllExpressions.UseVisualStyleBackColor = true;
            // 
            // chkbxSortInsideLevel
            // 
            resources.ApplyResources(this.chkbxSortInsideLevel, "chkbxSortInsideLevel");
            this.chkbxSortInsideLevel.Name = "chkbxSortInsideLevel";
            this.chkbxSortInsideLevel.UseVisualStyleBackColor = true;
            this.chkbxSortInsideLevel.CheckedChanged += new System.EventHandler(this.chkbxSortInsideLevel_CheckedChanged);
            // 
            // chkbxActivateSorting
            // 
            resources.ApplyResources(this.chkbxActivateSorting, "chkbxActivateSorting");
            this.chkbxActivateSorting.Name = "chkbxActivateSorting";
            this.chkbxActivateSorting.UseVisualStyleBackColor = true;
            this.chkbxActivateSorting.CheckedChanged += new System.EventHandler(this.chkbxActivateSorting_CheckedChanged);
            // 
            // SortingUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSorting);
            this.Name = "SortingUserControl";
            this.panelSorting.ResumeLayout(false);
            this.panelSorting.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelSorting;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClearAllExpressions;
        private System.Windows.Forms.CheckBox chkbxSortInsideLevel;
        private System.Windows.Forms.CheckBox chkbxActivateSorting;
        private System.Windows.Forms.Button buttonAddCriteria;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCriterias;
    }
}
