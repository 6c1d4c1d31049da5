/*
 * Checks that a sheet locked with a password through the automation API makes the ribbon's sheet
 * options ask for that password, and opens the options dialog only when the right one is given.
 * OpenSheetOptions starts a WinForms timer before the ribbon action, so that its Tick, firing
 * while modal dialogs pump messages, can answer each one: the password prompt gets the given
 * password and OK, and any other modal form is cancelled. The names it returns let the test check
 * which dialogs appeared and in what order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.AutoConnection;
using FPMXLClient.ReportManagement.Menu;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class SheetProtectionTests
    {
        private readonly AddInFixture _addIn;

        public SheetProtectionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // Clicks SheetOptionsButton and answers the password dialog with the given password; names every dialog that shows
        // (the others are cancelled).
        private List<string> OpenSheetOptions(string password)
        {
            var shown = new List<string>();
            // A WinForms timer is used because its Tick runs on the UI thread inside the modal
            // dialog's message loop, where the forms can be touched; every 100 ms it looks again
            // for dialogs to answer.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList copies the open forms before the loop, since answering a dialog may
                    // change Application.OpenForms while it is walked; only visible modal forms
                    // are answered, so the workbook window is left alone.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        // The prompt is recorded as "password" and every other dialog by its type
                        // name, which are the strings the test's assertions compare.
                        shown.Add(dialog is GetPasswordUI ? "password" : dialog.GetType().Name);
                        if (dialog is GetPasswordUI ask)
                        {
                            ask.Password = password;
                            ask.DialogResult = DialogResult.OK;
                        }
                        else
                            dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                // The ribbon call blocks while its dialogs are shown; the using block disposes the
                // timer only after it returns, so each dialog of this click gets answered.
                _addIn.Connect.RibbonOnAction(new RibbonControl("SheetOptionsButton"));
            }
            return shown;
        }

        [Fact]
        public void TheOptionsOfASheetLockedWithAPasswordAskForItAndRefuseAWrongOne()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var book = _addIn.App.Workbooks.Add();
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // ProtectContents is checked right away so a later failure can't come from the
                // lock not being set.
                api.SetSheetOption(sheet, (int)SheetOptionType.SheetOptionLocked, true, "secret");
                Assert.True(sheet.ProtectContents);

                // A wrong password still brings up the prompt first, but the options dialog must
                // not follow it.
                var wrong = OpenSheetOptions("wrong");
                Assert.Equal("password", wrong.First());
                Assert.DoesNotContain("SheetAndWorkbookOptionsDialog", wrong);

                var right = OpenSheetOptions("secret");
                // With the right password exactly these two dialogs appear, in this order.
                Assert.Equal(new[] { "password", "SheetAndWorkbookOptionsDialog" }, right);
                Assert.True(sheet.ProtectContents);
                // Unprotect with a wrong password throwing a COMException shows the sheet is still
                // locked by its password after the options dialog was opened and cancelled.
                Assert.Throws<System.Runtime.InteropServices.COMException>(() => sheet.Unprotect("wrong"));
            }
            finally
            {
                // Closed without saving in finally, so a failed assertion leaves no extra workbook
                // in the Excel instance the other tests of the AddIn collection use.
                book.Close(false);
            }
        }
    }
}
