/*
 * Each test drives the add-in through its automation object and through dialogs played with
 * DialogPlay's In and Find, and sets up each dialog's scope before the ribbon action that shows
 * it. Tests that change state shared by the AddIn collection put it back in finally blocks: Entity
 * to WORLD, sheet protection off, BW connections deleted. The state on the server and in the saved
 * connection store is read back through the same calls a user's actions reach.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.AutoConnection;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// Context members locked on a sheet (kept with the book, and on a protected sheet), a BW connection in the connection
    /// manager, the global options' check of the BOE server, and the Data Manager's refusals of package calls.
    /// </summary>
    [Collection("AddIn")]
    public class ContextOptionsAndConnectionEditorTests
    {
        /// <summary>
        /// Full unique names, as GetContextMember reports them; the tests set the short ids "US"
        /// and "FR" and compare against these.
        /// </summary>
        private const string US = "[Entity].[PARENTH1].[US]", FR = "[Entity].[PARENTH1].[FR]";
        private readonly AddInFixture _addIn;

        public ContextOptionsAndConnectionEditorTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Fails the test at once if the COM add-in's object is not an EPMAddInAutomation, rather
        /// than failing later with a cast error.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        /// <summary>
        /// Read anew on each use, so each assertion sees the context as it is at that moment.
        /// </summary>
        private string Entity => Api.GetContextMember(Finance, "Entity");

        // SetContextOptions ends, once its work is done, in the platform's stop (the context bar's WPF view under Mono).
        private void LockEntity(object sheet, string member)
        {
            var stop = Record.Exception(() => Api.SetContextOptions(sheet, Finance, "Entity", member));
            // Any exception whose message lacks "target of an invocation" fails the test and shows
            // its message; no exception passes too.
            Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
        }

        private static Excel.Workbook Open(Excel.Application app, string path)
        {
            try
            {
                app.Workbooks.Open(path);
            }
            catch (TypeLoadException)
            {
                // The sheet events' platform stop; the workbook is open.
            }
            // Taken from ActiveWorkbook because Open's own return value is lost when the
            // TypeLoadException is caught.
            return app.ActiveWorkbook;
        }

        [Fact]
        public void AContextMemberLockedOnASheetIsLockedAgainWhenTheSavedBookIsOpened()
        {
            // A fresh name for each run, so a file left behind by another run is never reopened;
            // it is deleted in the finally block.
            string path = Path.Combine(Path.GetTempPath(), "h3-context-" + Guid.NewGuid().ToString("N") + ".xlsx");
            Connected(Api, () =>
            {
                var book = NewWorkbook(_addIn.App);
                // The lock is stored first, then the live context is moved to FR, so the book and
                // the context disagree when it is saved.
                LockEntity(book.ActiveSheet, "US");
                Api.SetContextMember(Finance, "Entity", "FR");
                book.SaveAs(path);
                book.Close(false);
                // With the book closed, nothing holds the lock, so the context keeps the FR just
                // set.
                Assert.Equal(FR, Entity);

                var opened = Open(_addIn.App, path);
                try
                {
                    // Opening the saved book applies the stored lock, which moves the context from
                    // FR back to US.
                    Assert.Equal(US, Entity);
                }
                finally
                {
                    opened.Close(false);
                    // Resets Entity so later tests in the shared add-in start from WORLD.
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                    File.Delete(path);
                }
            });
        }

        [Fact]
        public void SetContextOptionsChangesAProtectedSheetsContextOnlyWhereItsProtectionAllowsIt()
        {
            Connected(Api, () =>
            {
                var book = NewWorkbook(_addIn.App);
                var sheet = book.ActiveSheet;
                try
                {
                    // FR first, so a refused lock leaves FR and a lock that takes effect gives US.
                    Api.SetContextMember(Finance, "Entity", "FR");
                    // Protected without a protection kind: the lock below must be refused and
                    // Entity stay FR.
                    Api.SetSheetOption(sheet, (int)SheetOptionType.SheetOptionLocked, true, "secret");
                    LockEntity(sheet, "US");
                    Assert.Equal(FR, Entity);

                    Api.SetSheetOption(sheet, (int)SheetOptionType.SheetOptionLocked, false, "secret");
                    // Protected again, this time with SheetProtection_Active_CurrentView, under
                    // which the same lock changes the context to US.
                    Api.SetSheetOption(sheet, (int)SheetOptionType.SheetOptionLocked, true, "secret", (int)SheetProtection.SheetProtection_Active_CurrentView);
                    LockEntity(sheet, "US");
                    Assert.Equal(US, Entity);
                }
                finally
                {
                    // Protection comes off before the book is closed.
                    Api.SetSheetOption(sheet, (int)SheetOptionType.SheetOptionLocked, false, "secret");
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }

        // Opens the connection manager, selects the BW connection when there is one, presses the button and fills the
        // editor that it opens; OK there, then Cancel in the manager.
        private void InManager(string button, string editor, Action<Form> fill)
        {
            // The editor's scope is the outer one, so it is already waiting when the manager's
            // button opens the editor; the editor is closed with buttonOk.
            using (In(editor, fill, "buttonOk"))
            using (In("Connection manager", manager => manager.BeginInvoke(new Action(() =>
            {
                var grid = Find<DataGridView>(manager, "dgvConnections");
                var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => ((UserConnectionUIWrapper)r.DataBoundItem).UserConnection.Name == "BW");
                if (row != null)
                {
                    // A DataGridView throws when CurrentCell is set to a cell of a hidden column,
                    // so the first visible cell of the BW row is used.
                    grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    row.Selected = true;
                }
                // In the create case there is no BW row yet and nothing is selected; in the edit
                // case the button acts on the BW row selected above.
                Find<Button>(manager, button).PerformClick();
                Find<Button>(manager, "buttonCancel").PerformClick();
            })), null))
                _addIn.Connect.RibbonOnAction(new RibbonControl("ManageConnectionsButton"));
        }

        /// <summary>
        /// Single fails when there is no BW connection or more than one; the cleanup in the finally
        /// block deletes every BW, so each run starts without one.
        /// </summary>
        private static IUserConnection SavedBW() => UserConnectionManager.Instance.LoadAllUserConnections().Single(uc => uc.Name == "BW");

        [Fact]
        public void ABWConnectionMadeAndEditedInTheConnectionManagerReadsBackAsTheBWClass()
        {
            try
            {
                bool okBeforeSystem = true;
                InManager("btNewConnection", "Create connection", f =>
                {
                    var classes = Find<ComboBox>(f, "ConnectionsComboBox");
                    // The class is chosen by its displayed caption; if the caption were absent,
                    // IndexOf would give -1 and leave nothing selected.
                    classes.SelectedIndex = classes.Items.Cast<object>().Select(classes.GetItemText).ToList().IndexOf(Common.Properties.Resources.FireflyBWConnectionExtensionCaption);
                    Find<TextBox>(f, "tbName").Text = "BW";
                    Find<TextBox>(f, "tbServerUrl").Text = "local";
                    // Read while the system and query boxes are still empty: OK must not be
                    // enabled yet.
                    okBeforeSystem = Find<Button>(f, "buttonOk").Enabled;
                    Find<TextBox>(f, "tbSystem").Text = "SAMPLE";
                    Find<TextBox>(f, "tbQuery").Text = "ZFIN_Q01";
                });
                Assert.False(okBeforeSystem);
                Assert.Equal(ConnectionClass.FireflyBW, SavedBW().ConnectionDescriptor.ConnClass);
                // The query typed in the editor is read back as the descriptor's application name.
                Assert.Equal("ZFIN_Q01", SavedBW().ConnectionDescriptor.GetApplicationName());

                string shown = null;
                InManager("btEdit", "Edit connection", f =>
                {
                    // Captured before the box is cleared, to show that the editor loads the saved
                    // query.
                    shown = Find<TextBox>(f, "tbQuery").Text;
                    Find<TextBox>(f, "tbQuery").Text = "";
                });
                Assert.Equal("ZFIN_Q01", shown);
                Assert.Equal(ConnectionClass.FireflyBW, SavedBW().ConnectionDescriptor.ConnClass);
                // An emptied query reads back as null, while the class stays FireflyBW.
                Assert.Null(SavedBW().ConnectionDescriptor.GetApplicationName());
            }
            finally
            {
                // ToList copies the matches before Delete changes the store being enumerated.
                UserConnectionManager.Instance.LoadAllUserConnections().Where(uc => uc.Name == "BW").ToList().ForEach(UserConnectionManager.Instance.Delete);
            }
        }

        [Fact]
        public void CheckBOEServerAcceptsTheLocalBIPlatformAndRefusesAnotherName()
        {
            var answers = new List<string>();
            // A WinForms timer ticks on the UI thread, so it can find and close the error boxes
            // while each Check click is still waiting on one.
            var boxes = new Timer { Interval = 50 };
            boxes.Tick += (sender, e) =>
            {
                // ToList copies OpenForms before closing a box changes the collection; only
                // visible boxes with the error title are taken.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Text == Common.Properties.Resources.IDSE_ERR_TITLE_MESSAGE).ToList())
                {
                    answers.Add(MessageText(box));
                    box.Hide();
                    box.Close();
                }
            };
            boxes.Start();
            using (boxes)
            using (In("Global options", options => options.BeginInvoke(new Action(() =>
            {
                var tabs = Find<TabControl>(options, "tabControl1");
                tabs.SelectedTab = tabs.TabPages["tabPageServers"];
                // One error box for each name: "nosuch" must be refused, and " local " with its
                // spaces must still be accepted.
                foreach (var name in new[] { "nosuch", " local " })
                {
                    Find<TextBox>(options, "boeServerTextBox").Text = name;
                    Find<Button>(options, "CheckBOEServerButton").PerformClick();
                }
                Find<Button>(options, "buttonCancel").PerformClick();
            })), null))
                _addIn.Connect.RibbonOnAction(new RibbonControl("GlobalOptionsButton"));

            // The answers are compared in order, one for each click: refused first, then accepted.
            Assert.Equal(new[] { Common.Properties.Resources.BOEServerIsNotValid, Common.Properties.Resources.BOEServerIsValid }, answers);
        }

        [Fact]
        public void ThePackageCallsRefuseAPackageThereAlreadyACopyOntoItselfAndAGroupTheServerLacks()
        {
            Connected(Api, () =>
            {
                // Set before the Data Manager object is made and queried.
                Api.SetActiveDataManagerConnection(Finance);
                var dm = new EPMAddInDMAutomation();
                var teams = dm.GetPackageTeamsList();
                // Lists every package as team/group/id in one string, so a single comparison at
                // the end shows that no refused call added, copied or moved anything.
                string Packages() => string.Join(", ", dm.GetPackageList().Select(p => p.TeamId + "/" + p.GroupId + "/" + p.PackageId));
                var before = Packages();
                var clear = dm.GetPackageList().Single(p => p.PackageId == "Clear");

                Assert.Contains("exists already", Assert.Throws<FPMXLClientException>(() => dm.AddPackage(clear)).Message);
                // Copies Clear into the only group of the first team; Single needs that team to
                // have exactly one group.
                Assert.Contains("exists already", Assert.Throws<FPMXLClientException>(() => dm.CopyPackage(clear, teams[0], dm.GetPackageGroupList(teams[0]).Single())).Message);
                // A group that the server lacks, so the move to the second team must fail and name
                // it.
                var missing = new ADMPackageGroup { GroupId = "Closing", TeamId = "COMPANY" };
                Assert.Contains("no package group Closing", Assert.Throws<FPMXLClientException>(() => dm.MovePackage(clear, teams[1], missing)).Message);
                Assert.Equal(before, Packages());
            });
        }
    }
}
