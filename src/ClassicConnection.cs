/*
 * Keeps an Office command bar combo box in step with the user's connected data connections and the
 * default connection of the active Office container. UpdateDataConnectionDropDown loads and caches
 * the connection list, fills the combo with their names plus a trailing "open more connections"
 * entry, sizes it, and selects the container's default. The change handler maps the chosen item
 * back into the same cached list and stores it as the container's default, or opens a connection
 * dialog for the trailing entry. Both rely on the combo items following the order of
 * _userConnections, offset by one. ClassicControl lets command bar code pass an id and tag through
 * the ribbon control interface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FPMXLClient;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.Common.Properties;
using Microsoft.Office.Core;

namespace FPMXLClient
{
    public partial class ClassicConnection
    {

        /// <summary>
        /// Shared combo box control; while it is null, UpdateDataConnectionDropDown and
        /// ClearConnectionDropDown return without doing anything.
        /// </summary>
        private static CommandBarComboBox _cmdDataConnection = null;
        /// <summary>
        /// Cached list behind the combo items: the item at 1-based ListIndex n is element n-1; null
        /// means the list must be reloaded on the next update.
        /// </summary>
        private static List<IUserConnection> _userConnections;

        /// <summary>
        /// Gets or sets if connection dropdown is enabled or not.
        /// </summary>
        public static bool Enabled
        {
            get { return _cmdDataConnection.Enabled; }
            set { _cmdDataConnection.Enabled = value; }
        }

        /// <summary>
        /// Updates the connections to display in workbook.
        /// </summary>
        /// <param name="readAgain">connections will be read again if true</param>
        public static void UpdateDataConnectionDropDown(bool readAgain)
        {
            try
            {
                if (_cmdDataConnection == null)
                {
                    return;
                }
                // With readAgain false and a cached list, only the selection below is refreshed,
                // and the items and width stay as they were.
                if (readAgain || _userConnections == null)
                {
                    if (!_cmdDataConnection.Enabled)
                    {
                        _cmdDataConnection.Enabled = true;
                    }

                    // Only connected connections are kept, sorted by name; the combo items are
                    // then added from this same list so that indices stay aligned.
                    _userConnections = UserConnectionManager.Instance
                                    .LoadAllUserConnections()
                                    .Where(uc => uc.IsConnected)
                                    .OrderBy(uc => uc.Name)
                                    .ToList();

                    // Add unpersisted BPC and Nova connections initiated from another application
                    UserConnectionManager.Instance.InsertUserConnectionsForOtherApplications(_userConnections,
                        DisplayUnpersistedConnectionsForOtherApplications);

                    var graphics = ClassicalMenu.GetCommandBarGraphics("EPM_TB");

                    _cmdDataConnection.Clear();
                    // Tracks the widest connection name in the menu font; for example, names
                    // measuring 80 and 120 leave 120, which is later used to size the combo.
                    float connW = 0;

                    foreach (var str in _userConnections.Select(uc => uc.Name).ToArray())
                    {
                        _cmdDataConnection.AddItem(str, Type.Missing);
                        var size = graphics.MeasureString(str, SystemFonts.MenuFont);
                        if (size.Width > connW)
                        {
                            connW = size.Width;
                        }
                    }

                    // The open-more entry is added only when at least one connection is listed, so
                    // it is the last item and ListIndex == ListCount identifies it in the change
                    // handler.
                    if (_cmdDataConnection.ListCount > 0)
                    {
                        _cmdDataConnection.AddItem(Resources.OpenMoreConnections, Type.Missing);
                    }

                    var comboText = graphics.MeasureString(_cmdDataConnection.Caption, SystemFonts.MenuFont);
                    var comboEnd = graphics.MeasureString(Resources.OpenMoreConnections, SystemFonts.MenuFont);
                    // The widths of the caption, the open-more text and the widest name are passed
                    // together so the combo can be sized to fit them.
                    ClassicalMenu.ResizeCombo(_cmdDataConnection, comboEnd.Width, comboText.Width, connW);
                }

                // Determine active data source to display in command
                ConnectionDescriptor connectionDescriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();
                // When the active container has no default connection, the combo is left with no
                // selected item (ListIndex 0).
                if (connectionDescriptor == null)
                {
                    _cmdDataConnection.ListIndex = 0;
                }
                else
                {
                    IUserConnection userConnection = UserConnectionManager.Instance.GetUserConnectionForConnectionDescriptor(connectionDescriptor, _userConnections);
                    // Converts the 0-based list position to the combo's 1-based index: with [A, B]
                    // and a default matching B, IndexOf gives 1 and ListIndex becomes 2, while an
                    // unmatched connection gives -1 and so 0, no selection.
                    _cmdDataConnection.ListIndex = _userConnections.IndexOf(userConnection) + 1;
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading or selecting is logged, and the combo is left with no
                // selection instead of the exception propagating.
                FPMXLClient.Logging.LogTraceHelper.Error(FPMXLClient.Logging.LoggingCategory.Connection, ex);
                _cmdDataConnection.ListIndex = 0;
            }
        }

        /// <summary>
        /// Clears the connection dropdown and disables it.
        /// </summary>
        public static void ClearConnectionDropDown()
        {
            // Clear dataconnection control when no dataconnection exist
            if (_cmdDataConnection != null)
            {
                // Dropping the cache makes the next update reload the list even when readAgain is
                // false.
                _userConnections = null;
                _cmdDataConnection.ListIndex = 0;
                _cmdDataConnection.Enabled = false;
            }
        }

        internal static bool DisplayUnpersistedConnectionsForOtherApplications(IUserConnection userConnection)
        {
            // Filter for InsertUserConnectionsForOtherApplications: BPC connections qualify only
            // when connected and not persisted, while Nova connections qualify in any state.
            return (userConnection.IsConnected && !userConnection.IsPersisted && ConnectionManager.IsBPC(userConnection)) ||
                   ConnectionManager.IsNovaUserConnection(userConnection);
        }

        /// <summary>
        /// Event controls the connection dropdown functionality on change of selected option.
        /// </summary>
        /// <param name="Ctrl">Microsoft command bar reference</param>
        private static void cmdDataConnection_Change(Microsoft.Office.Core.CommandBarComboBox Ctrl)
        {
            // The last item is the open-more entry that is added after all connection names.
            if (Ctrl.ListIndex == Ctrl.ListCount)
            {
                using (var connectionManagerDialog = new ConnectionManagerBasicDialog("NonExclusiveConnectionId"))
                {
                    if (UIHelper.ShowDialog(connectionManagerDialog) == System.Windows.Forms.DialogResult.OK)
                    {
                        var logon = new LogonController();
                        // The chosen connection becomes the container default only after an
                        // interactive logon succeeds; otherwise nothing is saved.
                        if (logon.InteractiveLogon(connectionManagerDialog.SelectedUserConnection))
                        {
                            SaveDefaultConnection(connectionManagerDialog.SelectedUserConnection);
                        }
                    }
                    else
                    {
                        // Determine active data source to display in command
                        ConnectionDescriptor connectionDescriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();
                        // If the dialog is not confirmed, the selection is reset to the
                        // container's current default, using the same 1-based mapping as
                        // UpdateDataConnectionDropDown, so the open-more entry does not stay
                        // selected.
                        if (connectionDescriptor == null)
                        {
                            Ctrl.ListIndex = 0;
                        }
                        else
                        {
                            IUserConnection userConnection = UserConnectionManager.Instance.GetUserConnectionForConnectionDescriptor(connectionDescriptor, _userConnections);
                            Ctrl.ListIndex = _userConnections.IndexOf(userConnection) + 1;
                        }
                    }
                }
            }
            else
            {

                // Index 0 means nothing is selected; every other item maps to _userConnections at
                // ListIndex - 1, so ListIndex 1 picks the first connection.
                if (Ctrl.ListIndex != 0)
                {
                    SaveDefaultConnection(_userConnections[Ctrl.ListIndex - 1]);
                }
            }
        }

        /// <summary>
        /// Save the default connection for the current container
        /// </summary>
        /// <param name="userConnection">user connection</param>
        private static void SaveDefaultConnection(IUserConnection userConnection)
        {
            // Without an active container there is nowhere to store the default, so the selection
            // is not saved.
            IOfficeConnectionContainer cont = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
            if (cont != null)
            {
                cont.SetDefaultConnectionDescriptor(userConnection.ConnectionDescriptor, true);
            }
        }
    }

    /// <summary>
    /// Common class to unify interface for ribbon controls to Office command bar control.
    /// </summary>
    public class ClassicControl : Microsoft.Office.Core.IRibbonControl
    {
        private string _id;
        private string _tag;

        /// <summary>
        /// Always null; only the id and tag carry information for command bar callers.
        /// </summary>
        public object Context
        {
            get { return null;}
        }

        public string Id
        {
            get { return _id; }
        }

        public string Tag
        {
            get { return _tag; }
        }

        /// <summary>
        /// Leaves both Id and Tag null.
        /// </summary>
        public ClassicControl() { }

        /// <summary>
        /// Tag stays null with this constructor.
        /// </summary>
        public ClassicControl(string Id)
        {
            _id = Id;
        }

        public ClassicControl(string Id, string Tag)
        {
            _id = Id;
            _tag = Tag;
        }
    }
}
