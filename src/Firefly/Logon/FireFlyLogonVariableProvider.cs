/*
 * Supplies the variable container for a query on a Firefly connection. It reuses the container
 * already registered under VariableId when one exists, and otherwise prompts the user.
 * GetVariables refreshes a registered container against the backend variable manager and keeps
 * earlier values. It then prompts again when the sheet asks for it or mandatory values are
 * missing; otherwise it applies values from the global merge container. Each prompt path builds a
 * fresh VariablesPromptViewModel and gets a view from the window factory. The shared
 * SelectVariables then turns the view model's variables into a new container, registers it and
 * stores its Id in VariableId, so later calls find it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPMXLClient.Cli;
using FPMXLClient.Common;
using FPMXLClient.Common.Exception;
using FPMXLClient.Connection.Firefly.Variables;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Resources;
using FPMXLClient.OlapUtilities.ResultSetService;
using FPMXLClient.OlapUtilities.Variables;
using WPFUILayer.View.Base;
using WPFUILayer.ViewModel.PromptVariables;
using FPMXLClient.WPFUILayer.ViewModel.PromptVariables;

namespace FPMXLClient.Firefly.Logon
{
    using System.Windows;
    using FPMXLClient.Connection;

    using WPFUILayer.Interfaces;

    using Enumerable = System.Linq.Enumerable;

    using FPMXLClient.Office;

    internal class FireflyLogonVariableProvider : IVariableProvider
    {
        private VariablesPromptViewModel _variablesPromptViewModel;

        private IWindowFactory _windowFactory;

        /// <summary>
        /// Static, so one instance is shared by every provider object once it has been resolved or
        /// set.
        /// </summary>
        private static IUnblockXLScreenUpdating _unblockXlScreenUpdating;

        private IVariableContainerList _variableContainerList;

        #region Public

        /// <summary>
        /// Always true for this provider; derived classes may override it.
        /// </summary>
        public virtual bool IsRetrySupportted
        {
            get { return true; }
        }

        public IFireFlyConnection FireflyConnection { get; set; }

        public bool IsNewVariablesForced { get; set; }

        /// <summary>
        /// Key used to look the container up in VariableContainerList; SelectVariables overwrites
        /// it with the Id of each container it creates.
        /// </summary>
        public string VariableId { get; set; }

        public string QueryName { get; set; }

        public string QueryDisplayName { get; set; }

        public virtual IVariableContainer GetVariables()
        {
            return GetVariables(false);
        }

        /// <summary>
        /// When the container that results is still invalid, the whole lookup runs again. Because
        /// SelectVariables has just registered a container and updated VariableId, the next pass
        /// starts from that container.
        /// </summary>
        public virtual IVariableContainer GetVariables(
            bool isFromCatalog)
        {
            IVariableContainer currentVariableContainer = null;
            currentVariableContainer =
            VariableContainerList.Instance.GetVariableContainer(VariableId);
            if (currentVariableContainer != null)
            {
                // Synchronizing first means validity below is judged on the backend's current
                // variable set, not on a stale one.
                SynchronizeVariablesWithBackEnd(currentVariableContainer);
                var isVariableContainerValid = AreVariablesValid(currentVariableContainer);


                // Prompts when the sheet option PromptQueries is set, or when a mandatory variable
                // has no displayed value and is not a date dimension. The current container is
                // passed so the dialog starts from it.
                if (IsPromptVariablesNeeded() || !isVariableContainerValid)
                {
                    currentVariableContainer = SelectVariables(
                        currentVariableContainer,
                        (IVariableManagement)FireflyConnection,
                        isFromCatalog,
                        isVariableContainerValid);
                }
                else
                {
                    // For each query variable, a global entry with the same name and type supplies
                    // IsMerged. Only when that flag is true are the values copied into a new list,
                    // along with the displayed value. A variable with no matching global entry
                    // keeps its own values.
                    var globalMerge =
                        VariableContainerList.Instance.GetGlobalMergeContainer(currentVariableContainer.Id);
                    currentVariableContainer.Variables.ForEach(qv =>
                        {
                            globalMerge.ForEach(v =>
                                {
                                    if (v.Name == qv.Name && v.VariableType == qv.VariableType)
                                    {
                                        qv.IsMerged = v.IsMerged;

                                        if (qv.IsMerged)
                                        {
                                            qv.Values = new List<object>(v.Values);
                                            qv.DisplayedValue = v.DisplayedValue;
                                        }
                                    }
                                });
                        });
                }
            }
            else
            {
                // With no registered container, isVariableValid is false, so the dialog is shown
                // unless the view model bypasses the prompt or silent mode applies.
                currentVariableContainer = SelectVariables(
                    (IVariableManagement)FireflyConnection,
                    isFromCatalog, false);
            }

            if (!AreVariablesValid(currentVariableContainer))
            {
                return GetVariables(isFromCatalog);
            }

            return currentVariableContainer;
        }

        /// <summary>
        /// Takes a snapshot, clears the container and reloads it from IVariableManager for
        /// QueryName. Each reloaded variable receives the values of the old variable with the same
        /// name and the same type, or of any type when the old type was Undefined. Variables that
        /// the backend no longer returns are dropped, and new ones keep their loaded values.
        /// </summary>
        public virtual void SynchronizeVariablesWithBackEnd(IVariableContainer variableContainer)
        {
            // A null container is left alone and nothing is reloaded.
            if (variableContainer == null)
            {
                return;
            }

            // The copy has to be taken before Clear, because the old values are read from it after
            // the container is emptied.
            var oldVariableContainer = variableContainer.Copy();
            
            variableContainer.Clear();

            IVariableManager iVariableManager = ContextObject.Get<IVariableManager>();

            variableContainer.Add(iVariableManager.GetVariables(QueryName));

            foreach (var oldVariable in oldVariableContainer.Variables)
            {
                var newVariable =
                    variableContainer.Variables.FirstOrDefault(
                        el => el.Name.Equals(oldVariable.Name)
                            && (el.VariableType.Equals(oldVariable.VariableType)
                                || oldVariable.VariableType.Equals(VariableType.Undefined)));
                if (newVariable != null)
                {
                    newVariable.CopyValues(oldVariable);
                }
            }

            variableContainer.NeedUpdateAxis = !oldVariableContainer.EqualsVariables(variableContainer); //Resolved problems when no column or row is in the document
        }

        #endregion

        #region Protected

        /// <summary>
        /// Collects the mandatory variables with a null or empty DisplayedValue. The container is
        /// valid only if every one of them is a date dimension. With none missing, All over an
        /// empty sequence gives true. One mandatory text variable left blank makes it false.
        /// </summary>
        private bool AreVariablesValid(IVariableContainer variableContainer)
        {
            var prompt = variableContainer.Variables.Where(v => v.IsMandatory && string.IsNullOrEmpty(v.DisplayedValue));
            return prompt.All(v => v is DimensionVariable && (v as DimensionVariable).IsDimensionDate);
        }

        protected VariablesPromptViewModel VariablesPromptViewModel
        {
            get
            {
                // Created on first read; both SelectVariables overloads replace it with a new
                // instance before each prompt.
                return _variablesPromptViewModel ?? (_variablesPromptViewModel = new VariablesPromptViewModel());
            }

            set { _variablesPromptViewModel = value; }
        }

        internal IWindowFactory WindowFactory
        {
            // Resolved from ContextObject on first use unless a factory was set beforehand.
            get { return _windowFactory ?? (_windowFactory = ContextObject.Get<IWindowFactory>()); }
            set { _windowFactory = value; }
        }

        /// <summary>
        /// Prompts without an existing container. The view model is created first, because the view
        /// and the shared SelectVariables both read it.
        /// </summary>
        public VariableContainer SelectVariables(
            IVariableManagement connection,
            bool isFromCatalog,
            bool isVariableValid)
        {
            VariablesPromptViewModel = new VariablesPromptViewModel()
                                           {
                                               ForceCheckedWhenLoaded = true,
                                               IsFromCatalog = isFromCatalog
                                           };
            return
                SelectVariables(
                    WindowFactory.CreateView(WindowType.VariablesPromptView, QueryName, VariablesPromptViewModel,
                        connection), isVariableValid);
        }

        /// <summary>
        /// Same as the other overload, but passes queryVariables to the view so the dialog is
        /// filled from the existing container.
        /// </summary>
        public VariableContainer SelectVariables(
            IVariableContainer queryVariables,
            IVariableManagement connection,
            bool isFromCatalog,
            bool isVariableValid)
        {
            VariablesPromptViewModel = new VariablesPromptViewModel()
            {
                ForceCheckedWhenLoaded = true,
                IsFromCatalog = isFromCatalog
            };
            return
                SelectVariables(
                    WindowFactory.CreateView(WindowType.VariablesPromptView, QueryName, VariablesPromptViewModel,
                        connection, queryVariables), isVariableValid);
        }

        internal IUnblockXLScreenUpdating UnblockXlScreenUpdating
        {
            get
            {
                return _unblockXlScreenUpdating ?? (_unblockXlScreenUpdating = ContextObject.Get<IUnblockXLScreenUpdating>());
            }
            set
            {
                _unblockXlScreenUpdating = value;
            }
        }

        /// <summary>
        /// The block is skipped only on reconnect, when the sheet does not ask for prompting and
        /// view models exist. In silent mode it accepts when the prompt is bypassed or every
        /// mandatory variable has a value, and throws otherwise. Interactively, the dialog is
        /// skipped when bypassed or already valid, and a result other than OK throws a cancel
        /// exception.
        /// </summary>
        protected VariableContainer SelectVariables(IView variablesPromptView, bool isVariableValid)
        {
            var queriesPromptView = variablesPromptView;
            // Becomes true only when the dialog is actually shown and accepted. Skipped and silent
            // paths leave HasResolvedVariable false.
            bool variablesOk = false;
            System.Windows.Forms.DialogResult dialogResult;

            if (!VariablesPromptViewModel.IsReconnect ||
                IsPromptVariablesNeeded() ||
                VariablesPromptViewModel.VariableViewModels.IsNullOrEmpty())
            {
                if (FPMXlGlobals.SilentConnect || FPMXlGlobals.IsOnSilentMode)
                {
                    // Flattens the grouped view models into one sequence so the mandatory check
                    // covers all of them.
                    var vars =
                        VariablesPromptViewModel.VariableViewModels.SelectMany(
                            (couple) => couple.Value, (couple, item) => item);
                    if (VariablesPromptViewModel.ByPassPrompt || vars.All((el) =>
                    {
                        return
                            (!(el.IsMandatory) ||
                             (el.IsMandatory && !string.IsNullOrEmpty(el.DisplayedValue))
                             );
                    }))
                    {
                        dialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                    else
                    {
                        throw new VariablePromptViewSilentModeException();
                    }
                }
                else
                {
                    // The object from Get is disposed when the block ends, even if the dialog
                    // throws.
                    using (UnblockXlScreenUpdating.Get())
                    {
                        if (VariablesPromptViewModel.ByPassPrompt || isVariableValid)
                        {
                            // skip the prompt
                            dialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                        else
                        {
                            dialogResult = queriesPromptView.ShowDialog(true);
                            variablesOk = dialogResult == System.Windows.Forms.DialogResult.OK;
                        }
                    }

                    if (dialogResult != System.Windows.Forms.DialogResult.OK)
                    {
                        throw new VariablePromptViewCancelException();
                    }
                }
            }

            // Built from the view model's variables on every path, whether or not a dialog was
            // shown.
            var variables = new VariableContainer(QueryName, QueryDisplayName, VariableId,
                VariablesPromptViewModel.GetVariables(), FireflyConnection.ConnectionDescriptor);
            variables.HasResolvedVariable = variablesOk;
            VariableContainerList.Instance.Add(variables);

            // Stored so the next GetVariables call finds this container in VariableContainerList.
            VariableId = variables.Id;
            return variables;
        }

        /// <summary>
        /// Reads the PromptQueries sheet option of the active Office container through the persist
        /// helper. It returns false when there is no application or active container, and when any
        /// exception occurs; the exception is logged rather than thrown.
        /// </summary>
        public static bool IsPromptVariablesNeeded()
        {
            bool isPromptVariablesNeeded = false;
            try
            {
                var officeApplication = OfficeApplicationManager.OfficeApplication;

                var officeConnectionContainer = officeApplication?.TryGetActiveContainer();
                if (officeConnectionContainer != null)
                {
                    var persistHelper = officeConnectionContainer.GetPersistHelper("FPMExcelClientSheetOptions");
                    var sheetOptions = ReportManagement.DocumentOptionsRepository.GetSheetOptions(
                        persistHelper);
                    isPromptVariablesNeeded = sheetOptions.PromptQueries;
                }
            }
            catch (System.Exception ex)
            {
                LogTraceHelper.Error(
                    LoggingCategory.AnalyzerOne,
                    ex);
            }

            return isPromptVariablesNeeded;
        }
        #endregion
    }
}
