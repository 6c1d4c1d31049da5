/*
 * Saves a PowerPoint presentation holding two data tokens from one PowerPoint instance and opens
 * it in a second one. The test checks that the token texts survive the file and that a refresh
 * reads the server again. SetBudget writes a budget cell on the local server, InsertData drives
 * the Insert dialog to place a token for one account, and Texts reads back each shape's text in
 * slide order. The other presentation tests reuse these three helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Tests
{
    // A saved presentation keeps its slides and the text boxes of its data tokens, and opens with them.
    [Collection("AddIn")]
    public class PresentationFileTests
    {
        private readonly AddInFixture _addIn;

        public PresentationFileTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Entity FR, Time 2024.Q2 and Category BUDGET are fixed, so only the account varies
        /// between tokens. InsertData picks the same coordinates by their display names: France, Q2
        /// 2024 and Budget.
        /// </summary>
        internal static void SetBudget(string account, decimal value) => LocalServer.Instance.SetValue("SAMPLE", "Finance",
            new Dictionary<string, string> { { "Account", account }, { "Entity", "FR" }, { "Time", "2024.Q2" }, { "Category", "BUDGET" } }, value);

        internal static void InsertData(Connect connect, string account)
        {
            // The dialog handler is set up before the click, because the click is what opens the
            // Insert dialog; "OK" names the button that ends it.
            using (In("Insert", form =>
            {
                Find<ComboBox>(form, "Account").SelectedItem = account;
                Find<ComboBox>(form, "Entity").SelectedItem = "France";
                Find<ComboBox>(form, "Time").SelectedItem = "Q2 2024";
                Find<ComboBox>(form, "Category").SelectedItem = "Budget";
            }, "OK"))
                connect.RibbonOnAction(new RibbonControl("InsertData"));
        }

        /// <summary>
        /// Yields one string per shape, across all slides in order, so the expected list follows
        /// the order of the InsertData calls.
        /// </summary>
        internal static IEnumerable<string> Texts(PowerPoint.Presentation presentation) => presentation.Slides.Cast<PowerPoint.Slide>()
            .SelectMany(s => s.Shapes.Cast<PowerPoint.Shape>()).Select(s => s.TextFrame.TextRange.Text);

        [Fact]
        public void ASavedPresentationOpensInAnotherPowerPointWithItsDataShapesWhichARefreshComputesAgain()
        {
            // A unique temp name keeps runs apart, and the finally deletes the file even when a
            // step fails.
            string pptx = Path.Combine(Path.GetTempPath(), "h58p-" + Guid.NewGuid().ToString("N") + ".pptx");
            var shown = new List<string>();
            var first = new PowerPoint.Application();
            var second = new PowerPoint.Application();
            try
            {
                WordPowerPointTokenTests.InOffice(_addIn, first, (connect, api) =>
                {
                    var presentation = first.Presentations.Add();
                    presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                    SetBudget("SALARIES", 610);
                    SetBudget("RENT", 70);
                    InsertData(connect, "Salaries");
                    InsertData(connect, "Rent");
                    presentation.SaveAs(pptx);
                    presentation.Close();
                });
                // RENT changes only after the reopened file is first read. So 610 and 70 show what
                // the file kept, while 75 shows that the refresh recomputed RENT and SALARIES
                // stayed at 610.
                WordPowerPointTokenTests.InOffice(_addIn, second, (connect, api) =>
                {
                    var presentation = second.Presentations.Open(pptx);
                    shown.AddRange(Texts(presentation));
                    SetBudget("RENT", 75);
                    connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));
                    shown.AddRange(Texts(presentation));
                });
            }
            finally
            {
                File.Delete(pptx);
            }
            Assert.Equal(new[] { "610", "70", "610", "75" }, shown);
        }
    }
}
