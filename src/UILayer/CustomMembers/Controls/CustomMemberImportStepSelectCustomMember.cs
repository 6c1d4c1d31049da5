/*
 * Fills a checkbox tree with saved custom members and keeps the import manager's tagged set in
 * step with the checked members. The tree has three levels. Level 0 is a connection or a
 * worksheet, depending on _displayByConnection, and level 1 is the other one. Level 2 holds the
 * members, each tagged with its key in CustomMemberList. PopulateTreeView rebuilds the tree on
 * load and on each mode switch, reaching level-1 nodes through a dictionary keyed by
 * connection-info key. Every check change runs AfterCheck, which cascades through ChangeSelection
 * and UpdateParentCheck, then recounts members, retags them and enables the next step only when
 * one is checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FPMXLClient.UILayer.UI.Controls;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.Common;
using FPMXLClient.Logging;

namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    public partial class CustomMemberImportStepSelectCustomMember : UILayer.UI.Controls.BaseWizardStepControl
    {
        #region Fields

        /// <summary>
        /// Tree depths: 0 is the top grouping node, 1 the node holding members, 2 the member
        /// itself; the switch in ChangeSelection and every level test rely on exactly these three
        /// levels.
        /// </summary>
        private const int CUSTOM_MEMBER_NODE_LEVEL = 2;
        private const int CUSTOM_MEMBER_PARENT_NODE_LEVEL = 1;
        private const int CUSTOM_MEMBER_GRANDPARENT_NODE_LEVEL = 0;
        /// <summary>
        /// True puts connections at level 0 with worksheets below; false swaps the two. Read when
        /// building nodes and picking their images.
        /// </summary>
        private bool _displayByConnection = true;
        /// <summary>
        /// Number of checked member nodes; AfterCheck resets and recomputes it, and it decides
        /// whether the step may proceed.
        /// </summary>
        private int _selectedNodeCount = 0;
        /// <summary>
        /// Maps a connection-info key to the level-1 node its members attach to; cleared and
        /// refilled on every rebuild, and Dictionary.Add throws if one rebuild meets the same key
        /// twice.
        /// </summary>
        private Dictionary<string, TreeNode> _customMemberParentNodeDictionary = new Dictionary<string, TreeNode>();
        /// <summary>
        /// Supplies the candidate members, the connection infos, the tagged set and the
        /// AllowUpdates flag.
        /// </summary>
        private CustomMemberImportExportManager _customMemberImportManager;

        #endregion

        #region Constructor
        public CustomMemberImportStepSelectCustomMember(ref CustomMemberImportExportManager calculatedMemberImportManager)
            : base()
        {
            InitializeComponent();
            this._customMemberImportManager = calculatedMemberImportManager;

            // Assigned before the CheckedChanged handler is attached below, so this initial value
            // is not written back to the manager.
            checkBoxAllowUpdates.Checked = _customMemberImportManager.AllowUpdates;

            sheetDisplayModeToolStripButton.Image = connectionImageList.Images["Sheet"];
            connectionDisplayModeToolStripButton.Image = connectionImageList.Images["Active"];
            toolStripButtonShowDetails.Image = connectionImageList.Images["ShowDetails"];
            toolStripButtonSelectAll.Image = connectionImageList.Images["SelectAll"];

            this.connectionDisplayModeToolStripButton.Click += new EventHandler(toolStripButtonDisplayByConnection_Click);
            this.sheetDisplayModeToolStripButton.Click += new EventHandler(toolStripButtonDisplayBySheet_Click);

            this.toolStripButtonShowDetails.CheckedChanged += new EventHandler(toolStripButtonShowDetails_CheckedChanged);
            this.toolStripButtonSelectAll.Click += new EventHandler(toolStripButtonSelectAll_Click);

            this.checkBoxAllowUpdates.CheckedChanged += new EventHandler(checkBoxAllowUpdates_CheckedChanged);
        }
        #endregion

        #region Methods

        private void checkBoxAllowUpdates_CheckedChanged(object sender, EventArgs e)
        {
            _customMemberImportManager.AllowUpdates = checkBoxAllowUpdates.Checked;
        }

        private void toolStripButtonDisplayBySheet_Click(object sender, EventArgs e)
        {
            _displayByConnection = false;
            this.PopulateTreeView();
        }

        private void toolStripButtonDisplayByConnection_Click(object sender, EventArgs e)
        {
            _displayByConnection = true;
            this.PopulateTreeView();
        }

        private void toolStripButtonSelectAll_Click(object sender, EventArgs e)
        {
            // Checking the top node fires AfterCheck, which cascades through its subtree;
            // SelectAllCustomMembers then covers every other group.
            if (treeViewCustomMembers.TopNode != null)
            {
                treeViewCustomMembers.TopNode.Checked = true;
            }
            SelectAllCustomMembers();
        }

        private void SelectAllCustomMembers()
        {
            // Only unchecked nodes are changed, so members already tagged are not counted again;
            // each Checked write here also fires AfterCheck, which recounts and retags from
            // scratch.
            foreach (TreeNode node in treeViewCustomMembers.Nodes.FindNodes())
            {
                if (node.Checked == false)
                {
                    node.Checked = true;
                    if (node.Level == CUSTOM_MEMBER_NODE_LEVEL)
                    {
                        _selectedNodeCount++;
                        _customMemberImportManager.TagForImport((int)node.Tag);
                    }
                }
            }
        }

        private void toolStripButtonShowDetails_CheckedChanged(object sender, EventArgs e)
        {
            this.ShowDetailMode(this.toolStripButtonShowDetails.Checked);
        }
 
        public override void LoadControl()
        {
            // Keeps the next step disabled until AfterCheck reports at least one checked member.
            RaiseWizardStepStateChangedEvent(false);
            this.PopulateTreeView();
        }

        private void PopulateTreeView()
        {
            // Suppresses repainting while the whole tree is rebuilt; EndUpdate below resumes it.
            treeViewCustomMembers.BeginUpdate();

            // Removing before adding keeps exactly one AfterCheck subscription however many times
            // the tree is rebuilt.
            this.treeViewCustomMembers.AfterCheck -= new TreeViewEventHandler(treeViewCustomMembers_AfterCheck);
            this.treeViewCustomMembers.AfterCheck += new TreeViewEventHandler(treeViewCustomMembers_AfterCheck);
 
            this.treeViewCustomMembers.Nodes.Clear();
            _customMemberParentNodeDictionary.Clear();

            TreeNode parentNode;
            TreeNode childNode;

            // First pass builds the two grouping levels. For example, connection C1 used on sheets
            // S1 and S2 gives C1 over S1 and S2 by connection, or S1 over C1 and S2 over C1 by
            // sheet. The out values are not used afterwards.
            foreach (var cInfo in _customMemberImportManager.ConnectionInfoDictionary.Values)
            {
                parentNode = null;
                childNode = null;
                if (_displayByConnection)
                {
                    AddConnectionInformationNodes(cInfo.Connection, cInfo.WorksheetFullPath, cInfo.Key, out childNode, out parentNode);
                }
                else
                {
                    AddConnectionInformationNodes(cInfo.WorksheetFullPath, cInfo.Connection, cInfo.Key, out parentNode, out childNode);
                }
            }

            // ajouter le calcul à la bonne source
            foreach (var calculatedMember in _customMemberImportManager.CustomMemberList)
            {
                // Members whose source key has no level-1 node are left out of the tree.
                if (_customMemberParentNodeDictionary.ContainsKey(calculatedMember.Value.SourceConnectionInfoKey))
                {
                    var parentNodeToAdd = _customMemberParentNodeDictionary[calculatedMember.Value.SourceConnectionInfoKey];
                    var childNodeToAdd = new TreeNode(calculatedMember.Value.Caption);
                    childNodeToAdd.Tag = calculatedMember.Key;
                    childNodeToAdd.ImageKey = "CustomMember";
                    childNodeToAdd.SelectedImageKey = childNodeToAdd.ImageKey;
                    // Each member overwrites this tooltip, so the level-1 node ends up showing the
                    // expression of the last member added under it.
                    parentNodeToAdd.ToolTipText = calculatedMember.Value.Expression;
                    parentNodeToAdd.Nodes.Add(childNodeToAdd);

                    // The AfterCheck handler is already attached, so pre-checking a member the
                    // manager holds cascades to its parents and retags it.
                    childNodeToAdd.Checked = _customMemberImportManager.ContainsKey(calculatedMember.Key);
                }
            }

            treeViewCustomMembers.EndUpdate();

            treeViewCustomMembers.ExpandAll();

            // New nodes carry plain captions, so the current detail mode is applied again.
            this.ShowDetailMode(this.toolStripButtonShowDetails.Checked);
 
        }


        private void AddConnectionInformationNodes(string nodeName, string childNodeName, string key, out TreeNode parentNode, out TreeNode childNode)
        {
            // Top nodes are matched by name among top-level nodes only: a repeated top value
            // reuses its node and just gains another child.
            if (treeViewCustomMembers.Nodes.ContainsKey(nodeName))
            {
                parentNode = treeViewCustomMembers.Nodes.Find(nodeName, false)[0];
            }
            else
            {
                parentNode = new System.Windows.Forms.TreeNode(nodeName);
                parentNode.Name = nodeName;
                treeViewCustomMembers.Nodes.Add(parentNode);
            }

            childNode = new System.Windows.Forms.TreeNode(childNodeName);
            childNode.ImageKey = (_displayByConnection) ? "Sheet" : "Active";
            childNode.SelectedImageKey = childNode.ImageKey;
            parentNode.Nodes.Add(childNode);

            // The child created here is the level-1 node that members attach to later.
            _customMemberParentNodeDictionary.Add(key, childNode);
        }

        private void ShowDetailMode(bool detailedMode)
        {
            foreach (TreeNode node in treeViewCustomMembers.Nodes.FindNodes(CUSTOM_MEMBER_NODE_LEVEL))
            {
                
                // Member nodes built in PopulateTreeView always carry a Tag; untagged level-2
                // nodes are skipped.
                if (node.Tag != null)
                {
                    var calculatedMember = _customMemberImportManager.CustomMemberList[(int)node.Tag];
                    if (detailedMode)
                    {
                        // For example, caption Margin with expression [A]-[B] shows "Margin
                        // [A]-[B]".
                        node.Text = string.Format("{0} {1}", calculatedMember.Caption, calculatedMember.Expression);
                    }
                    else
                    {
                        node.Text = calculatedMember.Caption;
                    }
                }
            }
        }

        #endregion

        private void treeViewCustomMembers_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Detaching stops the Checked writes made by ChangeSelection and UpdateParentCheck
            // from re-entering this handler; it is attached again at the end.
            this.treeViewCustomMembers.AfterCheck -= new TreeViewEventHandler(treeViewCustomMembers_AfterCheck);
            TreeNode node = e.Node;
            ChangeSelection(node, node.Checked);
            _selectedNodeCount = 0;
            // Tags and counts are rebuilt over every member node, so the manager's set matches the
            // tree whichever path changed it.
            foreach (TreeNode curNode in treeViewCustomMembers.Nodes.FindNodes(CUSTOM_MEMBER_NODE_LEVEL))
            {
                if (curNode.Checked)
                {
                    _selectedNodeCount++;
                    _customMemberImportManager.TagForImport((int)curNode.Tag);
                }
                else
                {
                    _customMemberImportManager.UntagForImport((int)curNode.Tag);
                }
            }

            this.RaiseWizardStepStateChangedEvent(_selectedNodeCount > 0);

            this.treeViewCustomMembers.AfterCheck += new TreeViewEventHandler(treeViewCustomMembers_AfterCheck);
        }



        private void UpdateParentCheck(TreeNode parentTreeNode)
        {
            try
            {
                // Stays true only if every child has the same checked state as the first child.
                bool checkAllNotEqual = true;
              

                // A node without children keeps its current state.
                if (parentTreeNode.Nodes.Count <= 0)
                {
                    return;
                }


                bool updateCheckedFirstNode = parentTreeNode.Nodes[0].Checked;

                parentTreeNode.StateImageKey = updateCheckedFirstNode ? "Checked" : "Unchecked";
                foreach (TreeNode subNode in parentTreeNode.Nodes)
                {
                    if (subNode.Checked != updateCheckedFirstNode)
                    {
                        checkAllNotEqual = false;
                        break;
                    }
                }

                // Image role by mode: with the sheet button checked, level 0 gets sheet images and
                // level 1 connection images; otherwise level 0 gets connection images and level 1
                // sheet images.
                bool currentSheetDisplayMode = this.sheetDisplayModeToolStripButton.Checked;
                if ((parentTreeNode.Level == CUSTOM_MEMBER_GRANDPARENT_NODE_LEVEL && currentSheetDisplayMode != false) || (parentTreeNode.Level == CUSTOM_MEMBER_PARENT_NODE_LEVEL && currentSheetDisplayMode != true) )
                {
                    parentTreeNode.ImageKey = updateCheckedFirstNode ? "Sheet" : "UnactiveSheet";
                }


                if ((parentTreeNode.Level == CUSTOM_MEMBER_GRANDPARENT_NODE_LEVEL && currentSheetDisplayMode != true) || (parentTreeNode.Level == CUSTOM_MEMBER_PARENT_NODE_LEVEL && currentSheetDisplayMode != false))
                {
                    parentTreeNode.ImageKey = updateCheckedFirstNode ? "Active" : "Unactive";
                }

                // Mixed children leave the parent checked and marked PartialCheck. For example,
                // one of three members checked gives a checked, partial parent. AfterCheck is
                // detached here, so this Checked write does not cascade back down.
                if (checkAllNotEqual)
                {
                    parentTreeNode.Checked = updateCheckedFirstNode;
                }
                else
                {
                    parentTreeNode.Checked = true;
                    parentTreeNode.StateImageKey = "PartialCheck";
                    parentTreeNode.ImageKey = (currentSheetDisplayMode == (parentTreeNode.Level == CUSTOM_MEMBER_GRANDPARENT_NODE_LEVEL)) ? "Sheet" : "Active";
                }

                parentTreeNode.SelectedImageKey = parentTreeNode.ImageKey;
                if (parentTreeNode.Parent != null)
                {
                    // Walks upward so every ancestor reflects its children up to the top node.
                    UpdateParentCheck(parentTreeNode.Parent);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the rest of the upward update is skipped.
                LogTraceHelper.Error(LoggingCategory.Temp, ex);
                
            }
        }

        private void ChangeSelection(TreeNode node, bool selected)
        {
            node.Checked = selected;
            // For a member, the grandparent is refreshed early when checking, or when unchecking
            // an only child whose parent is also an only child.
            if (node.Level > CUSTOM_MEMBER_GRANDPARENT_NODE_LEVEL)
            {
                if ((!selected && node.Parent.Nodes.Count == 1) || selected == true)
                {
                    if (node.Level == CUSTOM_MEMBER_NODE_LEVEL)
                    {
                        if ((!selected && (node.Parent.Parent.Nodes.Count == 1)) || selected == true)
                        {
                            UpdateParentCheck(node.Parent.Parent);
                        }
                    }
                }
            }
            // Group nodes push the state down, recursing to members; each member then refreshes
            // its ancestors. For example, unchecking a top node with two sheets of two members
            // each unchecks all four, and each refresh climbs to the top.
            switch (node.Level)
            {
                case CUSTOM_MEMBER_GRANDPARENT_NODE_LEVEL:
                case CUSTOM_MEMBER_PARENT_NODE_LEVEL:
                    foreach (TreeNode curNode in node.Nodes)
                    {
                        ChangeSelection(curNode, selected);
                    }
                    break;
                case CUSTOM_MEMBER_NODE_LEVEL:
                    UpdateParentCheck(node.Parent);
                    break;
                default:
                    break;
            }
        }
    }
}
