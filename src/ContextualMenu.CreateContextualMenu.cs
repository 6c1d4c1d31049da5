using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using IOfficeApplication = FPMXLClient.Office.IOfficeApplication;

namespace FPMXLClient
{
    /// <summary>
    /// Builds the FPM entry of the cell contextual menu.
    /// </summary>
    public partial class ContextualMenu
    {
        /// <summary>
        /// Adds the FPM popup to the contextual menu of the office application, with the EVDRE items,
        /// the items that the contextual menu reader supplies, and without the native items it removes.
        /// </summary>
        private static void CreateContextualMenu(IOfficeApplication officeApplication)
        {
            if (officeApplication == null)
            {
                return;
            }

            CommandBarControls contextualMenuControls = officeApplication.GetContextualMenuControls();
            if (contextualMenuControls == null)
            {
                return;
            }

            CommandBarPopup popup = contextualMenuControls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true) as CommandBarPopup;
            if (popup == null)
            {
                return;
            }
            popup.Caption = _contextMenuCaption;
            popup.BeginGroup = true;
            _epmParentContextualMenu = popup;

            AddEvdreSendAndRefreshSchedulesMenu(popup);
            AddEvdreInsertMemberMenuSelection(popup);
            AddEvdreBuildFilterMenuSelection(popup);
            AddEvdreDrillMenuSection(popup);
            AddEvdreExpandAllMenuSection(popup);
            AddEvdreExpandAndRefreshMenu(popup);
            AddLockAndDrillThroughItems(popup);

            List<FPMXLClient.RibbonUtilies.ContextualMenuItem> contextualMenuItems = ContextualMenuReader.GetContextualMenuItems();
            if (contextualMenuItems != null)
            {
                foreach (FPMXLClient.RibbonUtilies.ContextualMenuItem contextualMenuItem in contextualMenuItems)
                {
                    FPMXLClient.RibbonUtilies.ContextualMenuButton contextualMenuButton = contextualMenuItem as FPMXLClient.RibbonUtilies.ContextualMenuButton;
                    if (contextualMenuButton != null)
                    {
                        AddButtonFromContextualMenuButton(popup.Controls, contextualMenuButton, true, contextualMenuCommandButton_Click);
                    }
                }
            }

            List<FPMXLClient.RibbonUtilies.NativeContextualMenuItemId> removedContextualMenuItemIds = ContextualMenuReader.GetRemovedContextualMenuItemIds();
            if (removedContextualMenuItemIds != null)
            {
                RemoveContextualMenuItems(removedContextualMenuItemIds);
            }

            // Shown by UpdateContextualMenuVisibility once a connected sheet is active.
            popup.Visible = false;
        }
    }
}
