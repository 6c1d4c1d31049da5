/*
 * Keeps one static list of the BPC tasks the current user may perform and raises
 * BPCSecurityChanged each time part of that list is rebuilt. Initialize attaches four handlers to
 * ConnectionManager events. Each handler removes only the tasks of its own type (Analyze, Books,
 * DataManager or FileManagement) and then refills them from the matching connection, so the types
 * are rebuilt independently of each other. Server task ids are mapped through TaskIdConverter and
 * kept by TaskTypeFinder type. Callers read the merged list through HasCapability and
 * HasOnlyThisCapability, which find nothing until Initialize has run and a connection event has
 * fired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FPMXLClient.Connection;
using FPMXLClient.Connection.Interface;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Logging;

namespace FPMXLClient.AddInState
{
    public sealed class AddInBpcSecurityManager
    {
        #region BPCSecurityChanged event
        /// <summary>
        /// Backing delegate for the static event; every raise passes a null sender because the
        /// class has no instance.
        /// </summary>
        private static EventHandler _bpcSecurityChanged;
        public static event EventHandler BPCSecurityChanged
        {
            add { _bpcSecurityChanged += value; }
            remove { _bpcSecurityChanged -= value; }
        }
        #endregion BPCSecurityChanged event

        #region Fields
        /// <summary>
        /// Guards Initialize so the handlers are attached once; a second subscription would run
        /// each rebuild twice and raise BPCSecurityChanged twice per connection change.
        /// </summary>
        private static bool _initialized = false;
        private static Dictionary<string, bool> _ribbonItemVisibilityDictionary = new Dictionary<string, bool>();
        /// <summary>
        /// Holds tasks of all four types at once; each handler owns only the entries whose type
        /// matches its connection.
        /// </summary>
        private static List<BpcTasks> _taskList = new List<BpcTasks>();
        #endregion Fields

        #region Properties
        /// <summary>
        /// Returns the live list rather than a copy, so a caller that changes it also changes what
        /// HasCapability reports.
        /// </summary>
        internal static List<BpcTasks> TaskList
        {
            get
            {
                return _taskList;
            }
        }
        #endregion Properties

        #region Public methods
        /// <summary>
        /// Initialize BPC security manager.
        /// </summary>
        public static void Initialize()
        {
            // Do nothing if already initialized.
            if (_initialized)
            {
                return;
            }

            // Mark the class as initialized
            _initialized = true;

            // Hook on the connection event to enable/disable commands based on BPC server configuration
            ConnectionManager.ActiveConnectionChanged += new EventHandler(ConnectionManager_ActiveConnectionChanged);
            ConnectionManager.BooksConnectionChanged += new EventHandler(ConnectionManager_BooksConnectionChanged);
            ConnectionManager.DataManagerConnectionChanged += new EventHandler(ConnectionManager_DataManagerConnectionChanged);
            ConnectionManager.FileManagementConnectionChanged += new EventHandler(ConnectionManager_FileManagementConnectionChanged);
        }

        /// <summary>
        /// Replaces the FileManagement entries with the tasks the file service connection lists;
        /// when not connected, or when the connection is not an IFileServiceConnection, this type
        /// stays empty. These tasks are taken as the connection gives them, without the type,
        /// Undefined or duplicate checks the other handlers apply.
        /// </summary>
        private static void ConnectionManager_FileManagementConnectionChanged(object sender, EventArgs e)
        {
            _taskList.RemoveAll(t => TaskTypeFinder.GetTaskType(t) == TaskType.FileManagement);
            if (ConnectionManager.FilesManagementConnected)
            {
                var conn = ConnectionManager.FilesManagementConnection as IFileServiceConnection;
                if (conn != null)
                {
                    _taskList.AddRange(conn.FileManagementTasks);
                }
            }

            // Raised even when the list did not change, so listeners refresh after every file
            // management connection change.
            if (_bpcSecurityChanged != null)
            {
                _bpcSecurityChanged(null, new EventArgs());
            }
        }

        /// <summary>
        /// Rebuilds the DataManager entries from the user task list of the appset that owns the
        /// data manager connection's active application.
        /// </summary>
        private static void ConnectionManager_DataManagerConnectionChanged(object sender, EventArgs e)
        {
            _taskList.RemoveAll(t => TaskTypeFinder.GetTaskType(t) == TaskType.DataManager);

            if (ConnectionManager.DataManagerConnected)
            {
                // The appset is reached through the Parent of the active application.
                var olapAppset = ((OlapApplication)((ConnectionImpl)ConnectionManager.DataManagerConnection).GetActiveApplication()).Parent as BPC10Appset;
                foreach (BPC10Task utilizedTask in olapAppset.User.Tasks)
                {
                    BpcTasks tempState = TaskIdConverter.Convert(utilizedTask.Id);

                    // Keeps only ids that map to a DataManager task; for example, an id that maps
                    // to a Books task is skipped here and is added by the Books handler instead.
                    if (TaskTypeFinder.GetTaskType(tempState) == TaskType.DataManager && tempState != BpcTasks.Undefined && !_taskList.Contains(tempState))
                    {
                        _taskList.Add(tempState);
                    }
                }
            }

            if (_bpcSecurityChanged != null)
            {
                _bpcSecurityChanged(null, new EventArgs());
            }
        }

        /// <summary>
        /// Same pattern for Books, except that a missing active application or appset leaves the
        /// Books type empty instead of reading tasks.
        /// </summary>
        private static void ConnectionManager_BooksConnectionChanged(object sender, EventArgs e)
        {
            _taskList.RemoveAll(t => TaskTypeFinder.GetTaskType(t) == TaskType.Books);

            if (ConnectionManager.BooksConnected)
            {
                OlapApplication olapApp = ConnectionManager.BooksConnection.GetActiveApplication();
                if (olapApp != null)
                {
                    BPC10Appset olapAppset = ((OlapApplication)olapApp).Parent as BPC10Appset;
                    if (olapAppset != null)
                    {
                        foreach (BPC10Task utilizedTask in olapAppset.User.Tasks)
                        {
                            BpcTasks tempState = TaskIdConverter.Convert(utilizedTask.Id);

                            if (TaskTypeFinder.GetTaskType(tempState) == TaskType.Books && tempState != BpcTasks.Undefined && !_taskList.Contains(tempState))
                            {
                                _taskList.Add(tempState);
                            }
                        }
                    }
                }
            }

            if (_bpcSecurityChanged != null)
            {
                _bpcSecurityChanged(null, new EventArgs());
            }
        }

        /// <summary>
        /// Checks whether the BPC server has been configured with the specified task or not
        /// </summary>
        /// <param name="task">The task to check</param>
        /// <returns>True if the has the specified label otherwise false</returns>
        public static bool HasCapability(BpcTasks task)
        {
            // True only if the task is present among the entries of any of the four types.
            return (!(_taskList == null)) && _taskList.Contains(task);
        }

        public static bool HasOnlyThisCapability(BpcTasks task)
        {
            // True only when the given task is the single entry across all types; a list holding
            // just ManageCompanyFolder gives true for that task, while one extra Books or
            // FileManagement task makes it false.
            return (HasCapability(task)) && (_taskList.Count == 1);
        }

        /// <summary>
        /// Handle the BPC connection based on the BPC server security label.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private static void ConnectionManager_ActiveConnectionChanged(object sender, EventArgs e)
        {
            // Any exception during the rebuild is logged, and in that case the event is not
            // raised.
            try
            {
                // Analyze entries are removed first, so losing the active connection or switching
                // to a non-BPC one leaves no Analyze capability.
                _taskList.RemoveAll(t => TaskTypeFinder.GetTaskType(t) == TaskType.Analyze);

                if (!ConnectionManager.HasActiveConnection() || !ConnectionManager.IsBPC(ConnectionManager.GetActiveConnection()))
                {
                    // Company folder rights are withdrawn together with the Analyze tasks whenever
                    // there is no active BPC connection.
                    ConnectionManager.CanManageCompanyFolder = false;

                    if (_bpcSecurityChanged != null)
                    {
                        _bpcSecurityChanged(null, new EventArgs());
                    }
                    return;
                }

                IConnection activeConnection = ConnectionManager.GetActiveConnection();
                if (ConnectionManager.IsBPC(activeConnection))
                {
                    var olapAppset = ((OlapApplication)activeConnection.GetActiveApplication()).Parent as BPC10Appset;

                    if (olapAppset != null)
                    {
                        foreach (BPC10Task utilizedTask in olapAppset.User.Tasks)
                        {
                            BpcTasks tempState = TaskIdConverter.Convert(utilizedTask.Id);

                            if (TaskTypeFinder.GetTaskType(tempState) == TaskType.Analyze && tempState != BpcTasks.Undefined && !_taskList.Contains(tempState))
                            {
                                _taskList.Add(tempState);
                            }
                        }
                    }
                }

                // Computed after the rebuild, from the list as it now stands, including entries
                // left there by the other three handlers.
                ConnectionManager.CanManageCompanyFolder = HasCapability(BpcTasks.ManageCompanyFolder);

                if (_bpcSecurityChanged != null)
                {
                    _bpcSecurityChanged(null, new EventArgs());
                }
            }
            catch (System.Exception exc)
            {
                // Logged under the Connection category; the task list keeps whatever state it
                // reached before the failure.
                LogTraceHelper.Error(LoggingCategory.Connection, exc);
            }
        }
        #endregion Public methods
    }
}
