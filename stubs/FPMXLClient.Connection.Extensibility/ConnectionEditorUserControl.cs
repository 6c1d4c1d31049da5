// Stand-in for FPMXLClient.Connection.Extensibility.ConnectionEditorUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection.Extensibility
{
    public partial class ConnectionEditorUserControl : System.Windows.Forms.UserControl
    {
        public ConnectionEditorUserControl() {  }
        public virtual bool ButtonOkEnabled { get; set; }
        public event EventHandler ButtonOkEnabledChange;
        public event EventHandler LaunchUpdate;
        // Tells the dialog whether its OK button is enabled (the event's sender is the boxed flag).
        public virtual void OnButtonOkEnabledChange(bool enabled) => ButtonOkEnabledChange?.Invoke(enabled, EventArgs.Empty);
        public virtual bool UseNavigationAttribute { get; set; }
        public virtual bool VolumeMode { get; set; }
        public virtual void Init(global::FPMXLClient.Connection.IUserConnection userConnection) { this.UserConnection = userConnection as global::FPMXLClient.Connection.UserConnection; }
        public virtual void UpdateUserConnection() { }
    }
}
