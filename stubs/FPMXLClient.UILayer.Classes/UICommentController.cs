// Stand-in for FPMXLClient.UILayer.Classes.UICommentController, part of a library of the product that the repository does not hold:
// adds a comment on a set of members of the active model, or finds the comments kept on members, through the active
// connection to the server's comment store. Its plain dialog shows a member box for each dimension (the current view's
// member, else the dimension's default member; a blank box is no restriction when finding), the comment or the words
// to find, and the comments found.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.UILayer.Classes
{
    public partial class UICommentController
    {
        public UICommentController() {  }

        // The comment added last, or the comments found last (id, user, text).
        public List<string> Result { get; private set; } = new List<string>();

        public void AddNewComment()
        {
            using (var dialog = new CommentDialog(false))
                if (UIHelper.ShowDialog(dialog) == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.CommentText))
                    Result = new List<string> { dialog.Server.AddComment(dialog.Server.Model, dialog.Members, dialog.CommentText, dialog.Priority, dialog.Keywords) };
        }

        public void FindComments()
        {
            using (var dialog = new CommentDialog(true))
            {
                UIHelper.ShowDialog(dialog);
                Result = dialog.Found;
            }
        }

        private sealed class CommentDialog : Form
        {
            private readonly Dictionary<string, TextBox> _members = new Dictionary<string, TextBox>();
            private readonly TextBox _text = new TextBox { Name = "Text", Multiline = true, Width = 300, Height = 60 };
            private readonly TextBox _keywords = new TextBox { Name = "Keywords", Width = 300 };
            private readonly NumericUpDown _priority = new NumericUpDown { Name = "Priority", Minimum = 1, Maximum = 5, Value = 1 };
            private readonly ListBox _found = PlainDialog.List("Comments", DockStyle.Bottom);

            public CommentDialog(bool find)
            {
                Server = LocalServer.Through(ConnectionManager.GetActiveConnection());
                var application = ((IConnection)ConnectionManager.GetActiveConnection()).GetApplication((object)Server.Model) as global::FPMXLClient.OlapUtilities.OlapApplication;
                var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
                foreach (var dimension in application?.GetDimensionList() ?? new List<global::FPMXLClient.OlapUtilities.Dimension>())
                {
                    var member = dimension.GetCurrentViewMember(null, application) ?? dimension.DefaultHierarchy?.DefaultMember;
                    var box = new TextBox { Name = (string)dimension.ID, Text = find ? string.Empty : (string)member?.Code, Width = 300 };
                    table.Controls.Add(new Label { Text = (string)dimension.ID, AutoSize = true });
                    table.Controls.Add(box);
                    _members[(string)dimension.ID] = box;
                }
                table.Controls.Add(new Label { Text = find ? "Words" : "Comment", AutoSize = true });
                table.Controls.Add(_text);
                if (!find)
                {
                    table.Controls.Add(new Label { Text = "Keywords", AutoSize = true });
                    table.Controls.Add(_keywords);
                    table.Controls.Add(new Label { Text = "Priority", AutoSize = true });
                    table.Controls.Add(_priority);
                }
                if (find)
                    PlainDialog.Build(this, "Find comments", new Control[] { table, _found }, PlainDialog.Button("Find", Find), PlainDialog.Button("Close", DialogResult.Cancel));
                else
                    PlainDialog.Build(this, "Add comment", new Control[] { table }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            }

            public LocalServer.Store Server { get; }
            public Dictionary<string, string> Members => _members.Where(m => !string.IsNullOrWhiteSpace(m.Value.Text)).ToDictionary(m => m.Key, m => m.Value.Text.Trim());
            public string CommentText => _text.Text;
            public string Keywords => _keywords.Text;
            public int Priority => (int)_priority.Value;
            public List<string> Found { get; private set; } = new List<string>();

            private void Find()
            {
                Found = Server.FindComments(Server.Model, Members, _text.Text).Select(c => (string)c.Attribute("Id") + "  " + (string)c.Attribute("User") + "  "
                    + string.Join(", ", c.Elements("Member").Select(m => (string)m.Attribute("Id"))) + "  " + (string)c.Element("Text")).ToList();
                PlainDialog.Fill(_found, Found);
            }
        }
    }
}
