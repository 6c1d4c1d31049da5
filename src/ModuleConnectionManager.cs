using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.Office;
using System.Linq;

#pragma warning disable 1591 // Missing XML comment warnings

namespace FPMXLClient
{
    ///<summary>
    /// Base class for all clients that need specific connections, or a connection filtered in a certain way
    ///</summary>
    public abstract class ModuleConnectionManager
    {
        #region Abstract Methods & Properties

        public abstract ConnectionDescriptor ConnectionDescriptor { get; protected set; }
        protected abstract bool IsConnected();

        #endregion Abstract Methods & Properties

        protected ModuleConnectionManager()
        {
        }

        /// <summary>
        ///  Call this to validate that the current connection is valid and connected. If there is none, it will try to connect to one,
        /// or ask the user to choose one if there is more than one candidate
        /// </summary>
        public bool Check()
        {        
            if (IsConnected())
                return true;

            List<IUserConnection> userConnections = GetFilteredListOfUserConnections();

            if (userConnections == null || userConnections.Count == 0)
                return false;

            if (userConnections.Count == 1)
            {
                ConnectionDescriptor = (ConnectionDescriptor) userConnections[0].ConnectionDescriptor.Clone();
                return true;
            }

            return ChangeConnection();
        }

        public bool ChangeConnection()
        {
            List<IUserConnection> userConnections = GetFilteredListOfUserConnections();
            return ChangeConnection(userConnections);
        }

        #region Overridable Helpers

        ///<summary>
        /// Apply a filter to the connections. Basic implementation does NO filtering
        ///</summary>
        ///<param name="userConnections"></param>
        protected virtual void FilterConnections(List<IUserConnection> userConnections){}

        internal static bool DisplayUnpersistedConnectionsForOtherApplications(IUserConnection userConnection)
        {
            return userConnection.IsConnected && !userConnection.IsPersisted;
        }

        #endregion Overridable Helpers

        #region Private Helpers

        private List<IUserConnection> GetFilteredListOfUserConnections()
        {
            List<IUserConnection> userConnections = UserConnectionManager.Instance.LoadAllUserConnections() ?? new List<IUserConnection>();
            UserConnectionManager.Instance.InsertUserConnectionsForOtherApplications(userConnections, DisplayUnpersistedConnectionsForOtherApplications);
                
            if (userConnections.Count == 0)
                return userConnections;

            userConnections.RemoveAll(uc => !uc.IsConnected);

            //module specific filter
            FilterConnections(userConnections);

            return userConnections;
        }

        private bool ChangeConnection(List<IUserConnection> userConnections)
        {
            if (userConnections == null || userConnections.Count == 0)
                return false;

            using (ConnectionManagerLightDialog form = new ConnectionManagerLightDialog("NonExclusiveConnectionId"))
            {
                form.UserConnectionsSource = userConnections;
                form.PreSelectedUserConnection = userConnections.FirstOrDefault(uc => uc.ConnectionDescriptor.Equals(ConnectionDescriptor));

                if (UIHelper.ShowDialog(form) != DialogResult.OK)
                    return false;

                ConnectionDescriptor = (ConnectionDescriptor) form.SelectedUserConnection.ConnectionDescriptor.Clone();
            }
            return true;
        }

        #endregion Private Helpers
    }
}
