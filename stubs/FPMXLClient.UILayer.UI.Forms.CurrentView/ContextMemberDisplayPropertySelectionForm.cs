// Stand-in for FPMXLClient.UILayer.UI.Forms.CurrentView.ContextMemberDisplayPropertySelectionForm, part of a library of the product that the repository does not hold:
// the choice of a context member to insert into Word or PowerPoint, in plain WinForms: the dimension, the property shown
// (the caption, the id, or a display property of the dimension) and the favourite it comes from (none: the context);
// OK hands back the three.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.UILayer.UI.Forms.CurrentView
{
    public partial class ContextMemberDisplayPropertySelectionForm : System.Windows.Forms.Form
    {
        private readonly ComboBox _dimension = new ComboBox { Name = "Dimension", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _property = new ComboBox { Name = "Property", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _favorite = new ComboBox { Name = "Favorite", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private List<Dimension> _dimensions = new List<Dimension>();
        private List<Property> _properties = new List<Property>();

        public ContextMemberDisplayPropertySelectionForm()
        {
            PlainDialog.Build(this, "Insert Member", new Control[]
                {
                    _favorite, new Label { Text = "Favorite", Dock = DockStyle.Top },
                    _property, new Label { Text = "Property", Dock = DockStyle.Top },
                    _dimension, new Label { Text = "Dimension", Dock = DockStyle.Top },
                },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            _dimension.SelectedIndexChanged += (sender, e) => ShowProperties();
        }

        public void Initialize(object activeApplication)
        {
            var application = activeApplication as OlapApplication;
            _dimensions = application?.GetDimensionList() ?? new List<Dimension>();
            _dimension.Items.AddRange(_dimensions.Select(d => (object)(string)(d.Caption ?? d.ID)).ToArray());
            _favorite.Items.Add(string.Empty);
            _favorite.Items.AddRange((application?.CurrentViewFavoriteManager.FavoriteNames ?? new List<string>()).Cast<object>().ToArray());
            _favorite.SelectedIndex = 0;
            if (_dimension.Items.Count > 0)
                _dimension.SelectedIndex = 0;
        }

        private void ShowProperties()
        {
            var dimension = _dimension.SelectedIndex < 0 ? null : _dimensions[_dimension.SelectedIndex];
            _properties = new[] { new Property { Name = (string)Property.CaptionPropertyGUID ?? "Caption", Caption = "Caption" }, new Property { Name = Property.IdPropertyName ?? "ID", Caption = "ID" } }
                .Concat(dimension?.DisplayProperties ?? new List<Property>()).ToList();
            _property.Items.Clear();
            _property.Items.AddRange(_properties.Select(p => (object)p.Caption).ToArray());
            _property.SelectedIndex = 0;
        }

        public Dimension SelectedDimension { get; set; }
        public string SelectedFavorite { get; set; }
        public Property SelectedProperty { get; set; }

        public void SetSelection(object app, object dimension, object property, string favoriteName)
        {
            _dimension.SelectedIndex = _dimensions.IndexOf(dimension as Dimension);
            _property.SelectedIndex = Math.Max(0, _properties.FindIndex(p => p.Name == (property as Property)?.Name));
            _favorite.SelectedItem = favoriteName != null && _favorite.Items.Contains(favoriteName) ? favoriteName : string.Empty;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                SelectedDimension = _dimension.SelectedIndex < 0 ? null : _dimensions[_dimension.SelectedIndex];
                SelectedProperty = _property.SelectedIndex < 0 ? null : _properties[_property.SelectedIndex];
                SelectedFavorite = _favorite.SelectedItem as string;
            }
            base.OnFormClosing(e);
        }
    }
}
