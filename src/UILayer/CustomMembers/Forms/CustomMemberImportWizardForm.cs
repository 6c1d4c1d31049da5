/*
 * Runs the import of custom members as a five-step wizard. Every step control works on the one
 * CustomMemberImportExportManager that the form holds. The constructor builds the steps and hands
 * them to Initialize in display order: file, members, destinations, validity check, summary. While
 * the destination step is current, its selection is copied into the manager. DoProcess then
 * imports from whatever the steps have put into the manager.
 */
using FPMXLClient.UILayer.CustomMembers.Controls;
using FPMXLClient.UILayer.UI.Controls;
using FPMXLClient.Office;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.UILayer.CustomMembers.Forms
{
    /// <summary>
    /// Classe pour le formulaire d'import des membres utilisateurs.
    /// </summary>
    public partial class CustomMemberImportWizardForm : BaseFormWizard
    {
        /// <summary>
        /// Permet le stockage des membres utilisateurs à importer.
        /// </summary>
        private CustomMemberImportExportManager _customMemberImportManager = new CustomMemberImportExportManager();

        public CustomMemberImportWizardForm()
        {
            InitializeComponent();

            pictureBoxWizard.Image = FPMXLClient.Common.Properties.InvariantResources.ImportCustomMembersButton.ToBitmap();

            // Each step gets the same manager field by ref, so all five steps read and write one
            // shared object.
            _customMemberImportStepSelectFile = new CustomMemberImportStepSelectFile(ref _customMemberImportManager);
            _customMemberImportStepSelectCustomMember = new CustomMemberImportStepSelectCustomMember(ref _customMemberImportManager);
            _customMemberImportStepSelectDestination = new CustomMemberImportStepSelectDestination(ref _customMemberImportManager);
            _customMemberImportStepCheckValidity = new CustomMemberImportStepCheckValidity(ref _customMemberImportManager);
            _customMemberImportStepSummary = new CustomMemberImportStepSummary(ref _customMemberImportManager);
            
            System.Collections.Generic.List<BaseWizardStepControl> controlList= new System.Collections.Generic.List<BaseWizardStepControl>();
            controlList.Add(_customMemberImportStepSelectFile);
            controlList.Add(_customMemberImportStepSelectCustomMember);
            controlList.Add(_customMemberImportStepSelectDestination);
            controlList.Add(_customMemberImportStepCheckValidity);
            controlList.Add(_customMemberImportStepSummary);

            Initialize(controlList);
        }

        protected override void BeforeSelectNextControl()
        {
            // Only the destination step's selection has to be copied into the manager here. The
            // check compares the current entry of the list passed to Initialize, so it holds
            // whatever order the steps are added in.
            if (_controlList[_currentControlIndex] == _customMemberImportStepSelectDestination)
                _customMemberImportManager.ImportDestinations = _customMemberImportStepSelectDestination.SelectedElements;
        }

        protected override void DoProcess()
        {
            _customMemberImportManager.Import();
        }
   }
}
