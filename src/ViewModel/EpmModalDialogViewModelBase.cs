namespace FPMXLClient.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using GalaSoft.MvvmLight;
    using FPMXLClient.WPFUILayer.ViewModel.Base;

    /// <summary>
    /// Base of the view models of the modal WPF dialogs: keeps the dialog's result and asks the view to close.
    /// </summary>
    public abstract class EpmModalDialogViewModelBase : global::WPFUILayer.ViewModel.EPMViewModelBase, IModalDialogViewModel
    {
        public event EventHandler RequestClose;

        public DialogResult DialogResult { get; set; }

        public virtual bool IsInitialized { get; set; }

        /// <summary>
        /// The key under which the dialog's size is kept in the user preferences.
        /// </summary>
        public virtual string PersistSizeKey
        {
            get { return GetType().Name; }
        }

        public override void RegisterEvents()
        {
        }

        public override void UnregisterEvents()
        {
        }

        public virtual void OnClosing(CancelEventArgs cancel)
        {
        }

        public void Dispose()
        {
            UnregisterEvents();
            Cleanup();
        }

        protected void OnRequestClose()
        {
            EventHandler handler = RequestClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
