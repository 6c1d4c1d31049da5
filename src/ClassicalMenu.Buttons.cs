/*
 * Adds buttons to a menu or toolbar control collection and wires their click handlers. AddButton
 * takes its caption, description, icon and initial state from lookups on the command id and stores
 * the button by that id. AddDrillButton takes its caption and tag from the caller and appends the
 * button to a drill-through list for the menu or the toolbar.
 */
using System;
using Microsoft.Office.Core;

namespace FPMXLClient
{
    // The button helpers of the Office 2003 menu and toolbar that ClassicalMenu.cs calls.
    public partial class ClassicalMenu
    {
        private static CommandBarButton AddButton(CommandBarType type, CommandBarControls controls, MsoButtonStyle style, string commandId, bool beginGroup)
        {
            var addedButton =
                (CommandBarButton)
                controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            addedButton.Style = style;
            addedButton.Caption = GetCommandCaption(commandId);
            addedButton.DescriptionText = GetCommandDescription(commandId);
            // When no caption resource exists the command id becomes the caption, and the tooltip
            // copies whichever caption results.
            if (String.IsNullOrEmpty(addedButton.Caption)) addedButton.Caption = commandId;
            addedButton.TooltipText = addedButton.Caption;
            addedButton.Parameter = commandId;
            // Toolbar buttons get TOOLBAR_TAG in front of the id, so the menu and toolbar buttons
            // for one command carry different tags.
            addedButton.Tag = type == CommandBarType.Toolbar ? TOOLBAR_TAG + commandId : commandId;
            if (beginGroup)
            {
                addedButton.BeginGroup = true;
            }

            // Icons are loaded only for styles other than caption-only, and a mask is applied only
            // together with a picture.
            if (style != MsoButtonStyle.msoButtonCaption)
            {
                var picture = GetIconImage(type, commandId);
                if (picture != null)
                {
                    addedButton.Picture = picture;
                    var mask = GetMaskImage(type, commandId);
                    if (mask != null) addedButton.Mask = mask;
                }
            }

            addedButton.Click += CommandButton_Click;

            if (type == CommandBarType.Menu)
            {
                // The store is keyed by command id, so the latest button for an id occupies its
                // slot.
                _commandMenus[commandId] = addedButton;
            }
            else
            {
                _commandToolbars[commandId] = addedButton;
            }

            // The initial state comes from AddInCommandManager for the same id that keys the
            // command table.
            addedButton.Enabled = AddInState.AddInCommandManager.IsEnabled(commandId);
            addedButton.Visible = AddInState.AddInCommandManager.IsVisible(commandId);

            return addedButton;
        }

        private static CommandBarButton AddDrillButton(CommandBarType type, CommandBarControls controls, MsoButtonStyle style,
                                                       string commandId, string caption, string tag, bool enabled)
        {
            var addedButton =
                (CommandBarButton)
                controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            addedButton.Style = style;
            addedButton.Caption = caption;
            addedButton.Parameter = commandId;
            // DrillKeyButton_Click hands the tooltip on as the control's tag.
            addedButton.TooltipText = tag;
            // Example: on a menu, command id X with tag T gives "X|T". On a toolbar, TOOLBAR_TAG
            // comes first.
            addedButton.Tag = (type == CommandBarType.Toolbar ? TOOLBAR_TAG : string.Empty) + commandId + "|" + tag;
            addedButton.Enabled = enabled;
            addedButton.Visible = true;
            addedButton.Click += DrillKeyButton_Click;

            // Drill buttons are appended to lists rather than keyed, so each call adds another
            // entry.
            if (type == CommandBarType.Menu)
            {
                _drillThroughMenuControls.Add(addedButton);
            }
            else
            {
                _drillThroughToolbarControls.Add(addedButton);
            }

            return addedButton;
        }
    }
}
