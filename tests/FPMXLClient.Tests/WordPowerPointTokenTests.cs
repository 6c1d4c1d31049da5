/*
 * InOffice is the harness that the Word and PowerPoint test classes share. It points the add-in's
 * static host and state at the given Office application and connects a new Connect as a COM add-in
 * at startup. It runs the test within a connection to the sample model. In every case it then
 * shuts the add-in down and puts Excel and the saved state back. The tests here set budget values
 * on the local sample server, insert tokens through the Insert dialogs, and read what lands in
 * slide shapes or document fields, or which selection events fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensibility;
using FPMXLClient.Logging;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // Tokens of Word and PowerPoint: what an insert puts into a presentation, a refresh after the server's value
    // changed, and the events of a selected token. Each test starts the add-in in a Word or PowerPoint of its own, connected
    // to the sample model, and makes the fixture's Excel the host again at the end.
    [Collection("AddIn")]
    public class WordPowerPointTokenTests
    {
        private readonly AddInFixture _addIn;

        public WordPowerPointTokenTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private static void Click(Connect connect, string id) => connect.RibbonOnAction(new RibbonControl(id));

        /// <summary>
        /// For tests that need only the ribbon; the automation API is dropped.
        /// </summary>
        private void In(object office, Action<Connect> test) => InOffice(_addIn, office, (connect, api) => test(connect));

        // Starts the add-in in the Word or PowerPoint given, connected to the sample model, for the test; the fixture's Excel after.
        internal static void InOffice(AddInFixture addIn, object office, Action<Connect, EPMAddInAutomation> test)
        {
            // The host application and the state are static, so both are kept here and restored in
            // the finally for the Excel tests that follow.
            var saved = OfficeApplicationManager.OfficeApplication;
            var savedState = AddInCommand.CurrentState;
            // The add-in's state knows its application from its first start in this process (Excel): this one is another.
            AddInCommand.CurrentState = savedState & ~AddInState.AddInState.ExcelApp | (office is Word.Application ? AddInState.AddInState.WordApp : AddInState.AddInState.PowerPointApp);
            var connect = new Connect();
            // OnConnection and OnBeginShutdown take the custom array by ref, so one empty array
            // serves both.
            Array custom = new object[0];
            // COMAddIns is read by reflection so the same line works for a Word or a PowerPoint
            // host; the COM add-in's Object is read only after OnConnection.
            var comAddIn = new COMAddIn("FPMXLClient.Connect", "FPMXLClient", (COMAddIns)office.GetType().GetProperty("COMAddIns").GetValue(office));
            try
            {
                connect.OnConnection(office, ext_ConnectMode.ext_cm_Startup, comAddIn, ref custom);
                var api = (EPMAddInAutomation)comAddIn.Object;
                DialogPlay.Connected(api, () => test(connect, api));
            }
            finally
            {
                connect.OnBeginShutdown(ref custom);
                OfficeApplicationManager.CreateOfficeApplication(addIn.App);
                OfficeApplicationManager.OfficeApplication = saved;
                AddInCommand.CurrentState = savedState;
            }
        }

        // Inserts the account's value (or comment) of France, Q2 2024, Budget (or the members given) through the ribbon and its dialog.
        private static void Insert(Connect connect, string button, string account, string entity = "France", string time = "Q2 2024", string category = "Budget")
        {
            // The defaults are captions; they match the codes FR, 2024.Q2 and BUDGET that
            // SetBudget writes and the selection events report.
            var members = new Dictionary<string, string> { { "Account", account }, { "Entity", entity }, { "Time", time }, { "Category", category } };
            // Every dimension's combo is set, so a token can point at members other than the
            // defaults.
            using (DialogPlay.In("Insert", form => { foreach (var m in members) DialogPlay.Find<ComboBox>(form, m.Key).SelectedItem = m.Value; }, "OK"))
                Click(connect, button);
        }

        private static void InsertContext(Connect connect)
        {
            using (DialogPlay.In("Insert Member", form => DialogPlay.Find<ComboBox>(form, "Dimension").SelectedItem = "Entities", "OK"))
                Click(connect, "InsertMember");
        }

        /// <summary>
        /// Writes directly to the local sample server on the members Insert picks by default.
        /// </summary>
        private static void SetBudget(string account, decimal? value) => LocalServer.Instance.SetValue("SAMPLE", "Finance",
            new Dictionary<string, string> { { "Account", account }, { "Entity", "FR" }, { "Time", "2024.Q2" }, { "Category", "BUDGET" } }, value);

        /// <summary>
        /// A blank layout leaves the slide without placeholders, so each inserted token is the next
        /// shape and Texts lists only what the test added.
        /// </summary>
        private static PowerPoint.Slide NewSlide(PowerPoint.Application powerPoint) => powerPoint.Presentations.Add().Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);

        private static string[] Texts(PowerPoint.Slide slide) => slide.Shapes.Cast<PowerPoint.Shape>().Select(s => s.TextFrame.TextRange.Text).ToArray();

        [Fact]
        public void TwoValuesInsertedIntoAPresentationShowInItsShapes()
        {
            var powerPoint = new PowerPoint.Application();
            In(powerPoint, connect =>
            {
                var slide = NewSlide(powerPoint);
                SetBudget("SALARIES", 640);
                SetBudget("RENT", 90);
                Insert(connect, "InsertData", "Salaries");
                Insert(connect, "InsertData", "Rent");
                // Values show in insertion order as shape texts; a shape's name holds the token's
                // code, starting with the account's unique name.
                Assert.Equal(new[] { "640", "90" }, Texts(slide));
                Assert.StartsWith("<[Account].[PARENTH1].[SALARIES];", slide.Shapes[1].Name);
                // A comment token shows the last comment kept on its members (the sample's, on US revenue of Q1 2024).
                Insert(connect, "InsertCommentMenuButton", "Revenue", "United States", "Q1 2024", "Actual");
                // Index 2 is the third shape, after the two values.
                Assert.Equal("Revenue above plan after the spring campaign.", Texts(slide)[2]);
            });
        }

        [Fact]
        public void AfterTheServersValueChangedARefreshShowsTheNewOneInWordAndInPowerPoint()
        {
            object missing = Missing.Value;
            var word = new Word.Application();
            var powerPoint = new PowerPoint.Application();
            var shown = new List<string>();
            In(word, connect =>
            {
                var document = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                SetBudget("SALARIES", 500);
                Insert(connect, "InsertData", "Salaries");
                // The server changes after the insert, so 520 can come only from the refresh.
                SetBudget("SALARIES", 520);
                Click(connect, "RefreshDefaultButton");
                shown.Add(document.Fields.Cast<Word.Field>().Single().Result.Text);
            });
            In(powerPoint, connect =>
            {
                var slide = NewSlide(powerPoint);
                // No SetBudget before this insert: the server still holds the Word part's 520
                // until it becomes 540.
                Insert(connect, "InsertData", "Salaries");
                SetBudget("SALARIES", 540);
                Click(connect, "RefreshDefaultButton");
                shown.AddRange(Texts(slide));
            });
            Assert.Equal(new[] { "520", "540" }, shown);
        }

        [Fact]
        public void SelectingADataACommentAndAContextTokenRaisesItsEventAndPlainTextNone()
        {
            var powerPoint = new PowerPoint.Application();
            var raised = new List<string>();
            // The sender is the token's members; their codes joined give e.g.
            // "SALARIES,FR,2024.Q2,BUDGET".
            EventHandler<OlapApplicationEventArgs> data = (members, e) => raised.Add("data " + string.Join(",", ((List<Member>)members).Select(m => m.Code)));
            EventHandler<OlapApplicationEventArgs> comment = (members, e) => raised.Add("comment " + string.Join(",", ((List<Member>)members).Select(m => m.Code)));
            EventHandler context = (sender, e) => raised.Add("context " + string.Join(",", (string[])sender));
            // The events are static, so the finally removes the handlers to keep them out of later
            // tests.
            PowerPointApplication.DataSelected += data;
            PowerPointApplication.CommentSelected += comment;
            PowerPointApplication.ContextSelected += context;
            try
            {
                In(powerPoint, connect =>
                {
                    var slide = NewSlide(powerPoint);
                    Insert(connect, "InsertData", "Salaries");
                    Insert(connect, "InsertCommentMenuButton", "Rent");
                    InsertContext(connect);
                    slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 20).TextFrame.TextRange.Text = "Plain text";
                    // Selecting each shape in turn should raise one event per token and none for
                    // the text box: three entries.
                    foreach (PowerPoint.Shape shape in slide.Shapes)
                        shape.Select();
                });
            }
            finally
            {
                PowerPointApplication.DataSelected -= data;
                PowerPointApplication.CommentSelected -= comment;
                PowerPointApplication.ContextSelected -= context;
            }
            Assert.Equal(new[] { "data SALARIES,FR,2024.Q2,BUDGET", "comment RENT,FR,2024.Q2,BUDGET", "context local - SAMPLE - Finance,Entity,Entities,Caption," }, raised);
        }

        [Fact]
        public void TheTaskPanesLinkPutsTheMembersChosenInTheSelectedToken()
        {
            var powerPoint = new PowerPoint.Application();
            In(powerPoint, connect =>
            {
                var slide = NewSlide(powerPoint);
                Insert(connect, "InsertData", "Salaries");
                slide.Shapes[1].Select();
                // The view model is made directly, without its pane, and is expected to act on the
                // token selected just above.
                var pane = new FPMXLClient.ViewModel.TaskPane.WdPptDataEditorViewModel();
                using (DialogPlay.In("Insert", form => DialogPlay.Find<ComboBox>(form, "Account").SelectedItem = "Rent", "OK"))
                    pane.LinkCommand.Execute(null);
                // Link changes the selected token's members rather than adding a shape: still one
                // shape, now named for RENT.
                Assert.Single(Texts(slide));
                Assert.StartsWith("<[Account].[PARENTH1].[RENT];", slide.Shapes[1].Name);
                Assert.Contains(pane.ListMembers, m => m.Code == "RENT");
            });
        }
    }
}
