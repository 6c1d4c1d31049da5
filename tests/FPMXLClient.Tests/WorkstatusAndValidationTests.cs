using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Validation of the data to save and the work status of a context, from the ribbon, on a report of NETINCOME (rows
    // expanded to REVENUE, EXPENSES, SALARIES, RENT) by 2024.Q1 whose input cells are B3, B5 and B6.
    [Collection("AddIn")]
    public class WorkstatusAndValidationTests
    {
        private readonly AddInFixture _addIn;

        public WorkstatusAndValidationTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private void OnReport(Action<Excel.Worksheet> test) => PlanningFunctionTests.OnRows(_addIn, test);

        // Clicks the button and answers its dialog; answers the texts the dialog showed.
        private string Click(string button, Func<Form, DialogResult> answer)
        {
            string shown = null;
            SubmitDataTests.Answering(() => _addIn.Connect.RibbonOnAction(new RibbonControl(button)), form =>
            {
                // A message box draws its text: it is read from the field that keeps it, as the example host does.
                shown = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string
                    ?? string.Join("|", form.Controls.Cast<Control>().Select(c => c.Text));
                return answer(form);
            });
            return shown;
        }

        [Fact]
        public void ValidationNamesTheRuleThatANegativeSalaryBreaks()
        {
            OnReport(sheet =>
            {
                sheet.get_Range("B5").Value2 = -20d;
                sheet.get_Range("B6").Value2 = 300d;
                var shown = Click("ValidateData", form => DialogResult.OK);
                Assert.Contains("$B$5: Salaries are not negative", shown);
                Assert.DoesNotContain("$B$6", shown);
            });
        }

        [Fact]
        public void AWorkStatusSetForTheContextIsReadBack()
        {
            OnReport(sheet =>
            {
                sheet.get_Range("B3").Select();
                Click("EditWorkstatusButton", form =>
                {
                    ((ComboBox)form.Controls["State"]).SelectedItem = "Approved";
                    return DialogResult.OK;
                });
                var shown = Click("EditWorkstatusButton", form => DialogResult.Cancel);
                Assert.Contains("Approved (admin", shown);
            });
        }
    }
}
