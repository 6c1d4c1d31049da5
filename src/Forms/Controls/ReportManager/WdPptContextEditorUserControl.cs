/*
 * Shows one context line in Word and PowerPoint reports. The line pairs a dimension caption, with
 * an optional favorite name, and a link showing a display property value of the dimension's
 * member. Initialize validates its arguments, remembers them, rebuilds the members table and picks
 * the member. The member comes from the named current-view favorite if one resolves, and otherwise
 * from the environment-level current view. Clicking the link opens a selection form preset with
 * the remembered values against the active connection. Accepting applies the choice to the active
 * container and then calls Initialize again with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.Office;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI.Forms.CurrentView;
using FPMXLClient.UILayer.UI;
using CommonResources = FPMXLClient.Common.Properties.Resources;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.Context;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    public class WdPptContextEditorUserControl : UserControl
    {
        /// <summary>
        /// Remembered from the last Initialize so that lnkMember_Click can preset the selection
        /// form.
        /// </summary>
        private Dimension _dimension;
        private FPMXLClient.OlapUtilities.Property _property;
        private string _favoriteName;

        private IContainer components;
        private TableLayoutPanel tablePanelEverything;
        private TableLayoutPanel tablePanelMain;
        private TableLayoutPanel tablePanelMembers;
        private Label lblNoMember;
        private Label labelMembersForSelectedContext;

        public WdPptContextEditorUserControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The dimension and the property must not be null,
        /// and the property has to be a display property of
        /// the dimension.
        /// </summary>
        public void Initialize(
            Dimension dimension,
            FPMXLClient.OlapUtilities.Property property,
            string favoriteName,
            OlapApplication application)
        {
            // Checking if the parameters are valid.
            if (dimension == null || property == null)
            {
                // Arguments are checked before any field or control is changed, so a rejected call
                // leaves the control as it was.
                throw new ArgumentNullException();
            }

            // Checking if the property is a display property of
            // the current dimension.
            if (!dimension.DisplayProperties.Contains(property))
            {
                // The property has to belong to the dimension's DisplayProperties.
                throw new ArgumentException();
            }

            // Settings member properties.
            _dimension = dimension;
            _property = property;
            _favoriteName = favoriteName;

            // Updating UI

            this.tablePanelMembers.RowCount = 0;
            // Resets the members table to empty before one row is added below, so repeated calls
            // never stack rows.
            Control[] oldControls = new Control[this.tablePanelMembers.Controls.Count];
            this.tablePanelMembers.Controls.CopyTo(oldControls, 0);
            this.tablePanelMembers.Controls.Clear();
            if (this.IsHandleCreated)
            {
                // Deferred so a link that is still raising its own click is released afterwards.
                this.BeginInvoke(new MethodInvoker(() => DisposeControls(oldControls)));
            }
            else
            {
                DisposeControls(oldControls);
            }

            this.tablePanelMembers.Visible = true;
            lblNoMember.Visible = false;

            Label lbl = new Label();
            lbl.Text = dimension.Caption;
            if (!string.IsNullOrEmpty(favoriteName))
            {
                // A favorite name is appended in parentheses; for example, caption "Time" with
                // favorite "Q1" shows "Time (Q1)".
                lbl.Text += " (" + favoriteName + ")";
            }
            lbl.Name = "lnkDim";
            lbl.TabIndex = 0;
            lbl.AutoSize = true;

            LinkLabel lnk = new LinkLabel();
            Member member = null;
            if (!string.IsNullOrEmpty(favoriteName))
            {
                EpmCurrentViewFavorite current;
                // The favorite's member is used only if the favorite name resolves in the
                // application's favorite manager.
                if (application.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favoriteName, out current))
                {
                    member = current.GetDimensionMember(dimension);
                }
            }

            if (member == null)
            {
                // Fallback when there is no favorite name, it doesn't resolve, or it has no member
                // for this dimension.
                member = dimension.GetCurrentViewMember(CurrentViewLevel.Environment, application);
            }

            // The property value is cast with as, so a value that isn't a string gives the link
            // empty text.
            lnk.Text = member.GetPropertyValue(property, application) as string;
            lnk.Name = "lnkMember";
            lnk.Click += lnkMember_Click;
            lnk.TabIndex = 1;
            lnk.TextAlign = ContentAlignment.MiddleLeft;
            lnk.AutoSize = true;
            lnk.AutoEllipsis = true;

            // One auto-sized row holds the caption in column 0 and the link in column 1.
            this.tablePanelMembers.RowCount++;
            this.tablePanelMembers.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            this.tablePanelMembers.Controls.Add(lbl, 0, 0);
            this.tablePanelMembers.Controls.Add(lnk, 1, 0);

            // Invalidate plus Refresh forces the new row to be painted immediately instead of
            // waiting for the next paint cycle.
            this.tablePanelMain.Invalidate();
            this.tablePanelMembers.Invalidate();
            this.tablePanelMembers.Refresh();
            this.tablePanelMain.Refresh();
        }

        private static void DisposeControls(Control[] controls)
        {
            foreach (Control control in controls)
            {
                control.Dispose();
            }
        }

        private void lnkMember_Click(object sender, EventArgs e)
        {
            // Does nothing unless the active Office container is a Word or PowerPoint container.
            IWordAndPptContainer selectedContainer = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as IWordAndPptContainer;
            if (selectedContainer == null)
            {
                return;
            }

            ConnectionDescriptor connDesc = selectedContainer.ConnectionDescrForSelectedContext();
            // Requires the container's connection for the selected context to exist and already be
            // opened; this click never opens a connection.
            if (connDesc == null || !ConnectionManager.IsConnectionOpened(connDesc))
            {
                return;
            }
            // Makes that connection active, then works only if an active connection is reported.
            ConnectionManager.SetActiveConnectionDescriptor(connDesc);
            if (ConnectionManager.HasActiveConnection())
            {
                IConnection conn = ConnectionManager.GetConnection(connDesc);
                OlapApplication app = conn.GetActiveApplication();

                using (ContextMemberDisplayPropertySelectionForm selectForm = new ContextMemberDisplayPropertySelectionForm())
                {
                    selectForm.SetSelection(app, _dimension, _property, _favoriteName);
                    if (UIHelper.ShowDialog(selectForm) == DialogResult.OK)
                    {
                        // The container is updated first, and then this control is rebuilt from
                        // the same selection so both show the chosen member.
                        selectedContainer.ChangeContextMember(selectForm.SelectedDimension, selectForm.SelectedProperty, selectForm.SelectedFavorite, app);
                        this.Initialize(selectForm.SelectedDimension, selectForm.SelectedProperty, selectForm.SelectedFavorite, app);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WdPptContextEditorUserControl));
            this.tablePanelEverything = new System.Windows.Forms.TableLayoutPanel();
            this.tablePanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tablePanelMembers = new System.Windows.Forms.TableLayoutPanel();
            this.lblNoMember = new System.Windows.Forms.Label();
            this.labelMembersForSelectedContext = new System.Windows.Forms.Label();
            this.tablePanelEverything.SuspendLayout();
            this.tablePanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tablePanelEverything
            // 
            resources.ApplyResources(this.tablePanelEverything, "tablePanelEverything");
            this.tablePanelEverything.Controls.Add(this.tablePanelMain, 0, 1);
            this.tablePanelEverything.Controls.Add(this.labelMembersForSelectedContext, 0, 0);
            this.tablePanelEverything.Name = "tablePanelEverything";
            // 
            // tablePanelMain
            // 
            resources.ApplyResources(this.tablePanelMain, "tablePanelMain");
            this.tablePanelMain.Controls.Add(this.tablePanelMembers, 0, 1);
            this.tablePanelMain.Controls.Add(this.lblNoMember, 0, 0);
            this.tablePanelMain.Name = "tablePanelMain";
            // 
            // tablePanelMembers
            // 
            resources.ApplyResources(this.tablePanelMembers, "tablePanelMembers");
            this.tablePanelMembers.Name = "tablePanelMembers";
            // 
            // lblNoMember
            // 
            resources.ApplyResources(this.lblNoMember, "lblNoMember");
            this.lblNoMember.Name = "lblNoMember";
            // 
            // labelMembersForSelectedContext
            // 
            resources.ApplyResources(this.labelMembersForSelectedContext, "labelMembersForSelectedContext");
            this.labelMembersForSelectedContext.ForeColor = System.Drawing.Color.FromArgb(21, 74, 147);
            this.labelMembersForSelectedContext.Name = "labelMembersForSelectedContext";
            // 
            // WdPptContextEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tablePanelEverything);
            this.Name = "WdPptContextEditorUserControl";
            this.tablePanelEverything.ResumeLayout(false);
            this.tablePanelEverything.PerformLayout();
            this.tablePanelMain.ResumeLayout(false);
            this.tablePanelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
