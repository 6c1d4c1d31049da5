/*
 * Holds the state of a credentials-and-connection dialog as bindable properties, and raises
 * PropertyChanged only when a value really changes, so a bound form can enable or disable its
 * inputs. The current user connection is guarded by IsUserConnectionValid. While IsBPCMode is on,
 * only connections whose descriptor is a BPC10ConnectionDescriptor are accepted, and turning the
 * mode on drops an unsuitable current connection. ChangeUserConnection opens a picker seeded with
 * the mode, the current connection and the exclusive id, and adopts the choice only on OK. Cancel,
 * Confirm and Close only raise events for a listener to act on.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.Actions.Data;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.XLServices;
using FPMXLClient.XLServices.Data;
using System.ComponentModel;

namespace FPMXLClient.Forms.Classes
{
    public class UIConnectionCredentials : INotifyPropertyChanged
    {
        public event EventHandler CredentialsCanceled;
        public event EventHandler CredentialsConfirmed;
        public event EventHandler RequestClose;

        private bool _canChangeUserConnection;
        private bool _canConfirm;
        private bool _canEnterCredentials;
        private bool _canEnterLanguage;
        private UICrendentials _uiCredentials;
        private IUserConnection _userConnection;
        /// <summary>
        /// Starts true, so everything stays frozen until a caller clears it.
        /// </summary>
        private bool _freezeAll = true;
        private bool _isBPCMode;
        private string _exclusiveConnectionUniqueId;

        /// <summary>
        /// The connection is stored straight into the field, skipping the mode check; IsBPCMode is
        /// still false here, so the check would accept any value anyway.
        /// </summary>
        public UIConnectionCredentials(IUserConnection userConnection)
        {
            Credentials = new UICrendentials();
            // Only CanConfirm starts enabled; the other Can flags keep their default of false.
            CanConfirm = true;
            _userConnection = userConnection;
        }        

        /// <summary>
        /// A plain auto-property that raises no PropertyChanged, so bound controls do not see its
        /// changes.
        /// </summary>
        public bool Canceled { get; set; }

        public bool CanChangeUserConnection
        {
            get { return _canChangeUserConnection; }
            set
            {
                // Setting the same value again raises no notification, which keeps bound controls
                // from refreshing for nothing.
                if (_canChangeUserConnection != value)
                {
                    _canChangeUserConnection = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanChangeUserConnection));
                }
            }
        }

        public bool CanConfirm
        {
            get { return _canConfirm; }
            set
            {
                if (_canConfirm != value)
                {
                    _canConfirm = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanConfirm));
                }
            }
        }

        public bool CanEnterCredentials
        {
            get { return _canEnterCredentials; }
            set
            {
                if (_canEnterCredentials != value)
                {
                    _canEnterCredentials = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanEnterCredentials));
                }
            }
        }

        public bool CanEnterLanguage
        {
            get { return _canEnterLanguage; }
            set
            {
                if (_canEnterLanguage != value)
                {
                    _canEnterLanguage = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanEnterLanguage));
                }
            }
        }        

        public UICrendentials Credentials
        {
            get { return _uiCredentials; }
            private set
            {
                if (!ReferenceEquals(_uiCredentials, value))
                {
                    _uiCredentials = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.Credentials));
                }
            }
        }

        public bool FreezeAll
        {
            get { return _freezeAll; }
            set
            {
                if (_freezeAll != value)
                {
                    _freezeAll = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.FreezeAll));
                }
            }
        }

        public IUserConnection UserConnection
        {
            get { return _userConnection; }
            set
            {
                // A rejected value is dropped silently: the old connection stays and no change is
                // raised. Null always passes the check, and IsBPCMode depends on that to clear the
                // connection.
                if (!ReferenceEquals(_userConnection, value) && IsUserConnectionValid(value))
                {
                    _userConnection = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.UserConnection));
                }
            }
        }

        public bool IsBPCMode
        {
            get { return _isBPCMode; }
            set
            {
                if (_isBPCMode != value)
                {
                    _isBPCMode = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.IsBPCMode));

                    // Only turning the mode on can make the current connection invalid. For
                    // example, a non-BPC10 connection is replaced by null, which the setter
                    // accepts and announces. Turning the mode off leaves the connection as it is.
                    if (!IsUserConnectionValid(UserConnection))
                        UserConnection = null;
                }
            }
        }        

        public string ExclusiveConnectionUniqueId
        {
            get { return _exclusiveConnectionUniqueId; }
            set
            {
                // Unlike the other setters, this one notifies on every assignment, even when the
                // value is unchanged.
                _exclusiveConnectionUniqueId = value;
                OnPropertyChanged(PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.ExclusiveConnectionUniqueId));
            }
        }

        public void ChangeUserConnection()
        {
            // The picker is disposed when the using block ends, so its selection is read inside
            // the block.
            using (ConnectionManagerBasicDialog dialog = new ConnectionManagerBasicDialog(ExclusiveConnectionUniqueId))
            {
                dialog.IsBPCMode = IsBPCMode;
                dialog.PreSelectedUserConnection = UserConnection;
                if (UIHelper.ShowDialog(dialog) != DialogResult.OK)
                {
                    return;
                }
                // Goes through the validating setter, so a choice equal to the current one, or one
                // that fails the mode check, is ignored.
                UserConnection = dialog.SelectedUserConnection;
            }
        }

        public void Cancel()
        {
            // With no subscribers, cancelling does nothing at all.
            if (CredentialsCanceled != null)
            {
                CredentialsCanceled(this, EventArgs.Empty);
            }
        }

        public void Close()
        {
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }

        public void Confirm()
        {
            if (CredentialsConfirmed != null)
            {
                CredentialsConfirmed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns false only when the mode is on, a connection is given, and its descriptor is not
        /// a BPC10ConnectionDescriptor; null and any connection outside the mode are valid.
        /// </summary>
        private bool IsUserConnectionValid(IUserConnection userconnection)
        {
            if (IsBPCMode && userconnection != null && !(userconnection.ConnectionDescriptor is BPC10ConnectionDescriptor))
                return false;

            return true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
