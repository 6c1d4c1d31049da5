/*
 * Exposes automation calls that manage named context favorites for a connection, run planning
 * functions and planning sequences found by alias in the active Office file, and call a method on
 * a ribbon or contextual-menu extension by reflection. The favorite calls resolve an OLAP
 * application from the connection string through GetConnectionDescriptor and
 * EPMExcelClientHelper.GetApplication. Any change they make to the favorite manager runs on the
 * add-in's main thread through InvokeOnMainThread, and the user preferences are saved afterwards.
 * The planning calls get the object and its connection descriptor from the active file's
 * planning-object manager and try an interactive reconnect when that connection is closed. They
 * then require the object to be initialized before they execute it or set a variable or filter.
 * Favorite and extension calls log a failure and rethrow it; planning calls log it and pass it to
 * EPMExcelClientHelper.ManageException rather than rethrowing it themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using FPMXLClient.AddInState;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Firefly;
using FPMXLClient.Connection.Interface;
using FPMXLClient.Forms;
using FPMXLClient.Logging;
using FPMXLClient.Messaging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;

using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.RibbonReader;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.Utils;
using FPMXLClient.ViewModel.TaskPane.PlanningFunctions;
using FPMXLClient.Views.TaskPane;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace FPMXLClient
{
    #region EPM Client API 8000 SP10
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
    {
        /// <summary>
        /// Refuses a name that already exists: it logs the duplicate and returns false, so an
        /// existing favorite is never overwritten here. Otherwise GetMembers turns the context
        /// strings into members, the favorite is added on the main thread and the connection's user
        /// preferences are saved. Returns true only after the save has run. Any exception is logged
        /// and rethrown to the caller.
        /// </summary>
        public bool AddContextFavorite(string connectionString, string favoriteName, ref string[] context)
        {
            try
            {
                // Runs before any connection or application lookup, as at the start of every
                // favorite call in this file.
                PreInitialize();

                var connectionDescriptor = GetConnectionDescriptor(connectionString);
                var olapApplication = EPMExcelClientHelper.GetApplication(connectionDescriptor);
                EpmCurrentViewFavorite currentViewFavorite;
                // The existence check runs on the calling thread; only the Add itself is sent to
                // the main thread.
                if (olapApplication.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favoriteName, out currentViewFavorite))
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, string.Format("Duplicate favorite name: {0}", favoriteName));
                    return false;
                }

                var members = GetMembers(olapApplication, context);

                // ToArray is evaluated inside the lambda, so it runs on the main thread together
                // with Add. The call blocks until that work has finished.
                InvokeOnMainThread(() => olapApplication.CurrentViewFavoriteManager.Add(favoriteName, members.ToArray()));

                // Runs only after InvokeOnMainThread has returned, so the saved preferences are
                // taken once the Add has already completed.
                UserPreferenceHelper.Save(connectionString, olapApplication);

                return true;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Queues method on the add-in's MainThreadProxy and blocks the calling thread until method
        /// has finished. The using block disposes the event only after WaitOne has returned, so the
        /// queued callback never signals a disposed handle.
        /// </summary>
        private void InvokeOnMainThread(Action method)
        {
            using (var autoEvent = new AutoResetEvent(false))
            {
                // FPMXlGlobals.Connect must hold a Connect instance; any other object makes this
                // cast throw InvalidCastException before anything is queued.
                var addIn = ((Connect)FPMXlGlobals.Connect);

                addIn.MainThreadProxy.Invoke(new Action(() =>
                {
                    try
                    {
                        method();
                    }
                    finally 
                    {
                        // Signalled in a finally so that the waiting caller is released even when
                        // method throws.
                        autoEvent.Set();
                    }
                }));

                // Blocks until the callback has set the event, which is the point where method has
                // finished.
                autoEvent.WaitOne();
            }
        }

        /// <summary>
        /// Succeeds only when the favorite already exists. Its members are replaced on the main
        /// thread and the preferences are saved, and the call returns true. An unknown name is
        /// logged and returns false.
        /// </summary>
        public bool UpdateContextFavorite(string connectionString, string favoriteName, ref string[] context)
        {
            try
            {
                PreInitialize();

                var connectionDescriptor = GetConnectionDescriptor(connectionString);
                var olapApplication = EPMExcelClientHelper.GetApplication(connectionDescriptor);
                EpmCurrentViewFavorite currentViewFavorite;
                if (olapApplication.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favoriteName, out currentViewFavorite))
                {
                    var newMembers = GetMembers(olapApplication, context);
                    // currentViewFavorite is the object found on the calling thread; it is changed
                    // in place through UpdateMembers rather than being replaced in the manager.
                    InvokeOnMainThread(() => currentViewFavorite.UpdateMembers(newMembers.ToArray()));

                    UserPreferenceHelper.Save(connectionString, olapApplication);

                    return true;
                }

                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, string.Format("Favorite {0} does not exit", favoriteName));
                return false;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Does not check first that the favorite exists, so unlike add, update and select there is
        /// no false result; an unknown name gets whatever CurrentViewFavoriteManager.Delete does
        /// with it. Preferences are saved after the delete has completed.
        /// </summary>
        public void DeleteContextFavorite(string connectionString, string favoriteName)
        {
            try
            {
                PreInitialize();

                var connectionDescriptor = GetConnectionDescriptor(connectionString);

                var application = EPMExcelClientHelper.GetApplication(connectionDescriptor);
                InvokeOnMainThread(() => application.CurrentViewFavoriteManager.Delete(favoriteName));

                UserPreferenceHelper.Save(connectionString, application);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Checks only that the name exists; the favorite object found is not used, because the
        /// name itself is passed to the static current view on the main thread. No preferences are
        /// saved. Returns false and logs when the name is unknown.
        /// </summary>
        public bool SelectContextFavorite(string connectionString, string favoriteName)
        {
            try
            {
                PreInitialize();

                var connectionDescriptor = GetConnectionDescriptor(connectionString);
                var olapApplication = EPMExcelClientHelper.GetApplication(connectionDescriptor);
                EpmCurrentViewFavorite currentViewFavorite;
                if (olapApplication.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favoriteName, out currentViewFavorite))
                {
                    InvokeOnMainThread(() => { CurrentViewContainer.StaticCurrentView.SelectContextFavorite(favoriteName); });
                    return true;
                }

                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, string.Format("Favorite {0} does not exit", favoriteName));
                return false;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Returns each member of the favorite as "dimensionID=memberID". For example, member M in
        /// dimension D gives "D=M". An unknown name returns an empty array rather than null or an
        /// exception. Everything runs on the calling thread.
        /// </summary>
        public string[] GetContextFavorite(string connectionString, string favoriteName)
        {
            try
            {
                PreInitialize();

                var connectionDescriptor = GetConnectionDescriptor(connectionString);

                var olapApplication = EPMExcelClientHelper.GetApplication(connectionDescriptor);
                var result = new List<string>();

                EpmCurrentViewFavorite currentViewFavorite;
                if (olapApplication.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favoriteName, out currentViewFavorite))
                {
                    foreach (var member in currentViewFavorite.Members)
                    {
                        // Both the member's Dimension and the member itself are cast to Element to
                        // read their ID; a member of any other type makes the cast throw.
                        result.Add(string.Format("{0}={1}", ((Element)member.Dimension).ID, ((Element)member).ID));
                    }
                }

                return result.ToArray();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Acts only when the descriptor's connection is not open, and then asks
        /// PlanningObjectsHelper to reconnect the object interactively. It reports no result, so
        /// callers recheck IsInitialized, and before executing also IsConnectionOpened, to learn
        /// whether the reconnect worked.
        /// </summary>
        private void TryReconnectPlanningObject(ConnectionDescriptor connectionDescriptor, PlanningObjectBase planningObject)
        {
            if (!ConnectionManager.IsConnectionOpened(connectionDescriptor))
            {
                var activeFile = OfficeApplicationManager.OfficeApplication.ActiveOfficeFile;
                var manager = EpmPlanningFunctionManagerRepository.GetPlanningObjectManager(activeFile);
                PlanningObjectsHelper.InteractiveReconnectPlanningObject(connectionDescriptor, planningObject, null);
            }
        }

        /// <summary>
        /// Resolves the alias, tries a reconnect, and then requires an initialized function and an
        /// open connection that implements IPlanningFunctionConnection. It executes the function,
        /// logs the summary and shows the execution status modally in a FireFlyLogView. Every
        /// failure, including the argument checks thrown here, is logged under Connection_FIREFLY
        /// and passed to ManageException.
        /// </summary>
        public void ExecutePlanningFunction(string dataProcessAlias)
        {
            try
            {
                var result = GetPlanningFunction(dataProcessAlias);
                // GetPlanningFunction casts with as, so a found object that is not an
                // IOfficePlanningFunction also gives null here; a missing alias and a wrong type
                // both raise the same invalid-alias error.
                var planningFunction = result == null ? null : result.Value.Value;

                if (planningFunction == null)
                {
                    throw new InvalidArgException(string.Format("Invalid planning function alias {0}", dataProcessAlias));
                }

                // Comes before the IsInitialized check so that an object whose connection is
                // closed can be reconnected first.
                this.TryReconnectPlanningObject(result.Value.Key, planningFunction as PlanningObjectBase);

                if (!planningFunction.IsInitialized)
                {
                    throw new InvalidArgException(string.Format("Planning function is not ready to be executed."));
                }

                var connectionDescriptor = result.Value.Key;
                // Checked again after the reconnect attempt; if the connection is still closed,
                // execution stops with "The connection is not active".
                if (ConnectionManager.IsConnectionOpened(connectionDescriptor))
                {
                    var connection = ConnectionManager.GetConnection(connectionDescriptor) as IPlanningFunctionConnection;
                    if (connection == null)
                    {
                        throw new FPMXLClientException("Technical error : Cannot find connection descriptor");
                    }

                    var executionStatus = connection.ExecutePlanningFunction(planningFunction, true, true);
                    // Set as soon as ExecutePlanningFunction returns, whatever the returned status
                    // holds.
                    AddInStateManager.HasPlanningObjectModificationsToSubmit = true;
                    var fireFlyLogViewModel = new FireFlyLogViewModel(executionStatus);
                    var log = new FireFlyLogView(fireFlyLogViewModel);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, executionStatus.Summary);

                    log.ShowDialog(true);
                }
                else
                {
                    throw new FPMXLClientException("The connection is not active");
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Looks up the variable by name among the function's variables and sets it from text
        /// through VariablesUtils.SetVariableValueFromString. That call gets a new SelectionParser
        /// and the full list of the function's OLAP variables. An unknown alias, an uninitialized
        /// function or an unknown variable name each raise InvalidArgException, which goes to
        /// ManageException.
        /// </summary>
        public void SetPlanningFunctionVariable(string dataProcessAlias, string variableName, string variableValue, [Optional]string memberFormat)
        {
            try
            {
                var result = GetPlanningFunction(dataProcessAlias);
                if (result == null)
                {
                    throw new InvalidArgException(string.Format("Invalid alias {0}", dataProcessAlias));
                }

                var planningFunction = result.Value.Value;
                TryReconnectPlanningObject(result.Value.Key, planningFunction as PlanningObjectBase);

                if (!planningFunction.IsInitialized)
                {
                    throw new InvalidArgException(string.Format("Planning function is not ready to be executed."));
                }
                var variableList = planningFunction.Variables;

                // == on strings compares ordinally and is case-sensitive; if names repeat, the
                // first match wins.
                var variable = variableList.FirstOrDefault(v => v.Variable.Name == variableName);

                if (variable == null)
                {
                    throw new InvalidArgException(string.Format("Invalid variable name {0}", variableName));
                }

                var olapVariable = variable.Variable;

                // The last argument is every OLAP variable of this function, whereas the filter
                // setter below passes null in that position.
                VariablesUtils.SetVariableValueFromString(variableValue, olapVariable, variable.Application,
                                                          new ReportManagement.Overload.MembersSelecParser.SelectionParser(), planningFunction.Variables.Select(vt => vt.Variable).ToList()
                                                          );
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Resolves dimensionName through the function's first application, finds the filter on
        /// that dimension and sets that filter's variable from the members text.
        /// </summary>
        public void SetPlanningFunctionFilter(string dataProcessAlias, string dimensionName, string members, [Optional]string memberFormat)
        {
            try
            {
                var result = GetPlanningFunction(dataProcessAlias);
                if (result == null)
                {
                    throw new InvalidArgException(string.Format("Invalid alias {0}", dataProcessAlias));
                }

                var planningFunction = result.Value.Value;

                TryReconnectPlanningObject(result.Value.Key, planningFunction as PlanningObjectBase);

                if (!planningFunction.IsInitialized)
                {
                    throw new InvalidArgException(string.Format("Planning function is not ready to be executed."));
                }


                // Only the first application is used, both here and in the setter below; First
                // throws when Applications is empty, and ManageException receives that exception.
                var dimension = planningFunction.Applications.First().GetDimensionInfo(dimensionName, true);
                // Filters are matched by dimension ID, so the caller's name only has to resolve to
                // the same dimension as the filter.
                var filter = planningFunction.Filters.FirstOrDefault(f => f.Dimension.ID == dimension.ID);

                if (filter == null)
                {
                    throw new InvalidArgException(string.Format("Invalid dimension name {0}", dimensionName));
                }
                var selectionParser = new ReportManagement.Overload.MembersSelecParser.SelectionParser();

                VariablesUtils.SetVariableValueFromString(members,
                                                          filter.Variable,
                                                          planningFunction.Applications.First(),
                                                          selectionParser,
                                                          null);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }


        /// <summary>
        /// Read from ContextObject on every access; the result is not cached here.
        /// </summary>
        private static IEpmPlanningObjectManagerRepository EpmPlanningFunctionManagerRepository
        {
            get { return ContextObject.Get<IEpmPlanningObjectManagerRepository>(); }
        }

        /// <summary>
        /// Looks up the alias in the active Office file's planning-object manager and pairs the
        /// connection descriptor with the object cast to IOfficePlanningFunction. Null means the
        /// alias was not found. A found object of another type comes back with a null Value.
        /// </summary>
        private static KeyValuePair<ConnectionDescriptor, IOfficePlanningFunction>? GetPlanningFunction(string aliasPlanningFunction)
        {
            var file = OfficeApplicationManager.OfficeApplication.ActiveOfficeFile;

            var manager = EpmPlanningFunctionManagerRepository.GetPlanningObjectManager(file);
            var result = manager.TryGetPlanningFunctionByAlias(aliasPlanningFunction);

            return result == null
                ? (KeyValuePair<ConnectionDescriptor, IOfficePlanningFunction>?)null
                : new KeyValuePair<ConnectionDescriptor, IOfficePlanningFunction>(result.Value.Key, result.Value.Value as IOfficePlanningFunction);
        }

        /// <summary>
        /// Same lookup as GetPlanningFunction but for planning sequences, with the same null result
        /// and the same as-cast behaviour.
        /// </summary>
        private static KeyValuePair<ConnectionDescriptor, IOfficePlanningSequence>? GetPlanningSequence(string aliasPlanningSequence)
        {
            var file = OfficeApplicationManager.OfficeApplication.ActiveOfficeFile;

            var manager = EpmPlanningFunctionManagerRepository.GetPlanningObjectManager(file);
            var result = manager.TryGetPlanningSequenceByAlias(aliasPlanningSequence);

            return result == null ? (KeyValuePair<ConnectionDescriptor, IOfficePlanningSequence>?)null : new KeyValuePair<ConnectionDescriptor, IOfficePlanningSequence>(result.Value.Key, result.Value.Value as IOfficePlanningSequence);
        }

        /// <summary>
        /// Ribbon extensions are searched before contextual-menu extensions, so when both share a
        /// description the ribbon one is returned. Descriptions are compared ignoring case under
        /// the invariant culture. Returns null when neither list matches.
        /// </summary>
        private object GetExtensionObject(string extensionDescription)
        {
            var extensions = RibbonReader.RibbonReader.Extensions;
            var extension = extensions.FirstOrDefault(e => e.GetExtensionDescription().Equals(extensionDescription, StringComparison.InvariantCultureIgnoreCase));
            if (extension != null)
                return extension;

            var contextualMenus = ContextualMenuReader.ContextualMenuExtensions;
            var contextualMenu = contextualMenus.FirstOrDefault(e => e.Description.Equals(extensionDescription, StringComparison.InvariantCultureIgnoreCase));
            if (contextualMenu != null)
                return contextualMenu;

            return null;
        }


        /// <summary>
        /// Calls a named method on an extension by reflection and returns its string result. The
        /// method must be a public instance method that takes exactly one string and returns
        /// string, for example string Run(string p), and it receives param. Failures are logged and
        /// rethrown.
        /// </summary>
        public string EPMExtensionExecute(string extensionDescription, string methodName, string param)
        {
            try
            {
                var extension = this.GetExtensionObject(extensionDescription);

                if (extension == null)
                {
                    throw new InvalidArgException(string.Format("No registered extension description matches with '{0}'", extensionDescription));
                }

                var type = extension.GetType();
                var methods = type.GetMethods();
                // GetMethods with no binding flags returns public static and instance methods,
                // including inherited ones. The name match is case-sensitive, and only the first
                // method with that name goes through the checks below; other overloads are not
                // tried.
                System.Reflection.MethodInfo method = methods.FirstOrDefault(m => m.Name.Equals(methodName));

                if (method == null)
                {
                    throw new InvalidArgException(string.Format("The method '{0}' does not exist in the '{1}' extension", methodName, extensionDescription));
                }

                if (method.IsStatic)
                {
                    throw new InvalidArgException(string.Format("The method '{0}' is not an instance method", methodName));
                }

                if (method.ReturnType != typeof(string))
                {
                    throw new InvalidArgException(string.Format("The method '{0}' must have 'String' return type", methodName));
                }

                if (method.GetParameters().Length != 1)
                {
                    throw new InvalidArgException(string.Format("The method '{0}' must have only 1 parameter", methodName));
                }

                if (method.GetParameters()[0].ParameterType != typeof(string))
                {
                    throw new InvalidArgException(string.Format("The method '{0}' must have only 1 parameter of type 'String'", methodName));
                }

                // Any exception thrown inside the extension method reaches the catch wrapped in
                // TargetInvocationException, as MethodInfo.Invoke does.
                return (string)method.Invoke(extension, new object[] { param });
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Follows the same flow as ExecutePlanningFunction for a planning sequence, using an
        /// IPlanningSequenceConnection and the same modal status log.
        /// </summary>
        public void ExecutePlanningSequence(string planningSequenceAlias)
        {
            try
            {
                var result = GetPlanningSequence(planningSequenceAlias);
                var planningSequence = result == null ? null : result.Value.Value;

                if (result == null)
                {
                    throw new InvalidArgException(string.Format("Invalid planning sequence alias {0}", planningSequenceAlias));
                }

                this.TryReconnectPlanningObject(result.Value.Key, planningSequence as PlanningObjectBase);

                if (!planningSequence.IsInitialized)
                {
                    throw new InvalidArgException(string.Format("Planning sequence is not ready to be executed."));
                }

                var connectionDescriptor = result.Value.Key;
                if (ConnectionManager.IsConnectionOpened(connectionDescriptor))
                {
                    var connection = ConnectionManager.GetConnection(connectionDescriptor) as IPlanningSequenceConnection;
                    if (connection == null)
                    {
                        throw new FPMXLClientException("Technical error : Cannot find connection descriptor");
                    }

                    var executionStatus = connection.ExecutePlanningSequence(planningSequence, true, true);
                    // Set as soon as ExecutePlanningSequence returns, whatever the returned status
                    // holds.
                    AddInStateManager.HasPlanningObjectModificationsToSubmit = true;
                    var fireFlyLogViewModel = new FireFlyLogViewModel(executionStatus);
                    var log = new FireFlyLogView(fireFlyLogViewModel);

                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, executionStatus.Summary);

                    log.ShowDialog(true);
                }
                else
                {
                    throw new FPMXLClientException("The connection is not active");
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Same lookup and setting steps as SetPlanningFunctionVariable, applied to the variables
        /// of the planning sequence.
        /// </summary>
        public void SetPlanningSequenceVariable(string planningSequenceAlias, string variableName, string variableValue, [Optional]string memberFormat)
        {
            try
            {
                var result = GetPlanningSequence(planningSequenceAlias);
                if (result == null)
                {
                    throw new InvalidArgException(string.Format("Invalid alias {0}", planningSequenceAlias));
                }

                var planningSequence = result.Value.Value;
                this.TryReconnectPlanningObject(result.Value.Key, planningSequence as PlanningObjectBase);

                if (!planningSequence.IsInitialized)
                {
                    throw new InvalidArgException(string.Format("Planning sequence is not ready to be executed."));
                }
                var variableList = planningSequence.Variables;

                var variable = variableList.FirstOrDefault(v => v.Variable.Name == variableName);

                if (variable == null)
                {
                    throw new InvalidArgException(string.Format("Invalid variable name {0}", variableName));
                }

                var olapVariable = variable.Variable;

                VariablesUtils.SetVariableValueFromString(variableValue, olapVariable, variable.Application,
                                                          new ReportManagement.Overload.MembersSelecParser.SelectionParser(), planningSequence.Variables.Select(vt => vt.Variable).ToList()
                                                          );
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }
    }
    #endregion
}
