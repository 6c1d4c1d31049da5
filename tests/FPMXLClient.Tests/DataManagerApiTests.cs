using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.DataManager.Business;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class DataManagerApiTests
    {
        private readonly AddInFixture _addIn;

        public DataManagerApiTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Runs the test on the Data Manager connection; the answers that its runs save are forgotten after.
        private void OnDataManager(System.Action<EPMAddInDMAutomation> test) => Connected(Api, () =>
        {
            Api.SetActiveDataManagerConnection(Finance);
            try
            {
                test(new EPMAddInDMAutomation());
            }
            finally
            {
                FileManager.ClearSelections();
            }
        });

        private static string NewestStatus() => V10_BusinessContext.Instance.V10_GetStatusList(false, false)[0];

        // As VBA passes the API's objects on: a group made for a team is added, a package copied into it, modified, run
        // with a response file, moved (not onto a package there already) and removed, and the group removed.
        [Fact]
        public void APackageGroupMadeByTheApiTakesAPackageThatIsModifiedRunMovedAndRemoved()
        {
            OnDataManager(dm =>
            {
                var teams = dm.GetPackageTeamsList();
                var group = new ADMPackageGroup { GroupId = "Closing", TeamId = "COMPANY" };
                dm.AddPackageGroup(group);
                dm.CopyPackage(dm.GetPackageList().Single(p => p.PackageId == "Clear"), teams[1], group);
                var copy = dm.GetPackageList(teams[1], group).Single();
                var modified = new ADMPackage { GroupId = "Closing", TeamId = "COMPANY", PackageId = "Clear", PackageDesc = "Clear before closing", PackageType = "Process", UserGroup = "0011", FileName = copy.FileName };
                dm.MofifyPackage(copy, modified);
                var answers = Path.GetTempFileName();
                File.WriteAllText(answers, "<Answers Package='Clear'><Answer Name='CATEGORY'>FORECAST</Answer></Answers>");
                dm.RunPackage(modified, answers);
                Assert.EndsWith("Closing/Clear  Succeeded  CATEGORY=FORECAST", V10_BusinessContext.Instance.V10_GetStatusList(false, false)[0]);

                Assert.Throws<FPMXLClientException>(() => dm.MovePackage(modified, teams[0], new ADMPackageGroup { GroupId = "Data loads", TeamId = "" }));
                var sales = new ADMPackageGroup { GroupId = "Closing", TeamId = "SALES" };
                dm.AddPackageGroup(sales);
                dm.MovePackage(modified, teams[2], sales);
                var moved = dm.GetPackageList(teams[2]).Single();
                Assert.Equal("Clear before closing", moved.PackageDesc);
                dm.RemovePackage(moved);
                dm.RemovePackageGroup(sales);
                dm.RemovePackageGroup(group);
                Assert.Equal(new[] { "Data loads" }, dm.GetPackageGroupList().Select(g => g.GroupId));
            });
        }

        // A macro of the Data Manager's Macros folder runs its packages in turn; a macro file the server lacks is refused.
        [Fact]
        public void RunMacroRunsTheMacrosPackagesAndRefusesAMissingFile()
        {
            OnDataManager(dm =>
            {
                dm.RunMacro("Macros", "Month end.txt");
                var statuses = V10_BusinessContext.Instance.V10_GetStatusList(false, false);
                Assert.EndsWith("Data loads/Import  Succeeded  FILE=sales.csv, TRANSFORMATION=Import.xlsx", statuses[0]);
                Assert.EndsWith("Data loads/Clear  Succeeded  CATEGORY=ACTUAL", statuses[1]);
                Assert.Contains("Year end.txt", Assert.Throws<FPMXLClientException>(() => dm.RunMacro("Macros", "Year end.txt")).Message);
            });
        }

        // An Upload of a local file that is not there shows why in a message box, and the dialog stays.
        [Fact]
        public void AnUploadOfAMissingFileShowsAMessage()
        {
            OnDataManager(dm =>
            {
                string message = null;
                using (In("Upload failed", box => { message = MessageText(box); box.Close(); }, null))
                using (In("Upload data file", form =>
                {
                    Find<TextBox>(form, "LocalFile").Text = "/tmp/no-such-upload.csv";
                    Find<Button>(form, "Upload").PerformClick();
                }, "Close"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("FileUpload"));
                Assert.Contains("no-such-upload.csv", message);
            });
        }
    }
}
