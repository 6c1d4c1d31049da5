/*
 * Base for task pane tab view models: it holds visibility, selection and overflow mode with change
 * notification and leaves the tab title to each subclass. The IsVisible and IsSelected setters
 * call their virtual hooks only when SetProperty reports that the value actually changed, so a
 * subclass reacts to real transitions and not to repeated assignments of the same value. New
 * instances start visible, with overflow mode AsNeeded.
 */
using FPMXLClient.Interfaces.TaskPane;
using WPFUILayer.ViewModel;
using System.Windows.Controls;

namespace FPMXLClient.ViewModel.TaskPane
{
    public abstract class PaneTabItemViewModelBase : EPMViewModelBase, IPaneTabItemViewModel
    {
        #region ctor
        protected PaneTabItemViewModelBase()
        {
            this._isVisible = true;
            this._overflowMode = OverflowMode.AsNeeded;
        }
        #endregion

        #region IPaneTabItemViewModel Members

        public abstract string Title { get; }

        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (SetProperty(() => IsVisible, ref _isVisible, value) == false)
                {
                    return;
                }
                OnIsVisibleChanged();
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (SetProperty(() => IsSelected, ref _isSelected, value) == false)
                {
                    return;
                }
                OnIsSelectedChanged();
            }
        }

        private OverflowMode _overflowMode;
        public OverflowMode OverflowMode
        {
            get { return _overflowMode; }
            // Only subclasses can change the overflow mode, and no hook runs when it changes.
            protected set
            {
                SetProperty(() => OverflowMode, ref _overflowMode, value);
            }
        }

        #endregion

        #region event handling

        protected virtual void OnIsVisibleChanged()
        {
        }

        protected virtual void OnIsSelectedChanged()
        {
        }

        #endregion
    }
}
