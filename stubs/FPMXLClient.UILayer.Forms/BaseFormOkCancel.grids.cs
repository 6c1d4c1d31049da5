// Stand-in for FPMXLClient.UILayer.Forms.BaseFormOkCancel, part of a library of the product that the repository does not hold.
// This part binds a dialog's grids as Windows does: a grid there binds the columns that a Load handler adds after its data
// source was set (the custom members manager's grid is bound when its connection tree selects the active sheet, before the
// dialog's Load makes the columns); Mono's grid binds only the columns it has when the source is set, so such a grid is
// bound again once the Load handlers have run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormOkCancel
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (var grid in Descendants(this).OfType<DataGridView>().Where(g => g.DataSource != null && g.Columns.Cast<DataGridViewColumn>().Any(c => !c.IsDataBound && !string.IsNullOrEmpty(c.DataPropertyName))))
            {
                var source = grid.DataSource;
                grid.DataSource = null;
                grid.DataSource = source;
            }
        }

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
    }
}
