/*
 * Backs the report-management tab of the task pane, giving it a title from resources and creating
 * its two child view models. Both child properties stay null until Initialize runs.
 */
using System;
using System.Windows.Controls;
using FPMXLClient.Common.Properties;
using FPMXLClient.TaskPane;

namespace FPMXLClient.ViewModel.TaskPane.ReportManagement
{
	public class ReportManagementViewModel : PaneTabItemViewModelBase
	{
		#region Properties
        /// <exclude />
        public DefaultConnectionViewModel DefaultConnectionViewModel { get; set; }

        /// <exclude />
        public ActiveReportViewModel ActiveReportViewModel
        {
            get;
            set;
        }
		#endregion
        #region Methods

        /// <exclude />
        public void Initialize()
        {
            // A fresh GUID string is made on each Initialize call and passed only to the active
            // report view model.
            String token = Guid.NewGuid().ToString();
        
            OverflowMode = OverflowMode.Never;

            // Calling Initialize again replaces both child view models with new instances.
            DefaultConnectionViewModel = new DefaultConnectionViewModel();
            ActiveReportViewModel = new ActiveReportViewModel(token);
        }
        #endregion
        #region Contructor
        /// <exclude />
        public ReportManagementViewModel()
		{
		}
		#endregion

        #region Title

        /// <exclude />
        public override string Title
        {
            get
            {
                return Resources.ReportTabPageTitle;
            }
        }

        #endregion
	}
}
