// Stand-in for FPMXLClient.UILayer.Classes.WorkstatusController, part of a library of the product that the repository does not hold.
// The work status of the context of the active connection's model (LocalServer.Workstatus.cs): the context is the
// member of each work status dimension in the active cell's tuple, else the context member of that dimension. The
// dialog shows the context and its current state and hands the state picked in it to the server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.UILayer.Classes
{
    public partial class WorkstatusController
    {
        private readonly ConnectionImpl _connection;
        private readonly string _environment;
        private readonly string _model;

        public WorkstatusController()
        {
            _connection = ConnectionManager.HasActiveConnection() ? ConnectionManager.GetActiveConnection() as ConnectionImpl : null;
            _environment = _connection?.LiveAppSetName;
            _model = _environment == null ? null : LocalServer.Instance.GetModelOf(_environment, _connection.GetActiveApplicationName());
            HasWorkstatus = _model != null && LocalServer.Instance.GetWorkstatusDimensions(_environment, _model).Count > 0;
        }

        public bool HasWorkstatus { get; set; }

        private IDictionary<string, string> Context()
        {
            var application = _connection.GetActiveApplication() as OlapApplication;
            global::FPMXLClient.Common.EpmTuple tuple = null;
            (global::FPMXLClient.Office.OfficeApplicationManager.OfficeApplication.TryGetActiveContainer() as global::FPMXLClient.Office.EPMExcelSheet)?.GetActiveCellReportAndTuple(out _, out tuple, out _);
            var context = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in LocalServer.Instance.GetWorkstatusDimensions(_environment, _model))
            {
                var dimension = application?.GetDimensionList().FirstOrDefault(d => string.Equals(d.ID, name, StringComparison.OrdinalIgnoreCase));
                var member = tuple?[name] ?? (dimension == null ? null : dimension.GetCurrentViewMember(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Complete, application) as Member);
                if (member != null)
                    context[name] = member.Code;
            }
            return context;
        }

        // Shows the context with its state and gives it the state picked.
        public void SetWorkstatus()
        {
            var context = Context();
            var current = LocalServer.Instance.GetWorkstatus(_environment, _model, context);
            var states = new ComboBox { Name = "State", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            states.Items.AddRange(LocalServer.Instance.GetWorkstatusStates(_environment, _model).Cast<object>().ToArray());
            states.SelectedItem = current?.Item1;
            using (var form = new Form { Text = "Work Status" })
            {
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.AddRange(new Control[]
                {
                    states, new Label { Text = "New state", Dock = DockStyle.Top },
                    new Label { Name = "CurrentState", Dock = DockStyle.Top, Text = current == null ? "No state" : current.Item1 + " (" + current.Item2 + ", " + current.Item3.ToString("g", System.Globalization.CultureInfo.InvariantCulture) + ")" },
                    new Label { Name = "Context", Dock = DockStyle.Top, Text = _model + ": " + string.Join(", ", context.Select(c => c.Key + " " + c.Value)) },
                    ok, cancel,
                });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (UIHelper.ShowDialog(form) == DialogResult.OK && states.SelectedItem is string state)
                    LocalServer.Instance.SetWorkstatus(_environment, _model, context, state, _connection.UserName);
            }
        }
    }
}
