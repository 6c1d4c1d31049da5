/*
 * Keeps an action-link executor's CanExecute flag in step with whether an add-in command is
 * enabled. When it is built with a non-empty command id, it subscribes to the command manager's
 * state-change event and reads the enabled state at once. Each later event for the same id reads
 * the state again. Clean removes the subscription and is the only place the handler is detached.
 */
using FPMXLClient.Actions.Data.Model;

namespace FPMXLClient
{
    public abstract class BaseRelatedActionLinkExecutor<TActionLink, TTargetActionLink> : RelatedActionLinkExecutor<TActionLink, TTargetActionLink>, IOfficeRelatedActionLinkExecutor
        where TActionLink : IActionLink
        where TTargetActionLink : IActionLink
    {
        private string _commandId;

        public BaseRelatedActionLinkExecutor(TActionLink actionLink, TTargetActionLink targetActionLink, string commandId)
            : this(actionLink, targetActionLink)
        {
            // With a null or empty id no handler is attached and CanExecute keeps whatever the
            // base class set, so Clean also skips unsubscribing.
            if (string.IsNullOrEmpty(commandId))
            {
                return;
            }
            _commandId = commandId;
            AddInState.AddInCommandManager.AddInCommandStateChanged += AddInCommandManager_AddInCommandStateChanged;
            UpdateCanExecute();
        }

        public BaseRelatedActionLinkExecutor(TActionLink actionLink, TTargetActionLink targetActionLink)
            : base(actionLink, targetActionLink)
        { }

        #region IOfficeRelatedActionLinkExecutor Members

        public virtual void Clean()
        {
            if (string.IsNullOrEmpty(_commandId))
            {
                return;
            }
            AddInState.AddInCommandManager.AddInCommandStateChanged -= AddInCommandManager_AddInCommandStateChanged;
        }

        #endregion

        private void AddInCommandManager_AddInCommandStateChanged(object sender, AddInState.AddInCommandStateChangedEventArg e)
        {
            // Events for other commands are ignored, so one shared event can drive many executors
            // that each watch their own id.
            if (e.CommandId == _commandId)
            {
                UpdateCanExecute();
            }
        }

        private void UpdateCanExecute()
        {
            CanExecute = AddInState.AddInCommandManager.IsEnabled(_commandId);
        }
    }
}
