using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A BW query of the local server opened through OpenQuery with a value for its variable on Category, a dimension with
    // no total member: its default report reads that value's data. The logon of a Firefly connection stops at the platform
    // (WPF), so the connection is opened through the connection manager, as QueryTests does.
    [Collection("AddIn")]
    public class QueryVariableCategoryTests
    {
        private const string System = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private const string Query = "ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public QueryVariableCategoryTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Opens the query with those variables on a new sheet and hands back what its default report shows in A2, B1 and B2,
        // and in B2 after a refresh, after the variables given then (if any) are set through the API.
        private object[] DefaultReportOf(string[] names, string[] values, string[] later = null)
        {
            var book = _addIn.App.Workbooks.Add();
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(System);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.OpenQuery(string.Empty, Query, null, ref names, ref values);
                var shown = new[] { sheet.get_Range("A2").Value2, sheet.get_Range("B1").Value2, sheet.get_Range("B2").Value2 };
                bool[] merges = null;
                if (later != null)
                    Assert.True(Api.SetQueryVariables(Query, ref names, ref later, ref merges));
                Api.RefreshActiveSheet();
                return shown.Concat(new[] { sheet.get_Range("B2").Value2 }).ToArray();
            }
            finally
            {
                ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }

        // What the server keeps for net income in 2024 of the entity and category.
        private static object NetIncome(string entity, string category) => (double)LocalServer.Instance.GetValue("SAMPLE", "Finance",
            new Dictionary<string, string> { { "Account", "NETINCOME" }, { "Entity", entity }, { "Time", "2024.TOTAL" }, { "Category", category } });

        [Fact]
        public void TheDefaultReportOfAQueryOpenedWithACategoryReadsThatCategory()
        {
            var budget = NetIncome("US", "BUDGET");
            Assert.Equal(new[] { "Net income", "Year 2024", budget, budget }, DefaultReportOf(new[] { "ZVAR_CATEGORY" }, new[] { "BUDGET" }));
            budget = NetIncome("WORLD", "BUDGET");
            Assert.Equal(new[] { "Net income", "Year 2024", budget, budget }, DefaultReportOf(new[] { "ZVAR_CATEGORY", "ZVAR_ENTITY" }, new[] { "BUDGET", "WORLD" }));
        }

        [Fact]
        public void TheDefaultReportFollowsTheCategorySetLaterThroughTheApi()
        {
            Assert.Equal(new[] { "Net income", "Year 2024", NetIncome("WORLD", "BUDGET"), NetIncome("WORLD", "ACTUAL") },
                DefaultReportOf(new[] { "ZVAR_CATEGORY", "ZVAR_ENTITY" }, new[] { "BUDGET", "WORLD" }, new[] { "ACTUAL", "WORLD" }));
        }
    }
}
