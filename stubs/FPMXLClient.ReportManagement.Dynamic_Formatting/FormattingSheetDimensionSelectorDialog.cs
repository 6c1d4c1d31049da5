// Stand-in for FPMXLClient.ReportManagement.Dynamic_Formatting.FormattingSheetDimensionSelectorDialog, part of a library of the product that the repository does not hold:
// the choice of a dimension for the formatting sheet's dimension list, in plain WinForms. It lists the dimensions of the active
// connection's model (else of the first connection open); OK hands the one chosen on as ResultElement (its name as ID and caption).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.ReportManagement.Dynamic_Formatting
{
    public partial class FormattingSheetDimensionSelectorDialog : System.Windows.Forms.Form
    {
        private readonly ListBox _dimensions = PlainDialog.List("Dimensions", DockStyle.Fill);

        public FormattingSheetDimensionSelectorDialog()
        {
            PlainDialog.Build(this, "Select a dimension", new Control[] { _dimensions }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            var connection = ConnectionManager.GetActiveConnection() ?? System.Linq.Enumerable.FirstOrDefault(ConnectionManager.GetAllInitializedConnections().Values);
            PlainDialog.Fill(_dimensions, connection == null ? new List<string>() : LocalServer.Through(connection).GetDimensions());
        }

        public global::FPMXLClient.OlapUtilities.Element ResultElement { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && _dimensions.SelectedItem is string dimension)
                ResultElement = new global::FPMXLClient.OlapUtilities.Element { ID = dimension, Caption = dimension };
            base.OnFormClosing(e);
        }
    }
}
