using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// The connection manager's Edit for saved connections of the local, BW and HANA classes: a class reads back as the one
    /// it was saved as, and Edit is offered where the extension of that class edits it (the HANA one is hidden).
    /// </summary>
    [Collection("AddIn")]
    public class ConnectionClassEditTests
    {
        private readonly AddInFixture _addIn;

        public ConnectionClassEditTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private static IUserConnection Save(string connectionString, string name)
        {
            var userConnection = UserConnectionManager.CreateUserConnection(EPMAddInAutomation.GetConnectionDescriptor(connectionString));
            ((UserConnection)userConnection).Name = name;
            UserConnectionManager.Instance.Update(userConnection);
            return userConnection;
        }

        // Opens the connection manager with the local connections shown, selects each named connection in turn and reads
        // whether Edit is enabled for it; then Cancel.
        private Dictionary<string, bool> EditEnabled(params string[] names)
        {
            var enabled = new Dictionary<string, bool>();
            using (In("Connection manager", manager => manager.BeginInvoke(new Action(() =>
            {
                Find<CheckBox>(manager, "chbShowLocalConnections").Checked = true;
                var grid = Find<DataGridView>(manager, "dgvConnections");
                foreach (var name in names)
                {
                    var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((UserConnectionUIWrapper)r.DataBoundItem).UserConnection.Name == name);
                    grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    row.Selected = true;
                    enabled[name] = Find<Button>(manager, "btEdit").Enabled;
                }
                Find<Button>(manager, "buttonCancel").PerformClick();
            })), null))
                _addIn.Connect.RibbonOnAction(new RibbonControl("ManageConnectionsButton"));
            return enabled;
        }

        [Fact]
        public void ALocalConnectionSavedAsLOCALReadsBackAsLOCALAndOffersEdit()
        {
            var saved = Save("Class=LOCAL;ConnectionName=Cube;DataSource=local", "Cube");
            try
            {
                Assert.Equal(ConnectionClass.LOCAL, ((ConnectionDescriptor)saved.ConnectionDescriptor).ConnClass);
                Assert.True(EditEnabled("Cube")["Cube"]);
            }
            finally
            {
                UserConnectionManager.Instance.Delete(saved);
            }
        }

        [Fact]
        public void AHanaConnectionIsNotOfferedForEditAndABWConnectionIs()
        {
            var saved = new[] { Save("Class=SAPBW;ConnectionName=Hana;ServerUrl=local;System=SAMPLE", "Hana"), Save("Class=FireflyBW;ConnectionName=BW;ServerUrl=local;System=SAMPLE", "BW") };
            try
            {
                var enabled = EditEnabled("Hana", "BW");
                Assert.False(enabled["Hana"]);
                Assert.True(enabled["BW"]);
            }
            finally
            {
                Array.ForEach(saved, UserConnectionManager.Instance.Delete);
            }
        }
    }
}
