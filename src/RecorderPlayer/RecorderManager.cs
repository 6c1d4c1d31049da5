/*
 * Records a diagnostic session for support. StartRecorder picks a fresh numbered folder under the
 * TEMP log directory, turns on the recorder log there, and snapshots the active Excel workbook,
 * the user preferences and the current connection's metadata. StopRecorder writes a closing
 * summary, saves a final workbook copy, zips the folder beside itself and deletes the folder.
 * Static fields carry the folder, zip path and recording name from StartRecorder to StopRecorder,
 * so StopRecorder depends on a prior start. IsRecording blocks a second start, and both flags are
 * cleared when a start fails and whenever StopRecorder ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.Office;

namespace FPMXLClient.RecorderPlayer
{
    public static class RecorderManager
    {
        /// <summary>
        /// Full path of the archive, in the log directory next to the recording folder, e.g.
        /// Recording3.zip.
        /// </summary>
        private static string _sRecordingPackageZip;
        private static string _sRecordingPackagePath;
        /// <summary>
        /// Folder name chosen by Initialise, such as Recording3; also used as the file name of the
        /// initial workbook copy.
        /// </summary>
        private static string _sRecordingPackageName;
        /// <summary>
        /// Set once connection metadata has been written, so the call in Stop does not write it a
        /// second time.
        /// </summary>
        private static bool _connectionInfoSaved = false;

        public static bool IsRecording { get; private set; }

        static RecorderManager()
        {
            IsRecording = false;
            _connectionInfoSaved = false;
        }

        public static void StartRecorder()
        {
            try
            {
                // A second start is refused with a warning and a dialog, and the current recording
                // is left untouched.
                if (IsRecording)
                {
                    LogTraceHelper.Warn(LoggingCategory.AnalyzerOne, "Attempt to record when already recording.");
                    UILayer.ErrorMessageHelper.ShowErrorDialog(new Exception("Attempt to record when already recording."));
                    return;
                }

                // Order matters: Initialise sets the folder path that Record hands to the log and
                // that SaveInitialState copies files into.
                Initialise();
                Record();
                SaveInitialState();
            }
            catch (Exception ex)
            {
                // Flags are cleared so a later start is not refused; the folder already created
                // stays on disk.
                IsRecording = false;
                _connectionInfoSaved = false;
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                UILayer.ErrorMessageHelper.ShowErrorDialog(ex);
            }
        }

        public static void StopRecorder()
        {
            try
            {
                // Stop runs first so the closing log lines and the FinalWorkbook copy are inside
                // the folder before it is archived.
                Stop();

                // The zip sits beside the folder rather than inside it, so the recursive delete
                // below keeps the archive.
                ZipFileManager.ZipDirectory(_sRecordingPackageZip, _sRecordingPackagePath);

                DirectoryInfo folder = new DirectoryInfo(_sRecordingPackagePath);
                folder.Delete(true);

                UILayer.ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Information, string.Format("Please send the following file to technical support: {0}", _sRecordingPackageZip));
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                UILayer.ErrorMessageHelper.ShowErrorDialog(ex);
            }
            finally
            {
                // Cleared even when stopping fails, so a new recording can be started.
                IsRecording = false;
                _connectionInfoSaved = false;
            }
        }

        private static void Initialise()
        {
            DirectoryInfo folder;

            // A folder left empty by an earlier recording is removed; one that holds files is
            // kept.
            if (_sRecordingPackagePath != null)
            {
                folder = new DirectoryInfo(_sRecordingPackagePath);
                if (folder.Exists && folder.GetFiles().Length == 0)
                {
                    folder.Delete();
                    _sRecordingPackagePath = null;
                }
            }

            string tempPath = Environment.GetEnvironmentVariable("TEMP");
            string recordingPackagePath = Path.Combine(tempPath, "log");

            int recordingNumbers = 1;
            string recordingName;
            string recordingPackageZip;
            // Counts up from 1 until neither the folder nor the zip exists; with Recording1 and
            // Recording2.zip present, Recording3 is chosen.
            do
            {
                recordingName = string.Format("Recording{0}", recordingNumbers++);
                folder = new DirectoryInfo(Path.Combine(recordingPackagePath, recordingName));
                recordingPackageZip = Path.ChangeExtension(Path.Combine(recordingPackagePath, recordingName), "zip");
            } while (folder.Exists || File.Exists(recordingPackageZip));

            folder.Create();

            _sRecordingPackageName = recordingName;
            // The trailing separator is added so later Path.Combine calls and the log get a
            // directory path.
            _sRecordingPackagePath = folder.FullName + Path.DirectorySeparatorChar;
            _sRecordingPackageZip = Path.ChangeExtension(Path.Combine(recordingPackagePath, _sRecordingPackageName), "zip");
        }

        private static void Record()
        {
            IsRecording = true;
            // The log is written into the recording folder from here until DeactivateLog in Stop.
            RecorderLog.ActivateLog(_sRecordingPackagePath);
            RecorderLog.Information("Recording Started", DateTime.Now.ToString("F"));
            RecorderLog.Information("Recording Name", _sRecordingPackageName);
            RecorderLog.Information("OS Version", Environment.OSVersion);
            RecorderLog.Information("Excel Version", Common.FPMXlGlobals.OfficeVersion);
            RecorderLog.Information("Framework Version", Environment.Version.ToString());
        }

        private static void SaveInitialState()
        {
            RecorderLog.Separator();
            // Saves the workbook as it was at start, e.g. Recording3.xlsx.
            CopyWorkbook(_sRecordingPackageName);
            RecorderLog.Information("Workbook", "Copied");
            FPMXLClient.Persistence.UserPreferenceHelperBase.Copy(_sRecordingPackagePath);
            RecorderLog.Information("Sheet Options", "Copied");
            SaveConnectionInfo();
            RecorderLog.Separator();

            // Logon is logged only when the active container has a connection.
            if (IsConnected())
            {
                RecorderLog.UserAction("Logon");
            }
        }

        private static void SaveConnectionInfo()
        {
            if (_connectionInfoSaved) 
                return;

            ConnectionDescriptor descriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();
            var connection = Connection.ConnectionManager.GetConnection(descriptor);
            // With no connection nothing is written and the flag stays false, so Stop tries again
            // at the end of the recording.
            if (connection != null)
            {
                OlapUtilities.OlapApplication activeApplication = connection.GetActiveApplication();
                string activeUserName = connection.UserName;

                RecorderLog.Separator();
                RecorderLog.Information("Connection", descriptor.GetPersistName());
                RecorderLog.Information("User", activeUserName);

                var connectionProperties = new OlapUtilities.MetaDataCacheInfo();

                var odboConnection = connection as Connection.ODBOConnection;
                if (odboConnection != null)
                {
                    List<Connection.CUBE_SCHEMA> cubeProperties;

                    if (connection is Connection.ADONET_ODBOConnection)
                    {
                        cubeProperties = ((connection as Connection.ADONET_ODBOConnection) as Connection.ODBOConnection).GetCubeProperties();
                    }
                    else
                    {
                        cubeProperties = (connection as Connection.ODBOConnection).GetCubeProperties();
                    }

                    if (cubeProperties != null)
                    {
                        // Both timestamps come from cube schema properties found by their resource
                        // names; they are only filled for ODBO connections.
                        connectionProperties.LastSchemaUpdate = cubeProperties.FirstOrDefault(p => p.ptyName == Common.Properties.Resources.IDS_CUBESCHEMA_LAST_SHCEMA_UPDATE).ptyValue;
                        connectionProperties.LastDataUpdate = cubeProperties.FirstOrDefault(p => p.ptyName == Common.Properties.Resources.IDS_CUBESCHEMA_LAST_DATA_UPDATE).ptyValue;
                    }
                }
                try
                {
                    // The metadata folder points at the recording only for this write; the finally
                    // restores it even if Write throws.
                    Persistence.MetaDataPersistenceManager.SetMetadataFolderPath(_sRecordingPackagePath);
                    Persistence.MetaDataPersistenceManager.Write(activeApplication, descriptor.GetPersistName(), activeUserName, null, connectionProperties);
                }
                finally
                {
                    Persistence.MetaDataPersistenceManager.ResetMetadataFolderPath();
                }

                RecorderLog.Information("Metadata", "Written");
                _connectionInfoSaved = true;
            }
        }

        private static void Stop()
        {
            SaveConnectionInfo();

            RecorderLog.Separator();
            RecorderLog.Information("Recording Stopped", DateTime.Now.ToString("F"));
            RecorderLog.Information("ActionsTotal", RecorderLog.GetActionsCount());
            RecorderLog.DeactivateLog();
            // Copied after the log is deactivated, as FinalWorkbook.xlsx.
            CopyWorkbook("FinalWorkbook");
        }

        private static bool IsConnected()
        {
            ConnectionDescriptor descriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();
            return null != Connection.ConnectionManager.GetConnection(descriptor);
        }

        /// <summary>
        /// Needs a running Excel with an active workbook; SaveCopyAs writes a copy without changing
        /// the open workbook's own path.
        /// </summary>
        private static void CopyWorkbook(string name)
        {
            var app = OfficeApplicationManager.GetExcelApplication();
            var workbook = app.ActiveWorkbook;
            string path = Path.ChangeExtension(Path.Combine(_sRecordingPackagePath, name), "xlsx");
            workbook.SaveCopyAs(path);
        }
    }
}
