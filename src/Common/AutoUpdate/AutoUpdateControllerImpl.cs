/*
 * Holds the shared auto-update state and runs the install sequence for the add-in's update
 * package. A subclass finds a package and moves the state to Updating. InstallUpdate then
 * downloads the package through the subclass and asks the user to confirm. It closes the documents
 * and waits until no other Office or Internet Explorer process still has the add-in loaded.
 * ProcessUpdate then disconnects, starts msiexec with the patch and quits Office. Subclasses
 * supply the checking, downloading, disconnecting and clearing steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using FPMXLClient.Common;
using FPMXLClient.Office;
using FPMXLClient.UILayer.UI;

using IOfficeProcess = System.Diagnostics.Process;

namespace FPMXLClient.Common.AutoUpdate
{
    public abstract class AutoUpdateControllerImpl : IAutoUpdateController
    {
        #region Constants

        /// <summary>
        /// Compared with the lowercased Process.ProcessName, which carries no ".exe" extension.
        /// </summary>
        protected const string PROCESS_EXCEL = "excel";
        protected const string PROCESS_WORD = "winword";
        protected const string PROCESS_POWERPOINT = "powerpnt";
        protected const string PROCESS_INTERNET_EXPLORER = "iexplore";

        /// <summary>
        /// The placeholder takes the package version (see GetPackageLocalFileName).
        /// </summary>
        protected const string MSP_FILE_NAME_PATTERN = "EPM Add-In Update {0}.msp";

        /// <summary>
        /// Substrings looked for in each loaded module name to tell whether a process has the
        /// add-in loaded.
        /// </summary>
        protected const string EPM_STANDARD_ASSEMBLY = "FPMXLClient.";
        protected const string EPM_AXCTIVEX_ASSEMBLY = "EPMOfficeActiveX.";

        #endregion

        #region Attributes

        /// <summary>
        /// Starts as NoUpdate; InstallUpdate requires Updating, which only a subclass sets.
        /// </summary>
        protected AutoUpdateState _state;
        protected MaintenancePackage _package;
        /// <summary>
        /// Connection remembered by the subclass so it can later download the package or
        /// disconnect.
        /// </summary>
        protected object _connectionObj;

        #endregion

        #region Public constructors

        protected AutoUpdateControllerImpl()
        {
            _state = AutoUpdateState.NoUpdate;
        }

        #endregion

        #region Public properties

        public AutoUpdateState State
        {
            get { return _state; }
        }

        public MaintenancePackage Package
        {
            get { return _package; }
        }

        #endregion

        #region Public methods

        public void InstallUpdate()
        {
            // Precondition: a package was chosen by an earlier update check.
            if (_package == null)
            {
                throw new ArgumentException();
            }
            if (_state != AutoUpdateState.Updating) //must be updating to install update
            {
                throw new InvalidOperationException();
            }

            string updateFileFullPath;
            try
            {
                LoadBox.Show(Properties.Resources.AutoUpdate_DownloadPackage);
                updateFileFullPath = DownloadUpdatePackage();
            }
            finally
            {
                // The loading box is hidden even when the download throws; the exception still
                // reaches the caller and nothing is installed.
                LoadBox.Hide();
            }

            ApplicationType appType = OfficeApplicationManager.OfficeApplication.GetApplicationType();
            
            string msg = string.Format(Properties.Resources.AutoUpdate_DownloadCompleted, Environment.NewLine, appType.ToString());
                
            DialogResult result = MessageBoxControler.Show(msg, Properties.Resources.AutoUpdate_WarningTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            if (result == DialogResult.OK)
            {
                try
                {
                    // If closing the documents throws, the update is abandoned without a message
                    // and the downloaded file stays in the temp folder.
                    OfficeApplicationManager.OfficeApplication.CloseAllDocsBeforeCloseApp(true);
                }
                catch (System.Exception)
                {
                    return;
                }
                // Returns false only when the user cancels the wait for other processes, and then
                // nothing is installed.
                if (CheckOfficeApplications(appType))
                {
                    ProcessUpdate(updateFileFullPath);
                }
            }
        }


        /// <summary>
        /// Matching ignores case because the name is lowercased first, e.g. "WINWORD" becomes
        /// "winword" and returns true.
        /// </summary>
        private bool ProcessMayLoadAddIn(string processName)
        {
            bool result = false;
            var procName = processName.ToLower();
            switch (procName)
            {
                case PROCESS_EXCEL:
                case PROCESS_WORD:
                case PROCESS_POWERPOINT:
                case PROCESS_INTERNET_EXPLORER:
                    result = true;
                    break;
            }
            return result;
        }

        private bool ProcessHasLoadedAddIn(IOfficeProcess process)
        {
            bool result = false;

            try
            {
                // Reading Modules can throw, for example for a process the current user cannot
                // inspect.
                ProcessModuleCollection moduleCollection = process.Modules;

                foreach (ProcessModule module in moduleCollection)
                {
                    if (module.ModuleName.Contains(EPM_STANDARD_ASSEMBLY) || module.ModuleName.Contains(EPM_AXCTIVEX_ASSEMBLY))
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
                // A process whose modules cannot be read is counted as having the add-in loaded,
                // so the user is asked to close it rather than the patch running while it may be
                // in use.
                result = true;
            }

            return result;
        }

        private bool CheckOfficeApplications(ApplicationType currentOfficeAppType)
        {
            // The current process is left out because it drives the update and quits itself in
            // ProcessUpdate.
            int currentProcessID = IOfficeProcess.GetCurrentProcess().Id;

            // Takes a fresh process snapshot on each pass and only leaves the loop when no other
            // process holds the add-in or the user cancels.
            while (true)
            {
                IOfficeProcess[] appProcesses = IOfficeProcess.GetProcesses();

                List<IOfficeProcess> stillExistProcessList = new List<IOfficeProcess>();

                foreach (IOfficeProcess p in appProcesses)
                {
                    if (p.Id != currentProcessID && ProcessMayLoadAddIn(p.ProcessName) && ProcessHasLoadedAddIn(p))
                    {
                        stillExistProcessList.Add(p);
                    }
                }

                if (stillExistProcessList.Count == 0)
                {
                    // Every process in the snapshot is disposed, not only the matching ones, on
                    // both the success and the retry path.
                    foreach (IOfficeProcess proc in appProcesses)
                    {
                        proc.Dispose();
                    }
                    return true;
                }

                string appsText = string.Empty;
                foreach (IOfficeProcess p in stillExistProcessList)
                {
                    appsText += string.Format(Properties.Resources.AutoUpdate_ProcessNamePattern, p.ProcessName, p.Id, Environment.NewLine);
                }

                foreach (IOfficeProcess proc in appProcesses)
                {
                    proc.Dispose();
                }

                string msg = string.Format(Properties.Resources.AutoUpdate_AddInStillUsed, Environment.NewLine, appsText);

                DialogResult result = MessageBoxControler.Show(msg, Properties.Resources.AutoUpdate_WarningTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                // Retry rescans; Cancel returns false; any other result leaves the switch and the
                // loop rescans as well.
                switch (result)
                {
                    case DialogResult.Abort:
                    case DialogResult.Retry:
                        continue;
                    case DialogResult.Cancel:
                        return false;
                }
            }
        }

        public abstract void CheckNewUpdate(object connectionObj, bool userAction);

        public abstract void DisconnectAndClear();


        #endregion

        #region Protected methods

        /// <summary>
        /// Builds %TEMP%\XLClient\Update\EPM Add-In Update &lt;version&gt;.msp; with version
        /// "10.0.1" the file name is "EPM Add-In Update 10.0.1.msp". The directory is created only
        /// when asked, and _package must be set.
        /// </summary>
        protected string GetPackageLocalFileName(bool createIfNotExist)
        {
            string msiFileName = string.Format(MSP_FILE_NAME_PATTERN, _package.Version);

            string tempPath = System.IO.Path.GetTempPath();
            tempPath = System.IO.Path.Combine(tempPath, "XLClient");
            tempPath = System.IO.Path.Combine(tempPath, "Update");
            if (createIfNotExist && (!Directory.Exists(tempPath)))
            {
                Directory.CreateDirectory(tempPath);
            }
            tempPath = System.IO.Path.Combine(tempPath, msiFileName);
            return tempPath;
        }

        /// <summary>
        /// Returns the controller to its starting state so a later check begins afresh.
        /// </summary>
        protected void Clear()
        {
            _connectionObj = null;
            _package = null;
            _state = AutoUpdateState.NoUpdate;
        }

        protected void ProcessUpdate(string updateFileFullPath)
        {
            // Disconnect all connections
            DisconnectAll();

            // Check if the application is PowerPoint, if it is, launch a message to inform user to close PowerPoint at the end of installation
            ApplicationType appType = OfficeApplicationManager.OfficeApplication.GetApplicationType();
            if (appType == ApplicationType.Powerpoint)
            {
                MessageBoxControler.Show(Properties.Resources.AutoUpdate_MustClosePowerpoint, Properties.Resources.AutoUpdate_WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Start the update
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "msiexec.exe";
            // The path is quoted so that spaces in the temp folder do not split the argument.
            startInfo.Arguments = string.Format(@"/update ""{0}""", updateFileFullPath);
           
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // On vista or win7, install the update using msiexec with admin rights
                try
                {
                    // The runas verb needs UseShellExecute and asks Windows to run msiexec
                    // elevated; if the user declines the prompt Process.Start throws and the catch
                    // below runs.
                    startInfo.Verb = "runas";
                    startInfo.UseShellExecute = true;
                    Process.Start(startInfo);
                }
                catch (System.Exception)
                {
                    // Trying launch, but without Admin
                    startInfo = new ProcessStartInfo();
                    startInfo.FileName = "msiexec.exe";
                    startInfo.Arguments = string.Format(@"/update ""{0}""", updateFileFullPath);
                    Process.Start(startInfo);
                }
            }
            else
            {
                // Previous version we don't need admin
                Process.Start(startInfo);
            }

            // Inform the DeploymentManager that the process will be launch after Office quit
            FPMXlGlobals.LaunchUpdate = true;

            // Quit Office
            OfficeApplicationManager.OfficeApplication.Quit();
        }

        /// <summary>
        /// Must write the package to disk and return its full local path for msiexec.
        /// </summary>
        protected abstract string DownloadUpdatePackage();

        protected abstract void DisconnectAll();

        #endregion
    }
}
