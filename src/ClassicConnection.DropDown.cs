/*
 * Creates the connection combo on the given controls as a labelled drop-down that starts a group,
 * and attaches its Change handler. It then clears _userConnections and asks
 * UpdateDataConnectionDropDown(true) to fill it.
 */
using System;
using Microsoft.Office.Core;

namespace FPMXLClient
{
    // Puts the connection combo of the Office 2003 toolbar in place; UpdateDataConnectionDropDown fills it.
    public partial class ClassicConnection
    {
        public static void CreateConnectionDropDown(CommandBarControls controls)
        {
            _cmdDataConnection = (CommandBarComboBox)controls.Add(MsoControlType.msoControlDropdown, Type.Missing, Type.Missing, Type.Missing, true);
            _cmdDataConnection.Style = MsoComboStyle.msoComboLabel;
            _cmdDataConnection.Caption = Common.Properties.Resources.ConnectionManagerConnectionNameHeaderText;
            _cmdDataConnection.Tag = ClassicalMenu.EPM_TOOLBAR_ID + "|Connection";
            _cmdDataConnection.BeginGroup = true;
            _cmdDataConnection.Change += cmdDataConnection_Change;
            // Reset right before the update call, which therefore starts with no earlier
            // connection list.
            _userConnections = null;
            UpdateDataConnectionDropDown(true);
        }
    }
}
