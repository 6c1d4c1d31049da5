// Stand-in for FPMXLClient.Connection.CreateEditFireflyConnectionUC, part of a library of the product that the repository does not hold:
// the editor of a BW (or HANA) connection in the connection dialog, as plain WinForms: the connection's name, the
// server's URL, the system (environment) and the query (none, to choose one later), read from the user connection at Init
// and written back by UpdateUserConnection. OK is enabled while a name, a server and a system are given.
using System;
using System.Windows.Forms;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class CreateEditFireflyConnectionUC : global::FPMXLClient.Connection.Extensibility.ConnectionEditorUserControl
    {
        private readonly TextBox _name = new TextBox { Name = "tbName" };
        private readonly TextBox _server = new TextBox { Name = "tbServerUrl" };
        private readonly TextBox _system = new TextBox { Name = "tbSystem" };
        private readonly TextBox _query = new TextBox { Name = "tbQuery" };

        public CreateEditFireflyConnectionUC(System.Windows.Forms.Form parent, object sAPBW)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            foreach (var field in new[] { Tuple.Create("Name", _name), Tuple.Create("Server URL", _server), Tuple.Create("System", _system), Tuple.Create("Query", _query) })
            {
                table.Controls.Add(new Label { Text = field.Item1, AutoSize = true });
                field.Item2.Dock = DockStyle.Fill;
                field.Item2.TextChanged += (sender, e) => OnButtonOkEnabledChange(Complete);
                table.Controls.Add(field.Item2);
            }
            Controls.Add(table);
        }

        private bool Complete => _name.Text.Length > 0 && _server.Text.Length > 0 && _system.Text.Length > 0;

        public override void Init(global::FPMXLClient.Connection.IUserConnection userConnection)
        {
            base.Init(userConnection);
            ConnectionDescriptor descriptor = userConnection?.ConnectionDescriptor;
            _name.Text = userConnection?.Name ?? "";
            _server.Text = descriptor?.GetProperty(ConnectionProperty.ServerUrl) ?? "";
            _system.Text = descriptor?.GetProperty(ConnectionProperty.AppSetName) ?? "";
            _query.Text = descriptor?.GetApplicationName() ?? "";
            OnButtonOkEnabledChange(Complete);
        }

        public override void UpdateUserConnection()
        {
            UserConnection.Name = _name.Text;
            ConnectionDescriptor descriptor = ((global::FPMXLClient.Connection.IUserConnection)UserConnection).ConnectionDescriptor;
            descriptor.SetProperty(ConnectionProperty.ServerUrl, _server.Text);
            descriptor.SetProperty(ConnectionProperty.AppSetName, _system.Text);
            descriptor.SetApplicationName(_query.Text.Length > 0 ? _query.Text : null);
        }
    }
}
