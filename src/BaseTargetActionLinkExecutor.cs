/*
 * Runs an action link against a server. Each executor starts from a clone of the manager's server
 * descriptor, stamps it with the link's appset and cube, logs on through SSO, makes the descriptor
 * active and pushes the link's member context into the current view. DoExecute drives this order:
 * connection, active descriptors, ActiveTargetActionLink, current view, then the capability check.
 * Derived executors change how the connection becomes active by overriding
 * SetActiveConnectionAndApplication. OverrideContext reapplies only the context, and only when the
 * connection is already open.
 */
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.BPCProxy.Common.Wcf;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.XLServices.Data.Actions;
using System;
using System.Linq;
using FPMXLClient.Logging;
using FPMXLClient.AddInState;

namespace FPMXLClient
{
    public class BaseTargetActionLinkExecutor<TActionLink> : TargetActionLinkExecutor<TActionLink>, IOfficeTargetActionLinkExecutor
        where TActionLink : IActionLink
    {
        #region fields

        private ConnectionDescriptor _connectionDescriptor;

        #endregion

        #region members

        protected ActionsManager ActionsManager { get; private set; }

        /// <summary>
        /// Null whenever there is no action context or its Cube is null or empty; callers test for
        /// null or empty before selecting an application.
        /// </summary>
        protected string ApplicationName
        {
            get
            {
                string applicationName = null;

                if (ActionLink.ActionContext != null && !string.IsNullOrEmpty(ActionLink.ActionContext.Cube))
                {
                    applicationName = ActionLink.ActionContext.Cube;
                }
                return applicationName;
            }
        }

        protected ConnectionDescriptor ConnectionDescriptor
        {
            get { return _connectionDescriptor; }
            set { _connectionDescriptor = value; }
        }

        #endregion

        #region constructors

        public BaseTargetActionLinkExecutor(ActionsManager actionsManager, TActionLink actionLink)
            : base(actionLink)
        {
            ActionsManager = actionsManager;
            // Works on a clone, so the appset and application properties set below go onto this
            // executor's descriptor object rather than the manager's own.
            this.ConnectionDescriptor = (ConnectionDescriptor)actionsManager.ServerConnectionDescriptor.Clone();

            // This virtual call runs before any derived constructor body, so an override still
            // sees derived fields at their defaults.
            UpdateConnectionDescriptorFromActions(actionsManager);

        }

        #endregion

        #region methods

        protected virtual void UpdateConnectionDescriptorFromActions(ActionsManager actionsManager)
        {
            // The appset is always stamped; apptypename is stamped only when the link names a
            // cube, otherwise the value from the clone stays.
            ConnectionDescriptor.SetProperty(ConnectionProperty.appsetname, ActionLink.Appset);

            if (!String.IsNullOrEmpty(ApplicationName))
            {
                ConnectionDescriptor.SetProperty(ConnectionProperty.apptypename, ApplicationName);
            }
        }

        public virtual void Clean()
        {
            if (ActionLink.RelatedActionLinks == null || ActionLink.RelatedActionLinks.Length <= 0)
            {
                return;
            }

            // Only related links that implement IOfficeRelatedActionLinkExecutor are cleaned; the
            // others are skipped silently.
            foreach (IOfficeRelatedActionLinkExecutor relatedActionLink in ActionLink.RelatedActionLinks.OfType<IOfficeRelatedActionLinkExecutor>())
            {
                relatedActionLink.Clean();
            }
        }

        public void CheckSecurity()
        {
            if (!AddInBpcSecurityManager.HasCapability(BpcTasks.UseAddinInExcel))
            {
                throw new UnauthorizedException();
            }
        }

        protected virtual void ApplyActionContext()
        {
            // Apply CurrentView according to Action context
            SetCurrentView();
        }

        public override void OverrideContext()
        {
            // Applies the context only when some connection is active and this link's descriptor
            // is already open; otherwise it does nothing.
            if (ConnectionManager.HasActiveConnection() && ConnectionManager.IsConnectionOpened(ConnectionDescriptor))
            {
                ApplyActionContext();
            }
        }

        protected override void DoExecute()
        {
            using (PerformanceTrace.StartMethodTrace("BaseTargetActionLinkExecutor DoExecute"))
            {
                // Get Connection
                if (GetConnection() == null)
                {
                    // A failed logon ends execution quietly: no descriptor is made active, no
                    // context is applied and no exception is raised.
                    return;
                }

                // Set ActiveConnection (corresponding to Action)
                SetActiveConnectionAndApplication();

                // Set before the context is applied and before CheckSecurity, so if the capability
                // check throws, the active descriptor, this link and the current view are already
                // in place.
                this.ActionsManager.ActiveTargetActionLink = ActionLink;

                // Apply Action context
                ApplyActionContext();

                // Check security
                CheckSecurity();
            }
        }

        protected IUserConnection GetConnection()
        {
            bool isFriendlyNameAllowed;
            // Looks up the persisted user connection for a copy of the descriptor; the
            // friendly-name flag it reports is not used here.
            IUserConnection connection = UserConnectionManager.Instance.TryGetPersistedUserConnection(
                ConnectionDescriptor.Clone() as ConnectionDescriptor,
                true, out isFriendlyNameAllowed);

            // As we may have to proceed several connection retry in the online logon mode, we can't use IConnectionManager.GetConnection service method.
            LogonController logonController = new LogonController();
            // Logs on with the manager's pending SSO credentials. On success the credentials are
            // cleared so later executions don't reuse them, and the connection is returned. On
            // failure the credentials are kept and null is returned.
            if (logonController.BPCInteractiveLogonWithSSO(connection, ActionsManager.SSOCredentials))
            {
                // Reset SSO token
                ActionsManager.SSOCredentials = null;
                return connection;
            }

            return null;
        }

        protected virtual void SetActiveConnectionAndApplication()
        {
            ConnectionManager.SetActiveConnectionDescriptor(ConnectionDescriptor);

            if (!String.IsNullOrEmpty(ApplicationName))
            {
                // BPC Cloud backward compatibility: workaround to manage web_appset's application with no appset_id (e.g: webreports).
                ConnectionManager.SetActiveApplicationName(ApplicationName);

                // Data Manager and file management follow the active descriptor only for BPC
                // descriptors that are not Nova.
                if (ConnectionManager.ActiveConnectionDescriptor != null && ConnectionManager.ActiveConnectionDescriptor.IsBpc() && !ConnectionManager.ActiveConnectionDescriptor.IsNova())
                {
                    ConnectionManager.DataManagerConnectionDescriptor = ConnectionManager.ActiveConnectionDescriptor;
                    ConnectionManager.FilesManagementConnectedServerDescriptor = ConnectionManager.ActiveConnectionDescriptor;
                }

                // Because && binds tighter than ||, books follow the active descriptor for BPC
                // non-Nova descriptors and for any non-REST one. For example, a non-BPC, non-REST
                // descriptor qualifies, while a BPC Nova REST one does not.
                if (ConnectionManager.ActiveConnectionDescriptor != null && (ConnectionManager.ActiveConnectionDescriptor.IsBpc() && !ConnectionManager.ActiveConnectionDescriptor.IsNova() || !ConnectionManager.ActiveConnectionDescriptor.IsRest()))
                {
                    ConnectionManager.BooksConnectionDescriptor = ConnectionManager.ActiveConnectionDescriptor;
                }
            }
        }

        /// <summary>
        /// Public entry that runs only the activation step, including any derived override.
        /// </summary>
        public override void DoSetActiveConnectionAndApplication()
        {
            SetActiveConnectionAndApplication();
        }

        private void SetCurrentView()
        {
            if (ActionLink.ActionContext == null)
            {
                return;
            }

            IConnection connection = ConnectionManager.GetConnection(ConnectionDescriptor);
            // This is a direct cast, so an application of another type throws
            // InvalidCastException; a null result ends the method and leaves the view unchanged.
            OlapApplication application = (OlapApplication)connection.GetApplication(ActionLink.ActionContext.Cube);
            if (application == null)
            {
                return;
            }

            foreach (Dimension dimension in application.GetDimensionList())
            {
                // Dimensions for which the context yields no member keep their current view;
                // matched members are set only at the Local level.
                Member member = ActionLink.ActionContext.GetMemberFromDimension(dimension, application);
                if (member != null)
                {
                    dimension.SetCurrentViewMemberId(CurrentViewLevel.Local, member.ID, application);
                }
            }
        }

        #endregion
    }
}
