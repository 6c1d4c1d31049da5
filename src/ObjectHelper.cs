/*
 * Registers one shared instance per service into ContextObject and gives lazy, one-time access to
 * them. Get checks the initialized flag and runs Initialize before reading from ContextObject, so
 * callers can fetch a service without a separate setup call. Initialize uses a check, a lock, then
 * a second check, so concurrent first calls run InternalInitialize once. The flag is set only
 * after every registration has finished. InternalInitialize builds the services in a fixed order;
 * some come from factories or existing Instance properties rather than new objects, and one is
 * added only when it exists.
 */
using System;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Firefly;
using FPMXLClient.Connection.Firefly.Variables;
using FPMXLClient.Connection.Interface;
using FPMXLClient.Firefly.Logon;
using FPMXLClient.Menu;
using FPMXLClient.Office;
using FPMXLClient.Office.Formatter;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Ribbon;
using FPMXLClient.RibbonUtilies;
using WPFUILayer.Interfaces;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.Overload.MembersSelecParser;
using FPMXLClient.ReportManagement.Dynamic_Formatting;
using WPFUILayer.View;
using FPMXLClient.Common;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.BOE;
using FPMXLClient.XLServices;


namespace FPMXLClient
{
    /// <summary>
    /// Facilitate some objects creation
    /// </summary>
    internal static class ObjectHelper
    {
        /// <summary>
        /// Private lock object that guards only the one-time registration in Initialize.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Written only inside the lock after InternalInitialize returns, and read without the lock
        /// as a fast path by Get and Initialize.
        /// </summary>
        private static bool _isInitialized;

        /// <summary>
        /// Get a context object. In case context objects is not initialized this method will do it.
        /// </summary>
        /// <typeparam name="T">Type of the object you are looking for.</typeparam>
        /// <returns>The type you asked for or null.</returns>
        public static T Get<T>() where T : class
        {
            // Once the flag is set, this skips Initialize entirely and goes straight to the
            // lookup.
            if(_isInitialized == false)
            {
                Initialize();
            }
            // This runs after the flag check, so lookups through this method always see the
            // registrations below. Code that calls ContextObject.Get directly, as BPFVariableV2
            // does, gets no such guarantee.
            return ContextObject.Get<T>();
        }

        /// <summary>
        /// Initiliaze the context object if necessary.
        /// </summary>
        public static void Initialize()
        {
            // The unlocked check avoids taking the lock on every call once setup is done.
            if (_isInitialized)
            {
                return;
            }

            lock (Lock)
            {
                // A thread that waited on the lock while another thread ran the setup finds the
                // flag set here and skips, so the registrations are not added twice.
                if (_isInitialized == false)
                {
                    InternalInitialize();
                    // Set after the call returns, so if InternalInitialize throws, the flag stays
                    // false and a later call runs the whole registration again.
                    _isInitialized = true;
                }
            }
        }

        /// <summary>
        /// Factorize the initialization code for context objects.
        /// </summary>
        private static void InternalInitialize()
        {
            //Visibility Matrix
            IContextualMenuVisibiltyMatrix contextualMenuVisiblightyMatrixWrapper = new ContextualMenuVisibiltyMatrixWrapper();
            // Each service is built and added in turn, so a constructor that itself reads
            // ContextObject can see only the services added above it.
            ContextObject.Add(contextualMenuVisiblightyMatrixWrapper);
            //Contextual menu visibility manager
            IContextualMenu contextualMenuWrapper = new ContextualMenuWrapper();
            ContextObject.Add(contextualMenuWrapper);
            IContextualMenuReader contextualMenuReaderWrapper = new ContextualMenuReaderWrapper();
            ContextObject.Add(contextualMenuReaderWrapper);
            //Contextual Menu Manager
            IContextVisibilityManager contextMenuVisibilityManager = new ContextVisibilityManagerWrapper();
            ContextObject.Add(contextMenuVisibilityManager);
            //ContextualState
            IContextualState contextualState = new ContextualStateWrapper();
            ContextObject.Add(contextualState);
            //BOE Open save
            IBOEOfficeFile boeOfficeFile = BOEOfficeFileFactory.Create();
            // The instance comes from BOEOfficeFileFactory.Create rather than a constructor.
            ContextObject.Add(boeOfficeFile);
            //BOE File Manager
            IBOEFileManager boeFileManager = new BOEFileManagerManager();
            ContextObject.Add(boeFileManager);

            // The container is registered only when the provider holds one; otherwise this step
            // adds nothing, and later lookups for it find nothing from here.
            if (EPMOpenSaveOfficeContainerProvider.OpenSaveContainer != null)
            {
                ContextObject.Add(EPMOpenSaveOfficeContainerProvider.OpenSaveContainer);
            }

            IMemberFormatting formatingWrapper = new MemberFormatting();
            ContextObject.Add(formatingWrapper);
            IStaticFormattingSheet staticFormattingSheet = new StaticFormattingSheet();
            ContextObject.Add(staticFormattingSheet);

            ICellPropertiesManager cellPropertiesManager = new CellPropertiesManager();
            ContextObject.Add(cellPropertiesManager);

            IWindowFactory windowFactory = new Factories.WindowFactory();
            ContextObject.Add(windowFactory);
            IEpmExcelSheetFactory epmExcelSheetFactory = new EpmExcelSheetFactory();
            ContextObject.Add(epmExcelSheetFactory);
            IEpmTupleManager epmTupleManager = new EpmTupleManagerWrapper();
            ContextObject.Add(epmTupleManager);
            IConnectionDescriptorHelper connectionDescriptorHelper = new ConnectionDescriptorHelperWrapper();
            ContextObject.Add(connectionDescriptorHelper);

            IConnectionManager connectionManager = new ConnectionManagerWrapper();
            ContextObject.Add(connectionManager);
            IAddIn addIn = new AddInWrapper();
            ContextObject.Add(addIn);
            IUnblockXLScreenUpdating unblockXlScreenUpdating = new UnblockXLScreenUpdatingFactory();
            ContextObject.Add(unblockXlScreenUpdating);
            Office.IOfficeApplication officeApplication = OfficeApplicationManager.OfficeApplication;
            // The application object read from OfficeApplicationManager at this moment is what
            // gets registered.
            ContextObject.Add(officeApplication);
            IUserConnectionManager instance = UserConnectionManager.Instance;
            // The object returned by Instance at this point is registered, not a new one.
            ContextObject.Add(instance);
            IEPMExcelHelper epmExcelHelper = new EPMExcelHelperWrapper();
            ContextObject.Add(epmExcelHelper);

            IInputableCalculatedCellsFormatterFactory inputableCalculatedCellsFormatterFactory =
                new InputableCalculatedCellsFormatterFactory();
            ContextObject.Add(inputableCalculatedCellsFormatterFactory);

            IHiddenOfflineSheetManager hiddenOfflineSheetManager = new HiddenOfflineSheetManager();
            ContextObject.Add(hiddenOfflineSheetManager);

            Common.Interfaces.IMessageBoxView messageBoxView = new MessageBoxView();
            ContextObject.Add(messageBoxView);

            IQueriesManagerFactory queriesDataProcess = new QueriesManagerFactory();
            ContextObject.Add(queriesDataProcess);
            IFireflyOlapUtility fireflyOlapUtility = new FireflyOlapUtilityWrapper();
            ContextObject.Add(fireflyOlapUtility);
            IFireFlyRequestBuilder fireFlyRequesBuilder = new FireFlyRequestBuilder();
            ContextObject.Add(fireFlyRequesBuilder);
            IFireFlyRetrieveDataManager fireFlyRetrieveDataProcessMgr = new FireFlyRetrieveDataManager();
            ContextObject.Add(fireFlyRetrieveDataProcessMgr);
            Automation.IEPMFireFlyAutomationManager fireFlyAutomationManager = new Automation.EPMFireFlyAutomationManager();
            ContextObject.Add(fireFlyAutomationManager);
            IVariableMemberSelectionFactory variableMemberSelectionFactory = new VariableMemberSelectionFactory();
            // This is the factory that BPFVariableV2's constructor reads from ContextObject, so
            // building a BPFVariableV2 relies on this registration having run.
            ContextObject.Add(variableMemberSelectionFactory);
            IVariableManager variableManager = new VariableManager();
            ContextObject.Add(variableManager);
            IVariableProviderFactory variableProviderFactory = new VariableProviderFactory();
            ContextObject.Add(variableProviderFactory);
            IVariableContainerList variableContainerList = VariableContainerList.Instance;
            // Like the user connection manager, this registers the object returned by Instance.
            ContextObject.Add(variableContainerList);

            ISelectionParser selectionParser = new SelectionParser();
            ContextObject.Add(selectionParser);

            IEpmPlanningObjectManagerRepository planningObjectManagerRepository = new EpmPlanningObjectManagerRepository();
            // This is the last registration, and after it returns Initialize sets the flag.
            ContextObject.Add(planningObjectManagerRepository);


        }
    }
}
