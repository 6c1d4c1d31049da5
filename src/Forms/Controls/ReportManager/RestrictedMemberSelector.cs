/*
 * Member picker derived from MemberSelector. Its Init method takes a report manager element, makes
 * that element's dimension the selected element, and then builds the tree from the element's
 * application, with Dimension as the type argument. Beyond that, only a fixed size and
 * auto-scrolling are set here.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer.Controls;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    /// <summary>
    /// Enables the user to choose a single LeafRestrictedHierarchyMemeber
    /// </summary>
    public class RestrictedMemberSelector : MemberSelector
    {
        #region Constructors

        /// <summary>
        /// cstor
        /// </summary>
        public RestrictedMemberSelector()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Initializes the TreeView with a subset of permitted members
        /// </summary>
        /// <param name="reportManagerElement">ReportManagerElement</param>
        internal void Init(ReportManagerElement reportManagerElement)
        {
            // Set before the tree is built so the selection is in place when InitializeTreeView
            // runs; the cast throws InvalidCastException if RpDimension is not an Element.
            SelectedElement = (Element)reportManagerElement.RpDimension;
            InitializeTreeView<Dimension>(reportManagerElement.Application);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Stays null because InitializeComponent creates no components, so Dispose only reaches
        /// the base call.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RestrictedMemberSelector
            // 
            this.AutoScroll = true;
            this.Name = "RestrictedMemberSelector";
            this.Size = new System.Drawing.Size(280, 322);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
