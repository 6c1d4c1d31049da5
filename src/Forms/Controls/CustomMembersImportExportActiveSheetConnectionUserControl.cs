/*
 * Shows the workbook's connections and worksheets as a checkable tree and records which
 * connection/container pairs and which calculated (custom) members the user has ticked, for
 * importing or exporting custom members. Connections whose provider lacks the custom member
 * capability are filtered out. In Export mode each pair node gets child nodes holding that sheet's
 * custom members. Every check change goes through UpdateSelectedElement: it maps the node to its
 * connection and container, updates SelectedElements and SelectedCustomMembers, sets each ancestor
 * to checked, unchecked or partial, and pushes the new state down to all children. Rebuilding the
 * tree clears both selections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Forms.Controls;
using FPMXLClient.Logging;
using FPMXLClient.Common.Properties;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer;

namespace FPMXLClient.Forms.Controls
{
    public class CustomMembersImportExportActiveSheetConnectionUserControl : ActiveSheetConnectionUserControl
    {
        /// <summary>
        /// Both toolbar buttons are created in InitializeToolStrip rather than by the designer, so
        /// they exist only after the constructor has run.
        /// </summary>
        protected ToolStripButton selectAllToolStripButton;
        protected ToolStripButton showDetailToolStripButton;
        private IContainer components;
        private ImageList customMembersImageList;

        /// <summary>
        /// Read by AddThirdLevelNodes while the tree is being built, so it must be set before the
        /// tree is filled; only Mode.Export adds custom member nodes and shows the details button.
        /// </summary>
        public Mode Mode { get; set; }
        /// <summary>
        /// Connection/container pairs whose own node, or one of whose custom member nodes, is
        /// checked; each pair is stored once.
        /// </summary>
        public List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>> SelectedElements { get; private set; }
        /// <summary>
        /// Checked custom members per pair; a key is created only when a custom member node is
        /// checked, and it is removed together with its pair when the last member is unchecked or
        /// the pair node itself is unchecked.
        /// </summary>
        public Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, List<CustomMember>> SelectedCustomMembers { get; private set; }

        /// <summary>
        /// True if at least one custom member is selected
        /// </summary>
        public bool HasAtLeastOneCustomMemberSelected
        {
            get
            {
                bool hasAtLeastOneCM = false;
                if (SelectedCustomMembers != null)
                {
                    foreach (KeyValuePair<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, List<CustomMember>> item in SelectedCustomMembers)
                    {
                        // A key whose list is null or empty does not count, so only an actual
                        // member makes this true.
                        if (item.Value != null && item.Value.Count > 0)
                        {
                            hasAtLeastOneCM = true;
                            break;
                        }
                    }
                }
                return hasAtLeastOneCM;
            }
        }

        /// <summary>
        /// True if at least one connection/offcc element selected
        /// </summary>
        public bool HasAtLeastOneConnOfccSelected
        {
            get
            {
                // Counts pairs only, so a checked pair with no custom member still makes this
                // true.
                return this.SelectedElements != null && (this.SelectedElements.Count > 0);
            }
        }
        public CustomMembersImportExportActiveSheetConnectionUserControl()
        {
            // InitializeComponent must run first, because InitializeToolStrip looks up button
            // images by key in customMembersImageList, which InitializeComponent creates and
            // names.
            InitializeComponent();
            this.InitializeToolStrip();
            this.tvConnectionTree.AfterCheck += new TreeViewEventHandler(this.tvConnectionTree_AfterCheck);
            // Both collections are created once here and only cleared later, so references
            // obtained through the properties stay the same objects.
            SelectedElements = new List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>>();
            SelectedCustomMembers = new Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, List<CustomMember>>();
        }

        /// <summary>
        /// Allow multiselect
        /// </summary>
        /// <param name="multiSelect"></param>
        public void MultiSelect(bool multiSelect)
        {
            // Without checkboxes, UpdateSelectedElement still sets SelectedElement from the node
            // but never touches SelectedElements or SelectedCustomMembers.
            this.tvConnectionTree.CheckBoxes = multiSelect;
        }

        /// <summary>
        /// Update on selection
        /// </summary>
        private void tvConnectionTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // The handler is detached while the update runs because UpdateParentCheck and
            // UpdateChildCheck set Checked on other nodes, which would raise AfterCheck again for
            // each one and recurse through the tree; it is reattached afterwards.
            this.tvConnectionTree.AfterCheck -= new TreeViewEventHandler(this.tvConnectionTree_AfterCheck);
            this.UpdateSelectedElement(e.Node, true);
            this.tvConnectionTree.AfterCheck += new TreeViewEventHandler(this.tvConnectionTree_AfterCheck);
        }

        private void InitializeToolStrip()
        {
            // The image is looked up by the key name assigned in InitializeComponent.
            selectAllToolStripButton = this.connectionInfoToolStrip.Items.Add(Resources.ToolStripSelectAll, this.customMembersImageList.Images["SelectAll"]) as ToolStripButton;
            this.selectAllToolStripButton.Click += new System.EventHandler(this.selectAllItem_Click);

            this.showDetailToolStripButton = this.connectionInfoToolStrip.Items.Add(Resources.ToolStripShowDetails, this.customMembersImageList.Images["ShowDetails"]) as ToolStripButton;
            // With CheckOnClick the button toggles its Checked state before Click is raised, so
            // showDetailItem_Click receives the new state.
            this.showDetailToolStripButton.CheckOnClick = true;
            this.showDetailToolStripButton.Click += new System.EventHandler(this.showDetailItem_Click);
            // Stays hidden until AddThirdLevelNodes runs in Export mode, the only mode that
            // produces member nodes to relabel.
            this.showDetailToolStripButton.Visible = false;
        }

        private void showDetailItem_Click(object sender, EventArgs e)
        {
            ToolStripButton item = sender as ToolStripButton;
            if (item != null)
            {
                this.ShowDetailMode(item.Checked);
            }
        }

        private void selectAllItem_Click(object sender, EventArgs e)
        {
            // Setting Checked raises AfterCheck for each node, so each node goes through the full
            // update, including propagation to parents and children.
            foreach (TreeNode node in this.tvConnectionTree.Nodes.FindNodes())
            {
                node.Checked = true;
            }
        }

        private void ShowDetailMode(bool detailedMode)
        {
            // Only nodes tagged with a CustomMember are relabelled; for example, caption Margin
            // with expression [A]/[B] shows as "Margin [A]/[B]" in detail mode and as "Margin"
            // otherwise.
            foreach (TreeNode node in this.tvConnectionTree.Nodes.FindNodes(2))
            {
                CustomMember customMember = node.Tag as CustomMember;
                if (customMember != null)
                {
                    if (detailedMode)
                    {
                        node.Text = String.Format("{0} {1}", customMember.Caption, customMember.Expression);
                    }
                    else
                    {
                        node.Text = customMember.Caption;
                    }
                }
            }
        }

        protected override void FillTree()
        {
            // Cleared before the base rebuild so that no selection from the previous tree survives
            // into the new one.
            SelectedElements.Clear();
            SelectedCustomMembers.Clear();
            base.FillTree();
        }

        protected override bool IsFiltered(ConnectionDescriptor connDescriptor, IOfficeConnectionContainer ofcc)
        {
            // Adds to the base filter: a connection whose provider lacks the CustomMembers
            // capability is excluded even if the base filter keeps it.
            return base.IsFiltered(connDescriptor, ofcc) || !ProviderSupport.HasCapability(connDescriptor, ProviderCapability.CustomMembers);
        }

        protected override void UpdateSelectedElement()
        {
            TreeNode selectedTreeNode = this.tvConnectionTree.SelectedNode;
            if (selectedTreeNode != null)
            {
                this.UpdateSelectedElement(selectedTreeNode, false); ;
                this.CallSelectedElementChanged();
            }
        }

        protected override void AddThirdLevelNodes(IOfficeConnectionContainer sheet, TreeNode parentNode, ConnectionDescriptor connectionDescriptor)
        {
            // In Import mode the pair nodes stay leaves, so only pairs can be selected.
            if (Mode == Mode.Export)
            {
                IConnection userConnection = ConnectionManager.GetConnection(connectionDescriptor);
                // The members are read again from the connection's active application for this
                // sheet each time the tree is filled.
                List<CustomMember> customMembers = userConnection.GetActiveApplication().GetAllCustomMembers(sheet);
                foreach (CustomMember cm in customMembers)
                {
                    TreeNode node = new TreeNode(cm.Caption);
                    node.ImageKey = "CustomMember";
                    node.SelectedImageKey = node.ImageKey;
                    // The CustomMember tag is how UpdateSelectedElement and ShowDetailMode
                    // recognise member nodes.
                    node.Tag = cm;// as content 
                    node.ToolTipText = cm.Expression;
                    parentNode.Nodes.Add(node);
                }
            }
            this.showDetailToolStripButton.Visible = (Mode == Mode.Export);
        }

        private void UpdateSelectedElement(TreeNode selectedNode, bool updateParentsAndChilds)
        {
            IOfficeConnectionContainer offc = null;
            ConnectionUIWrapper cuiw = null;
            // A node tagged with a CustomMember is a third-level node, so its parent is the node
            // that carries the pair.
            CustomMember cm = selectedNode.Tag as CustomMember;

            // Top-level nodes have no parent, so they resolve to no pair and SelectedElement is
            // reset to an empty pair below.
            if (selectedNode != null && selectedNode.Parent != null)
            {
                TreeNode cuiwNode = null;
                if (cm != null)
                {
                    cuiwNode = selectedNode.Parent;
                }
                else
                {
                    cuiwNode = selectedNode;
                }
                // When displaying by sheet, the second-level node is tagged with the
                // ConnectionUIWrapper and its parent with the container; otherwise the connection
                // is on top and the second-level node carries the container.
                if (this.IsDisplayingBySheet)
                {
                    cuiw = cuiwNode.Tag as ConnectionUIWrapper;
                    offc = cuiwNode.Parent.Tag as IOfficeConnectionContainer;
                }
                else
                {
                    cuiw = cuiwNode.Parent.Tag as ConnectionUIWrapper;
                    offc = cuiwNode.Tag as IOfficeConnectionContainer;
                }
            }
            if (cuiw != null
                && cuiw.ConnectionDescriptor != null
                && offc != null)
            {
                // SelectedElement is set even when checkboxes are off, so single selection still
                // reports the pair.
                this.SelectedElement = new KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>(cuiw.ConnectionDescriptor, offc);
                if (this.tvConnectionTree.CheckBoxes)
                {
                    if (selectedNode.Checked)
                    {
                        // KeyValuePair equality compares both the descriptor and the container, so
                        // the same pair is never added twice.
                        if (!SelectedElements.Contains(SelectedElement))
                        {
                            SelectedElements.Add(SelectedElement);
                        }
                        if (cm != null)
                        {
                            if (!SelectedCustomMembers.ContainsKey(SelectedElement))
                            {
                                List<CustomMember> listCustomMembers = new List<CustomMember>();
                                SelectedCustomMembers.Add(SelectedElement, listCustomMembers);
                            }

                            if (!SelectedCustomMembers[SelectedElement].Contains(cm))
                            {
                                SelectedCustomMembers[SelectedElement].Add(cm);
                            }
                        }
                    }
                    else
                    {
                        if (SelectedElements.Contains(SelectedElement))
                        {
                            bool keepConnOfcc = false;
                            // remove element if connection or offc with no custom members
                            if (cm != null && SelectedCustomMembers.ContainsKey(SelectedElement))
                            {
                                if (SelectedCustomMembers[SelectedElement].Contains(cm))
                                {
                                    SelectedCustomMembers[SelectedElement].Remove(cm);
                                }
                                // For example, with members A and B checked under one pair,
                                // unchecking A leaves [B], count 1, so the pair stays; unchecking
                                // B empties the list, so both the key and the pair are removed.
                                // Unchecking the pair node itself (cm is null) always removes
                                // both.
                                keepConnOfcc = SelectedCustomMembers[SelectedElement].Count > 0;
                            }
                            if (!keepConnOfcc)
                            {
                                if (SelectedCustomMembers.ContainsKey(SelectedElement))
                                {
                                    SelectedCustomMembers.Remove(SelectedElement);
                                }
                                SelectedElements.Remove(SelectedElement);
                            }
                        }
                    }
                }
            }
            else
            {
                this.SelectedElement = new KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>();
            }
            // Only the node the user changed propagates; the recursive calls from UpdateChildCheck
            // and UpdateParentCheck pass false, so they don't propagate again.
            if (updateParentsAndChilds)
            {
                // Update parents
                for (TreeNode item = selectedNode; item.Parent != null; item = item.Parent)
                {
                    UpdateParentCheck(item.Parent);
                }
                // Checking a connection node, for instance, checks every pair and custom member
                // below it and adds each one to the selections.
                UpdateChildCheck(selectedNode, selectedNode.Checked);
            }

            this.CallSelectedElementChanged();

        }

        private void AddSelectedElement(ConnectionDescriptor desc, IOfficeConnectionContainer offc)
        {
        }

        /// <summary>
        /// Applies the state depth-first to root and all descendants. Checked is written before
        /// UpdateSelectedElement so that the bookkeeping reads the new state.
        /// </summary>
        private void UpdateChildCheck(TreeNode root, bool checkedNode)
        {
            if (root != null)
            {
                root.Checked = checkedNode;
                UpdateSelectedElement(root, false);
                foreach (TreeNode item in root.Nodes)
                {
                    UpdateChildCheck(item, checkedNode);
                }
            }
        }

        /// <summary>
        /// Emulates a three-state checkbox for a parent: checked or unchecked when all children
        /// agree, and checked with the PartialCheck image when they differ.
        /// </summary>
        private void UpdateParentCheck(TreeNode parentTreeNode)
        {
            try
            {
                // Find if all child nodes are unselected or selected
                bool allChildHaveSameCheckedState = true;
                // Nodes without children are left unchanged.
                if (parentTreeNode.Nodes.Count > 0)
                {
                    // get first node state
                    bool stateChecked = parentTreeNode.Nodes[0].Checked;
                    // The state and main images follow the first child and are overridden below if
                    // the children turn out to be mixed.
                    parentTreeNode.StateImageKey = stateChecked ? "Checked" : "Unchecked";
                    // find if all child nodes are unselected or selected
                    foreach (TreeNode node in parentTreeNode.Nodes)
                    {
                        if (node.Checked != stateChecked)
                        {
                            allChildHaveSameCheckedState = false;
                            break;
                        }
                    }
                    // Set images image state
                    if (this.IsDisplayingBySheet)
                    {
                        parentTreeNode.ImageKey = stateChecked ? "Sheet" : "UnactiveSheet";
                    }
                    else
                    {
                        parentTreeNode.ImageKey = stateChecked ? "Active" : "Unactive";
                    }

                    // Set checked state if all child nodes are unselected or selected
                    if (!allChildHaveSameCheckedState)
                    {
                        // A mixed parent counts as checked. For example, two of three members
                        // checked keeps the pair selected and shows the active image with a
                        // partial check.
                        parentTreeNode.Checked = true;
                        parentTreeNode.StateImageKey = "PartialCheck";
                        parentTreeNode.ImageKey = IsDisplayingBySheet ? "Sheet" : "Active";
                    }
                    else
                    {
                        parentTreeNode.Checked = stateChecked;
                    }
                    parentTreeNode.SelectedImageKey = parentTreeNode.ImageKey;
                    // Refreshes the bookkeeping for the parent with its new state, without
                    // propagating again.
                    UpdateSelectedElement(parentTreeNode, false);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the loop over the remaining ancestors in
                // UpdateSelectedElement still runs.
                LogTraceHelper.Error(LoggingCategory.Temp, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The key names set here are the strings used as ImageKey, SelectedImageKey and toolbar
        /// image lookups elsewhere in the class; renaming one breaks those lookups.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMembersImportExportActiveSheetConnectionUserControl));
            this.customMembersImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvConnectionTree
            // 
            this.tvConnectionTree.LineColor = System.Drawing.Color.Black;
            // 
            // customMembersImageList
            // 
            this.customMembersImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("connectionImageList.ImageStream")));
            this.customMembersImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.customMembersImageList.Images.SetKeyName(0, "Active");
            this.customMembersImageList.Images.SetKeyName(1, "Unactive");
            this.customMembersImageList.Images.SetKeyName(2, "Sheet");
            this.customMembersImageList.Images.SetKeyName(3, "UnactiveSheet");
            this.customMembersImageList.Images.SetKeyName(4, "UnactiveReport");
            this.customMembersImageList.Images.SetKeyName(5, "Missing");
            this.customMembersImageList.Images.SetKeyName(6, "SelectAll");
            this.customMembersImageList.Images.SetKeyName(7, "ShowDetails");
            this.customMembersImageList.Images.SetKeyName(8, "CustomMember");
            // 
            // CustomMembersImportExportActiveSheetConnectionUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CustomMembersImportExportActiveSheetConnectionUserControl";
            this.ResumeLayout(false);
        }
    }
}
