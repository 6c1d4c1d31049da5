// Stand-in for FPMXLClient.Forms.Controls.Connection.CreateEditBpcConnectionUC, part of a library of the product that the repository does not hold:
// the editor of a planning-server connection in the connection dialog, as plain WinForms: the connection's name, the
// server's URL, the environment and the model, read from the user connection at Init and written back by
// UpdateUserConnection. OK is enabled while a name and a server are given.
using System;
using System.Windows.Forms;
using FPMXLClient.Common;

namespace FPMXLClient.Forms.Controls.Connection
{
    public partial class CreateEditBpcConnectionUC : global::FPMXLClient.Connection.Extensibility.ConnectionEditorUserControl
    {
        private readonly TextBox _name = new TextBox { Name = "tbName" };
        private readonly TextBox _server = new TextBox { Name = "tbServerUrl" };
        private readonly TextBox _environment = new TextBox { Name = "tbEnvironment" };
        private readonly TextBox _model = new TextBox { Name = "tbModel" };

        public CreateEditBpcConnectionUC(System.Windows.Forms.Form parent, object bPC10MS)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            foreach (var field in new[] { Tuple.Create("Name", _name), Tuple.Create("Server URL", _server), Tuple.Create("Environment", _environment), Tuple.Create("Model", _model) })
            {
                table.Controls.Add(new Label { Text = field.Item1, AutoSize = true });
                field.Item2.Dock = DockStyle.Fill;
                field.Item2.TextChanged += (sender, e) => OnButtonOkEnabledChange(_name.Text.Length > 0 && _server.Text.Length > 0);
                table.Controls.Add(field.Item2);
            }
            Controls.Add(table);
        }

        public global::FPMXLClient.Common.ConnectionDescriptor PartialConnectionDescriptor { get; set; }

        public override void Init(global::FPMXLClient.Connection.IUserConnection userConnection)
        {
            base.Init(userConnection);
            ConnectionDescriptor descriptor = userConnection?.ConnectionDescriptor ?? PartialConnectionDescriptor;
            _name.Text = userConnection?.Name ?? "";
            _server.Text = descriptor?.GetProperty(ConnectionProperty.ServerUrl) ?? "";
            _environment.Text = descriptor?.GetProperty(ConnectionProperty.AppSetName) ?? "";
            _model.Text = descriptor?.GetApplicationName() ?? "";
            OnButtonOkEnabledChange(_name.Text.Length > 0 && _server.Text.Length > 0);
        }

        public override void UpdateUserConnection()
        {
            UserConnection.Name = _name.Text;
            ConnectionDescriptor descriptor = ((global::FPMXLClient.Connection.IUserConnection)UserConnection).ConnectionDescriptor;
            descriptor.SetProperty(ConnectionProperty.ServerUrl, _server.Text);
            descriptor.SetProperty(ConnectionProperty.AppSetName, _environment.Text);
            descriptor.SetApplicationName(_model.Text);
        }
    }
}
