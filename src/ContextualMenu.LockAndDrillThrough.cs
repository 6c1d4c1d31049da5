/*
 * Adds Lock, Unlock and drill-through buttons to the FPM popup, and enables or disables the Lock
 * and Unlock buttons to match the selection. AddLockAndDrillThroughItems creates every button
 * through AddClickButton. It keeps the two lock buttons in static fields, which UpdateLockItems
 * reads later, so UpdateLockItems changes nothing until those buttons exist.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Menu;
using RibbonResources = FPMXLClient.RibbonUtilies.Properties.Resources;

namespace FPMXLClient
{
    /// <summary>
    /// The Lock and Unlock items of the FPM entry of the cell contextual menu, and one drill-through item for each
    /// drill-through to a cube or to an SAP table of the drill-through file.
    /// </summary>
    public partial class ContextualMenu
    {
        /// <summary>
        /// Both stay null until AddLockAndDrillThroughItems runs, and UpdateLockItems checks for
        /// that before touching them.
        /// </summary>
        private static CommandBarButton _lockButton;
        private static CommandBarButton _unlockButton;

        private static void AddLockAndDrillThroughItems(CommandBarPopup popup)
        {
            _lockButton = AddClickButton(popup.Controls, RibbonResources.IDMS_ADDIN_LOCK_CELL, RibbonResources.IDMS_ADDIN_LOCK_CELL_DESCRIPTION, true, LockButton_Click);
            _unlockButton = AddClickButton(popup.Controls, RibbonResources.IDMS_ADDIN_UNLOCK_CELL, RibbonResources.IDMS_ADDIN_UNLOCK_CELL_DESCRIPTION, false, UnLockButton_Click);

            // Only the first drill-through button starts a separator group, whether it points to a
            // cube or to an SAP table. A null list counts as empty and adds no buttons.
            bool beginGroup = true;
            foreach (DrillThroughToCube drillThrough in DrillThroughFileManager.DrillThroughToCubeList ?? new System.Collections.Generic.List<DrillThroughToCube>())
            {
                AddClickButton(popup.Controls, drillThrough.Name, drillThrough.ID, beginGroup, DrillThrough_Click);
                beginGroup = false;
            }
            foreach (DrillThroughToSAPTable drillThrough in DrillThroughFileManager.DrillThroughToSAPList ?? new System.Collections.Generic.List<DrillThroughToSAPTable>())
            {
                AddClickButton(popup.Controls, drillThrough.Name, drillThrough.ID, beginGroup, DrillThrough_Click);
                beginGroup = false;
            }
        }

        /// <summary>
        /// Appends a button to the given controls and wires handler to its Click event. The last
        /// argument of Add makes the control temporary.
        /// </summary>
        private static CommandBarButton AddClickButton(CommandBarControls controls, string caption, string description, bool beginGroup, _CommandBarButtonEvents_ClickEventHandler handler)
        {
            CommandBarButton button = controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true) as CommandBarButton;
            button.Caption = caption;
            button.DescriptionText = description;
            button.BeginGroup = beginGroup;
            button.Click += handler;
            return button;
        }

        // Lock is offered where the selection holds input cells that can be locked, Unlock where it holds locked ones.
        private static void UpdateLockItems(Range targetRange)
        {
            // Lock and Unlock can be enabled together, alone or not at all. A null range leaves
            // both disabled.
            ContextualType lockState = ContextualType.None;
            if (targetRange != null)
            {
                AddIn.CheckLockingState(targetRange, out bool hasLockableCells, out bool hasUnlockableCells);
                if (hasLockableCells)
                    lockState |= ContextualType.CanLock;
                if (hasUnlockableCells)
                    lockState |= ContextualType.CanUnlock;
            }
            if (_lockButton != null)
                _lockButton.Enabled = (lockState & ContextualType.CanLock) != 0;
            if (_unlockButton != null)
                _unlockButton.Enabled = (lockState & ContextualType.CanUnlock) != 0;
        }
    }
}
