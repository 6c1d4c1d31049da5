using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class ServerStoreTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public ServerStoreTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Plays the user in the next dialog of that title: fills it, then clicks a button (none: leaves it to the filling).
        private static void InDialog(string title, Action<Form> fill, string button)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text.StartsWith(title, StringComparison.Ordinal));
                if (form == null)
                    return;
                timer.Dispose();
                fill(form);
                if (button != null)
                    ((Button)form.Controls.Find(button, true).Single()).PerformClick();
            };
            timer.Start();
        }

        private static Control Find(Form form, string name) => form.Controls.Find(name, true).First();

        private static void Choose(Form form, string list, string item)
        {
            var box = (ListControl)Find(form, list);
            box.SelectedIndex = box is ListBox l ? l.Items.IndexOf(item) : ((ComboBox)box).Items.IndexOf(item);
        }

        private void Connected(Action test)
        {
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                test();
            }
            finally
            {
                Api.CloseConnection(Finance);
            }
        }

        [Fact]
        public void ACommentAddedOnTheCurrentMembersIsFoundByItsWords()
        {
            Connected(() =>
            {
                InDialog("Add comment", form => Find(form, "Text").Text = "Rent to be checked by audit", "OK");
                Api.OpenAddCommentEditor();

                string[] found = null;
                InDialog("Find comments", form =>
                {
                    Find(form, "Text").Text = "audit";
                    ((Button)Find(form, "Find")).PerformClick();
                    found = ((ListBox)Find(form, "Comments")).Items.Cast<string>().ToArray();
                }, "Close");
                Api.OpenFindCommentsEditor();

                Assert.Single(found);
                Assert.Contains("NETINCOME, WORLD, 2024.TOTAL, ACTUAL  Rent to be checked by audit", found[0]);
            });
        }
    }
}
