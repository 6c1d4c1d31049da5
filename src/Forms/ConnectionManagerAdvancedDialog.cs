/*
 * Lets the user change the server connection of the open documents listed in ucSheetConnection,
 * then brings the menus up to date. The buttons only forward to that control: select all, unselect
 * all, and change the connection of the selected documents. After each selection change, the
 * change button is enabled according to the control's CanChangeConnection. OK validates the
 * control before the base handling runs. Closing refreshes the Logon and DataManagerLogonButton
 * entries, either in the classic menu or on the ribbon.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.Forms
{
    /// <summary>
    /// Formulaire d'options avancées pour la connexion.
    /// </summary>
    public partial class ConnectionManagerAdvancedDialog : BaseFormOkCancel
    {
        /// <summary>
        /// Constructeur.
        /// </summary>
        public ConnectionManagerAdvancedDialog()
        {
            InitializeComponent();

            btChangeConnection.Click += new EventHandler(btChangeConnection_Click);
            btSelectAll.Click += new EventHandler(btSelectAll_Click);
            btUnSelectAll.Click += new EventHandler(btUnSelectAll_Click);
            ucSheetConnection.SelectedElementChanged += new EventHandler(ucSheetConnection_SelectedElementChanged);
            // Called once by hand with null arguments so the change button starts with the right
            // enabled state before any selection event has fired. The handler never reads its
            // arguments.
            ucSheetConnection_SelectedElementChanged(this, null);
        }

        /// <summary>
        /// Evenement déclenché lors de la sélection d'un document dans la liste.
        /// </summary>
        /// <param name="sender">Objet envoyeur.</param>
        /// <param name="e">Arguments de l'évenément.</param>
        private void ucSheetConnection_SelectedElementChanged(object sender, EventArgs e)
        {
            btChangeConnection.Enabled = ucSheetConnection.CanChangeConnection();
        }

        /// <summary>
        /// Evenement déclenché lors du clic sur le bouton de désélection.
        /// </summary>
        /// <param name="sender">Objet envoyeur.</param>
        /// <param name="e">Arguments de l'évenément.</param>
        void btUnSelectAll_Click(object sender, EventArgs e)
        {
            ucSheetConnection.UnSelectAll();
        }

        /// <summary>
        /// Evenement déclenché lors du clic sur le bouton de sélection.
        /// </summary>
        /// <param name="sender">Objet envoyeur.</param>
        /// <param name="e">Arguments de l'évenément.</param>
        void btSelectAll_Click(object sender, EventArgs e)
        {
            ucSheetConnection.SelectAll();
        }

        /// <summary>
        /// Evenement déclenché lors du clic sur le bouton de changement de connexion.
        /// </summary>
        /// <param name="sender">Objet envoyeur.</param>
        /// <param name="e">Arguments de l'évenément.</param>
        void btChangeConnection_Click(object sender, EventArgs e)
        {
            ucSheetConnection.ChangeConnection();
        }

        /// <summary>
        /// Gestionnaire d'événement pour la validation.
        /// </summary>
        /// <param name="sender">Objet envoyeur.</param>
        /// <param name="e">Arguments de l'évenément.</param>
        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            // The sheet control is validated first, ahead of the base OK handling.
            ucSheetConnection.Validate();
            base.ButtonOk_Click(sender, e);
        }

        /// <summary>
        /// Mise à jour de l'affichage lors de la fermeture.
        /// </summary>
        /// <param name="e">Arguments de l'évenément.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Mise à jour des menus
            if (FPMXlGlobals.Office2003)
            {
                // On Office 2003 the classic menu entries are updated by id. Otherwise the same
                // two ids are invalidated on the ribbon, so both branches must name the same
                // controls.
                ClassicalMenu.UpdateClassicalMenu("Logon");
                ClassicalMenu.UpdateClassicalMenu("DataManagerLogonButton");
            }
            else
            {
                // Invalidating makes the ribbon query these controls' callbacks again, so the
                // logon entries show the connection state the dialog left behind.
                RibbonActionManager.RibbonUI.InvalidateControl("Logon");
                RibbonActionManager.RibbonUI.InvalidateControl("DataManagerLogonButton");
            }
            
            // The menus are refreshed before base.OnClosed, so they are already up to date when
            // the Closed event is raised.
            base.OnClosed(e);
        }
    }
}
