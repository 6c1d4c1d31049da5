using System.Linq;
using System.Windows.Forms;
using BusinessContext = FPMXLClient.DataManager.Business.V10_BusinessContext;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    // The Data Manager's rules for renames and package link runs, through the Data Manager API and the ribbon.
    [Collection("AddIn")]
    public class DataManagerRenameAndLinkTests
    {
        private const string NetWeaver = "Class=BPCNW10;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public DataManagerRenameAndLinkTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // The newest status of a run of the package link Monthly load, its FILE prompt answered so.
        private string RunMonthlyLoad(string file)
        {
            using (In("Monthly load", form => Find<TextBox>(form, "FILE").Text = file, "OK"))
            using (In("Run package link", form =>
            {
                Find<ListBox>(form, "PackageLinks").SelectedItem = "Monthly load - Clear, then import";
                Find<Button>(form, "Run").PerformClick();
            }, "Close"))
                _addIn.Connect.RibbonOnAction(new RibbonControl("RunPackageLinkMenuButton"));
            return BusinessContext.Instance.V10_GetStatusList(true, false)[0];
        }

        // A package or a group renamed onto a name in use is refused with the server's message and nothing changes; a free
        // name is taken (a link whose step named the old one then fails naming it). A package link run with a step package's
        // prompt unanswered fails naming it; answered, it succeeds.
        [Fact]
        public void RenamesOntoANameInUseAreRefusedAndALinkRunNeedsItsStepsAnswers()
        {
            Api.SilentConnect(NetWeaver, "admin", "sample-admin");
            try
            {
                Api.SetActiveDataManagerConnection(NetWeaver);
                var dm = new EPMAddInDMAutomation();
                var clear = dm.GetPackageList().Single(p => p.PackageId == "Clear");
                ADMPackage Named(string id) => new ADMPackage { GroupId = clear.GroupId, TeamId = clear.TeamId, PackageId = id, PackageDesc = clear.PackageDesc, PackageType = clear.PackageType, UserGroup = clear.UserGroup, FileName = clear.FileName };
                Assert.Equal("The package Data loads/Import exists already.", Assert.Throws<Common.FPMXLClientException>(() => dm.MofifyPackage(clear, Named("Import"))).Message);
                Assert.Equal(new[] { "Import a data file", "Clear the data of a category" }, dm.GetPackageList().Select(p => p.PackageDesc));
                var prompts = new Connection.Configuration();
                BusinessContext.Instance.V10_GetPackagePrompt(new DataManager.Data.BPC10.Package { TeamId = "", GroupId = "Data loads", PackageId = "Import" }, prompts);
                Assert.Equal(new[] { "FILE", "TRANSFORMATION" }, prompts.Prompts.Select(p => p.Name));
                dm.MofifyPackage(clear, Named("Reset"));
                Assert.Equal(new[] { "Import", "Reset" }, dm.GetPackageList().Select(p => p.PackageId));
                Assert.Contains("MonthlyLoad  Failed: no such package Data loads/Clear  ", RunMonthlyLoad("sales.csv"));
                dm.MofifyPackage(Named("Reset"), clear);

                var closing = new ADMPackageGroup { GroupId = "Closing", TeamId = "COMPANY" };
                var forecast = new ADMPackageGroup { GroupId = "Forecast", TeamId = "COMPANY" };
                dm.AddPackageGroup(closing);
                dm.AddPackageGroup(forecast);
                var company = dm.GetPackageTeamsList()[1];
                Assert.Equal("The package group Closing exists already.", Assert.Throws<Common.FPMXLClientException>(() => dm.ModifyPackageGroup(forecast, "Closing")).Message);
                Assert.Equal(new[] { "Closing", "Forecast" }, dm.GetPackageGroupList(company).Select(g => g.GroupId));
                dm.ModifyPackageGroup(forecast, "Year end");
                Assert.Equal(new[] { "Closing", "Year end" }, dm.GetPackageGroupList(company).Select(g => g.GroupId));
                dm.RemovePackageGroup(closing);
                dm.RemovePackageGroup(new ADMPackageGroup { GroupId = "Year end", TeamId = "COMPANY" });

                Assert.Contains("MonthlyLoad  Failed: no answer to FILE  ", RunMonthlyLoad(""));
                Assert.Contains("MonthlyLoad  Succeeded  ", RunMonthlyLoad("sales.csv"));
            }
            finally
            {
                Api.CloseConnection(NetWeaver);
            }
        }
    }
}
