/*
 * Connects a quick-launch action link to a saved user connection and makes that connection active.
 * DoExecute loads the saved EVDRE and NOVA user connections and keeps those whose server URL,
 * environment and connection class equal the executor's current descriptor. It picks the default
 * connection or, when the descriptor names an application, the first match. A found connection is
 * logged on with the action manager's SSO credentials; otherwise the basic connection dialog lets
 * the user choose one. On success the chosen descriptor replaces the executor's and becomes
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Actions.Data;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer.Classes;

namespace FPMXLClient
{
    public class QuickLaunchActionLinkExecutor : BaseTargetActionLinkExecutor<QuickLaunchActionLink>, IOfficeTargetActionLinkExecutor
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        public override void Clean()
        {

        }

        #region Constructor

        public QuickLaunchActionLinkExecutor(ActionsManager actionsManager, QuickLaunchActionLink actionLink) : base(actionsManager, actionLink)
        {
        }
        #endregion Constructor

        #region Start

        protected override void DoExecute()
        {
            IUserConnection userConnection = null;

            UserConnectionManager ucManager = UserConnectionManager.Instance;
            // Only EVDRE and NOVA connections are candidates. The filter below compares server URL
            // and environment with string ==, which is ordinal and treats two null values as
            // equal.
            List<IUserConnection> userConnectionList = ucManager.LoadUserConnections(ConnectionClass.EVDRE, ConnectionClass.NOVA);            

            //filter userconnection with the current activeconnection desciptor
            userConnectionList = userConnectionList.Where(p => p.ConnectionDescriptor.GetProperty(ConnectionProperty.ServerURL) == ConnectionDescriptor.GetProperty(ConnectionProperty.ServerURL) &&
                p.ConnectionDescriptor.GetProperty(ConnectionProperty.Environment) == ConnectionDescriptor.GetProperty(ConnectionProperty.Environment) && p.ConnectionDescriptor.ConnClass == ConnectionDescriptor.ConnClass).ToList();
            if (userConnectionList.Count > 0)
            {
                string defconnId = UserPreferenceHelperBase.DefaultConnectionId;
                foreach (IUserConnection conn in userConnectionList)
                {
                    // The default connection wins when its id is among the matches; ids are
                    // compared with ordinal string equality.
                    if (conn.Id == defconnId)
                    {
                        userConnection = conn;
                        break;
                    }
                }
                // Without a default match, the first candidate is used only when the descriptor
                // has a non-empty Application; otherwise the dialog is shown.
                if (userConnection == null && !string.IsNullOrEmpty(ConnectionDescriptor.GetProperty(ConnectionProperty.Application)))
                {
                    userConnection = userConnectionList[0];
                }
            }
            if (userConnection != null)
            {
                // Connect with user connection
                LogonController logonController = new LogonController();
                // A successful logon drops the stored SSO credentials, while a failed one returns
                // and leaves the executor's descriptor unchanged.
                if (logonController.BPCInteractiveLogonWithSSO(userConnection, this.ActionsManager.SSOCredentials))
                {
                    this.ActionsManager.SSOCredentials = null;
                }
                else
                {
                    return;
                }
            }
            else
            {
                using (ConnectionManagerBasicDialog connDialog = new ConnectionManagerBasicDialog(this.ActionsManager.SSOCredentials))
                {
                    DialogResult result;
                    // The as cast yields null when the current descriptor is not a
                    // BPC10ConnectionDescriptor.
                    connDialog.PartialConnectionDescriptor = ConnectionDescriptor as BPC10ConnectionDescriptor;
                    result = UIHelper.ShowDialog(connDialog);
                    if (result == DialogResult.OK)
                    {
                        // StopKeepAlive is called on both the OK and cancel paths before the
                        // dialog is disposed. On cancel, userConnection stays null, so nothing is
                        // updated below.
                        connDialog.StopKeepAlive();
                        LogonController logonController = new LogonController(false);
                        userConnection = connDialog.SelectedUserConnection;
                        if (!logonController.BPCInteractiveLogonWithSSO(userConnection, this.ActionsManager.SSOCredentials))
                            return;
                    }
                    else
                    {
                        connDialog.StopKeepAlive();
                    }
                }
            }
            //update current connection descriptor
            if (userConnection != null)
            {
                this.ConnectionDescriptor = userConnection.ConnectionDescriptor;
                this.SetActiveConnectionAndApplication();
            }
        }

        #endregion Start
    }
}
