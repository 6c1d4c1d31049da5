/*
 * Replays a recorded user session stored as a package folder. StartPlaying asks for a package
 * file, Initialise resolves the package folder, and ReadInformation parses Information.log into
 * the _information dictionary. Play then walks the entries Action1, Action2 and onward, confirming
 * each with the user and replaying it as a ribbon action or as a logon or logoff. The static
 * fields _sPackagePath, _information, _currentAction and _connectionDescriptor are shared with the
 * accessor methods, so GetRequestStream always serves the response for the action being replayed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using MessageBox = System.Windows.MessageBox;

namespace FPMXLClient.RecorderPlayer
{
    public static class PlayerManager
    {
        /// <summary>
        /// True only from a successful Initialise until StartPlaying ends. The finally block clears
        /// it even when playback throws, and StartPlaying refuses to start while it is set.
        /// </summary>
        public static bool IsPlaying { get; private set; }

        /// <summary>
        /// Gives _userId a default that ReadInformation replaces with the package's User entry, and
        /// creates the single dictionary that ReadInformation clears and refills for each playback.
        /// </summary>
        static PlayerManager()
        {
            _userId = "PlayerUser";

            _information = new Dictionary<string, object>();
            IsPlaying = false;
        }

        #region internal api

        #region threadsafe access


        public static string GetUserId()
        {
            return _userId;
        }

        /// <summary>
        /// Opens the response recorded for the action now being replayed: with _currentAction 3 the
        /// file is Response3.json in the package folder, and appset and application do not affect
        /// the path. FileMode.Open throws if the file is missing, and the caller owns the returned
        /// stream and must dispose it.
        /// </summary>
        public static Stream GetRequestStream(string appset, string application)
        {
            string sFilename = Path.Combine(_sPackagePath, "Response" + _currentAction + ".json");

            var stream = new FileStream(sFilename, FileMode.Open);

            return stream;
        }


        public static ConnectionDescriptor GetConnectionDescriptor()
        {
            return _connectionDescriptor;
        }

        /// <summary>
        /// Returns the package folder with its trailing separator as set by Initialise, or null
        /// until Initialise has set it.
        /// </summary>
        public static string GetMetaDataPath()
        {
            return _sPackagePath;
        }

        #endregion threadsafe access

        #endregion internal api


        #region private data

        private static int _currentAction;
        private static ConnectionDescriptor _connectionDescriptor;


        #endregion

        #region player public api
        /// <summary>
        /// Rewrites the two recorded connection markers into their PLAYER forms, so Logon builds
        /// its descriptor from the player form of the recorded connection. DeplayerizeConnection
        /// reverses exactly these two replacements; Replace is case-sensitive, and a string with
        /// neither marker comes back unchanged.
        /// </summary>
        public static string PlayerizeConnection(string connectionInformation)
        {
            connectionInformation = connectionInformation.Replace("_FPM_BPCMS10_", "_FPM_BPCMS10PLAYER_");
            connectionInformation = connectionInformation.Replace("_FPM_BPCNW10_", "_FPM_BPCNW10PLAYER_");
            return connectionInformation;
        }

        public static string DeplayerizeConnection(string connectionInformation)
        {
            connectionInformation = connectionInformation.Replace("_FPM_BPCMS10PLAYER_", "_FPM_BPCMS10_");
            connectionInformation = connectionInformation.Replace("_FPM_BPCNW10PLAYER_", "_FPM_BPCNW10_");
            return connectionInformation;
        }

        /// <summary>
        /// Runs one whole playback synchronously. Any current connection is logged off, the package
        /// is chosen and read, preferences are loaded, every action is replayed, and the session is
        /// logged off again. Errors are logged and shown in a dialog rather than rethrown, and a
        /// cancelled file dialog ends the call quietly.
        /// </summary>
        public static void StartPlaying()
        {
            try
            {
                //if recording is in progress - throw error
                if (RecorderManager.IsRecording)
                {
                    LogTraceHelper.Warn(LoggingCategory.AnalyzerOne, "Attempt to play when recording is in progress!");
                    throw new Exception("Attempt to play when recording is in progress!");
                }

                //if already playing - then throw error
                if (IsPlaying)
                {
                    LogTraceHelper.Warn(LoggingCategory.AnalyzerOne, "Attempt to play when already playing!");
                    throw new Exception("Attempt to play when already playing!");
                }

                // Passing false logs off, so playback starts without an existing connection.
                Logon(false);

                bool initialised = Initialise();

                if (!initialised)
                {
                    return;
                }

                IsPlaying = true;

                // Preferences can only be loaded here, after Initialise has set _sPackagePath.
                SetState();

                Play();

                Stop();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);

                ErrorMessageHelper.ShowErrorDialog(ex);
            }
            finally
            {
                IsPlaying = false;
            }

        }

        public static void StopPlaying()
        {
        }
        #endregion player public api

        #region player implementation
        /// <summary>
        /// Lets the user pick the package file and derives the package folder from it. For run.zip
        /// in folder D, the archive is unzipped into D\run and the folder becomes D\run\; for any
        /// other file it is that file's own folder. Returns false only when the dialog is not
        /// confirmed, and a folder that does not exist throws.
        /// </summary>
        private static bool Initialise()
        {
            var dialog = new OpenFileDialog();
            // With existence checks off, any typed name is accepted; the Directory.Exists test
            // below rejects a folder that is not there.
            dialog.CheckFileExists = false;
            dialog.CheckPathExists = false;

            var result = UIHelper.ShowDialog(dialog);
            var fileName = dialog.FileName;
            // FileName is read before the dialog is disposed.
            dialog.Dispose();

            if (result != DialogResult.OK)
            {
                return false;
            }
            
            var info = new FileInfo(fileName);

            // The extension comparison is ordinal and case-sensitive, so .ZIP or .XLSX counts as
            // neither.
            bool fromZip = info.Extension.Equals(".zip");
            bool fromExcel = info.Extension.Equals(".xlsx");

            _sPackagePath = null;
            var name = Path.GetFileNameWithoutExtension(fileName);

            if (fromZip)
            {
                if (name != null)
                {
                    _sPackagePath = Path.Combine(info.DirectoryName, name);

                    ZipFileManager.UnzipToSubFolder(info, name, "", false, true, true);
                }
            }
            else
            {
                _sPackagePath = info.DirectoryName;
            }

            // The separator is appended in every case, so later Path.Combine calls and
            // GetMetaDataPath receive a folder path.
            _sPackagePath = _sPackagePath + Path.DirectorySeparatorChar;

            if (!Directory.Exists(_sPackagePath))
            {
                throw new Exception("The package directory is does not exist or is not valid.");
            }

            // Must run before OpenInitialWorkbook and Play, which depend on the entries and checks
            // it provides.
            ReadInformation();

            if (fromZip || fromExcel)
            {
                // For both a zip and an xlsx choice, the workbook opened is the chosen file's name
                // with an .xlsx extension inside the package folder.
                OpenInitialWorkbook(name);
            }

            return true;
        }

        /// <summary>
        /// Replays Action1, Action2 and onward in order and stops at the first missing number. Each
        /// action except Recorder and Unknown is confirmed by the user first, and a cancel ends the
        /// loop without advancing _currentAction. Any exception is rewrapped with the action number
        /// and name, and the name is "First Action" if the failure comes before the loop.
        /// </summary>
        private static void Play()
        {
            _currentAction = 1;

            string actionName = "First Action";

            try
            {
                string actionKey = string.Format("Action{0}", _currentAction);

                // ContainsValue searches recorded values, not keys: if no entry has the value
                // Logon, the recorded connection is opened up front so the replayed actions have
                // one.
                if (!_information.ContainsValue("Logon"))
                {
                    Logon(true);
                }

                while (_information.ContainsKey(actionKey))
                {
                    actionName = _information[actionKey].ToString();

                    bool fileActionPerformed = true;

                    switch (actionName)
                    {
                        case "Recorder":
                            {
                                //skip this action as there is no way to re-create a file from this version of e10 client, after being notified that this has happened in the state file.
                                //Nothing has altered but we can't return an appropriate file.
                                break;
                            }
                        case "Logon":
                            {
                                // A recorded Logon acts as a toggle during replay: if a connection
                                // already exists, it is shown and performed as Logoff, and
                                // Logon(false) logs off.
                                if (IsConnected())
                                {
                                    actionName = "Logoff";
                                }

                                fileActionPerformed = ShowAction(actionName);
                                if (fileActionPerformed)
                                {
                                    Logon(actionName == "Logon");
                                }

                                break;
                            }
                        case "Unknown":
                            {
                                UnknownAction();
                                break;
                            }
                        default:
                            {
                                fileActionPerformed = ShowAction(actionName);

                                if (fileActionPerformed)
                                {
                                    // The action name becomes the control Id, so RibbonOnAction
                                    // dispatches it as if the ribbon control with that Id had been
                                    // clicked.
                                    var button = new FakeRibbonControl(actionName);
                                    ((Connect) FPMXlGlobals.Connect).RibbonOnAction(button);
                                }
                                break;
                            }
                    }

                    // The key only advances after a performed action; Recorder and Unknown leave
                    // fileActionPerformed true, so the loop moves past them.
                    if (fileActionPerformed)
                    {
                        actionKey = string.Format("Action{0}", ++_currentAction);
                    }
                    else
                    {
                        //advise about not performing this action for whatever reason
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Playback failed at action #{0},  trying to \"{1}\"", _currentAction, actionName), ex);
            }
        }


        /// <summary>
        /// Returns true only when the user presses OK in the box that names the action number and
        /// name.
        /// </summary>
        private static bool ShowAction(string action)
        {
            var result = MessageBoxControler.Show(string.Format("Performing action {0}:  \"{1}\"", _currentAction, action), "Next action",
                                           MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

            return result == DialogResult.OK;
        }

        private static void UnknownAction()
        {
            MessageBoxControler.Show(string.Format("Performing action {0}: An unknown action was performed at this point and can't be performed.",
                               _currentAction), "Unknown action", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// With true, builds a descriptor from the playerized Connection entry and creates the
        /// default connection with new credentials. A failure to build it is logged and rethrown as
        /// FPMXLClientException with a hint about the player extension. With false, logs off
        /// through the add-in.
        /// </summary>
        private static void Logon(bool logon)
        {
            if (logon)
            {
                // The Connection entry is present, because ReadInformation throws when it is
                // missing.
                string conn = _information["Connection"].ToString();

                conn = PlayerizeConnection(conn);

                try
                {
                    _connectionDescriptor = ConnectionDescriptor.BuildFromName(conn);
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    throw new FPMXLClientException("Do you have the RecordingPlayerConnectionExtension installed? " + ex);
                }

                if (_connectionDescriptor != null)
                {
                    ConnectionManager.CreateDefaultConnection(_connectionDescriptor, new BPCCredentials(), true);
                }
            }
            else
            {
                AddIn.Logoff();
            }
        }

        private static void SetState()
        {
            UserPreferenceHelperBase.LoadFrom(_sPackagePath);
        }

        /// <summary>
        /// Only called after Play returns normally; if Play throws, StartPlaying's finally still
        /// clears IsPlaying, but no logoff runs.
        /// </summary>
        private static void Stop()
        {
            IsPlaying = false;
            AddIn.Logoff();
        }

        #endregion

        #region player utilities

        //This information file is the same for every file in the package
        private static void ReadInformation()
        {
            // Earlier entries are cleared first, so each playback sees only the current package's
            // Information.log.
            _information.Clear();

            string sInfoFile = Path.Combine(_sPackagePath, "Information.log");

            using (StreamReader reader = new StreamReader(sInfoFile))
            {
                var st = reader.ReadToEnd();

                // Lines are split only on \r\n; each line of the form [key, value] becomes one
                // entry, and any other line is ignored.
                var parts = Regex.Split(st, @"\r\n");

                foreach (var s in parts)
                {
                    if (s.StartsWith("[") && s.EndsWith("]"))
                    {
                        // The key runs from just after the bracket to the first comma, and the
                        // value starts two characters after the comma and drops the closing
                        // bracket. For [Action1, Logon], i is 8, the key is Action1 and the value
                        // is Logon. A bracketed line with no comma makes Substring throw, and a
                        // repeated key makes Add throw.
                        var i = s.IndexOf(',');
                        // remove [ and ]
                        var key = s.Substring(1, i - 1);
                        var value = s.Substring(i + 2, s.Length - i - 3);
                        _information.Add(key, value);
                    }
                }

                reader.Close();
            }

            // Playback needs the minimum information to have been recorded:
            // the player user, the connection name and at least the expected number of actions.
            // If any of these is missing, playback cannot proceed.

            if (_information.Count == 0)
            {
                throw new Exception("Playback is not possible: No information could be found in the package.");
            }

            if (!_information.ContainsKey("Connection"))
            {
                throw new Exception("Playback is not possible: No Connection information is available");
            }

            if (_information.ContainsKey("User"))
            {
                // The recorded user replaces the default PlayerUser and is what GetUserId returns
                // from here on.
                _userId = _information["User"].ToString();
            }
            else
            {
                throw new Exception("Playback is not possible: No User information is available");
            }

            var connection = _information["Connection"].ToString();
            // A recorded value of None counts as no connection.
            if (string.IsNullOrEmpty(connection) || (connection.Equals("None")))
            {
                throw new Exception("Playback is not possible: There was no Connection recorded");
            }

            int expectedActions;
            if (_information.ContainsKey("ActionsTotal"))
            {
                // Convert.ToInt32 throws if ActionsTotal is not a number.
                expectedActions = Convert.ToInt32(_information["ActionsTotal"]);

                // Every entry counts here, including User, Connection and ActionsTotal itself, so
                // ActionsTotal must be below the total: ActionsTotal 5 with only 5 entries throws.
                if (expectedActions >= _information.Count)
                {
                    throw new Exception(string.Format(
                        "More information was expected.  Found:{0} Expected:{1}", expectedActions,
                        _information.Count));
                }
            }
            else
            {
                // A missing ActionsTotal only warns; playback continues and Play stops at the
                // first missing action number.
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning,
                                                   string.Format(
                                                       "The number of user actions was not found, this may mean that the recording what not stopped correctly.  Playback will continue but may not be able to complete."));
            }

            
        }

        private static bool IsConnected()
        {
            // True when ConnectionManager holds a connection for the active container's default
            // descriptor.
            ConnectionDescriptor cd = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();
            return null != ConnectionManager.GetConnection(cd);
        }

        private static void OpenInitialWorkbook(string name)
        {
            var file = Path.ChangeExtension(Path.Combine(_sPackagePath, name), "xlsx");

            if (File.Exists(file))
            {
                var app = OfficeApplicationManager.GetExcelApplication();
                ExcelOfficeFile.OpenWorkbook(app, file);
            }
        }
        #endregion player utilities

        #region private data
        /// <summary>
        /// Set by ReadInformation and Initialise respectively and read through GetUserId and
        /// GetMetaDataPath.
        /// </summary>
        private static string _userId;
        private static string _sPackagePath;
        #endregion private data

        #region private information store
        /// <summary>
        /// Maps each Information.log key, such as User, Connection, ActionsTotal and Action1
        /// onward, to its value text. Readonly fixes only the reference; the contents are replaced
        /// on every ReadInformation.
        /// </summary>
        private static readonly Dictionary<string, object> _information;
        #endregion private information store
    }

    /// <summary>
    /// IRibbonControl handed to RibbonOnAction by Play: Id carries the action name, Tag is fixed,
    /// and reading Context throws NotSupportedException.
    /// </summary>
    class FakeRibbonControl : Microsoft.Office.Core.IRibbonControl
    {
        public FakeRibbonControl(string id)
        {
            Id = id;
            Tag = "FakeTag";
        }

        public object Context
        {
            get { throw new System.NotSupportedException(); }
        }

        public string Id { get; set; }

        public string Tag { get; set; }
    }

}
