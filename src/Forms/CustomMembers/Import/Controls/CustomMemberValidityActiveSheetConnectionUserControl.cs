/*
 * Checks every selected custom member against every selected connection and sheet pair, then hangs
 * the results as child nodes under the inherited connection tree. Initialize stores the selections
 * and builds all nodes and validity results first. It then runs the inherited tree fill, which
 * relies on the IsFiltered and AddThirdLevelNodes overrides here, and finally sets node text for
 * the detail button. The node map and the validity map are built together and share the same pair
 * keys. Callers read the validity map and HasAtLeastOneValidCustomMember once Initialize has
 * returned.
 */
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using System.Collections.Generic;
using FPMXLClient.OlapUtilities;
using System;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Controls;
using FPMXLClient.Office;

namespace FPMXLClient.Forms.CustomMembers.Import.Controls
{
  public class CustomMemberValidityActiveSheetConnectionUserControl : ActiveSheetConnectionUserControl
  {
    #region Fields
    private System.ComponentModel.IContainer components = null;
    protected ToolStripButton showDetailToolStripButton;
    /// <summary>
    /// Each connection and sheet pair maps to the member nodes shown under it; built by
    /// InitializeCustomMemberNodes and read by AddThirdLevelNodes and ShowDetailMode.
    /// </summary>
    protected Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, List<TreeNode>> _customMemberNodesByConnOfcc;
    /// <summary>
    /// A true value means the member passed the optional expression check, the hierarchy lookup
    /// and, unless replacing, the duplicate check for that pair.
    /// </summary>
    protected Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, Dictionary<KeyValuePair<CustomMember, string>, bool>> _customMembersWithHierarchyNameByValidity; // use the name because we don't want it to be impacted by the update of the CM index in regular path phase
    /// <summary>
    /// Null until Initialize runs, and while null IsFiltered hides every pair.
    /// </summary>
    protected List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>> _selectedElements;
    protected List<KeyValuePair<CustomMember, string>> _selectedCustomMembersWithHierarchyName;
    /// <summary>
    /// When true, a member already on the sheet is not marked invalid.
    /// </summary>
    protected bool _replaceIfExists;
    #endregion

    public Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, Dictionary<KeyValuePair<CustomMember, string>, bool>> CustomMembersWithHierarchyNameByValidity
    {
      get
      {
        return _customMembersWithHierarchyNameByValidity;
      }
    }

    /// <summary>
    /// Only ever set to true, inside InitializeCustomMemberNodes, so it is false only when no
    /// member on any pair was valid.
    /// </summary>
    public bool HasAtLeastOneValidCustomMember
    {
      get;
      protected set;
    }

    #region Constructors

    public CustomMemberValidityActiveSheetConnectionUserControl()
    {
      InitializeComponent();
      InitializeToolStrip();
      tvConnectionTree.ShowNodeToolTips = true;
    }

    #endregion Constructors

    #region Public methods and operators

    /// <summary>
    /// InitializeCustomMemberNodes must run first because AddThirdLevelNodes and ShowDetailMode
    /// read the maps it creates, which are null before that.
    /// </summary>
    public void Initialize(List<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>> selectedElements, List<KeyValuePair<CustomMember, string>> selectedCustomMembersWithHierarchyName, bool replaceIfExists)
    {
      _selectedElements = selectedElements;
      _selectedCustomMembersWithHierarchyName = selectedCustomMembersWithHierarchyName;
      _replaceIfExists = replaceIfExists;
      InitializeCustomMemberNodes();
      InitStructureFromSheets();
      FillTree();
      ShowDetailMode();
    }

    #endregion Public methods and operators

    #region Protected methods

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

    protected void InitializeToolStrip()
    {
      // The text-and-image Add overload creates a ToolStripButton, so the cast succeeds; with
      // CheckOnClick, Checked flips before Click fires, so ShowDetailMode sees the new state.
      showDetailToolStripButton = connectionInfoToolStrip.Items.Add(Resources.ToolStripShowDetails, connectionImageList.Images["ShowDetails"]) as ToolStripButton;
      showDetailToolStripButton.CheckOnClick = true;
      showDetailToolStripButton.Click += showDetailToolStripButton_Click;
    }

    /// <summary>
    /// A pair is hidden if the base hides it, if its connection lacks ScenarioWorkflow, or if it is
    /// not in the selection; Contains compares both the descriptor and the sheet of each pair.
    /// </summary>
    protected override bool IsFiltered(ConnectionDescriptor connDescriptor, IOfficeConnectionContainer ofcc)
    {
      return base.IsFiltered(connDescriptor, ofcc)
             || !(connDescriptor.HasCapability(ProviderCapability.ScenarioWorkflow))
             || (_selectedElements == null)
             || !_selectedElements.Contains(new KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>(connDescriptor, ofcc));
    }

    /// <summary>
    /// Adds the prebuilt nodes for this exact connection and sheet pair; a pair with no entry gets
    /// no children.
    /// </summary>
    protected override void AddThirdLevelNodes(IOfficeConnectionContainer sheet, TreeNode parentNode, ConnectionDescriptor connectionDescriptor)
    {
      if ((parentNode != null) && (sheet != null) && (connectionDescriptor != null))
      {
        var key = new KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>(connectionDescriptor, sheet);
        if (_customMemberNodesByConnOfcc.ContainsKey(key))
        {
          parentNode.Nodes.AddRange(_customMemberNodesByConnOfcc[key].ToArray());
        }
      }
    }
    #endregion

    #region Private methods

    void showDetailToolStripButton_Click(object sender, EventArgs e)
    {
      ShowDetailMode();
    }

    /// <summary>
    /// Caption "Margin" with expression "[A]-[B]" shows as "Margin [A]-[B]" when the button is
    /// checked and "Margin" when not; nodes whose Tag is not a CustomMember keep their text.
    /// </summary>
    private void ShowDetailMode()
    {
      foreach (var nodes in _customMemberNodesByConnOfcc)
      {
        foreach (var node in nodes.Value)
        {
          var customMember = node.Tag as CustomMember;
          if (customMember != null)
          {
            if (showDetailToolStripButton.Checked)
            {
              node.Text = string.Format("{0} {1}", customMember.Caption, customMember.Expression);
            }
            else
            {
              node.Text = customMember.Caption;
            }
          }
        }
      }
    }

    /// <summary>
    /// Each pair validates every member through its own connection's active application, so one
    /// member can be valid under one sheet and invalid under another.
    /// </summary>
    private void InitializeCustomMemberNodes()
    {
      _customMemberNodesByConnOfcc = new Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, List<TreeNode>>();
      _customMembersWithHierarchyNameByValidity = new Dictionary<KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>, Dictionary<KeyValuePair<CustomMember, string>, bool>>();
      if ((_selectedElements != null) && (_selectedCustomMembersWithHierarchyName != null))
      {
        foreach (var kc in _selectedElements)
        {
          // A pair listed twice reuses its existing list and map instead of throwing on Add.
          if (!_customMemberNodesByConnOfcc.ContainsKey(kc))
          {
            _customMemberNodesByConnOfcc.Add(kc, new List<TreeNode>());
          }
          if (!_customMembersWithHierarchyNameByValidity.ContainsKey(kc))
          {
            _customMembersWithHierarchyNameByValidity.Add(kc, new Dictionary<KeyValuePair<CustomMember, string>, bool>());
          }
          foreach (var csm in _selectedCustomMembersWithHierarchyName)
          {
            var hierarchyName = csm.Value;
            var node = new TreeNode(csm.Key.Caption);
            node.Tag = csm.Key;
            var connection = ConnectionManager.GetConnection(kc.Key);
            var app = connection.GetActiveApplication();
            // Starts as valid, so when the global check is off only the hierarchy and duplicate
            // checks can mark it invalid.
            var customMemberExists = true;
            if (FPMXlGlobals.CheckCustomMemberValidity)
            {
              customMemberExists = CustomMemberHelper.VerifyCustomMemberExpression(connection, app, hierarchyName, csm.Key);
            }

            if (csm.Key != null)
            {
              // invalid custom member
              if (!customMemberExists)
              {
                node.ToolTipText = string.Format("{0} = {1}", csm.Key.Name, csm.Key.Expression);
              }

              // check hierarchy (to be sure we have the ID)
              Hierarchy hierarchyInfo = app.GetHierarchyInfo(hierarchyName);
              if (hierarchyInfo == null)
              {
                customMemberExists = false;
                node.ToolTipText = string.Format(Resources.InvalidHierarchy, hierarchyName);
              }
              else
              {
                hierarchyName = hierarchyInfo.ID;
              }

              // time to check if already exists in the main sheet
              if (customMemberExists && !_replaceIfExists)
              {
                var isAlreadyExisting = CustomMemberHelper.IsCustomMemberExisting(app, hierarchyName, kc.Value, csm.Key);
                if (isAlreadyExisting)
                {
                  customMemberExists = false;
                  node.ToolTipText = Resources.CustomMemberAlreadyExists;
                }
              }

              // valid
              if (customMemberExists)
              {
                node.ToolTipText = string.Format("{0} = {1}", csm.Key.Name, csm.Key.Expression);
              }
            }
            if (customMemberExists)
            {
              HasAtLeastOneValidCustomMember = true;
            }

            // The "Valid" and "Invalid" keys pick the node's icon, and the same key is used when
            // the node is selected.
            node.ImageKey = customMemberExists ? "Valid" : "Invalid";
            node.SelectedImageKey = node.ImageKey;
            // If the same member and hierarchy name appear twice in the selection, only the first
            // node and result are kept for the pair.
            if (!_customMembersWithHierarchyNameByValidity[kc].ContainsKey(csm))
            {
              _customMemberNodesByConnOfcc[kc].Add(node);
              _customMembersWithHierarchyNameByValidity[kc].Add(csm, customMemberExists);
            }
          }
        }
      }
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // tvConnectionTree
      // 
      this.tvConnectionTree.LineColor = System.Drawing.Color.Black;
      // 
      // CustomMemberValidityActiveSheetConnectionUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "CustomMemberValidityActiveSheetConnectionUserControl";
      this.ResumeLayout(false);

    }

    #endregion
  }
}
