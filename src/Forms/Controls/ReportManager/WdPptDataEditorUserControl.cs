/*
 * Shows in a table panel what the active container's selected data is bound to, either one
 * favorite row or one row per member, and lets the user change it. AddFavorite and AddMembers each
 * clear the panel, rebuild its rows and record the current choice. AddFavorite sets
 * _selectedFavorite and clears _selectedMembers; AddMembers does the reverse. The member links and
 * the change link all run lnkMember_Click. It opens a selector on the selection's connection,
 * writes the result through ChangeDataOrComment, then redraws by calling AddFavorite or AddMembers
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FPMXLClient;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Connection;
using FPMXLClient.Common;
using FPMXLClient.Office;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.Forms.Controls;
using WPFUILayer.ViewModel.Options;
using FPMXLClient.UILayer.UI.Classes;
using WPFUILayer.View.Factories;
using FPMXLClient.EvdreCommon;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    public partial class WdPptDataEditorUserControl : UserControl   
    {
        #region Members

        /// <summary>
        /// Rows last shown: 1 for a favorite, otherwise the member count.
        /// </summary>
        private int _numberOfMembers;
        /// <summary>
        /// Null while a favorite is shown; given to both selector dialogs as their starting
        /// selection.
        /// </summary>
        private List<Member> _selectedMembers;
        /// <summary>
        /// Cleared while members are shown; passed by ref to the big-volume selector, which can
        /// replace it.
        /// </summary>
        private string _selectedFavorite;

        #endregion

        #region Constructors
        public WdPptDataEditorUserControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        public void AddFavorite(string favoriteName)
        {
            _selectedMembers = null;
            _selectedFavorite = favoriteName;

            // Resetting RowCount and clearing controls removes the rows from any earlier call.
            tablePanelMembers.RowCount = 0;
            ClearMemberControls();
            tablePanelMembers.Visible = true;
            lblNoMembers.Visible = false;

            var tabindex = 0;
            _numberOfMembers = 1;

            // A single row with four columns: caption, favorite name, change link and edit link.
            Label label = new Label();
            label.Text = "Favorite : ";
            label.Name = "Favorite" ;
            label.TabIndex = tabindex++;
            label.AutoSize = true;

            tablePanelMembers.RowCount++;
            tablePanelMembers.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            tablePanelMembers.Controls.Add(label, 0, 0);

            Label member = new Label(); 
            member.Text = favoriteName;
            member.Name = favoriteName;
            member.AutoSize = true;

            tablePanelMembers.Controls.Add(member, 1, 0);

            LinkLabel linkLabelFavorite = new LinkLabel();
            linkLabelFavorite.Text = "Change selection" ;
            linkLabelFavorite.Name = "lnkFavorite" ;
            // Shares the member-link handler, but this link has no Tag, so the element read there
            // is null.
            linkLabelFavorite.Click += new EventHandler(lnkMember_Click);
            linkLabelFavorite.TabIndex = tabindex++;
            linkLabelFavorite.TextAlign = ContentAlignment.MiddleLeft;
            linkLabelFavorite.AutoSize = true;
            linkLabelFavorite.AutoEllipsis = true;
            tablePanelMembers.Controls.Add(linkLabelFavorite, 2, 0);

            LinkLabel linklabelEditFavorite = new LinkLabel();
            linklabelEditFavorite.Text = "Edit favorite";
            linklabelEditFavorite.Name = "lnkContextFavoriteDialog";
            linklabelEditFavorite.Click += new EventHandler(lnkContextFavorite_Click);
            linklabelEditFavorite.TabIndex = tabindex++;
            linklabelEditFavorite.TextAlign = ContentAlignment.MiddleLeft;
            linklabelEditFavorite.AutoSize = true;
            linklabelEditFavorite.AutoEllipsis = true;
            
            tablePanelMembers.Controls.Add(linklabelEditFavorite, 3, 0);

            // Invalidate followed by Refresh repaints at once, so the new rows appear immediately.
            tablePanelMain.Invalidate();
            tablePanelMembers.Invalidate();
            tablePanelMembers.Refresh();
            tablePanelMain.Refresh();

        }

        public void AddMembers(List<Member> selectedMembers, OlapApplication application)
        {
            // Cleared so the handlers below treat the current data as a member list rather than a
            // favorite.
            _selectedFavorite = string.Empty;
            _selectedMembers = selectedMembers;

            tablePanelMembers.RowCount = 0;
            ClearMemberControls();

            // An empty list hides the table and shows the no-members label; the loop below then
            // adds no rows.
            if (selectedMembers.Count == 0)
            {
                tablePanelMembers.Visible = false;
                lblNoMembers.Visible = true;
            }
            else
            {
                tablePanelMembers.Visible = true;
                lblNoMembers.Visible = false;
            }

            var tabindex = 0;
            _numberOfMembers = selectedMembers.Count;

            for (int i = 0; i < selectedMembers.Count; i++)
            {
                // When hierarchies can mix, rows name the dimension; otherwise they name the
                // hierarchy as Dimension.Hierarchy. For example, dimension Time with hierarchy
                // Fiscal shows "Time.Fiscal".
                var element = application.CanMixHierarchyMembers ? (Element) selectedMembers[i].Dimension : (Element) selectedMembers[i].Hierarchy; 

                Label dimension = new Label();
                dimension.Text = application.CanMixHierarchyMembers ? element.Caption : string.Format("{0}.{1}", selectedMembers[i].Dimension.Caption, element.Caption);
                dimension.Name = "lnkDim" + i;
                dimension.TabIndex = tabindex++;
                dimension.AutoSize = true;

                LinkLabel member = new LinkLabel();
                member.Text = selectedMembers[i].Caption;
                member.Name = "lnkMember" + i;
                member.Click += new EventHandler(lnkMember_Click);
                member.TabIndex = tabindex++;
                member.TextAlign = ContentAlignment.MiddleLeft;
                member.AutoSize = true;
                member.AutoEllipsis = true;
                // The element is kept in Tag so the standard dialog opens on this row's dimension
                // or hierarchy.
                member.Tag = element;

                tablePanelMembers.RowCount++;
                tablePanelMembers.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                // Row index i puts each member in its own row, with the caption in column 0 and
                // the link in column 1.
                tablePanelMembers.Controls.Add(dimension, 0, i);
                tablePanelMembers.Controls.Add(member, 1, i);
            }

            tablePanelMain.Invalidate();
            tablePanelMembers.Invalidate();
            tablePanelMembers.Refresh();
            tablePanelMain.Refresh();

        }

        private void ClearMemberControls()
        {
            // Disposal is posted so a link can safely redraw the panel from its own click handler.
            Control[] oldControls = tablePanelMembers.Controls.Cast<Control>().ToArray();
            tablePanelMembers.Controls.Clear();
            Action disposeOld = () => { foreach (Control c in oldControls) c.Dispose(); };
            if (IsHandleCreated)
                BeginInvoke(disposeOld);
            else
                disposeOld();
        }

        void lnkContextFavorite_Click(object sender, EventArgs e)
        {
            // Opens the favorite name recorded by the last AddFavorite or selector call.
            AddIn.OpenSelectedFavoriteName(_selectedFavorite);
        }

        private void lnkMember_Click(object sender, EventArgs e)
        {
            // A container that isn't IWordAndPptContainer, or a selection without an open
            // connection, ends the click with no change.
            IWordAndPptContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as IWordAndPptContainer;
            if (container == null) { return; }
            
            ConnectionDescriptor descriptor = container.ConnectionDescrForSelectedData();
            if (descriptor == null || !ConnectionManager.IsConnectionOpened(descriptor))
            {
                return;
            }

            // Makes the selection's connection active before its application is read.
            ConnectionManager.SetActiveConnectionDescriptor(descriptor);
            if (ConnectionManager.HasActiveConnection())
            {
                IConnection activeConnection = ConnectionManager.GetConnection(descriptor);
                OlapApplication activeApplication = activeConnection.GetActiveApplication();
                Element element = (sender as LinkLabel).Tag as Element;

                // Big-volume applications use the WPF selector; others use InsertDataDialog.
                if (activeApplication.IsBigVolume)
                {
                    WPFUILayer.ViewModel.Options.MultiDimensionMemberSelectorOptions wordMode =
                    WPFUILayer.ViewModel.Options.MultiDimensionMemberSelectorOptions.GetWordMode(activeConnection);
                    

                    // Returns the chosen elements and may set _selectedFavorite through ref; a
                    // non-empty favorite wins over the element list.
                    List<Element> temp = WPFUILayer.View.Factories.InsertDataSelectorFactory.ShowDialog<List<Element>>(activeConnection, activeApplication, _selectedMembers , ref _selectedFavorite);

                   List<Member> newSelectedMembers = null;
                    if (!string.IsNullOrEmpty(_selectedFavorite))
                    {
                       newSelectedMembers = container.ChangeDataOrComment(_selectedFavorite);
                       AddFavorite(_selectedFavorite);
                       return;
                    }

                    // A null result leaves both the document and the panel unchanged.
                    if (temp != null)
                    {

                        newSelectedMembers = container.ChangeDataOrComment(temp);
                        AddMembers(newSelectedMembers, activeApplication);
                        return;
                    }

                }
                else
                {
                    using (InsertDataDialog insertData = new InsertDataDialog())
                    {
                        insertData.Init(activeApplication, element, _selectedMembers, _selectedFavorite);
                        // Changes apply only on OK, and the dialog's favorite wins over its member
                        // list.
                        if (UIHelper.ShowDialog(insertData) == DialogResult.OK)
                        {
                            List<Member> newSelectedMembers = null;
                            if (!string.IsNullOrEmpty(insertData.SelectedFavorite))
                            {
                                newSelectedMembers = container.ChangeDataOrComment(insertData.SelectedFavorite);
                                AddFavorite(insertData.SelectedFavorite);
                            }
                            else
                            {
                                // OfType keeps only the Element entries of the dialog's selection.
                                var list = insertData.SelectedMembers.OfType<Element>().ToList();
                                newSelectedMembers = container.ChangeDataOrComment(list);
                                AddMembers(newSelectedMembers, activeApplication);
                            }
                        }
                    }
                }
            }
        }


        #endregion
    }
}
