// Stand-in for FPMXLClient.UILayer.Forms.InsertDataDialog, part of a library of the product that the repository does not hold:
// the choice of the data (or comment) to insert into Word or PowerPoint, in plain WinForms. A list per dimension of the
// application (named after the dimension, its context member chosen) and a list of the context favourites (none
// first); OK hands back the members chosen (SelectedMembers) or the favourite chosen (SelectedFavorite).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.UILayer.Forms
{
    public partial class InsertDataDialog : System.Windows.Forms.Form
    {
        private readonly FlowLayoutPanel _lists = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
        private readonly ComboBox _favorite = new ComboBox { Name = "Favorite", Width = 240, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly List<KeyValuePair<ComboBox, List<Member>>> _dimensions = new List<KeyValuePair<ComboBox, List<Member>>>();

        public InsertDataDialog() : this(false) { }

        public InsertDataDialog(bool comment)
        {
            PlainDialog.Build(this, comment ? "Insert Comment" : "Insert Data", new Control[] { _lists },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
        }

        public void Init(object app) => Init(app, null, null, null);

        public void Init(object activeApplication, object element, object selectedMembers, string selectedFavorite)
        {
            var application = activeApplication as OlapApplication;
            if (application == null)
                return;
            var given = (selectedMembers as IEnumerable<object>)?.OfType<Member>().ToList() ?? new List<Member>();
            foreach (var dimension in application.GetDimensionList())
            {
                var members = dimension.Hierarchies.SelectMany(h => h.Members).ToList();
                var list = new ComboBox { Name = dimension.ID, Width = 240, DropDownStyle = ComboBoxStyle.DropDownList };
                list.Items.AddRange(members.Select(m => (object)(string)(m.Caption ?? m.Code)).ToArray());
                var current = given.FirstOrDefault(m => ReferenceEquals(m.Dimension, dimension)) ?? dimension.GetCurrentViewMember(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Complete, application) as Member;
                list.SelectedIndex = current == null ? -1 : members.FindIndex(m => m.ID == current.ID);
                _lists.Controls.Add(new Label { Text = (string)dimension.Caption, AutoSize = true });
                _lists.Controls.Add(list);
                _dimensions.Add(new KeyValuePair<ComboBox, List<Member>>(list, members));
            }
            _favorite.Items.Add(string.Empty);
            _favorite.Items.AddRange(application.CurrentViewFavoriteManager.FavoriteNames.Cast<object>().ToArray());
            _favorite.SelectedItem = selectedFavorite != null && _favorite.Items.Contains(selectedFavorite) ? selectedFavorite : string.Empty;
            _lists.Controls.Add(new Label { Text = "Favorite", AutoSize = true });
            _lists.Controls.Add(_favorite);
        }

        public string SelectedFavorite { get; set; }
        public List<Element> SelectedMembers { get; set; } = new List<Element>();

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                SelectedFavorite = _favorite.SelectedItem as string;
                SelectedMembers = _dimensions.Where(d => d.Key.SelectedIndex >= 0).Select(d => (Element)d.Value[d.Key.SelectedIndex]).ToList();
            }
            base.OnFormClosing(e);
        }
    }
}
