/*
 * Modal dialog view model that shows the log messages of a MessageCollection. The constructor
 * copies the messages into an observable collection and fixes one overall execution state: errors
 * take precedence over warnings, and success applies only when neither is present. State has no
 * setter, so it stays as computed at construction. The OK command sets DialogResult to OK and then
 * asks the view to close.
 */
namespace FPMXLClient.ViewModel.TaskPane.PlanningFunctions
{
    using System.Collections.ObjectModel;
    using System.Windows.Forms;
    using System.Windows.Input;
    using FPMXLClient.Common;
    using GalaSoft.MvvmLight.Command;
    using WPFUILayer.Properties;
    using WPFUILayer.ViewModel.Base;

    public class FireFlyLogViewModel : EpmModalDialogViewModelBase, IFireFlyLogViewModel
    {
        private ObservableCollection<MessageCollection.FireFlyLogMessage> _fireFlyLogs
            = new ObservableCollection<MessageCollection.FireFlyLogMessage>();

        #region Commands

        private RelayCommand _okCommand;

        public ICommand OkCommand
        {
            get
            {
                // Created on first access and then reused, so every binding shares one command
                // instance.
                return _okCommand
                    ?? (_okCommand = new RelayCommand(
                        () =>
                        {
                            DialogResult = DialogResult.OK;
                            OnRequestClose();
                        }));
            }
        }

        #endregion

        public string Title
        {
            get { return Resources.LogWindowTitle; }
        }

        public MessageCollection.ExecutionState State
        {
            get { return _state; }
        }

        public ObservableCollection<MessageCollection.FireFlyLogMessage> FireFlyLogs
        {
            get { return _fireFlyLogs; }
            set
            {
                SetProperty("FireFlyLogs",
                    ref _fireFlyLogs, value);
            }
        }

        private MessageCollection.ExecutionState _state;

        #region Constructors

        public FireFlyLogViewModel(MessageCollection messageCollection)
        {
            // The ObservableCollection constructor copies the items, so later changes to
            // messageCollection.FireFlyLogList do not reach this view model.
            FireFlyLogs = new ObservableCollection<MessageCollection.FireFlyLogMessage>(
                    messageCollection.FireFlyLogList);

            // When the collection reports both errors and warnings, this early return makes the
            // state Error.
            if (messageCollection.HasErrors)
            {
                _state = MessageCollection.ExecutionState.Error;
                return;
            }

            if (messageCollection.HasWarnings)
            {
                _state = MessageCollection.ExecutionState.Warnings;
                return;
            }

            _state = MessageCollection.ExecutionState.Success;
        }

        #endregion
    }
}
