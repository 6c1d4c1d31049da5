/*
 * Connects the active report panel to messages from its view model and turns each message into
 * calls on that view model. Once loaded, it listens on the view model's message token for
 * navigation and pane actions. Navigation actions carry an element container in Parameter and, for
 * some action types, an enum value in Parameter2. Pane actions only switch axes. Messages arrive
 * through the MVVM Light default messenger, so the control registers while it is loaded and
 * unregisters when it is unloaded.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FPMXLClient.ReportManagement;
using FPMXLClient.Common;
using FPMXLClient.Context;
using FPMXLClient.OlapUtilities;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using WPFUILayer.ViewModel;
using WPFUILayer.ViewModel.Messaging;
using WPFUILayer.ViewModel.ReportManagement;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

namespace FPMXLClient.TaskPane
{
    /// <summary>
    /// Interaction logic for ActiveReportView.xaml
    /// </summary>
    
    public partial class ActiveReportView : UserControl
    {
        /// <summary>
        /// Returns null when DataContext is unset or of another type. Every handler below reads it
        /// without a check, so the data context must be an ActiveReportViewModel before Loaded
        /// fires and before any message arrives.
        /// </summary>
        public ActiveReportViewModel ViewModel
        {
            get { return DataContext as ActiveReportViewModel; }
        }

        public ActiveReportView()
        {
            InitializeComponent();

            // Registering on Loaded and unregistering on Unloaded stops the default messenger from
            // holding this control's handlers while it is out of the visual tree. Loaded can fire
            // again when the control comes back, and it then registers afresh.
            Loaded += ActiveReportView_Loaded;
            Unloaded += ActiveReportView_Unloaded;
        }

        private void ActiveReportView_Loaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Register<NavigationActionParameter>(this, ViewModel.MessageToken, ExecuteNavigationAction);
            Messenger.Default.Register<PaneActionParameter>(this, ViewModel.MessageToken, ExecutePaneAction);

        }

        private void ActiveReportView_Unloaded(object sender, RoutedEventArgs e)
        {
            // These removals pass no token, so they drop this recipient's registrations for the
            // handler whatever token was used to register them.
            Messenger.Default.Unregister<NavigationActionParameter>(this, ExecuteNavigationAction);
            Messenger.Default.Unregister<PaneActionParameter>(this, ExecutePaneAction);
        }

        public void ExecuteNavigationAction(NavigationActionParameter navigationActionParameter)
        {
            if (navigationActionParameter != null)
            {
                switch (navigationActionParameter.ActionType)
                {
                    case NavigationActionType.MemberSelector:
                        if (navigationActionParameter.Parameter != null)
                        {
                            var elementContainerViewModel = navigationActionParameter.Parameter as ElementContainerViewModel;
                            // Only row, column and page elements open the picker; an element with
                            // any other usage is ignored.
                            if (elementContainerViewModel != null && (elementContainerViewModel.ReportManagerElement.Usage == HierarchyUsage.Column || 
                              elementContainerViewModel.ReportManagerElement.Usage == HierarchyUsage.Row || elementContainerViewModel.ReportManagerElement.Usage == HierarchyUsage.Page))
                            {
                                ViewModel.OpenMemberSelector(elementContainerViewModel);
                            }
                        }
                        break;
                    case NavigationActionType.HierarchyUsageChanged:
                        if (navigationActionParameter.Parameter != null && navigationActionParameter.Parameter2 != null)
                        {
                            var elementContainerViewModel = navigationActionParameter.Parameter as ElementContainerViewModel;
                            // Unboxing throws if Parameter2 is not a HierarchyUsage value, even
                            // after it has passed the null check.
                            var targetHierarchyUsage = (HierarchyUsage)navigationActionParameter.Parameter2;
                            if (elementContainerViewModel != null)
                            {
                                ViewModel.HierarchyUsageChanged(elementContainerViewModel, targetHierarchyUsage, navigationActionParameter.TargetOrder);
                                // The order is updated after the usage change, so it works on the
                                // element in its new axis.
                                ViewModel.UpdateOrder(elementContainerViewModel);
                            }
                        }
                        break;
                    case NavigationActionType.OrderChanged:
                        if (navigationActionParameter.Parameter != null && navigationActionParameter.Parameter2 != null)
                        {
                            var elementContainerViewModel = navigationActionParameter.Parameter as ElementContainerViewModel;
                            var navigationType = (NavigationMoveType)navigationActionParameter.Parameter2;
                            if (elementContainerViewModel != null)
                            {
                                ViewModel.UpdateOrder(elementContainerViewModel, navigationType);
                            }
                        }
                        break;
                    case NavigationActionType.AddMember:
                        if (navigationActionParameter.Parameter != null)
                        {
                            var elementContainerViewModel = navigationActionParameter.Parameter as ElementContainerViewModel;
                            if (elementContainerViewModel != null)
                            {
                                // The layout is refreshed only after ChangeCell, so it shows the
                                // added member.
                                ViewModel.ChangeCell(elementContainerViewModel);
                                ViewModel.ReportLayoutViewModel.UpdateLayout();
                            }
                        }
                        break;
                }
            }
        }

        public void ExecutePaneAction(PaneActionParameter paneActionParameter)
        {
            if (paneActionParameter != null)
            {
                // Pane action types other than Switchaxes match no case and do nothing.
                switch (paneActionParameter.ActionType)
                {
                    case PaneActionType.Switchaxes:
                        //Switch rows with columns
                        ViewModel.SwitchAxes();
                        break;
                }
            }
        }
    }
}
