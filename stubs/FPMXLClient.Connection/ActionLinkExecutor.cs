// Stand-in for FPMXLClient.Connection.ActionLinkExecutor, part of a library of the product that the repository does not hold.
// The base of the action-link executors: Execute runs the executor's DoExecute; CanExecute is kept and its changes announced.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLinkExecutor
    {
        private bool _canExecute = true;

        public bool CanExecute
        {
            get { return _canExecute; }
            set
            {
                if (_canExecute != value)
                {
                    _canExecute = value;
                    CanExecuteChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
        }

        public event System.EventHandler CanExecuteChanged;

        public void Execute()
        {
            DoExecute();
        }

        protected virtual void DoExecute() { }
        public virtual void OverrideContext() { }
        public virtual void DoSetActiveConnectionAndApplication() { }
    }
}
