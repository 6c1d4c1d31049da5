// Stand-in for FPMXLClient.DataManager.Conversion.NewConversionSheet, part of a library of the product that the repository does not hold:
// a dialog that src/ shows through UIHelper.ShowDialog inside a using block, in plain WinForms: the dimensions of the Data
// Manager's model, of which OK hands back the one chosen (DimensionName).
using System;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.DataManager.Conversion
{
    public partial class NewConversionSheet : System.Windows.Forms.Form
    {
        private readonly ListBox _dimensions = PlainDialog.List("Dimensions", DockStyle.Fill);

        public NewConversionSheet()
        {
            PlainDialog.Build(this, "New conversion sheet", new Control[] { _dimensions }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            PlainDialog.Fill(_dimensions, global::FPMXLClient.Connection.LocalServer.Through(global::FPMXLClient.Connection.ConnectionManager.DataManagerConnection).GetDimensions());
        }

        public string DimensionName { get; set; }

        protected override void OnClosed(EventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                DimensionName = _dimensions.SelectedItem as string;
            base.OnClosed(e);
        }
    }
}
