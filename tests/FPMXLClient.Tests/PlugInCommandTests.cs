/*
 * Checks that a ribbon plug-in exported through MEF reaches the add-in's ribbon. Its command id is
 * known to the command manager, and the add-in's Connect object answers enabled and label queries
 * from it. A click routed through Connect then lands on the plug-in instance. CustomerPlugIn
 * records the id of the last control clicked or toggled, so the test can see that the call
 * arrived; its other callbacks return fixed values.
 */
using System.ComponentModel.Composition;
using System.Linq;
using FPMXLClient.AddInState;
using FPMXLClient.RibbonUtilies;
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// A plug-in as a customer writes one: an export of IEpmRibbonExtensibility in an assembly of the add-in's folder,
    /// naming the controls whose commands it serves.
    /// </summary>
    [Export(typeof(IEpmRibbonExtensibility))]
    [ExportMetadata("Commands", "CustomerPlugInButton")]
    public sealed class CustomerPlugIn : IEpmRibbonExtensibility
    {
        /// <summary>
        /// Both action callbacks set this to the control id; it stays null until the add-in
        /// forwards a click.
        /// </summary>
        public string Clicked { get; private set; }
        public void RibbonOnAction(IRibbonControl ribbonControl) => Clicked = ribbonControl.Id;
        public void RibbonOnActionToggle(IRibbonControl ribbonControl, bool isPressed) => Clicked = ribbonControl.Id;
        public string GetExtensionDescription() => "Customer plug-in";
        public string RibbonGetContent(IRibbonControl ribbonControl) => null;
        public string RibbonGetDescription(IRibbonControl ribbonControl) => null;
        public string RibbonGetKeyTip(IRibbonControl ribbonControl) => null;
        /// <summary>
        /// Only the plug-in's own button gets a label, and the test expects this exact text to come
        /// back through Connect.
        /// </summary>
        public string RibbonGetLabel(IRibbonControl ribbonControl) => ribbonControl.Id == "CustomerPlugInButton" ? "Customer action" : null;
        public bool RibbonGetEnabled(IRibbonControl ribbonControl) => true;
        public bool RibbonGetPressed(IRibbonControl ribbonControl) => false;
        public bool RibbonGetVisible(IRibbonControl ribbonControl) => true;
        public stdole.IPictureDisp RibbonGetImage(IRibbonControl ribbonControl, bool horizontalFlip) => null;
        public stdole.IPictureDisp RibbonGetImageWithHorizontalFlip(IRibbonControl ribbonControl) => null;
        public stdole.IPictureDisp RibbOnGetImageWithNoHorizontalFlip(IRibbonControl ribbonControl) => null;
    }

    [Collection("AddIn")]
    public class PlugInCommandTests
    {
        private readonly AddInFixture _addIn;

        public PlugInCommandTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void APlugInsCommandJoinsTheCommandTableAndItsClickReachesThePlugIn()
        {
            // Single() fails the test unless exactly one CustomerPlugIn is among the loaded
            // extensions; that same instance's Clicked is checked at the end.
            var plugIn = FPMXLClient.RibbonReader.RibbonReader.Extensions.OfType<CustomerPlugIn>().Single();
            var control = new RibbonControl("CustomerPlugInButton");

            // The id is the ExportMetadata "Commands" value, and the command manager must report
            // it as a plug-in command.
            Assert.True(AddInCommandManager.HasPlugInCommand(control.Id));
            Assert.True(_addIn.Connect.RibbonGetEnabled(control));
            Assert.Equal("Customer action", _addIn.Connect.RibbonGetLabel(control));

            _addIn.Connect.RibbonOnAction(control);

            Assert.Equal(control.Id, plugIn.Clicked);
        }
    }
}
