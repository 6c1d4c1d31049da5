/*
 * Tests the add-in's classic menus. The first test starts a separate Connect against an Excel
 * reporting version 11.0. It checks that FPMXlGlobals.Office2003 is set, that the EPM_MN popup is
 * on the menu bar, and that executing OpenMyReports raises ClassicalMenu.CommandAction with that
 * id. The second test raises a sheet right-click and checks that the add-in's popup on the Cell
 * bar stays hidden until SilentConnect. Once connected, EvdreDrillDown must be disabled on a plain
 * sheet and EvdreRefreshRange enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Extensibility;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class CommandBarTests
    {
        private readonly AddInFixture _addIn;

        public CommandBarTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void StartedByExcel2003TheAddInBuildsItsMenuAndAMenuClickReachesTheCommand()
        {
            // Its own start, in an Excel of version 11.0; the fixture's Excel is made the host again at the end.
            var saved = OfficeApplicationManager.OfficeApplication;
            // The version is set on the host object, so OnConnection finds 11.0 and takes the
            // classic-menu path.
            var excel2003 = new Excel.Application { Version = "11.0" };
            var connect = new Connect();
            // OnConnection and OnBeginShutdown take the custom array by ref; an empty one is
            // enough.
            Array custom = new object[0];
            var commands = new List<string>();
            // Records each command id the menu raises, so the single click can be compared with
            // the exact list containing only OpenMyReports.
            RibbonActionEvent record = control => commands.Add(control.Id);
            try
            {
                connect.OnConnection(excel2003, ext_ConnectMode.ext_cm_Startup, new COMAddIn("FPMXLClient.Connect", "FPMXLClient", excel2003.COMAddIns), ref custom);
                Assert.True(FPMXlGlobals.Office2003);
                Assert.NotNull(excel2003.CommandBars.ActiveMenuBar.FindControl(MsoControlType.msoControlPopup, Type.Missing, "EPM_MN"));

                ClassicalMenu.CommandAction += record;
                var openMyReports = (CommandBarButton)excel2003.CommandBars.FindControl(Type.Missing, Type.Missing, "OpenMyReports");
                Assert.False(string.IsNullOrEmpty(openMyReports.Caption));
                openMyReports.Execute();
                Assert.Equal(new[] { "OpenMyReports" }, commands);
            }
            finally
            {
                ClassicalMenu.CommandAction -= record;
                connect.OnBeginShutdown(ref custom);
                // The office application is rebuilt on the fixture's Excel, and then the saved
                // instance is put back, so later tests see the same object as before.
                OfficeApplicationManager.CreateOfficeApplication(_addIn.App);
                OfficeApplicationManager.OfficeApplication = saved;
            }
            // Office2003 is global, so it is checked after shutdown to be false again for the
            // tests that follow.
            Assert.False(FPMXlGlobals.Office2003);
        }

        [Fact]
        public void ARightClickShowsTheAddInsItemsOnlyWhenConnectedAndNoEvdreDrillOnAPlainSheet()
        {
            const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var book = _addIn.App.Workbooks.Add();
            var cell = ((Excel.Worksheet)_addIn.App.ActiveSheet).get_Range("B2");
            Func<CommandBarPopup> rightClick = () =>
            {
                cell.Select();
                // The handler must not cancel the right-click, and the Cell bar must hold exactly
                // one popup; otherwise Single throws.
                Assert.False(_addIn.App.RaiseSheetBeforeRightClick(_addIn.App.ActiveSheet, cell));
                return _addIn.App.CommandBars["Cell"].Controls.OfType<CommandBarPopup>().Single();
            };
            try
            {
                Assert.False(rightClick().Visible);

                api.SilentConnect(Finance, "admin", "sample-admin");
                var menu = rightClick();
                Assert.True(menu.Visible);
                // Keyed by OnAction, which leaves out controls without an action; two items
                // sharing an OnAction would make ToDictionary throw.
                var items = menu.Controls.Cast<CommandBarControl>().Where(c => !string.IsNullOrEmpty(c.OnAction)).ToDictionary(c => c.OnAction);
                Assert.False(items["EvdreDrillDown"].Enabled);
                Assert.True(items["EvdreRefreshRange"].Enabled);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests start disconnected and without
                // this book.
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
