namespace FPMXLClient.Forms.Controls.ReportManager
{
    partial class WdPptDataEditorUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WdPptDataEditorUserControl));
            this.tablePanelMembers = new System.Windows.Forms.TableLayoutPanel();
            this.tablePanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblNoMembers = new System.Windows.Forms.Label();
            this.labelMembersForSelectedData = new System.Windows.Forms.Label();
            this.tablePanelEverything = new System.Windows.Forms.TableLayoutPanel();
            this.tablePanelMain.SuspendLayout();
            this.tablePanelEverything.SuspendLayout();
            this.SuspendLayout();
            // 
            // tablePanelMembers
            // 
            resources.ApplyResources(this.tablePanelMembers, "tablePanelMembers");
            this.tablePanelMembers.Name = "tablePanelMembers";
            // 
            // tablePanelMain
            // 
            resources.ApplyResources(this.tablePanelMain, "tablePanelMain");
            this.tablePanelMain.Controls.Add(this.tablePanelMembers, 0, 1);
            this.tablePanelMain.Controls.Add(this.lblNoMembers, 0, 0);
            this.tablePanelMain.Name = "tablePanelMain";
            // 
            // lblNoMembers
            // 
            resources.ApplyResources(this.lblNoMembers, "lblNoMembers");
            this.lblNoMembers.Name = "lblNoMembers";
            // 
            // labelMembersForSelectedData
            // 
            resources.ApplyResources(this.labelMembersForSelectedData, "labelMembersForSelectedData");
            this.labelMembersForSelectedData.ForeColor = System.Drawing.Color.FromArgb(21, 74, 147);
            this.labelMembersForSelectedData.Name = "labelMembersForSelectedData";
            // 
            // tablePanelEverything
            // 
            resources.ApplyResources(this.tablePanelEverything, "tablePanelEverything");
            this.tablePanelEverything.Controls.Add(this.tablePanelMain, 0, 1);
            this.tablePanelEverything.Controls.Add(this.labelMembersForSelectedData, 0, 0);
            this.tablePanelEverything.Name = "tablePanelEverything";
            // 
            // WdPptDataEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tablePanelEverything);
            this.Name = "WdPptDataEditorUserControl";
            this.tablePanelMain.ResumeLayout(false);
            this.tablePanelMain.PerformLayout();
            this.tablePanelEverything.ResumeLayout(false);
            this.tablePanelEverything.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tablePanelMembers;
        private System.Windows.Forms.TableLayoutPanel tablePanelMain;
        private System.Windows.Forms.Label lblNoMembers;
        private System.Windows.Forms.Label labelMembersForSelectedData;
        private System.Windows.Forms.TableLayoutPanel tablePanelEverything;
    }
}
