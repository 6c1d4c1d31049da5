using System;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Xunit;

namespace FPMXLClient.Tests
{
    // Plays the user in the add-in's dialogs for the tests of the documents, Data Manager and publishing jobs.
    internal static class DialogPlay
    {
        public const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        // While the scope lasts: fills the next dialog whose title starts so, then clicks its button of that name or text
        // (none: leaves it to the filling).
        public static IDisposable In(string title, Action<Form> fill, string button)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text.StartsWith(title, StringComparison.Ordinal));
                if (form == null)
                    return;
                timer.Stop();
                fill(form);
                if (button != null)
                    Find<Button>(form, button).PerformClick();
            };
            timer.Start();
            return timer;
        }

        // The error box that the sheet events' platform stop (WPF under Mono) shows, dismissed.
        public static IDisposable DismissPlatformError() => In("Error", form => form.Close(), null);

        public static T Find<T>(Form form, string nameOrText) where T : Control =>
            All(form).OfType<T>().FirstOrDefault(c => c.Name == nameOrText) ?? All(form).OfType<T>().First(c => Plain(c.Text) == nameOrText);

        // The text of a message box (Mono's message box keeps it in a private field).
        public static string MessageText(Form box) => (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);

        private static string Plain(string text) => (text ?? string.Empty).Replace("&", string.Empty).Trim();

        // The box right of a label (a file dialog's "File name:" box).
        public static Control ByLabel(Form form, string label)
        {
            var caption = All(form).OfType<Label>().First(l => Plain(l.Text) == Plain(label));
            return All(form).First(c => (c is ComboBox || c is TextBoxBase) && c.Parent == caption.Parent && c.Left >= caption.Right && c.Top < caption.Bottom && c.Bottom > caption.Top);
        }

        private static Control[] All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();

        // Runs the test connected to the sample model as admin; a dialog that no step of it plays is closed after 10 s
        // and fails the test.
        public static void Connected(EPMAddInAutomation api, Action test)
        {
            var unplayed = new System.Collections.Generic.List<string>();
            var watchdog = new Timer { Interval = 10000 };
            watchdog.Tick += (sender, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    unplayed.Add(form.Text);
                    form.Close();
                }
            };
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                watchdog.Start();
                test();
            }
            finally
            {
                watchdog.Dispose();
                api.CloseConnection(Finance);
            }
            Assert.Empty(unplayed);
        }

        public static Excel.Workbook NewWorkbook(Excel.Application app)
        {
            try
            {
                app.Workbooks.Add();
            }
            catch (TypeLoadException)
            {
                // The sheet events' platform stop; the workbook is made.
            }
            return app.ActiveWorkbook;
        }

        public static Excel.Range Cell(Excel.Workbook workbook, string address) => ((Excel.Worksheet)workbook.ActiveSheet).get_Range(address);

        // A VBA macro of the workbook, as the in-memory Excel runs it by name.
        public static void Macro(Excel.Application app, string name, Func<object> body) =>
            typeof(Excel._Application).GetMethod("RegisterCommand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(app, new object[] { name, new Func<object[], object>(args => body()) });
    }
}
