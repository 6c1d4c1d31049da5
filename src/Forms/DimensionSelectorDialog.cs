/*
 * A dialog form whose layout comes wholly from its resource file; the constructor only runs
 * InitializeComponent, and no control is added in code.
 */
using FPMXLClient;
using FPMXLClient.Office;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FPMXLClient.Forms
{
    internal class DimensionSelectorDialog : Form
    {
        private System.ComponentModel.IContainer components = null;

        public DimensionSelectorDialog(DocumentConnectionDesc connectionDescriptor,Dictionary<string, List<string>> dimHierarchyFilter)
        {
            InitializeComponent();
        }

        public string GetSelectedDimension()
        {
            return string.Empty;
        }

        /// <summary>
        /// components is never assigned by the layout code, so only the base form's disposal does
        /// any work here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimensionSelectorDialog));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DimensionSelectorDialog";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
