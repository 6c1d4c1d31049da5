/*
 * Picks server URLs for the connection UI and collects logon credentials. GetTemplateUrlOf and
 * GetUrlsOfType build URL choices: the first tries a provider default and then the
 * BaseTemplateUrlBPC app setting, and the second reads the shared ListUrls field. GetCredentials
 * branches on the descriptor's connection class. It may reuse credentials from an initialized
 * connection on the same server, read them from the connection string, or prompt through
 * CredentialsDialog. CheckNoSSOCredentials handles the stored-or-prompt step for GeneralHTTP
 * connections.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.Utils
{
    public static class ConnectionUIHelper
    {
        /// <summary>
        /// Shared list read by GetUrlsOfType. Nothing in this class assigns it, so callers must set
        /// it before that call, or the LINQ Where throws on a null source.
        /// </summary>
        public static List<UserConnectionUIWrapper> ListUrls;

        /// <summary>
        /// Returns empty for a null class. Otherwise it returns the provider's default URL, or the
        /// BaseTemplateUrlBPC app setting if there is no default, or empty when neither has a
        /// value.
        /// </summary>
        public static string GetTemplateUrlOf(ConnectionClass? type)
        {
            if (!type.HasValue)
            {
                return string.Empty;
            }
            var urlOfType = ProviderSupport.GetDefaultUrl(type.Value);
            if (!string.IsNullOrEmpty(urlOfType))
            {
                return urlOfType;
            }
            // The settings indexer returns null for a missing key, which the check below handles.
            KeyValueConfigurationElement keyValueConfigurationElement = ConfigurationHelper.Configuration.AppSettings.Settings["BaseTemplateUrlBPC"];
            if (keyValueConfigurationElement != null)
            {
                return keyValueConfigurationElement.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Collects distinct, non-empty ServerUrl values from ListUrls entries that have a
        /// connection descriptor, limited to the given class; a null class takes every entry.
        /// Example: URLs "b", "a", "b", "" give ["a", "b"].
        /// </summary>
        public static List<string> GetUrlsOfType(ConnectionClass? type)
        {
            var lisUrls = new List<string>();

            // Entries without a UserConnection or descriptor are dropped here so the loop below
            // can dereference them.
            var uConnsWrapper = type.HasValue ?
                ListUrls.Where(uc => uc.UserConnection != null && uc.UserConnection.ConnectionDescriptor != null && uc.UserConnection.ConnectionDescriptor.ConnClass == type.Value).ToList()
                : ListUrls.Where(uc => uc.UserConnection != null && uc.UserConnection.ConnectionDescriptor != null).ToList();

            foreach (var item in uConnsWrapper)
            {
                var url = item.UserConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ServerUrl);
                if (!lisUrls.Contains(url) && !string.IsNullOrEmpty(url))
                {
                    lisUrls.Add(url);
                }
            }
            // Sorted with the default string comparer, so the order is culture-sensitive.
            lisUrls.Sort();

            return lisUrls;
        }

        /// <summary>
        /// Returns the credentials corresponding to the given connection descriptor (including CurrCubeInfo)
        /// </summary>
        [Obsolete("Please use the LogonController class")]
        public static bool GetCredentials(ConnectionDescriptor connectionDescriptor, out Credentials credentials)
        {
            credentials = null;

            //For Embedded Credentials we ask him
            if (connectionDescriptor.ConnClass == ConnectionClass.ODBORemote)
            {
                // The CubeInfo value is passed to a lookup by file name; a null result aborts with
                // an exception instead of returning false.
                string connectionString = connectionDescriptor.GetProperty(ConnectionProperty.CubeInfo);
                var currCubeInfo = ConnectionFileUtils.GetConnectionCubeInfoFromFileName(connectionString);

                if (currCubeInfo == null)
                {
                    throw new Exception("currCubeInfo == null)");
                }

                // Only MSAS providers prompt here; any other provider falls through to the empty
                // credentials at the end.
                if (currCubeInfo.GetProviderType() == PROVIDER_TYPE.PROVIDER_MSAS)
                {
                    bool useExtendedProperties = ProviderSupport.UseExtendedPtiesForConnection(currCubeInfo.GetProviderName());

                    string title = string.Format(Common.Properties.Resources.IDS_ODBO_CREDENTIALS, currCubeInfo.GetProviderName());
                    using (CredentialsDialog credentialsDialog = new CredentialsDialog(currCubeInfo.GetServerName(), useExtendedProperties, title))
                    {
                        if (UIHelper.ShowDialog(credentialsDialog) == System.Windows.Forms.DialogResult.OK)
                        {
                            string boeServer = UserPreferenceHelperBase.BOEServer;

                            string defaultCredentials = null;
                            string user = string.Empty;
                            string password = string.Empty;

                            // The dialog's user and password are kept unless the provider supports
                            // BOE and the BOE server preference is anything but the empty string;
                            // in that case both stay empty and defaultCredentials stays null.
                            if (!ProviderSupport.HasCapability(currCubeInfo.GetProviderName(), ProviderCapability.SupportsBOE) || boeServer == string.Empty)
                            {
                                user = credentialsDialog.User;
                                password = credentialsDialog.Password;
                            }

                            credentials = new Credentials(user, password, defaultCredentials);

                            if (ProviderSupport.UseExtendedPtiesForConnection(currCubeInfo.GetProviderName()))
                            {
                                // The chosen language goes onto the cube info object, not into the
                                // returned credentials.
                                currCubeInfo.BWLanguage = credentialsDialog.LanguageCode;
                            }

                            return true;
                        }

                        // A cancelled dialog returns false with credentials still null.
                        return false;
                    }
                }
            }
            //For Embedded Credentials we ask him.
            else if (connectionDescriptor.ConnClass == ConnectionClass.Enterprise || connectionDescriptor.ConnClass == ConnectionClass.Mobile)
            {
                // If any initialized connection's descriptor is on the same server, its
                // credentials are returned and no dialog is shown; the first match wins.
                var initializedConnexions = ConnectionManager.GetAllInitializedConnections();

                var listOfFPMDS = initializedConnexions.Select(p => p.Key).ToList();

                var enterpriseAlreadyUsed = listOfFPMDS.FirstOrDefault(p => ConnectionDescriptor.AreOnSameServer(p, connectionDescriptor));
                if (enterpriseAlreadyUsed != null)
                {
                    credentials=initializedConnexions[enterpriseAlreadyUsed].GetCredentials();
                    return true;
                }
                // The persisted connection's name, when one is found, becomes the dialog title;
                // otherwise the title is empty.
                var connectionName = string.Empty;
                var uConn = UserConnectionManager.Instance.TryGetPersistedUserConnection(connectionDescriptor);
                if (uConn != null) connectionName = uConn.Name;

                using (CredentialsDialog credentialsDialog = new CredentialsDialog(connectionDescriptor.GetProperty(ConnectionProperty.ServerUrl), false, connectionName))
                {
                    if (UIHelper.ShowDialog(credentialsDialog) == System.Windows.Forms.DialogResult.OK)
                    {
                        credentials = new Credentials(credentialsDialog.User, credentialsDialog.Password, string.Empty);
                        return true;
                    }
                    credentials = null;
                    return false;
                }
            }
            else if (connectionDescriptor.ConnClass == ConnectionClass.GeneralHTTP)
            {
                var alias = connectionDescriptor.GetProperty(ConnectionProperty.Alias);
                var connectionString = connectionDescriptor.GetProperty(ConnectionProperty.ConnectionString);

                // Parses the stored connection string; an empty one throws rather than returning
                // false.
                var connStringHelper = new ConnectionString(connectionString);

                if (connStringHelper.IsEmpty())
                {
                    throw new Exception("The connection string is empty.");
                }

                string userId = connStringHelper.GetUserId();
                string password = connStringHelper.GetPassword();
                string language = string.Empty;
                bool credentialAsked = false;

                // Prompting happens only when the provider lacks BOE support and the string is
                // missing the user or the password.
                if (!ProviderSupport.HasCapability(connStringHelper.GetProvider(), ProviderCapability.SupportsBOE))
                {
                    if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(password))
                    {
                        // CheckNoSSOCredentials fills userId, password and language by reference,
                        // from a stored descriptor or from a dialog.
                        if (CheckNoSSOCredentials(alias, connectionString, ref userId, ref password, ref language, ref credentialAsked))
                        {
                            // For providers that use extended properties, the language is written
                            // into the connection string and saved back on the descriptor.
                            if (ProviderSupport.UseExtendedPtiesForConnection(connStringHelper.GetProvider()))
                            {
                                connStringHelper.SetBWLanguage(language);
                                connectionDescriptor.SetProperty(
                                    ConnectionProperty.ConnectionString,
                                    connStringHelper.GetConnectionString());
                            }

                            credentials = new Credentials(userId, password, null);
                            return true;
                        }
                        else
                        {
                            credentials = null;
                            return false;
                        }
                    }
                }
            }

            // Reached by classes with no branch, by ODBORemote with a non-MSAS provider, and by
            // GeneralHTTP when the provider supports BOE or the string already holds both user and
            // password. All of these return true with empty credentials.
            credentials = new Credentials(string.Empty, string.Empty, string.Empty);
            return true;
        }


        /// <summary>
        /// Takes decrypted credentials cached under the alias if there are any. Otherwise it shows
        /// a dialog prefilled with the incoming values. credentialsAsked becomes true only after an
        /// accepted prompt. It returns false on an empty connection string, a cancelled dialog or
        /// any exception, and the exception is logged.
        /// </summary>
        private static bool CheckNoSSOCredentials(string dataSourceAlias, string connectionString, ref string userId, ref string password, ref string language, ref bool credentialsAsked)
        {
            credentialsAsked = false;

            try
            {
                Credentials userConnectionDescriptor = null;
                // A cached descriptor for the alias means the user is not asked again.
                if (ConnectionManager.TryGetUserConnectionDesc(dataSourceAlias, ref userConnectionDescriptor))
                {
                    userId = userConnectionDescriptor.GetUserDecrypt();
                    password = userConnectionDescriptor.GetPasswordDecrypt();
                    language = userConnectionDescriptor.Language;
                }
                else
                {
                    #region Get Database credentials (only had to happen once)

                    ConnectionString connectionStringHelper = new ConnectionString(connectionString);

                    if (connectionStringHelper.IsEmpty())
                    {
                        return false;
                    }

                    string title;

                    // Extended-property providers show the extended properties as the dialog's
                    // first argument; others show the server name.
                    if (ProviderSupport.UseExtendedPtiesForConnection(connectionStringHelper.GetProvider()))
                    {
                        title = connectionStringHelper.GetExtendedProperties();
                    }
                    else
                    {
                        title = connectionStringHelper.GetServerName();
                    }

                    bool useExtendedProperties = ProviderSupport.UseExtendedPtiesForConnection(connectionStringHelper.GetProvider());

                    var dialogTitle = string.Format(Common.Properties.Resources.IDS_ODBO_CREDENTIALS,
                                                                    connectionStringHelper.GetProvider());

                    using (CredentialsDialog credentialsDialog = new CredentialsDialog(title, useExtendedProperties, dialogTitle))
                    {
                        // Prefilling lets the user keep whatever part of the credentials the
                        // connection string already held.
                        credentialsDialog.User = userId;
                        credentialsDialog.Password = password;
                        if (useExtendedProperties)
                        {
                            credentialsDialog.LanguageCode = language;
                        }

                        if (UIHelper.ShowDialog(credentialsDialog) != System.Windows.Forms.DialogResult.OK)
                        {
                            return false;
                        }

                        userId = credentialsDialog.User;
                        password = credentialsDialog.Password;
                        // Language is copied back only when the dialog showed the language field,
                        // so otherwise the incoming value is kept.
                        if (useExtendedProperties)
                        {
                            language = credentialsDialog.LanguageCode;
                        }
                    }
                    credentialsAsked = true;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Temp, ex);
                return false;
            }
            return true;
        }

    }
}
