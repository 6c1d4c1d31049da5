using System.ComponentModel;
using System.Windows.Forms;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.Forms
{
    partial class ConnectionManagerAdvancedDialog : BaseFormOkCancel
    {
        /// <summary>
        /// Liste des conteners utilisées.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Libère les ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être libérées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode de création du contenu.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectionManagerAdvancedDialog));
            tlpContainer = new TableLayoutPanel();
            ucSheetConnection = new FPMXLClient.Forms.Controls.Connection.ConnectionManagerActiveSheetConnectionUserControl();
            btChangeConnection = new System.Windows.Forms.Button();
            btSelectAll = new System.Windows.Forms.Button();
            btUnSelectAll = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            this.tlpContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tlpContainer);
            resources.ApplyResources(this.panelMain, "panelMain");
            // 
            // panelButton
            // 
            resources.ApplyResources(this.panelButton, "panelButton");
            // 
            // tlpContainer
            // 
            resources.ApplyResources(this.tlpContainer, "tlpContainer");
            this.tlpContainer.Controls.Add(this.ucSheetConnection, 0, 0);
            this.tlpContainer.Controls.Add(this.btChangeConnection, 1, 0);
            this.tlpContainer.Controls.Add(btSelectAll, 1, 1);
            this.tlpContainer.Controls.Add(btUnSelectAll, 1, 2);
            this.tlpContainer.Name = "tlpContainer";
            // 
            // ucSheetConnection
            // 
            this.ucSheetConnection.ActiveContainer = null;
            this.ucSheetConnection.ActiveReportIdent = null;
            resources.ApplyResources(this.ucSheetConnection, "ucSheetConnection");
            this.ucSheetConnection.Cursor = System.Windows.Forms.Cursors.Default;
            this.ucSheetConnection.Name = "ucSheetConnection";
            this.tlpContainer.SetRowSpan(this.ucSheetConnection, 3);
            // 
            // btChangeConnection
            // 
            resources.ApplyResources(this.btChangeConnection, "btChangeConnection");
            this.btChangeConnection.Name = "btChangeConnection";
            this.btChangeConnection.UseVisualStyleBackColor = true;
            // 
            // btSelectAll
            // 
            resources.ApplyResources(btSelectAll, "btSelectAll");
            btSelectAll.Name = "btSelectAll";
            btSelectAll.UseVisualStyleBackColor = true;
            // 
            // btUnSelectAll
            // 
            resources.ApplyResources(btUnSelectAll, "btUnSelectAll");
            btUnSelectAll.Name = "btUnSelectAll";
            btUnSelectAll.UseVisualStyleBackColor = true;
            // 
            // ConnectionManagerAdvancedDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ButtonCancelVisible = true;
            this.ButtonOkVisible = true;
            this.Name = "ConnectionManagerAdvancedDialog";
            this.panelMain.ResumeLayout(false);
            this.tlpContainer.ResumeLayout(false);
            this.tlpContainer.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Panel permettant un layout libre des controles utilisés.
        /// </summary>
        private TableLayoutPanel tlpContainer;

        /// <summary>
        /// Controle listant les connexions des documents.
        /// </summary>
        private FPMXLClient.Forms.Controls.Connection.ConnectionManagerActiveSheetConnectionUserControl ucSheetConnection;

        /// <summary>
        /// Bouton permettant le changement de connexion des documents sélectionnés.
        /// </summary>
        private Button btChangeConnection;

        /// <summary>
        /// Bouton permettant la sélection de tous les documents.
        /// </summary>
        private Button btSelectAll;

        /// <summary>
        /// Bouton permettant la désélection de tous les documents.
        /// </summary>
        private Button btUnSelectAll;
    }
}
