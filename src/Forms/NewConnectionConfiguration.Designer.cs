namespace FPMXLClient.Forms
{
    partial class NewConnectionConfiguration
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewConnectionConfiguration));
            this.txtServer = new System.Windows.Forms.TextBox();
            this.txtSystemNumber = new System.Windows.Forms.TextBox();
            this.txtClient = new System.Windows.Forms.TextBox();
            this.txtLanguage = new System.Windows.Forms.TextBox();
            this.labelInfos = new System.Windows.Forms.Label();
            this.labelChooseDataSourceLocation = new System.Windows.Forms.Label();
            this.labelApplicationServer = new System.Windows.Forms.Label();
            this.labelSystemNumber = new System.Windows.Forms.Label();
            this.labelClient = new System.Windows.Forms.Label();
            this.labelAuthenticationMethods = new System.Windows.Forms.Label();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.listBoxDataBases = new System.Windows.Forms.ListBox();
            this.cbAuthenticationMethods = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTargetApplication = new System.Windows.Forms.Label();
            this.comboBoxTargetApplication = new System.Windows.Forms.ComboBox();
            this.labelLogonGroup = new System.Windows.Forms.Label();
            this.txtLogonGroup = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            this.txtServer.TextChanged += new System.EventHandler(this.txtServer_TextChanged);
            // 
            // txtSystemNumber
            // 
            resources.ApplyResources(this.txtSystemNumber, "txtSystemNumber");
            this.txtSystemNumber.Name = "txtSystemNumber";
            // 
            // txtClient
            // 
            resources.ApplyResources(this.txtClient, "txtClient");
            this.txtClient.Name = "txtClient";
            // 
            // txtLanguage
            // 
            resources.ApplyResources(this.txtLanguage, "txtLanguage");
            this.txtLanguage.Name = "txtLanguage";
            // 
            // labelInfos
            // 
            resources.ApplyResources(this.labelInfos, "labelInfos");
            this.labelInfos.Name = "labelInfos";
            // 
            // labelChooseDataSourceLocation
            // 
            resources.ApplyResources(this.labelChooseDataSourceLocation, "labelChooseDataSourceLocation");
            this.labelChooseDataSourceLocation.Name = "labelChooseDataSourceLocation";
            // 
            // labelApplicationServer
            // 
            resources.ApplyResources(this.labelApplicationServer, "labelApplicationServer");
            this.labelApplicationServer.Name = "labelApplicationServer";
            // 
            // labelSystemNumber
            // 
            resources.ApplyResources(this.labelSystemNumber, "labelSystemNumber");
            this.labelSystemNumber.Name = "labelSystemNumber";
            // 
            // labelClient
            // 
            resources.ApplyResources(this.labelClient, "labelClient");
            this.labelClient.Name = "labelClient";
            // 
            // labelAuthenticationMethods
            // 
            resources.ApplyResources(this.labelAuthenticationMethods, "labelAuthenticationMethods");
            this.labelAuthenticationMethods.Name = "labelAuthenticationMethods";
            // 
            // labelLanguage
            // 
            resources.ApplyResources(this.labelLanguage, "labelLanguage");
            this.labelLanguage.Name = "labelLanguage";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pictureBoxImage
            // 
            resources.ApplyResources(this.pictureBoxImage, "pictureBoxImage");
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.TabStop = false;
            // 
            // listBoxDataBases
            // 
            this.listBoxDataBases.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxDataBases, "listBoxDataBases");
            this.listBoxDataBases.Name = "listBoxDataBases";
            this.listBoxDataBases.SelectedValueChanged += new System.EventHandler(this.listBoxDataBases_SelectedValueChanged);
            // 
            // cbAuthenticationMethods
            // 
            this.cbAuthenticationMethods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAuthenticationMethods.FormattingEnabled = true;
            resources.ApplyResources(this.cbAuthenticationMethods, "cbAuthenticationMethods");
            this.cbAuthenticationMethods.Name = "cbAuthenticationMethods";
            this.cbAuthenticationMethods.SelectedIndexChanged += new System.EventHandler(this.cbAuthenticationMethods_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnNext);
            this.flowLayoutPanel1.Controls.Add(this.btnBack);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // labelTargetApplication
            // 
            resources.ApplyResources(this.labelTargetApplication, "labelTargetApplication");
            this.labelTargetApplication.Name = "labelTargetApplication";
            // 
            // comboBoxTargetApplication
            // 
            this.comboBoxTargetApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTargetApplication.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTargetApplication, "comboBoxTargetApplication");
            this.comboBoxTargetApplication.Name = "comboBoxTargetApplication";
            this.comboBoxTargetApplication.SelectedIndexChanged += new System.EventHandler(this.comboBoxTargetApplication_SelectedIndexChanged);
            // 
            // labelLogonGroup
            // 
            resources.ApplyResources(this.labelLogonGroup, "labelLogonGroup");
            this.labelLogonGroup.Name = "labelLogonGroup";
            // 
            // txtLogonGroup
            // 
            resources.ApplyResources(this.txtLogonGroup, "txtLogonGroup");
            this.txtLogonGroup.Name = "txtLogonGroup";
            // 
            // NewConnectionConfiguration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelLogonGroup);
            this.Controls.Add(this.txtLogonGroup);
            this.Controls.Add(this.comboBoxTargetApplication);
            this.Controls.Add(this.labelTargetApplication);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.cbAuthenticationMethods);
            this.Controls.Add(this.pictureBoxImage);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.labelAuthenticationMethods);
            this.Controls.Add(this.labelClient);
            this.Controls.Add(this.labelSystemNumber);
            this.Controls.Add(this.labelApplicationServer);
            this.Controls.Add(this.labelChooseDataSourceLocation);
            this.Controls.Add(this.labelInfos);
            this.Controls.Add(this.txtLanguage);
            this.Controls.Add(this.txtClient);
            this.Controls.Add(this.txtSystemNumber);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.listBoxDataBases);
            this.Name = "NewConnectionConfiguration";
            this.Load += new System.EventHandler(this.NewConnectionConfiguration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

       
        #endregion

        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.TextBox txtSystemNumber;
        private System.Windows.Forms.TextBox txtClient;
        private System.Windows.Forms.TextBox txtLanguage;
        private System.Windows.Forms.Label labelInfos;
        private System.Windows.Forms.Label labelChooseDataSourceLocation;
        private System.Windows.Forms.Label labelApplicationServer;
        private System.Windows.Forms.Label labelSystemNumber;
        private System.Windows.Forms.Label labelClient;
        private System.Windows.Forms.Label labelAuthenticationMethods;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox pictureBoxImage;
        private System.Windows.Forms.ListBox listBoxDataBases;
        private System.Windows.Forms.ComboBox cbAuthenticationMethods;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label labelTargetApplication;
        private System.Windows.Forms.ComboBox comboBoxTargetApplication;
        private System.Windows.Forms.Label labelLogonGroup;
        private System.Windows.Forms.TextBox txtLogonGroup;
    }
}
