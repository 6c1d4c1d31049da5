/*
 * A dialog that wraps the connection list user control: its properties pass straight through to
 * that control, and its buttons open the create/edit, advanced and data source folder dialogs or
 * act on the list's current selection. Both constructors set the exclusive connection id first,
 * then InitComponent wires every event and sets the first button states. After that, each
 * selection change runs EnableButtons again. The filter box shows a grey prompt until it first
 * gets focus, and _areEventBlocked keeps the dialog's own text changes from being used as filters.
 * ConnectionManager.ConnectionManagerDialogOpened is set to true on load and back to false on
 * close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.UI.Forms.Connection;

namespace FPMXLClient.Forms
{
    public partial class ConnectionManagerBasicDialog : BaseFormOkCancel
    {
        #region Properties

        /// <summary>
        /// Get the Selected User Connection
        /// </summary>
        public IUserConnection SelectedUserConnection
        {
            get
            {
                return ucConnectionManager.SelectedUserConnection;
            }
        }

        /// <summary>
        /// Only read in OnLoad, so callers must set it after construction and before the dialog is
        /// shown.
        /// </summary>
        public IUserConnection PreSelectedUserConnection { get; set; }

        public bool IsBPCMode
        {
            get
            {
                return ucConnectionManager.IsBPCMode;
            }
            set
            {
                ucConnectionManager.IsBPCMode = value;
                // The show-local checkbox is hidden whenever BPC mode is on.
                chbShowLocalConnections.Visible = !ucConnectionManager.IsBPCMode;
            }
        }

        public ConnectionDescriptor PartialConnectionDescriptor
        {
            get
            {
                return ucConnectionManager.PartialConnectionDescriptor;
            }
            set
            {
                // A non-null descriptor switches BPC mode on, which also hides the local checkbox;
                // assigning null leaves the current mode as it is.
                if (value != null)
                {
                    IsBPCMode = true;
                }
                ucConnectionManager.PartialConnectionDescriptor = value;
            }
        }

        /// <summary>
        /// The unique id of the connection used to filter connections list.
        /// </summary>
        public string ExclusiveConnectionUniqueId
        {
            get
            {
                return ucConnectionManager.ExclusiveConnectionUniqueId;
            }
            // Private, so only the constructors can set the exclusive id.
            private set
            {
                ucConnectionManager.ExclusiveConnectionUniqueId = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectionManagerBasicDialog(string exclusiveConnectionUniqueId)
        {
            InitializeComponent();
            // The id reaches the list control before any event is wired or any button state is
            // computed.
            ExclusiveConnectionUniqueId = exclusiveConnectionUniqueId;
            InitComponent();
        }
        public ConnectionManagerBasicDialog(BPCCredentials ssoCredentials)
        {
            InitializeComponent();
            // A fixed id is used here in place of a caller-supplied one; the SSO credentials are
            // only passed on after InitComponent has run.
            ExclusiveConnectionUniqueId = "NonExclusiveConnectionId";
            InitComponent();
            ucConnectionManager.SsoCredentials = ssoCredentials;
        }

        void InitComponent()
        {
            // The saved preference goes to both the checkbox and the list control before their
            // change handlers are attached, so this first assignment neither saves the preference
            // again nor runs chbShowLocalConnections_CheckedChanged.
            var show = UserPreferenceHelperBase.ShowLocalConnections;
            chbShowLocalConnections.Checked = show;
            ucConnectionManager.ShowLocalConnections = show;
            ucConnectionManager.SelectedUserConnectionChanged += ucConnectionManager_SelectedUserConnectionChanged;
            ucConnectionManager.ShowLocalConnectionsChanged += ucConnectionManager_ShowLocalConnectionsChanged;
            ucConnectionManager.ConnectionRequested += ucConnectionManager_ConnectionRequested;

            btDefault.Click += btDefault_Click;
            btEdit.Click += btEdit_Click;
            btNewConnection.Click += btNewConnection_Click;
            btRemove.Click += btRemove_Click;
            btAdvanced.Click += btAdvanced_Click;
            btCopy.Click += btCopy_Click;
            btnLocalOptions.Click += btnLocalOptions_Click;

            chbShowLocalConnections.CheckedChanged += chbShowLocalConnections_CheckedChanged;
            InitTextBoxFilter();

            // Sets the first button states, including whether the local options button is visible.
            EnableButtons();
        }

        #endregion Constructor

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Preselection happens here, not in the constructor, because
                // PreSelectedUserConnection is only known once the caller has set it.
                ucConnectionManager.PreSelectUserConnection(PreSelectedUserConnection);
                ConnectionManager.ConnectionManagerDialogOpened = true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the dialog still opens; if preselection
                // throws, the opened flag is not set.
                Logger.Error(LoggingCategory.UILayer, ex);
            }
        }

        void btnLocalOptions_Click(object sender, EventArgs e)
        {
            using (var dlg = new ChooseDataSourceFolders())
            {
                if (UIHelper.ShowDialog(dlg, this) == DialogResult.OK)
                {
                    // The list is reloaded only when the folder choice is confirmed, so new
                    // folders show up at once.
                    ucConnectionManager.RefreshList();
                }
            }
        }

        void ucConnectionManager_ConnectionRequested(object sender, EventArgs e)
        {
            // A connection request from the list acts like pressing OK, but only when OK is
            // enabled, i.e. the selection reports CanConnect.
            if (ButtonOkEnabled)
            {
                ButtonOk_Click(this, null);
            }
        }

        void ucConnectionManager_ShowLocalConnectionsChanged(object sender, EventArgs e)
        {
            // If this changes the checkbox, its CheckedChanged handler runs and writes the same
            // value back to the control; the new value is then saved as the user preference.
            chbShowLocalConnections.Checked = ucConnectionManager.ShowLocalConnections;
            UserPreferenceHelperBase.ShowLocalConnections = chbShowLocalConnections.Checked;
            UserPreferenceHelperBase.Save();
        }

        void chbShowLocalConnections_CheckedChanged(object sender, EventArgs e)
        {
            ucConnectionManager.ShowLocalConnections = chbShowLocalConnections.Checked;
            // The folder options button is only useful while local connections are listed, and
            // EnableButtons follows the same rule.
            if (ucConnectionManager.ShowLocalConnections)
            {
                btnLocalOptions.Visible = true;
            }
            else
            {
                btnLocalOptions.Visible = false;
            }
        }

        void btAdvanced_Click(object sender, EventArgs e)
        {
            using (ConnectionManagerAdvancedDialog dialog = new ConnectionManagerAdvancedDialog())
            {
                if (UIHelper.ShowDialog(dialog, this) == DialogResult.OK)
                {
                    // Close leaves this dialog's DialogResult unset, so a modal caller sees
                    // Cancel.
                    Close();
                }
            }
        }

        void btCopy_Click(object sender, EventArgs e)
        {
            // The cast to UserConnection means that any other IUserConnection type is silently
            // skipped, even when the button is enabled.
            var userConnection = SelectedUserConnection as UserConnection;
            if (userConnection != null && userConnection.CanBeDuplicated)
            {
                var copyConnection = userConnection.Copy();
                // Adds " (1)" until no name matches among the local and model connections, which
                // are reloaded on each pass. For example, "Prod" becomes "Prod (1)", and if that
                // name is taken it becomes "Prod (1) (1)".
                var copyName = copyConnection.Name + " (1)";
                bool isGoodName = false;
                while (!isGoodName)
                {
                    isGoodName = true;
                    var connections = UserConnectionManager.Instance.LoadUserConnections(ConnectionClass.Local, ConnectionClass.Model);
                    foreach (var connection in connections)
                    {
                        if (connection.Name == copyName)
                        {
                            isGoodName = false;
                            break;
                        }
                    }
                    if (!isGoodName)
                    {
                        copyName += " (1)";
                    }
                }

                copyConnection.Name = copyName;

                ucConnectionManager.Add(copyConnection);
            }
        }

        void ucConnectionManager_SelectedUserConnectionChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        void btRemove_Click(object sender, EventArgs e)
        {
            // Only a Yes answer removes the connection; the list is then reloaded from its source.
            if (MessageBoxControler.Show(Common.Properties.Resources.ConnectionManagerRemoveConfirm, Common.Properties.Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ucConnectionManager.RemoveCurrentConnection();
                ucConnectionManager.RefreshList();
            }
        }

        void btNewConnection_Click(object sender, EventArgs e)
        {
            // A null connection opens the dialog in create mode, and it gets the same BPC,
            // descriptor and exclusive id settings as this dialog.
            using (CreateEditConnectionDialog dialog = new CreateEditConnectionDialog(null))
            {
                dialog.IsBPCMode = IsBPCMode;
                dialog.PartialConnectionDescriptor = PartialConnectionDescriptor;
                dialog.ExclusiveConnectionUniqueId = ExclusiveConnectionUniqueId;
                DialogResult result = UIHelper.ShowDialog(dialog, this);
                if (result == DialogResult.OK)
                {
                    ucConnectionManager.Add(dialog.UserConnection);
                }
                else if (result == DialogResult.Cancel && FPMXlGlobals.LaunchUpdate)
                {
                    // Setting DialogResult on a modal form closes it, so cancelling during an
                    // update also closes this manager with Cancel.
                    DialogResult = DialogResult.Cancel;
                }
            }
        }

        void btEdit_Click(object sender, EventArgs e)
        {
            if (SelectedUserConnection != null)
            {
                using (CreateEditConnectionDialog dialog = new CreateEditConnectionDialog(SelectedUserConnection))
                {
                    dialog.IsBPCMode = IsBPCMode;
                    dialog.PartialConnectionDescriptor = PartialConnectionDescriptor;
                    dialog.ExclusiveConnectionUniqueId = ExclusiveConnectionUniqueId;
                    DialogResult result = UIHelper.ShowDialog(dialog, this);
                    if (result == DialogResult.OK)
                    {
                        // The edited copy replaces the current connection. The buttons are
                        // computed again because its capabilities, such as CanEdit or CanConnect,
                        // may have changed.
                        ucConnectionManager.UpdateCurrentConnectionBy(dialog.UserConnection);
                        ucConnectionManager.RefreshList();
                        EnableButtons();
                    }
                    else if (result == DialogResult.Cancel && FPMXlGlobals.LaunchUpdate)
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                }
            }
        }

        void btDefault_Click(object sender, EventArgs e)
        {
            ucConnectionManager.SetCurrentConnectionAsDefault();
        }

        void EnableButtons()
        {
            // Remove and Default need a persisted selection, Edit also needs the extension
            // manager's CanCreate, OK needs CanConnect, and New depends only on whether any
            // visible extension exists.
            bool isAConnectionSelected = ucConnectionManager.SelectedUserConnection != null;
            bool isPersisted = isAConnectionSelected && ucConnectionManager.SelectedUserConnection.IsPersisted;
            btNewConnection.Enabled = ConnectionManager.ExtensionManager.HasVisibleExtensions;
            btRemove.Enabled = isPersisted && ucConnectionManager.SelectedUserConnection.CanRemove;
            btEdit.Enabled = isAConnectionSelected && ucConnectionManager.SelectedUserConnection.CanEdit && ConnectionManager.ExtensionManager.CanCreate(ucConnectionManager.SelectedUserConnection);
            btDefault.Enabled = isPersisted;
            btCopy.Enabled = isAConnectionSelected && ucConnectionManager.SelectedUserConnection.CanBeDuplicated;
            ButtonOkEnabled = isAConnectionSelected && ucConnectionManager.SelectedUserConnection.CanConnect;
            btnLocalOptions.Visible = ucConnectionManager.ShowLocalConnections;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Cleared however the dialog closes, including when it closes after the advanced
            // dialog returns OK.
            ConnectionManager.ConnectionManagerDialogOpened = false;
        }

        public void StopKeepAlive()
        {
            // Forwards to the list control so that the code which owns this dialog can stop
            // keep-alive.
            ucConnectionManager.StopKeepAlive();
        }

        void InitTextBoxFilter()
        {
            // Applies the resource text for tbFilter again, which restores the grey prompt, and
            // subscribes the focus handlers.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionManagerBasicDialog));
            resources.ApplyResources(tbFilter, "tbFilter");
            tbFilter.ForeColor = SystemColors.GrayText;
            tbFilter.GotFocus += OnTbFilterGotFocus;
            tbFilter.LostFocus += OnTbFilterLostFocus;
        }

        void OnTbFilterLostFocus(object sender, EventArgs e)
        {
            // Re assign text if the tbFilter is empty
            if (string.IsNullOrEmpty(tbFilter.Text))
            {
                // The flag stops the restored prompt from reaching OnTbFilterTextChanged, so the
                // list keeps the filter from the last text the user typed, here an empty one.
                _areEventBlocked = true;
                tbFilter.GotFocus -= OnTbFilterGotFocus;
                tbFilter.LostFocus -= OnTbFilterLostFocus;
                InitTextBoxFilter();
                _areEventBlocked = false;
            }
        }

        void OnTbFilterTextChanged(object sender, EventArgs e)
        {
            if (_areEventBlocked)
            {
                return;
            }
            // Every text change re-filters the list with the full current text.
            ucConnectionManager.Filter(tbFilter.Text);
        }

        void OnTbFilterGotFocus(object sender, EventArgs e)
        {
            // Blocked so that clearing the prompt is not applied as a filter. The handler
            // unsubscribes itself, so a later focus does not wipe text the user has typed, and the
            // colour switches to normal text.
            _areEventBlocked = true;
            tbFilter.Text = string.Empty;
            tbFilter.GotFocus -= OnTbFilterGotFocus;
            tbFilter.ForeColor = SystemColors.ControlText;
            _areEventBlocked = false;
        }

        /// <summary>
        /// True only while the dialog itself is changing tbFilter.Text.
        /// </summary>
        bool _areEventBlocked;
    }
}
