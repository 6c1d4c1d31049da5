/*
 * Holds the task pane's tab view models and exposes them to WPF through a CollectionViewSource
 * that Initialize builds.
 */
using FPMXLClient.Interfaces;
using FPMXLClient.Interfaces.TaskPane;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using WPFUILayer.ViewModel;

namespace FPMXLClient.TaskPane
{
    public class VerticalTaskPaneViewModel : EPMViewModelBase
    {
        private ObservableCollection<IPaneTabItemViewModel> _tabItems = new ObservableCollection<IPaneTabItemViewModel>();
        /// <summary>
        /// Null until Initialize runs, and not rebuilt when TabItems is replaced afterwards, so it
        /// keeps pointing at the earlier collection.
        /// </summary>
        public CollectionViewSource TabItemsViewSource { get; set; }

        public ObservableCollection<IPaneTabItemViewModel> TabItems
        {
            get { return _tabItems; }
            set { this.SetProperty("TabItems", ref _tabItems, value); }
        }

        public VerticalTaskPaneViewModel()
        {
        }

        public void Initialize(List<IPaneTabItemViewModel> tabItems)
        {
            // Copies the list, so later changes to the caller's list do not reach the pane.
            TabItems = new ObservableCollection<IPaneTabItemViewModel>(tabItems);
            TabItemsViewSource = new CollectionViewSource();
            TabItemsViewSource.Source = TabItems;
        }
    }
}
