/*
 * Shows a localized help page in an embedded web browser. The page address comes from the
 * HelpFileLocalizer given to the constructor. When the window closes, AddIn.ResetHelpForm is
 * called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FPMXLClient.Logging;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.Utils;
using CommonResources = FPMXLClient.Common.Properties.Resources;

namespace FPMXLClient.Forms
{
    /// <summary>
    /// Class to display help based on the culture
    /// </summary>
    public class HelpForm : BaseForm
    {
        /// <summary>
        /// Relative help path pattern whose placeholder takes a culture folder; formatting with
        /// "en" gives help\en\html\default.htm.
        /// </summary>
        public const string g_helpPathPattern = @"help\{0}\html\default.htm";

        private IContainer components;
        private WebBrowser webBrowserHelp;

        /// <summary>
        /// clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpForm));
            this.webBrowserHelp = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            //
        // webBrowserHelp
        //
            resources.ApplyResources(this.webBrowserHelp, "webBrowserHelp");
            this.webBrowserHelp.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserHelp.Name = "webBrowserHelp";
            // 
            // HelpForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowserHelp);
            this.Name = "HelpForm";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HelpForm_FormClosed);
            this.ResumeLayout(false);
        }

        public HelpForm(HelpFileLocalizer helpFileLocalizer)
        {
            InitializeComponent();
            // If setting the page address or the script error option throws, the exception is
            // logged and the form is still built without a page. Script error dialogs are
            // suppressed only when the address was set without error.
            try
            {
                this.webBrowserHelp.Url = helpFileLocalizer.HelpUri;
                this.webBrowserHelp.ScriptErrorsSuppressed = true;
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
            }
        }

        private void HelpForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Called on every close of this window.
            AddIn.ResetHelpForm();
        }
    }
}
