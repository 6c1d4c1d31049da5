// Stand-in for FPMXLClient.DataManager.UI.Forms.InfoProviderDeltaInitListForm, part of a library of the product that the repository does not hold.
// The delta initializations of the InfoProviders that the Data Manager connection's server keeps, in a list; when
// CanOrganize is set, the selected one can be deleted, and OK deletes them on the server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;

namespace FPMXLClient.DataManager.UI.Forms
{
    public partial class InfoProviderDeltaInitListForm : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private readonly ListBox _deltaInits = new ListBox { Name = "DeltaInitializations", Dock = DockStyle.Fill };
        private readonly List<string> _deleted = new List<string>();
        private readonly LocalServer.Store _server = LocalServer.Through(ConnectionManager.DataManagerConnection);

        public InfoProviderDeltaInitListForm(bool arg0, bool arg1)
        {
            Text = "Delta Initialization";
            panelMain.Controls.Add(_deltaInits);
            buttonAction.Text = "Delete";
            buttonAction.Click += (sender, e) => Delete();
            foreach (var deltaInit in _server.GetDeltaInitializations())
                _deltaInits.Items.Add(new KeyValuePair<string, string>((string)deltaInit.Attribute("Id"), string.Join("  ",
                    new[] { "InfoProvider", "DataSource", "SourceSystem", "User", "Date" }.Select(a => (string)deltaInit.Attribute(a)))));
            _deltaInits.DisplayMember = "Value";
        }

        public bool CanOrganize
        {
            get => buttonAction.Visible;
            set => buttonAction.Visible = value;
        }

        private void Delete()
        {
            if (!(_deltaInits.SelectedItem is KeyValuePair<string, string> deltaInit))
                return;
            _deleted.Add(deltaInit.Key);
            _deltaInits.Items.Remove(deltaInit);
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            _deleted.ForEach(_server.RemoveDeltaInitialization);
            base.ButtonOk_Click(sender, e);
        }
    }
}
