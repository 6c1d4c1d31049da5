using System.ComponentModel;
using System.Windows.Forms;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.CustomMembers.Controls;

namespace FPMXLClient.UILayer.CustomMembers.Forms
{
    partial class CustomMemberImportWizardForm : BaseFormWizard
    {
        /// <summary>
        /// Le conteneur requis pour les composants.
        /// </summary>
        private IContainer components = null;

        private UILayer.CustomMembers.Controls.CustomMemberImportStepSelectFile _customMemberImportStepSelectFile;
        private UILayer.CustomMembers.Controls.CustomMemberImportStepSelectCustomMember _customMemberImportStepSelectCustomMember;
        private UILayer.CustomMembers.Controls.CustomMemberImportStepSelectDestination _customMemberImportStepSelectDestination;
        private UILayer.CustomMembers.Controls.CustomMemberImportStepCheckValidity _customMemberImportStepCheckValidity;
        private UILayer.CustomMembers.Controls.CustomMemberImportStepSummary _customMemberImportStepSummary;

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
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomMemberImportWizardForm));
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWizard)).BeginInit();
            this.SuspendLayout();
            // 
            // CustomMemberImportWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "CustomMemberImportWizardForm";

            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWizard)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
