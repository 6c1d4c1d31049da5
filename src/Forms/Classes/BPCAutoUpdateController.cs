/*
 * Implements the auto-update controller for a BPC10Connection. CheckNewUpdate sends the add-in's
 * file version to the server and picks one package from the updates it returns. It then sets the
 * state from the package's update policy, from whether the user asked for the check, and from the
 * user's answer to a prompt. The connection is kept only when the state is not NoUpdate, because
 * the download and DisconnectAndClear both need it. The download pulls the package chunk by chunk
 * into the temp file named by the base class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using FPMXLClient.Common;
using FPMXLClient.Common.AutoUpdate;
using FPMXLClient.Connection;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer.UI;
using FPMXLClient.Logging;

namespace FPMXLClient.Forms.Classes
{
    using Properties = FPMXLClient.Common.Properties;

    class BPCAutoUpdateController : AutoUpdateControllerImpl
    {
        #region Public methods

        public override void CheckNewUpdate(object connectionObj, bool userAction)
        {
            if (connectionObj == null || !(connectionObj is BPC10Connection))
            {
                throw new ArgumentException();
            }

            BPC10Connection bpcConnection = connectionObj as BPC10Connection;

            try
            {
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(currentAssembly.Location);
                // The file version of the executing assembly is what the server receives to decide
                // which updates apply.
                string addInVersion = fvi.FileVersion;

                MaintenancePackage[] packages = bpcConnection.GetAvailableUpdates(addInVersion);
                MaintenancePackage activeMaintenancePackage = GetActiveMaintenancePackage(packages);
                ProcessMaintenancePackage(activeMaintenancePackage, userAction);

                if (_state != AutoUpdateState.NoUpdate)
                {
                    _connectionObj = connectionObj;
                }
            }
            catch (Exception)
            {
                //log error
                _state = AutoUpdateState.NoUpdate;
                Logger.Error(LoggingCategory.AutoUpdate, string.Format("An error occured while checking for new updates on '{0}'.", bpcConnection.ServerUrl));
            }
        }

        public override void DisconnectAndClear()
        {
            // A connection exists only if a prior check ended in a state other than NoUpdate;
            // otherwise this throws.
            if (_connectionObj == null || !(_connectionObj is BPC10Connection))
            {
                throw new ArgumentException();
            }
            BPC10Connection bpcConnection = _connectionObj as BPC10Connection;
            bpcConnection.Disconnect();
            Clear();
        }

        #endregion

        #region Protected methods

        protected override void DisconnectAll()
        {
            // Closes every connection known to ConnectionManager, not only the one used for the
            // update.
            ConnectionManager.CloseAllConnections();
        }

        protected override string DownloadUpdatePackage()
        {
            if (_connectionObj == null || !(_connectionObj is BPC10Connection))
            {
                throw new ArgumentException();
            }

            // Chunk numbering starts at 1 and rises by one per request.
            int chunkIdx = 1;

            BPC10Connection bpcConnection = _connectionObj as BPC10Connection;
            string tempPath = GetPackageLocalFileName(true);

            // FileMode.Create truncates any earlier file for the same version, so a repeated
            // download does not append to old bytes.
            using (FileStream fStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
            {
                MaintenancePackageChunk chunk;
                // At least one chunk is requested; the loop ends when the server marks a chunk
                // Completed, and that chunk's content is still written. Chunks with null or empty
                // content are skipped.
                do
                {
                    chunk = bpcConnection.GetUpdateChunk(_package.Version, chunkIdx++);
                    if (chunk.Content != null && chunk.Content.Length > 0)
                    {
                        fStream.Write(chunk.Content, 0, chunk.Content.Length);
                    }
                }
                while (!chunk.Completed);
            }

            return tempPath;
        }
        
        #endregion

        #region private methods

        /// <summary>
        /// Maps policy and trigger to a prompt. A user policy on an automatic check shows a Yes/No
        /// box the user can hide. Auto always shows Yes/No. Force on an automatic check shows
        /// OK/Cancel, and refusing sets UpdateRefused. A user-triggered check under User or Force
        /// uses the plain Yes/No prompt.
        /// </summary>
        private void ProcessMaintenancePackage(MaintenancePackage activeMaintenancePackage, bool userAction)
        {
            if (activeMaintenancePackage == null)
            {
                if (userAction)
                {
                    // some suggest that we should warning if there are no updates
                    MessageBoxControler.Show(Properties.Resources.AutoUpdate_NoAvailableUpdate, Properties.Resources.AutoUpdate_WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            switch (activeMaintenancePackage.UpdatePolicy)
            {
                case MaintenancePackage.UpdatePolicyEnum.User:
                    if (userAction)
                    {
                        ProcessAutoUpdatePackage(activeMaintenancePackage);
                    }
                    else
                    {
                        ProcessUserUpdatePackage(activeMaintenancePackage);
                    }
                    break;
                
                case MaintenancePackage.UpdatePolicyEnum.Auto:
                    ProcessAutoUpdatePackage(activeMaintenancePackage);
                    break;

                case MaintenancePackage.UpdatePolicyEnum.Force:
                    if (userAction)
                    {
                        ProcessAutoUpdatePackage(activeMaintenancePackage);
                    }
                    else
                    {
                        ProcessForceUpdatePackage(activeMaintenancePackage);
                    }
                    break;
            }

            // The package is stored whatever the outcome, even when the state ends as NoUpdate.
            _package = activeMaintenancePackage;
        }

        private void ProcessForceUpdatePackage(MaintenancePackage activeMaintenancePackage)
        {
            // In silent mode a forced update counts as refused rather than absent; SilentConnect
            // is not checked here, unlike the other two prompts.
            if (FPMXlGlobals.IsOnSilentMode)
            {
                _state = AutoUpdateState.UpdateRefused;
                return;
            }

            string msg = string.Format(Properties.Resources.AutoUpdate_ForceUpdateWarning, activeMaintenancePackage.Version, Environment.NewLine);

            DialogResult result = MessageBoxControler.Show(msg, Properties.Resources.AutoUpdate_WarningTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

            if (result == DialogResult.OK)
            {
                _state = AutoUpdateState.Updating;
            }
            else
            {
                _state = AutoUpdateState.UpdateRefused;
            }
        }

        private void ProcessAutoUpdatePackage(MaintenancePackage activeMaintenancePackage)
        {
            // With no user to answer, the prompt is skipped and no update is pending.
            if (FPMXlGlobals.IsOnSilentMode || FPMXlGlobals.SilentConnect)
            {
                _state = AutoUpdateState.NoUpdate;
                return;
            }

            string msg = string.Format(Properties.Resources.AutoUpdate_UserOrAutoUpdateWarning, activeMaintenancePackage.Version, Environment.NewLine);

            DialogResult result = MessageBoxControler.Show(msg, Properties.Resources.AutoUpdate_WarningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

            if (result == DialogResult.Yes)
            {
                _state = AutoUpdateState.Updating;
            }
            else
            {
                _state = AutoUpdateState.NoUpdate;
            }
        }

        private void ProcessUserUpdatePackage(MaintenancePackage activeMaintenancePackage)
        {
            if (FPMXlGlobals.IsOnSilentMode || FPMXlGlobals.SilentConnect)
            {
                _state = AutoUpdateState.NoUpdate;
                return;
            }

            string strMessage = string.Format(Properties.Resources.AutoUpdate_UserOrAutoUpdateWarning, activeMaintenancePackage.Version, Environment.NewLine);

            // The box starts hidden according to the inverted AutoUpdateWarning preference, and
            // SetHideUserUpdateWarning is passed so the user's hide choice is written back.
            using (UserPreferenceAutoHideMessageBox messageBox = new UserPreferenceAutoHideMessageBox(strMessage,
                                                                                                       Properties.Resources.AutoUpdate_WarningTitle,
                                                                                                       !UserPreferenceHelperBase.AutoUpdateWarning,
                                                                                                       this.SetHideUserUpdateWarning))
            {
                messageBox.CancelVisible = true;
                // OK and Cancel are relabelled Yes and No, so OK means accepting the update.
                messageBox.ButtonOkText = Properties.Resources.IDS_MSG_BOX_YES;
                messageBox.ButtonCancelText = Properties.Resources.IDS_MSG_BOX_NO;
                DialogResult dlgResult = UIHelper.ShowDialog(messageBox, LoadBox.LoadingForm);
                if (dlgResult == DialogResult.OK)
                {
                    _state = AutoUpdateState.Updating;
                }
                else
                {
                    _state = AutoUpdateState.NoUpdate;
                }
            }
        }

        private void SetHideUserUpdateWarning(bool hideUserUpdateWarning)
        {
            // Stores the inverse: hiding the warning (true) sets AutoUpdateWarning to false.
            UserPreferenceHelperBase.AutoUpdateWarning = !hideUserUpdateWarning;
        }

        /// <summary>
        /// Skips packages with policy None or no version. A Force package always replaces the
        /// current pick, and a non-Force one replaces it only while the pick is not Force, so the
        /// last Force package wins, otherwise the last eligible one. For [Auto 1, Force 2, User 3]:
        /// Auto 1 is taken, Force 2 replaces it, User 3 is skipped, so the result is Force 2. A
        /// null or empty array gives null.
        /// </summary>
        private MaintenancePackage GetActiveMaintenancePackage(MaintenancePackage[] packages)
        {
            MaintenancePackage result = null;
            if (packages != null && packages.Length > 0)
            {
                foreach (MaintenancePackage pack in packages)
                {
                    if (pack.UpdatePolicy != MaintenancePackage.UpdatePolicyEnum.None && !string.IsNullOrEmpty(pack.Version))
                    {
                        if (result == null)
                        {
                            result = pack;
                        }
                        else if (pack.UpdatePolicy == MaintenancePackage.UpdatePolicyEnum.Force)
                        {
                            result = pack;
                        }
                        else if (result.UpdatePolicy != MaintenancePackage.UpdatePolicyEnum.Force)
                        {
                            result = pack;
                        }
                    }
                }
            }
            return result;
        }
        
        #endregion
    }
}
