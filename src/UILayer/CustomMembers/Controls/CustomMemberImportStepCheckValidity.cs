/*
 * Wizard step that checks the members chosen for import on the destinations chosen before it. Each
 * time it loads, the validity control is filled from the manager's tagged members and destinations,
 * with the members' "allow updates" choice as its replace flag, and its result is handed to the
 * manager, whose counts and import follow it. The wizard may go on when one member is valid.
 */
using System.Windows.Forms;
using FPMXLClient.Forms.CustomMembers.Import.Controls;
using FPMXLClient.UILayer.UI.Controls;

namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    public class CustomMemberImportStepCheckValidity : BaseWizardStepControl
    {
        private CustomMemberValidityActiveSheetConnectionUserControl customMemberValidityUserControl;
        private CustomMemberImportExportManager _customMemberImportManager;

        public CustomMemberImportStepCheckValidity(ref CustomMemberImportExportManager customMemberImportManager)
        {
            customMemberValidityUserControl = new CustomMemberValidityActiveSheetConnectionUserControl();
            customMemberValidityUserControl.Name = "customMemberValidityUserControl";
            customMemberValidityUserControl.Dock = DockStyle.Fill;
            Controls.Add(customMemberValidityUserControl);
            Name = "CustomMemberImportStepCheckValidity";
            _customMemberImportManager = customMemberImportManager;
        }

        public override void LoadControl()
        {
            customMemberValidityUserControl.Initialize(_customMemberImportManager.ImportDestinations,
                _customMemberImportManager.GetSelectedCustomMembersWithHierarchyName(), _customMemberImportManager.AllowUpdates);
            _customMemberImportManager.CustomMembersWithHierarchyNameByValidity = customMemberValidityUserControl.CustomMembersWithHierarchyNameByValidity;
            RaiseWizardStepStateChangedEvent(customMemberValidityUserControl.HasAtLeastOneValidCustomMember);
        }
    }
}
