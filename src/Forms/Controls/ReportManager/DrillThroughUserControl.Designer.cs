namespace FPMXLClient.Forms.Controls.ReportManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;

    using AddInState;
    using Common.Properties;
    using FPMXLClient.Connection;
    using Office;

    using OlapUtilities;

    using Common;
    
    /// <summary>
    /// UserControl, die die drillthroughs darstellt. 
    /// </summary>
    public class DrillThroughUserControl : UserControl
    {
        #region Felder

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel panelDrillThroughsToUrl;
        private System.Windows.Forms.TableLayoutPanel panelDrillThroughsToTable;
        private System.Windows.Forms.FlowLayoutPanel flpDrillThroughsToUrl;
        private System.Windows.Forms.FlowLayoutPanel flpDrillThroughsToTable;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelContainer;
        private System.Windows.Forms.Label labelDrillThroughToUrl;
        private System.Windows.Forms.Label labelDrillThroughToTable;

        private BPC10Connection _currentConnection;
        private BPC10Application _currentApplication;

        private List<DrillThroughToUrl> _drillThroughsToUrl;

        #endregion Felder

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                AddInBpcSecurityManager.BPCSecurityChanged -= AddInBpcSecurityManager_BPCSecurityChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisierung der Controlelemente
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrillThroughUserControl));
            this.panelDrillThroughsToUrl = new System.Windows.Forms.TableLayoutPanel();
            this.labelDrillThroughToUrl = new System.Windows.Forms.Label();
            this.flpDrillThroughsToUrl = new System.Windows.Forms.FlowLayoutPanel();
            this.panelDrillThroughsToTable = new System.Windows.Forms.TableLayoutPanel();
            this.labelDrillThroughToTable = new System.Windows.Forms.Label();
            this.flpDrillThroughsToTable = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanelContainer = new System.Windows.Forms.TableLayoutPanel();
            this.panelDrillThroughsToUrl.SuspendLayout();
            this.panelDrillThroughsToTable.SuspendLayout();
            this.tableLayoutPanelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDrillThroughsToUrl
            // 
            resources.ApplyResources(this.panelDrillThroughsToUrl, "panelDrillThroughsToUrl");
            this.panelDrillThroughsToUrl.Controls.Add(this.labelDrillThroughToUrl, 0, 0);
            this.panelDrillThroughsToUrl.Controls.Add(this.flpDrillThroughsToUrl, 0, 1);
            this.panelDrillThroughsToUrl.Name = "panelDrillThroughsToUrl";
            // 
            // labelDrillThroughToUrl
            // 
            resources.ApplyResources(this.labelDrillThroughToUrl, "labelDrillThroughToUrl");
            this.labelDrillThroughToUrl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(74)))), ((int)(((byte)(147)))));
            this.labelDrillThroughToUrl.Name = "labelDrillThroughToUrl";
            // 
            // flpDrillThroughsToUrl
            // 
            resources.ApplyResources(this.flpDrillThroughsToUrl, "flpDrillThroughsToUrl");
            this.flpDrillThroughsToUrl.Name = "flpDrillThroughsToUrl";
            // 
            // panelDrillThroughsToTable
            // 
            resources.ApplyResources(this.panelDrillThroughsToTable, "panelDrillThroughsToTable");
            this.panelDrillThroughsToTable.Controls.Add(this.labelDrillThroughToTable, 0, 0);
            this.panelDrillThroughsToTable.Controls.Add(this.flpDrillThroughsToTable, 0, 1);
            this.panelDrillThroughsToTable.Name = "panelDrillThroughsToTable";
            // 
            // labelDrillThroughToTable
            // 
            resources.ApplyResources(this.labelDrillThroughToTable, "labelDrillThroughToTable");
            this.labelDrillThroughToTable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(74)))), ((int)(((byte)(147)))));
            this.labelDrillThroughToTable.Name = "labelDrillThroughToTable";
            // 
            // flpDrillThroughsToTable
            // 
            resources.ApplyResources(this.flpDrillThroughsToTable, "flpDrillThroughsToTable");
            this.flpDrillThroughsToTable.Name = "flpDrillThroughsToTable";
            // 
            // tableLayoutPanelContainer
            // 
            resources.ApplyResources(this.tableLayoutPanelContainer, "tableLayoutPanelContainer");
            this.tableLayoutPanelContainer.Controls.Add(this.panelDrillThroughsToUrl, 0, 0);
            this.tableLayoutPanelContainer.Controls.Add(this.panelDrillThroughsToTable, 0, 1);
            this.tableLayoutPanelContainer.Name = "tableLayoutPanelContainer";
            // 
            // DrillThroughUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelContainer);
            this.Name = "DrillThroughUserControl";
            this.panelDrillThroughsToUrl.ResumeLayout(false);
            this.panelDrillThroughsToUrl.PerformLayout();
            this.panelDrillThroughsToTable.ResumeLayout(false);
            this.panelDrillThroughsToTable.PerformLayout();
            this.tableLayoutPanelContainer.ResumeLayout(false);
            this.tableLayoutPanelContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Dispose

        #region Properties

        /// <summary>
        /// Ob Drillthroughs auf URL vorhanden sind.
        /// </summary>
        public bool HasDrillThroughToUrl
        {
            get
            {
                return this._currentConnection != null &&
                       this._currentApplication != null &&
                       this._drillThroughsToUrl != null &&
                       this._drillThroughsToUrl.Count > 0;
            }
        }

        #endregion Properties

        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der DrillThroughUserControl-Klasse.
        /// </summary>
        public DrillThroughUserControl()
        {
            // Diese Methode wird vom Designer benötigt.
            InitializeComponent();

            if (!this.DesignMode)
            {
                this.panelDrillThroughsToUrl.Visible = false;
                this.panelDrillThroughsToTable.Visible = false;

                AddInBpcSecurityManager.BPCSecurityChanged += AddInBpcSecurityManager_BPCSecurityChanged;
            }
        }

        #endregion Konstruktor

        #region TableLayoutPanel befüllen

        /// <summary>
        /// Holt die Drillthroughs für die aktuelle Datenbasis, Anwendung und Snapshot/Version. 
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="application">Anwedung</param>
        public void LoadDrillThroughs(BPC10Connection connection, BPC10Application application)
        {
            if (OfficeApplicationManager.OfficeApplication != null &&
                OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel)
            {
                // Wenn die Connection und die Applicaiton gleich geblieben sind, 
                // dann werden das Controls nicht erneut befüllt.
                if ((this._currentConnection != connection) || (this._currentApplication != application))
                {
                    this._drillThroughsToUrl = new List<DrillThroughToUrl>();

                    // zuerst Panel ausblenden und Controlcollection leeren
                    this.panelDrillThroughsToUrl.Visible = false;
                    while (this.flpDrillThroughsToUrl.Controls.Count > 0)
                    {
                        this.flpDrillThroughsToUrl.Controls[0].Dispose();
                    }
                    this.flpDrillThroughsToUrl.Controls.Clear();

                    // zuerst Panel ausblenden und Controlcollection leeren
                    this.panelDrillThroughsToTable.Visible = false;
                    while (this.flpDrillThroughsToTable.Controls.Count > 0)
                    {
                        this.flpDrillThroughsToTable.Controls[0].Dispose();
                    }
                    this.flpDrillThroughsToTable.Controls.Clear();

                    this._currentConnection = connection;
                    this._currentApplication = application;

                    AddDrillThroughsToUrl();
                    AddDrillThroughsToTable();
                }
            }
        }

        /// <summary>
        /// Holt die Drillthroughs auf Url für die aktuelle Datenbasis, Anwendung und Environment.
        /// </summary>
        private void AddDrillThroughsToUrl()
        {
            if (this._currentConnection != null &&
                this._currentApplication != null)
            {
                this._drillThroughsToUrl = this._currentConnection.GetAllDrillThroughsToUrl(this._currentApplication.ID);

                if (this._drillThroughsToUrl != null &&
                    this._drillThroughsToUrl.Count > 0)
                {
                    this.panelDrillThroughsToUrl.Visible = AddInBpcSecurityManager.HasCapability(BpcTasks.ExecutingDrills);

                    foreach (DrillThroughToUrl item in this._drillThroughsToUrl)
                    {
                        string description = item.Description;

                        if (string.IsNullOrEmpty(description))
                        {
                            description = item.Id;
                        }

                        LinkLabel flp = new LinkLabel
                                            {
                                                Text = description,
                                                Tag = item,
                                            };

                        flp.AutoSize = true;
                        flp.Click += new EventHandler(drillToUrlLink_Click);

                        this.flpDrillThroughsToUrl.Controls.Add(flp);
                    }
                }
            }
        }

        /// <summary>
        /// Holt die Drillthroughs auf Table für die aktuelle Datenbasis, Anwendung und Environment.
        /// </summary>
        private void AddDrillThroughsToTable()
        {
            if (this._currentConnection != null &&
                this._currentApplication != null &&
                this._currentConnection is BPCMS10Connection)
            {
                this.panelDrillThroughsToTable.Visible = AddInBpcSecurityManager.HasCapability(BpcTasks.ExecutingDrills);

                // Drillthrough To Browser
                LinkLabel flp1 = new LinkLabel
                                        {
                                            Text = Resources.DrillThroughToTable_DrillToBrowser,
                                            AutoSize = true
                                        };

                flp1.Click += new EventHandler(drillKeyToBrowserLink_Click);
                this.flpDrillThroughsToTable.Controls.Add(flp1);

                // Drillthrough To Excel
                LinkLabel flp2 = new LinkLabel
                                        {
                                            Text = Resources.DrillThroughToTable_DrillToExcel,
                                            AutoSize = true
                                        };

                flp2.Click += new EventHandler(drillKeyToExcelLink_Click);
                this.flpDrillThroughsToTable.Controls.Add(flp2);
            }
        }

        void AddInBpcSecurityManager_BPCSecurityChanged(object sender, EventArgs e)
        {
            bool hasSecurity = AddInBpcSecurityManager.HasCapability(BpcTasks.ExecutingDrills);
            this.panelDrillThroughsToUrl.Visible = hasSecurity && HasDrillThroughToUrl;
            this.panelDrillThroughsToTable.Visible = hasSecurity &&
                                                     this._currentConnection != null &&
                                                     this._currentApplication != null &&
                                                     this._currentConnection is BPCMS10Connection;
        }

        #endregion TableLayoutPanel befüllen

        #region Drillthroughs

        /// <summary>
        /// Ausführung des Drillthroughs
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argument</param>
        private void drillToUrlLink_Click(object sender, EventArgs e)
        {
            LinkLabel link = sender as LinkLabel;
            if (link != null)
            {
                DrillThroughToUrl drillThrough = link.Tag as DrillThroughToUrl;
                if (drillThrough != null)
                {
                    AddIn.DrillThroughToURL(drillThrough.Id);
                }
            }
        }

        /// <summary>
        /// Ausführung des DrillThroughToTable
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argument</param>
        private void drillKeyToBrowserLink_Click(object sender, EventArgs e)
        {
            AddIn.DrillThroughToTable(false);
        }

        /// <summary>
        /// Ausführung des DrillThroughToTable
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argument</param>
        private void drillKeyToExcelLink_Click(object sender, EventArgs e)
        {
            AddIn.DrillThroughToTable(true);
        }

        #endregion Drillthroughs
    }
}
