/*
 * Starts an Excel application object, wraps Connect as a COM add-in inside App.COMAddIns, and runs
 * the add-in's startup steps in the order the constructor calls them: OnConnection, GetCustomUI
 * parsed into Ribbon, RibbonOnLoad, OnStartupComplete. Dispose runs the two shutdown calls.
 * AddInCollection binds the fixture to the xUnit collection "AddIn", so every test class marked
 * with that collection shares one loaded add-in.
 */
using System;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// Loads the add-in once, the way Excel does: the in-memory Excel, Connect as a COM add-in, the ribbon.
    /// </summary>
    public sealed class AddInFixture : IDisposable
    {
        /// <summary>
        /// An empty array passed by ref to each connection and shutdown call. The same field is
        /// reused, so all calls see one array.
        /// </summary>
        private Array _custom = new object[0];

        public AddInFixture()
        {
            App = new Excel.Application();
            ComAddIn = new COMAddIn("FPMXLClient.Connect", "FPMXLClient", App.COMAddIns);
            Connect = new Connect();
            Connect.OnConnection(App, ext_ConnectMode.ext_cm_Startup, ComAddIn, ref _custom);
            Ribbon = XDocument.Parse(Connect.GetCustomUI("Microsoft.Excel.Workbook"));
            Connect.RibbonOnLoad(new RibbonUI());
            Connect.OnStartupComplete(ref _custom);
        }

        public Excel.Application App { get; private set; }

        public COMAddIn ComAddIn { get; private set; }

        public Connect Connect { get; private set; }

        public XDocument Ribbon { get; private set; }

        public void Dispose()
        {
            Connect.OnBeginShutdown(ref _custom);
            Connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref _custom);
        }
    }

    /// <summary>
    /// The name "AddIn" must match the [Collection("AddIn")] attribute of each test class that
    /// takes an AddInFixture in its constructor.
    /// </summary>
    [CollectionDefinition("AddIn")]
    public sealed class AddInCollection : ICollectionFixture<AddInFixture>
    {
    }
}
