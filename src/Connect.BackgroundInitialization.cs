using Extensibility;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using Microsoft.Office.Core;

namespace FPMXLClient
{
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer
    {
        /// <summary>
        /// Start-up steps run by Initialize once OnConnection has stored the host application, loaded the
        /// connection extensions and set the culture. The globals come first because every later step reads
        /// them, then the context objects that the event handlers read; the ribbon reports itself enabled and
        /// visible only once the steps have run, and a workbook that Excel opened before the events were hooked
        /// (double-click on a file) is replayed last.
        /// </summary>
        private void BackgroundInitialize()
        {
            using (PerformanceTrace.StartMethodTrace("BackgroundInitialize"))
            {
                InitGlobals();
                ObjectHelper.Initialize();

                _invariantResourcesImageCache = new ResourceManagerImageCache(FPMXLClient.Common.Properties.InvariantResources.ResourceManager);

                SubscribeToInternalEvents();
                ConnectionManager.MetadataRefresh += ConnectionManagerOnMetadataRefresh;
                ConnectionManager.ConnectionChanged += ConnectionManagerOnConnectionChanged;

                if (OfficeApplicationManager.GetExcelApplication() != null)
                {
                    RegisterXll();
                    SubscribeToExcelEvents();
                }

                if (FPMXlGlobals.Office2003)
                {
                    Office2003Init();
                }

                _initialized = true;
                Logger.Info(LoggingCategory.AnalyzerOne, "Add-in initialized");

                InitialeWorkbookOpenedByDoubleClick();
            }
        }
    }
}
