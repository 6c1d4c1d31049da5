/*
 * A form that shows a query string in a single text box laid out from resources; the Query
 * property fills it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FPMXLClient.Forms
{
    public class DisplayMDX : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBox1;

        public DisplayMDX()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only: each assignment replaces the text box's whole content, and there is no
        /// getter to read it back.
        /// </summary>
        public string Query
        {
            set
            {
                textBox1.Text = value;
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayMDX));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.AcceptsReturn = true;
            this.textBox1.AcceptsTab = true;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // DisplayMDX
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Name = "DisplayMDX";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
