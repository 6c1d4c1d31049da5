/*
 * Shows a small popup near the mouse that lists drill-through links of one kind (table, URL or
 * cube) for the active connection, or a single text row when none apply. The dialog is a lazily
 * made single instance, and the reference is dropped when the form closes, so the next call to
 * Instance builds a fresh dialog. Initialize sets the owner, title, colour and position and then
 * appends rows. Clear empties those rows and must run before an existing dialog is initialized
 * again. Clicking a link passes its stored id to an AddIn drill action chosen by the type saved in
 * Initialize.
 */
using FPMXLClient.Forms.CustomControls;
using FPMXLClient.Office;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.OlapUtilities.Odin;
using FPMXLClient.Connection;

namespace FPMXLClient.Forms.BPF
{
  public class DrillThroughActionsDialog : BaseForm
  {
    #region Fields // (2)

    private static object _instanceLock = new object();
    private static DrillThroughActionsDialog _instance;
    /// <summary>
    /// Saved by Initialize and read on click to choose between the cube route and the table or URL
    /// route.
    /// </summary>
    private DrillThroughTypes _drillThroughType;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;
    private TableLayoutPanel tableLayoutPanel;
    #endregion Fields

    #region Constructors // (2)

    /// <summary>
    /// Next free table row: every Add method places its control here and then increments it, so
    /// rows stack in call order, and Clear resets it to 0.
    /// </summary>
    protected int m_row = 0;


    protected DrillThroughActionsDialog()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Properties // (2)

    /// <summary>
    /// Builds the dialog on first use, and again after a close has cleared the reference.
    /// </summary>
    public static DrillThroughActionsDialog Instance
    {
      get
      {
        if (_instance == null)
        {
          lock (_instanceLock)
          {
            if (_instance == null)
            {
              _instance = new DrillThroughActionsDialog();
            }
          }
        }
        return _instance;
      }
    }


    /// <summary>
    /// Reports false both when no dialog exists and when it is hidden, without creating one.
    /// </summary>
    public static bool InstanceIsOpen
    {
      get
      {
        return _instance != null && _instance.Visible;
      }
    }
    #endregion Properties


    /// <summary>
    /// Rows are appended, not replaced, so a second call on the same dialog without Clear leaves
    /// the earlier title and links in place.
    /// </summary>
    public void Initialize(string dialogTitle, DrillThroughTypes toUrl, Color backColor)
    {
      var application = OfficeApplicationManager.GetExcelApplication();

      Owner = Control.FromHandle(new IntPtr(application.Hwnd)) as Form;
      Text = dialogTitle;
      BackColor = backColor;
      _drillThroughType = toUrl;
      SetPosition();
      AddTitle(dialogTitle);
      DisplayLinks(toUrl);
    }

    public void Clear()
    {
      for (int i = tableLayoutPanel.Controls.Count - 1; i >= 0; i--)
      {
        var control = tableLayoutPanel.Controls[i];
        var ownFont = !ReferenceEquals(control.Font, tableLayoutPanel.Font) ? control.Font : null;
        control.Dispose();
        if (ownFont != null)
        {
          ownFont.Dispose();
        }
      }
      tableLayoutPanel.Controls.Clear();
      tableLayoutPanel.RowCount = 0;
      tableLayoutPanel.RowStyles.Clear();
      m_row = 0;
    }
    /// <summary>
    /// Puts the top-left corner at the cursor and pulls it back to fit the primary screen: with
    /// width 1920, a form 300 wide and cursor X 1800, 1800+300 exceeds 1920, so Left becomes 1620.
    /// </summary>
    private void SetPosition()
    {
      var monitorBounds = Screen.PrimaryScreen.Bounds;
      var cursorPosition = Cursor.Position;
      if (cursorPosition.X + Width > monitorBounds.Width)
      {
        Left = monitorBounds.Width - Width;
      }
      else
      {
        Left = Cursor.Position.X;
      }

      if (Cursor.Position.Y + Height > monitorBounds.Height)
      {
        Top = monitorBounds.Height - Height;
      }
      else
      {
        Top = Cursor.Position.Y;
      }
    }

    /// <summary>
    /// With no active connection the dialog shows "not available". A connection of the cast type
    /// gets URL or table links, and any other menu on it gets the no-info warning. Otherwise only
    /// the cube menu lists links.
    /// </summary>
    private void DisplayLinks(DrillThroughTypes toUrl)
    {
      if (ConnectionManager.HasActiveConnection())
      {
        var connection = ConnectionManager.GetActiveConnection() as BPC10Connection;
        if (connection != null)
        {
          if (toUrl == DrillThroughTypes.DRILLTHROUGH_TO_URL_MENU)
          {
            AddDrillThroughToURL(connection);
          }
          else if (toUrl == DrillThroughTypes.DRILLTHROUGH_TO_TABLE_MENU)
          {
            AddDrillThroughToTable(connection);
          }
          else
          {
            AddText(Resources.DrillThroughToTable_Warning_NoInfo);
          }
        }
        else if (toUrl == DrillThroughTypes.DRILLTHROUGH_TO_CUBE_MENU)
        {
          AddDrillThroughToCube();
        }
        else
        {
          AddText(Resources.NotAvailable);
        }
      }
      else
      {
        AddText(Resources.NotAvailable);
      }
    }

    private void AddDrillThroughToTable(BPC10Connection connection)
    {
      // These two fixed ids are the exact strings the click handler matches to start the table
      // drill.
      if (connection.GetConnectionDescriptor().ConnClass == ConnectionClass.BPC)
      {
        AddLink(Resources.DrillThroughToTable_DrillToBrowser, "DrillKeyToBrowser");
        AddLink(Resources.DrillThroughToTable_DrillToExcel, "DrillKeyToExcel");
      }
      else
      {
        AddText(Resources.NotAvailable);
      }
    }

    private void AddDrillThroughToURL(BPC10Connection connection)
    {
      // Drill-throughs are fetched for the active application's ID; a null or empty list gives the
      // warning row.
      var cubeId = connection.GetActiveApplication().ID;
      var drillToUrlList = connection.GetAllDrillThroughsToUrl(cubeId);

      if (drillToUrlList != null && drillToUrlList.Count > 0)
      {
        string description;
        foreach (var drillThroughToUrl in drillToUrlList)
        {
          description = drillThroughToUrl.Description;
          // An empty description falls back to the id, so Id "DT1" with no description shows as
          // "DT1".
          if (string.IsNullOrEmpty(description))
          {
            description = drillThroughToUrl.Id;
          }
          AddLink(description, drillThroughToUrl.Id);
        }
      }
      else
      {
        AddText(Resources.DrillThroughToTable_Warning_NoInfo);
      }
    }

    private void AddDrillThroughToSAPTable()
    {
      if (DrillThroughFileManager.DrillThroughToSAPList != null && DrillThroughFileManager.DrillThroughToSAPList.Count > 0)
      {
        foreach (var drillThroughToTable in DrillThroughFileManager.DrillThroughToSAPList)
        {
          AddLink(drillThroughToTable.Name, drillThroughToTable.ID);
        }
      }
    }

    /// <summary>
    /// Reads the shared cube list, and a null or empty list gives the warning row.
    /// </summary>
    private void AddDrillThroughToCube()
    {
      if (DrillThroughFileManager.DrillThroughToCubeList != null && DrillThroughFileManager.DrillThroughToCubeList.Count > 0)
      {
        foreach (var drillThroughToCube in DrillThroughFileManager.DrillThroughToCubeList)
        {
          AddLink(drillThroughToCube.Name, drillThroughToCube.ID);
        }
      }
      else
      {
        AddText(Resources.DrillThroughToTable_Warning_NoInfo);
      }
    }

    /// <summary>
    /// For the cube type the id goes straight to the cube drill. Otherwise the two fixed keys start
    /// the table drill, passing false for the browser key and true for the Excel key. Any other id
    /// is taken as a URL drill-through id.
    /// </summary>
    private void drillThroughAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      var label = sender as LinkLabel;
      var id = label.Tag as string;

      if (_drillThroughType == DrillThroughTypes.DRILLTHROUGH_TO_CUBE_MENU)
      {
        AddIn.DrillThroughToCube(id);
      }
      else
      {
        switch (id)
        {
          case "DrillKeyToBrowser":
            AddIn.DrillThroughToTable(false);
            break;
          case "DrillKeyToExcel":
            AddIn.DrillThroughToTable(true);
            break;
          default:
            AddIn.DrillThroughToURL(id);
            break;
        }
      }
    }

    /// <summary>
    /// The visible text and the id are kept apart, with the id stored in Tag for the click handler;
    /// each link row is a fixed 20 px high and indented 20 px.
    /// </summary>
    private void AddLink(string linkLabel, string linkId)
    {
      var linkLayout = new LinkLabel();
      linkLayout.AutoSize = true;
      linkLayout.Text = linkLabel;
      linkLayout.Tag = linkId;
      linkLayout.LinkClicked += drillThroughAction_LinkClicked;
      linkLayout.Margin = new Padding(20, 2, 0, 2);

      tableLayoutPanel.Controls.Add(linkLayout, 0, m_row++);
      tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
    }

    private void AddTitle(string title)
    {
      var titleLabel = new Label();
      titleLabel.ForeColor = System.Drawing.Color.FromArgb(21, 74, 147);
      titleLabel.AutoSize = true;
      titleLabel.Text = title;
      // Makes a bold copy of the label's own font at the same size.
      var font = new Font(titleLabel.Font.FontFamily, titleLabel.Font.SizeInPoints, FontStyle.Bold);
      titleLabel.Font = font;


      titleLabel.Margin = new Padding(5, 5, 5, 5);
      titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;

      tableLayoutPanel.Controls.Add(titleLabel, 0, m_row++);
    }

    private void DrillThroughActionsDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      // A closed form is disposed, so dropping the reference makes the next Instance build a new
      // dialog instead of returning the disposed one.
      _instance = null;
    }

    /// <summary>
    /// Message rows use the same 20 px indent and fixed height as link rows, so both line up.
    /// </summary>
    private void AddText(string message)
    {
      var textBox = new Label();
      textBox.AutoSize = true;
      textBox.Text = (string)message;
      textBox.Margin = new Padding(20, 2, 0, 2);

      tableLayoutPanel.Controls.Add(textBox, 0, m_row++);
      tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrillThroughActionsDialog));
      this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.SuspendLayout();
      // 
      // tableLayoutPanel
      // 
      resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
      this.tableLayoutPanel.MinimumSize = new System.Drawing.Size(300, 0);
      this.tableLayoutPanel.Name = "tableLayoutPanel";
      // 
      // DrillThroughActionsDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DrillThroughActionsDialog";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DrillThroughActionsDialog_FormClosing);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }

}
