namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    partial class CustomMemberImportStepSelectCustomMember
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMemberImportStepSelectCustomMember));
            this.treeViewCustomMembers = new System.Windows.Forms.TreeView();
            this.connectionImageList = new System.Windows.Forms.ImageList(this.components);
            this.StateImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.sheetDisplayModeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.connectionDisplayModeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowDetails = new System.Windows.Forms.ToolStripButton();
            this.checkBoxAllowUpdates = new System.Windows.Forms.CheckBox();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewCustomMembers
            // 
            this.treeViewCustomMembers.CheckBoxes = true;
            resources.ApplyResources(this.treeViewCustomMembers, "treeViewCustomMembers");
            this.treeViewCustomMembers.ImageList = this.connectionImageList;
            this.treeViewCustomMembers.Name = "treeViewCustomMembers";
            this.treeViewCustomMembers.StateImageList = this.StateImageList;
            // 
            // connectionImageList
            // 
            this.connectionImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("connectionImageList.ImageStream")));
            this.connectionImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.connectionImageList.Images.SetKeyName(0, "Active");
            this.connectionImageList.Images.SetKeyName(1, "Unactive");
            this.connectionImageList.Images.SetKeyName(2, "Sheet");
            this.connectionImageList.Images.SetKeyName(3, "UnactiveSheet");
            this.connectionImageList.Images.SetKeyName(4, "UnactiveReport");
            this.connectionImageList.Images.SetKeyName(5, "Missing");
            this.connectionImageList.Images.SetKeyName(6, "SelectAll");
            this.connectionImageList.Images.SetKeyName(7, "ShowDetails");
            this.connectionImageList.Images.SetKeyName(8, "CustomMember");
            // 
            // StateImageList
            // 
            this.StateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("StateImageList.ImageStream")));
            this.StateImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.StateImageList.Images.SetKeyName(0, "Unchecked");
            this.StateImageList.Images.SetKeyName(1, "Checked");
            this.StateImageList.Images.SetKeyName(2, "PartialCheck");
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sheetDisplayModeToolStripButton,
            this.connectionDisplayModeToolStripButton,
            this.toolStripButtonSelectAll,
            this.toolStripButtonShowDetails});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.TabStop = true;
            // 
            // sheetDisplayModeToolStripButton
            // 
            resources.ApplyResources(this.sheetDisplayModeToolStripButton, "sheetDisplayModeToolStripButton");
            this.sheetDisplayModeToolStripButton.Name = "sheetDisplayModeToolStripButton";
            // 
            // connectionDisplayModeToolStripButton
            // 
            resources.ApplyResources(this.connectionDisplayModeToolStripButton, "connectionDisplayModeToolStripButton");
            this.connectionDisplayModeToolStripButton.Name = "connectionDisplayModeToolStripButton";
            // 
            // toolStripButtonSelectAll
            // 
            resources.ApplyResources(this.toolStripButtonSelectAll, "toolStripButtonSelectAll");
            this.toolStripButtonSelectAll.Name = "toolStripButtonSelectAll";
            // 
            // toolStripButtonShowDetails
            // 
            this.toolStripButtonShowDetails.CheckOnClick = true;
            resources.ApplyResources(this.toolStripButtonShowDetails, "toolStripButtonShowDetails");
            this.toolStripButtonShowDetails.Name = "toolStripButtonShowDetails";
            // 
            // checkBoxAllowUpdates
            // 
            resources.ApplyResources(this.checkBoxAllowUpdates, "checkBoxAllowUpdates");
            this.checkBoxAllowUpdates.Name = "checkBoxAllowUpdates";
            this.checkBoxAllowUpdates.UseVisualStyleBackColor = true;
            // 
            // CustomMemberImportStepSelectCustomMember
            // 
            this.Controls.Add(this.treeViewCustomMembers);
            this.Controls.Add(this.checkBoxAllowUpdates);
            this.Controls.Add(this.toolStrip);
            this.Name = "CustomMemberImportStepSelectCustomMember";
            resources.ApplyResources(this, "$this");
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TreeView treeViewCustomMembers;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelectAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowDetails;
        private System.Windows.Forms.ImageList connectionImageList;
        private System.Windows.Forms.ImageList StateImageList;
        private System.Windows.Forms.CheckBox checkBoxAllowUpdates;
        private System.Windows.Forms.ToolStripButton sheetDisplayModeToolStripButton;
        private System.Windows.Forms.ToolStripButton connectionDisplayModeToolStripButton;
    }
}
