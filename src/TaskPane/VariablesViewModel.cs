/*
 * Backs the variables tab of the task pane. Initialize creates a nested VariablesPromptViewModel
 * marked as shown in the pane and hides the tab. Every selection change calls UpdateVariables,
 * which refreshes the prompts from the current document's active report, but only while the tab is
 * both selected and visible.
 */
using FPMXLClient.Common.Properties;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.ViewModel.Interface;
using FPMXLClient.ViewModel.TaskPane;
using WPFUILayer.ViewModel.PromptVariables;
using FPMXLClient.WPFUILayer.ViewModel.PromptVariables;

namespace FPMXLClient.TaskPane
{
    public class VariablesViewModel : PaneTabItemViewModelBase, IVariablesViewModel
    {
        private VariablesPromptViewModel _variablesPromptViewModel;

        public VariablesPromptViewModel VariablesPromptViewModel
        {
            get
            {
                return _variablesPromptViewModel;
            }
            set
            {
                SetProperty("VariablesPromptViewModel", ref _variablesPromptViewModel, value);
            }
        }

        public override string Title
        {
            get
            {
                return Resources.ReportTabPageVariablesTitle;
            }
        }

        public void Initialize()
        {
            // Create the sub-control view model
            _variablesPromptViewModel = new VariablesPromptViewModel{IsInPane = true};

            // The tab starts hidden, and UpdateVariables does nothing while IsVisible stays false.
            IsVisible = false;
        }

        protected override void OnIsSelectedChanged()
        {
            base.OnIsSelectedChanged();
            // Refreshes on each selection change; the IsSelected check inside means deselecting
            // does no work.
            UpdateVariables();
        }

        public void UpdateVariables()
        {
            if(IsSelected && IsVisible)
            {
                // Nothing is refreshed when there is no current document or when Initialize has
                // not yet created the prompt view model.
                var excelDocument = OfficeApplicationManager.GetCurrentDocument();
                if (excelDocument != null && VariablesPromptViewModel != null)
                {
                    var rm = EPMExcelReportManagerRepository.GetReportManager(excelDocument);
                    // Only an active report that is an IDynamicReport supplies an OlapApplication;
                    // any other report, or none, leaves the prompts as they were.
                    var currentReportManager = rm.GetActiveReport() as IDynamicReport;
                    if (currentReportManager != null)
                    {
                        VariablesPromptViewModel.Update(currentReportManager.OlapApplication);
                    }
                }
            }
        }
    }
}
