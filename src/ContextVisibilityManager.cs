using System;
using System.Collections.Generic;
using FPMXLClient.Menu;
using FPMXLClient.RibbonUtilies;
using Microsoft.Office.Core;

using Button = Microsoft.Office.Core.CommandBarButton;
using Control = Microsoft.Office.Core.CommandBarControl;

using FPMXLClient.Logging;
using log4net;

namespace FPMXLClient
{
    /// <summary>
    /// Provides the logic to manage the visibility of contextual menu items.
    /// </summary>
    public class ContextVisibilityManager
    {
        #region Static properties

        private static IContextualMenuReader _contextualMenuReader;

        /// <summary>
        /// The contextual menu reader instance.
        /// </summary>
        private static IContextualMenuReader ContextualMenuReader
        {
            get
            {
                return _contextualMenuReader ?? (_contextualMenuReader = ObjectHelper.Get<IContextualMenuReader>());
            }
        }

        private static IContextualMenu _contextualMenu;

        private static IContextualMenu ContextualMenu
        {
            get
            {
                return _contextualMenu ??
                       (_contextualMenu = ObjectHelper.Get<IContextualMenu>());
            }
        }

        private static IContextualMenuVisibiltyMatrix _contextualMenuVisibiltyMatrix;

        /// <summary>
        /// The contextual menu visibility service.
        /// </summary>
        private static IContextualMenuVisibiltyMatrix ContextualMenuVisibiltyMatrix
        {
            get
            {
                return _contextualMenuVisibiltyMatrix ?? (_contextualMenuVisibiltyMatrix = ObjectHelper.Get<IContextualMenuVisibiltyMatrix>());
            }
        }

        #endregion

        /// <summary>
        /// Sets the visibility of ribbon contextual menu items based on the current state of the contextual menu context object.
        /// </summary>
        public static void SetContextualMenuVisibility(int contextualState, CommandBarPopup parentMenuEntry)
        {
            if (parentMenuEntry == null)
            {
                return;
            }

            foreach (Control currentControl in parentMenuEntry.Controls)
            {
                if (currentControl.Parameter != null)
                {
                    try
                    {
                        currentControl.Visible = ContextualMenuVisibiltyMatrix.IsMenuVisible(
                            (NativeContextualMenuItemId)Int32.Parse(currentControl.Parameter), contextualState);
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (FormatException)
                    {
                    }
                }
            }

            // Update the visibility of the extension items
            SetContextMenuExtensionVisibility();
        }

        /// <summary>
        /// Sets the visibility for all extension context menu items.
        /// </summary>
        private static void SetContextMenuExtensionVisibility()
        {
            List<ContextualMenuItem> rootMenuItems = ContextualMenuReader.GetHierarchyContextualMenuItems();

            if (rootMenuItems == null)
            {
                return;
            }

            foreach (ContextualMenuItem rootMenuItem in rootMenuItems)
            {
                var visible = rootMenuItem.Visible();
                SetVisibilityForButton(rootMenuItem.Id, visible);
            }

          }

        /// <summary>
        /// Sets the visibility of the specified ribbon control.
        /// </summary>
        private static void SetVisibilityForButton(int id, bool visible)
        {      
            Control thisControl = ContextualMenu.GetControlFromId(id);

            if (thisControl == null)
            {
                return;
            }

            try
            {
                if (thisControl.Visible != visible)
                {
                    thisControl.Visible = visible;
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
