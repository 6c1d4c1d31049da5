/*
 * Wraps an IUserConnection for display in connection lists. It exposes the name, the server
 * display name, the default and persisted flags, and whether ConnectionManager has its descriptor
 * opened. Equality and hashing delegate to the wrapped connection.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;

#pragma warning disable 1591 // Missing XML comment warnings

namespace FPMXLClient.Forms.Classes
{ 
    public class UserConnectionUIWrapper
    {
        #region Properties
        public string ConnectionName { get { return UserConnection.Name; } }
        public string ServerName { get { return UserConnection.ConnectionDescriptor.GetDisplayName(); } }
        /// <summary>
        /// Compared against the stored default Id on every read, so it follows later changes to the
        /// default.
        /// </summary>
        public bool IsDefault { get { return UserConnection.Id == UserPreferenceHelperBase.DefaultConnectionId; } }
        public bool IsConnected { get { return ConnectionManager.IsConnectionOpened(UserConnection.ConnectionDescriptor); } }
        public bool IsPersisted { get { return UserConnection.IsPersisted; }}
        public IUserConnection UserConnection { get; private set; }
        #endregion

        #region Constructor
        public UserConnectionUIWrapper(IUserConnection userConnection)
        {
            // The object casts force reference null checks that skip any overloaded == operator;
            // both checks run before assignment, so at construction the connection and its
            // descriptor are non-null.
            if ((object)userConnection == null)
                throw new InvalidArgException("Invalid User Connection");
            if ((object)userConnection.ConnectionDescriptor == null)
                throw new InvalidArgException("Invalid Connection Descriptor");
            
            UserConnection = userConnection;
        }
        #endregion

        public override bool Equals(object obj)
        {
            UserConnectionUIWrapper sw = obj as UserConnectionUIWrapper;
            // Wrappers of equal connections are equal, which matches GetHashCode below for
            // lookups.
            return sw != null && UserConnection.Equals(sw.UserConnection);
        }

        public override int GetHashCode()
        {
            return UserConnection.GetHashCode();
        }
    }
}
