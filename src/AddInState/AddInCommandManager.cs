/*
 * Keeps a registry of ribbon and classic-menu commands keyed by id and recomputes each command's
 * availability, BPC-task security and visibility when the add-in state or BPC security changes.
 * Initialize fills the registry from InitializeCommands and, outside Office 2003, from plug-in
 * commands, then applies user display preferences. It subscribes to the security and state events
 * before initializing those managers, so any change raised during their setup reaches the
 * handlers. The Check methods only set RequiresInvalidate and
 * RequiresNotifyAddInCommandStateChanged when a computed value changes.
 * AddInStateManager_AddInStateChanged consumes those flags by redrawing the control and raising
 * AddInCommandStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.UI;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.AddInState
{
    public static partial class AddInCommandManager
    {
        /// <summary>
        /// Raised with a null sender; the argument carries a ControlId from the state-change loop,
        /// or a command Id from the visibility setters.
        /// </summary>
        public static event EventHandler<AddInCommandStateChangedEventArg> AddInCommandStateChanged;

        /// <summary>
        /// Method responsible for initializing the return commands according to the type of work file (SCADDIN_2005-261)
        /// </summary>
        public static void Initialize()
        {
            // Later calls do nothing once the first call completes; the flag is set only after
            // InitializedEvent is signalled.
            if (_initialized == false)
            {
                InitializeCommands();
                if (!Common.FPMXlGlobals.Office2003)
                {
                    InitializeCommandsFromPlugIns();
                }
                ApplyUserPreference();
                InitializeAddInStateManager();
                // Later preference changes re-run ApplyUserPreference through a
                // SynchronizedUiHandler built around a newly created Windows Forms control.
                UserPreferenceHelperBase.UserPreferencesChanged += new SynchronizedUiHandler(new System.Windows.Forms.Control(), UserPreferencesChanged).Handler;
                // Releases any thread waiting on InitializedEvent; the event stays signalled
                // because it is a ManualResetEvent.
                InitializedEvent.Set();
                _initialized = true;
            }
        }

        public static void UserPreferencesChanged(object sender, EventArgs e)
        {
            ApplyUserPreference();
        }

        private static void InitializeCommandsFromPlugIns()
        {
            List<AddInCommand> commands = RibbonReader.RibbonReader.GetCustomCommands();

            foreach (AddInCommand command in commands)
            {
                // Dictionary.Add throws on a duplicate key, so a plug-in command whose Id is
                // already registered aborts Initialize before _initialized is set.
                _addInCommands.Add(command.Id, command);
                // Also kept in the plug-in map, so that HasPlugInCommand can tell these commands
                // apart from the built-in ones.
                _plugInCommands.Add(command.Id, command);
            }
        }

        private static void InitializeAddInStateManager()
        {
            // Handlers are attached before the managers are initialized.
            AddInBpcSecurityManager.BPCSecurityChanged += new EventHandler(AddInBpcSecurityManager_BPCSecurityChanged);
            AddInStateManager.AddInStateChanged += new EventHandler(AddInStateManager_AddInStateChanged);
            AddInBpcSecurityManager.Initialize();
            AddInStateManager.Initialize();            
        }

        // Methods that execute rules regarding each button of the Ribbon

        /// <summary>
        /// Method responsible for defining the availability of a command
        /// </summary>
        /// <param name="command"></param>
        public static void CheckAvailability(AddInCommand command)
        {
            bool satisfyAddInRequirements;

            // A delegate, when present, replaces the state mask test entirely.
            if (command.FuncAddInRequirements != null)
            {
                //if it is a delegate function, call the function that replaces the calculation of CURRENT_STATE to obtain the correct availability.
                satisfyAddInRequirements = command.FuncAddInRequirements();
            }
            else
            {
                // All required bits must be set. For example, with requirements
                // InReport|FormAxisCell and a current state of InReport only, the mask is
                // InReport, which differs from the requirements, so the result is false. Empty
                // requirements always pass.
                AddInState maskState = AddInStateManager.CurrentState & command.AddInRequirements;
                satisfyAddInRequirements = (maskState == command.AddInRequirements);
            }

            // Flags are raised only on a change. They are acted on later by
            // AddInStateManager_AddInStateChanged.
            if (command.SatisfyAddInRequirements != satisfyAddInRequirements)
            {
                command.SatisfyAddInRequirements = satisfyAddInRequirements;

                command.RequiresInvalidate = true;
                command.RequiresNotifyAddInCommandStateChanged = true;
            }
        }

        public static void CheckBpcSecurity(AddInCommand command, List<BpcTasks> bpcTaskList)
        {
            bool satisfyBpcRequirements = true;
            // A null or empty requirement list leaves the command satisfied whatever the task list
            // holds.
            if (command.BpcRequirements != null && command.BpcRequirements.Count > 0)
            {
                // Any single matching task is enough. A null task list leaves commands that have
                // requirements unsatisfied.
                satisfyBpcRequirements = false;
                //when all lists are empty skip it to avoid start the other functions. We keep this initialize because we need override AddInRequirements with bpc tasks.
                if (bpcTaskList != null)
                {
                    foreach (BpcTasks task in command.BpcRequirements)
                    {
                        if (bpcTaskList.Contains(task))
                        {
                            satisfyBpcRequirements = true;
                            break;
                        }
                    }
                }
            }

            // Flags set here are cleared and acted on only by AddInStateManager_AddInStateChanged,
            // not by the security handler that calls this method.
            if (satisfyBpcRequirements != command.SatisfyBpcRequirements)
            {
                command.SatisfyBpcRequirements = satisfyBpcRequirements;

                command.RequiresInvalidate = true;
                command.RequiresNotifyAddInCommandStateChanged = true;
            }
        }

        /// <summary>
        /// Method responsible for hiding the command
        /// </summary>
        /// <param name="command"></param>
        public static void CheckVisibility(AddInCommand command)
        {
            bool satisfyAddInVisibility;

            //Are there any hidden conditions that have precedence over the visible ones
            AddInState hideAddInState = AddInStateManager.CurrentState & command.AddInHide;
            // Any one overlapping hide bit hides the command, and it takes precedence over the
            // visibility rules below.
            bool hideAddInStateCheck = hideAddInState != (AddInState)0;

            if (hideAddInStateCheck)
            {
                // Hiding only requests a redraw, not a state-change notification.
                if (command.SatisfyAddInHide != hideAddInStateCheck)
                {
                    command.SatisfyAddInHide = hideAddInStateCheck;

                    command.RequiresInvalidate = true;
                }

                // SatisfyAddInVisibility is left untouched while the command is hidden.
                return;
            }
            else
            {
                if (command.FuncAddInVisibility != null)
                {
                    //if it is a delegate function, call the function that calculates visibility.
                    satisfyAddInVisibility = command.FuncAddInVisibility();
                }
                else
                {
                    AddInState maskVisibility = AddInStateManager.CurrentState & command.AddInVisibility;
                    // As with availability, every visibility bit must be present in the current
                    // state.
                    satisfyAddInVisibility = (maskVisibility == command.AddInVisibility);
                }

                // A command that was hidden is reset even when its visibility result is unchanged,
                // so leaving a hide state always redraws it and notifies listeners.
                if ((command.SatisfyAddInVisibility != satisfyAddInVisibility)
                    || command.SatisfyAddInHide)
                {
                    command.SatisfyAddInHide = false;

                    command.SatisfyAddInVisibility = satisfyAddInVisibility;

                    command.RequiresInvalidate = true;
                    command.RequiresNotifyAddInCommandStateChanged = true;
                }
            }
        }

        /// <summary>
        /// Method that checks for all commands that need to pass through "Check Status" (SCADDIN_2005-222)
        /// </summary>
        /// <param name="command"></param>
        public static void InvalidateDynamicControl(AddInCommand command)
        {
            // These two control ids are redrawn on every state change, whether or not their
            // computed flags changed.
            switch (command.ControlId)
            {
                case "DrillThroughMenu":
                    command.RequiresInvalidate = true;
                    break;

                case "WorkSheetTypeDropDownControl":
                    command.RequiresInvalidate = true;
                    break;
            }
        }

        public static bool ReplaceCommand(string controlId, AddInCommand addInCommand)
        {
            // Only an existing id is replaced. An unknown id returns false and adds nothing, and
            // the plug-in map is not updated.
            if (_addInCommands.ContainsKey(controlId))
            {
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, string.Format(@"The AddInCommand have been changed for the control [{0}]", controlId));
                _addInCommands[controlId] = addInCommand;
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the state is InReport together with either FormAxisCell or FormPageAxisCell.
        /// For example, InReport|FormPageAxisCell fails the first test and passes the second.
        /// </summary>
        private static bool CheckIfIsAxisOrPageAxis()
        {
            if ((AddInStateManager.CurrentState & (
                AddInState.InReport |
                AddInState.FormAxisCell)) == (
                AddInState.InReport |
                AddInState.FormAxisCell))
            {
                return true;
            }
            if ((AddInStateManager.CurrentState & (
                AddInState.InReport |
                AddInState.FormPageAxisCell)) == (
                AddInState.InReport |
                AddInState.FormPageAxisCell))
            {
                return true;
            }
            return false;
        }

        private static void AddInBpcSecurityManager_BPCSecurityChanged(object sender, EventArgs e)
        {
            // The same task list is checked against every registered command.
            List<BpcTasks> bpcTaskList = AddInBpcSecurityManager.TaskList;

            foreach (AddInCommand command in _addInCommands.Values)
            {
                CheckBpcSecurity(command, bpcTaskList);
            }
        }

        public static void AddInStateManager_AddInStateChanged(object sender, EventArgs e)
        {
            foreach (AddInCommand command in _addInCommands.Values)
            {
                CheckAvailability(command);
                CheckVisibility(command);
                InvalidateDynamicControl(command);

                // The flag is cleared before the redraw. Office 2003 refreshes the classic menu,
                // while other versions invalidate the ribbon control.
                if (command.RequiresInvalidate)
                {
                    command.RequiresInvalidate = false;

                    if (Common.FPMXlGlobals.Office2003)
                    {
                        ClassicalMenu.UpdateClassicalMenu(command.ControlId);
                    }
                    else
                    {
                        RibbonActionManager.RibbonUI.InvalidateControl(command.ControlId);
                    }
                }

                if (command.RequiresNotifyAddInCommandStateChanged)
                {
                    command.RequiresNotifyAddInCommandStateChanged = false;

                    // Listeners receive the ControlId here, whereas SetUserVisibility and
                    // SetVisibility pass the command Id.
                    NotifyAddInCommandStateChanged(command.ControlId);
                }
            }
        }

        public static bool IsEnabled(string commandId)
        {
            // An unknown id counts as enabled, and IsVisible below likewise treats it as visible.
            return !_addInCommands.ContainsKey(commandId) || _addInCommands[commandId].Enabled;
        }

        public static bool IsVisible(string commandId)
        {
            return !_addInCommands.ContainsKey(commandId) || _addInCommands[commandId].Visible;
        }

        public static bool ContainsCommand(string commandId)
        {
            return _addInCommands.ContainsKey(commandId);
        }

        public static bool HasPlugInCommand(string commandId)
        {
            return _plugInCommands.ContainsKey(commandId);
        }

        public static void SetUserVisibility(AddInCommand command, bool userPreferenceDisplay)
        {
            // Redraws and notifications happen only when the preference actually changes.
            if (command.UserPreferenceDisplay != userPreferenceDisplay)
            {
                command.UserPreferenceDisplay = userPreferenceDisplay;

                if (Common.FPMXlGlobals.Office2003)
                {
                    ClassicalMenu.UpdateClassicalMenu(command.ControlId);
                }
                else
                {
                    RibbonActionManager.RibbonUI.InvalidateControl(command.ControlId);
                }

                NotifyAddInCommandStateChanged(command.Id);
            }
        }

        public static void SetVisibility(string commandId, bool visible)
        {
            if (_addInCommands.ContainsKey(commandId))
            {
                AddInCommand command = _addInCommands[commandId];

                // Compares against the command's Visible value and, on a mismatch, writes
                // UserPreferenceDisplay.
                if (IsVisible(command.Id) != visible)
                {
                    command.UserPreferenceDisplay = visible;

                    if (Common.FPMXlGlobals.Office2003)
                    {
                        ClassicalMenu.UpdateClassicalMenu(command.ControlId);
                    }
                    else
                    {
                        RibbonActionManager.RibbonUI.InvalidateControl(command.ControlId);
                    }

                    NotifyAddInCommandStateChanged(command.Id);
                }
            }
        }

        public static void ToggleVisibility(string commandId)
        {
            if (_addInCommands.ContainsKey(commandId))
            {
                AddInCommand command = _addInCommands[commandId];
                // The flip is based on UserPreferenceDisplay, but SetVisibility compares against
                // Visible. If Visible already equals the flipped value, nothing changes.
                bool visible = !command.UserPreferenceDisplay;
                
                SetVisibility(command.Id, visible);
            }
        }

        public static void ApplyUserPreference()
        {
            if (_isActive)
            {
                // The indexer throws KeyNotFoundException for a missing id, so every id named here
                // must already be registered. Initialize calls InitializeCommands before this
                // method.
                SetUserVisibility(_addInCommands["Save"], UserPreferenceHelperBase.VisibilityReportAndAnalysisOpenSave);
                SetUserVisibility(_addInCommands["Open"], UserPreferenceHelperBase.VisibilityReportAndAnalysisOpenSave);

                SetUserVisibility(_addInCommands["AnalysisGroup"], UserPreferenceHelperBase.VisibilityDataAnalysisAll);

                SetUserVisibility(_addInCommands["SubmitDataGroup"], UserPreferenceHelperBase.VisibilitySubmitDataAll);
                SetUserVisibility(_addInCommands["CollaborationGroup"], UserPreferenceHelperBase.VisibilityCollaborationAll);

                SetUserVisibility(_addInCommands["CustomMembersSplitButton"], UserPreferenceHelperBase.VisibilityToolsCustomMembers);
                SetUserVisibility(_addInCommands["WorkOfflineButton"], UserPreferenceHelperBase.VisibilityToolsOfflineMode);
                SetUserVisibility(_addInCommands["AddLinkMenu"], UserPreferenceHelperBase.VisibilityToolsQuickLinks);

                SetUserVisibility(_addInCommands["DataManagerTab"], UserPreferenceHelperBase.VisibilityDataManager);

                SetUserVisibility(_addInCommands["UndoRedoGroup"], UserPreferenceHelperBase.VisibilityUndo);
            }
        }

        /// <summary>
        /// Method responsible for notification that the state of a command has changed
        /// </summary>
        /// <param name="commandId"></param>
        public static void NotifyAddInCommandStateChanged(string commandId)
        {
            // With no subscribers the notification is dropped.
            if (AddInCommandStateChanged != null)
            {
                AddInCommandStateChanged(null, new AddInCommandStateChangedEventArg(commandId));
            }
        }

        /// <summary>
        /// Other threads can wait on this event until Initialize has finished registering commands
        /// and wiring events.
        /// </summary>
        public static System.Threading.ManualResetEvent InitializedEvent = new ManualResetEvent(false);

        private static bool _initialized = false;
        /// <summary>
        /// Gates ApplyUserPreference.
        /// </summary>
        private static bool _isActive = true;

        // Dictionary responsible for maintaining the commands and states of the various buttons of the Ribbon
        private static Dictionary<string, AddInCommand> _addInCommands = new Dictionary<string, AddInCommand>(200);
        // Dictionary with commands added by PlugIns.
        private static Dictionary<string, AddInCommand> _plugInCommands = new Dictionary<string, AddInCommand>(200);
    }
}
