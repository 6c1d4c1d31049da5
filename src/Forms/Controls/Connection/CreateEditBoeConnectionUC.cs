/*
 * Lets the user pick a data source and one of its cubes, name the connection, and then write those
 * choices onto the edited user connection. Init fills the data source combo from the connection
 * manager, hooks the selection handlers, and selects either the saved source or the first one.
 * Selecting a source logs on once to read its cube names, then disconnects. The names are cached
 * per source in a dictionary that is rebuilt on every Init. Every change to the name or cube
 * selection re-evaluates whether OK may be enabled. UpdateUserConnection copies the choices and
 * the source's connection string onto the descriptor.
 */
namespace FPMXLClient.Forms.Controls.Connection
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using FPMXLClient.Forms.Classes;
  using FPMXLClient.Logging;
  using FPMXLClient.ReportManagement;
  using FPMXLClient.Common;
  using FPMXLClient.Connection.Extensibility;

  /// <summary>
  /// Implements Create/Edit BOE connection user control.
  /// </summary>
  public class CreateEditBoeConnectionUC : ConnectionEditorUserControl
  {
    /// <summary>
    /// Dictionary (BOE datasource name) to (BOE Cube List)
    /// </summary>
    private Dictionary<string, List<StringComposition>> _dataSourceNameToCubeList;

    /// <summary>
    /// Gets if the current BOE user connection is valid.
    /// </summary>
    public bool IsValid
    {
      get
      {
        // Checks only that at least one cube is listed, not that one is selected; the OK button
        // follows the stricter test in UpdateValidation.
        return lbBOECubeList.Items.Count > 0 && !string.IsNullOrEmpty(tbConnectionName.Text);
      }
    }

    /// <summary>
    /// Initializes a new instance of the CreateEditBoeConnectionUC class.
    /// </summary>
    public CreateEditBoeConnectionUC() : this(null) { }

    /// <summary>
    /// Initializes a new instance of the CreateEditBoeConnectionUC class.
    /// </summary>
    /// <param name="parent">the parent dialog</param>
    public CreateEditBoeConnectionUC(Form parent)
    {
      InitializeComponent();
      // The name handler is hooked here, while the source and cube handlers are hooked in Init
      // only after the combo has been filled.
      tbConnectionName.TextChanged += tbConnectionName_TextChanged;
      this.Parent = parent;
    }

    /// <summary>
    /// Init the CreateEditUserConnectionUC
    /// </summary>
    /// <param name="userConnection">User connection</param>
    public override void Init(FPMXLClient.Connection.IUserConnection userConnection)
    {
      base.Init(userConnection);

      // The cache is recreated on every Init, so cube lists are read again after the control is
      // reinitialised.
      _dataSourceNameToCubeList = new Dictionary<string, List<StringComposition>>();
      tbConnectionName.Text = userConnection != null ? userConnection.Name : string.Empty;

      try
      {
        // With no data sources, both selectors are disabled and validation runs once, so OK stays
        // disabled because no cube can be selected.
        if(!FPMXLClient.Connection.ConnectionManager.HasBOEDataSources)
        {
          cbBOEDataSource.Enabled = false;
          lbBOECubeList.Enabled = false;
          UpdateValidation();
          return;
        }

        cbBOEDataSource.SelectedIndexChanged -= cbBOEDataSource_SelectedIndexChanged;
        lbBOECubeList.SelectedIndexChanged -= lbBOECubeList_SelectedIndexChanged;
        cbBOEDataSource.Items.Clear();
        IEnumerator<string> I = FPMXLClient.Connection.ConnectionManager.BOEDataSources;
        while (I.MoveNext()) { cbBOEDataSource.Items.Add(I.Current); }

        // The handlers are attached before any source is selected below, so that selection is what
        // triggers the first cube load.
        cbBOEDataSource.SelectedIndexChanged += cbBOEDataSource_SelectedIndexChanged;
        lbBOECubeList.SelectedIndexChanged += lbBOECubeList_SelectedIndexChanged;

        // The first source is selected when there is no saved descriptor or saved source; index 0
        // exists because HasBOEDataSources was true.
        if (this.UserConnection != null && this.UserConnection.ConnectionDescriptor != null)
        {
          string DataSource = this.UserConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.BOEDatasource);
          string Cube = this.UserConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.BOEProvider);
          if (!string.IsNullOrEmpty(DataSource))
          {
            // Setting the selection runs cbBOEDataSource_SelectedIndexChanged synchronously, which
            // fills the cube list, so the saved cube can be selected just after.
            cbBOEDataSource.SelectedItem = DataSource;
            if (!string.IsNullOrEmpty(Cube))
            {
              lbBOECubeList.SelectedItem = Cube;
            }
          }
          else
            cbBOEDataSource.SelectedIndex = 0;
        }
        else
          cbBOEDataSource.SelectedIndex = 0;
      }
      catch (Exception ex)
      {
        // Failures are only logged, leaving the control with whatever was filled before the error.
        LogTraceHelper.Error(LoggingCategory.Temp, ex);
      }
    }

    /// <summary>
    /// Call when the BOE Cube List index has changed.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments</param>
    private void lbBOECubeList_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateValidation();
    }

    /// <summary>
    /// Call when the text of the connection name has changed.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments</param>
    private void tbConnectionName_TextChanged(object sender, EventArgs e)
    {
      UpdateValidation();
    }

    /// <summary>
    /// Call when the BOE datasource index has changed.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments</param>
    private void cbBOEDataSource_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The cube handler is detached while the list is cleared and refilled, so those changes do
      // not trigger validation; it is reattached near the end.
      lbBOECubeList.SelectedIndexChanged -= lbBOECubeList_SelectedIndexChanged;

      // Every exit path calls EndUpdate to match this BeginUpdate, including the early return
      // after a failed logon.
      lbBOECubeList.BeginUpdate();
      lbBOECubeList.Items.Clear();
      List<StringComposition> OLAPModelsList = null;

      try
      {
        string dataSouceName = cbBOEDataSource.GetItemText(cbBOEDataSource.Items[cbBOEDataSource.SelectedIndex]);

        // A cached list skips the logon, so switching back to a source already read costs no new
        // connection.
        bool retrived = _dataSourceNameToCubeList.TryGetValue(dataSouceName, out OLAPModelsList);
        if (!retrived)
        {
          string dataSourceConectionString = FPMXLClient.Connection.ConnectionManager.GetBOEConnectionString(dataSouceName);

          // An empty connection string throws into the catch below, which logs it and leaves the
          // cube list empty.
          if (string.IsNullOrEmpty(dataSourceConectionString))
          {
            throw new Exception(string.Format("The connection string for data source '{0}' is empty.", dataSouceName));
          }

          BOEConnectionDescriptor mDescr = FPMXLClient.Connection.ConnectionManager.ExtensionManager.BuildConnectionDescriptorFromClass(ConnectionClass.BOE) as BOEConnectionDescriptor;
          mDescr.SetProperty(ConnectionProperty.BOEDatasource, dataSouceName);
          mDescr.SetProperty(ConnectionProperty.BOEConnectionString, dataSourceConectionString);

          LogonController mController = new LogonController();
          FPMXLClient.Connection.ODBOConnection _connection;
          // Logs on with a temporary connection carrying the current name text and this form as
          // owner; a null result means the logon did not complete.
          _connection = (FPMXLClient.Connection.ODBOConnection) mController.PartialConnect(new FPMXLClient.Connection.BOEUserConnection(mDescr) { Name = tbConnectionName.Text}, this.ParentForm);
          // Nothing is cached on this path, so selecting the same source again retries the logon.
          if (_connection == null)
          {
            lbBOECubeList.SelectedIndexChanged += lbBOECubeList_SelectedIndexChanged;
            UpdateValidation();
            lbBOECubeList.EndUpdate();
            return;
          }

          try
          {
            OLAPModelsList = _connection.GetCubeNames();
          }
          finally
          {
            // Only the cube names are kept; the connection is closed as soon as they are read.
            _connection.Disconnect();
          }

          _dataSourceNameToCubeList[dataSouceName] = OLAPModelsList;
        }

        OLAPModelsList = _dataSourceNameToCubeList[dataSouceName];

      }
      catch (Exception ex)
      {
        LogTraceHelper.Error(LoggingCategory.Temp, ex);
      }

      // The list is null when the logon failed or an exception occurred before a list was stored.
      if (OLAPModelsList != null)
      {
        foreach (StringComposition comp in OLAPModelsList)
        {
          String name = comp.key;
          if (string.IsNullOrEmpty(name))
          {
            // Entries with an empty key are shown under a placeholder so that every cube still
            // appears in the list.
            name = "<???>";
          }
          lbBOECubeList.Items.Add(name);
        }
      }

      lbBOECubeList.SelectedIndexChanged += lbBOECubeList_SelectedIndexChanged;

      // After a refill no cube is selected, so OK is disabled until the user picks one.
      UpdateValidation();

      lbBOECubeList.EndUpdate();
    }

    /// <summary>
    /// Updates the specific user interface for the current DataSource and Provider
    /// </summary>
    private void UpdateValidation()
    {
      // OK requires both a selected cube and a non-empty connection name.
      this.OnButtonOkEnabledChange((lbBOECubeList.SelectedItem != null && !string.IsNullOrEmpty(tbConnectionName.Text)));
    }

    /// <summary>
    /// Update the connectionUserUser
    /// </summary>
    public override void UpdateUserConnection()
    {
      this.ButtonOk_Click();
    }

    /// <summary>
    /// Update the userConnection associated to this CreateEditUserConnectionUC
    /// </summary>
    protected void ButtonOk_Click()
    {
      // Without a selected cube, a warning is shown and the user connection is left unchanged.
      if (this.lbBOECubeList.SelectedItem == null)
      {
        MessageBoxControler.Show(FPMXLClient.Common.Properties.Resources.NoCubeSelected, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      // update the cube setting
      string BOEDataSource = this.cbBOEDataSource.SelectedItem as string;
      // The saved cube name is the list text, so a cube with an empty key is saved as the
      // placeholder.
      string BOECubeName = this.lbBOECubeList.SelectedItem as string;

      // This assumes UserConnection and its descriptor are set, which depends on Init having
      // received a non-null connection.
      this.UserConnection.Name = this.tbConnectionName.Text;
      this.UserConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.BOEDatasource, BOEDataSource);
      this.UserConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.BOEProvider, BOECubeName);

      // The connection string is looked up again by source name rather than taken from the
      // temporary logon connection.
      this.UserConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.BOEConnectionString, FPMXLClient.Connection.ConnectionManager.GetBOEConnectionString(BOEDataSource));
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateEditBoeConnectionUC));
      this.label1 = new System.Windows.Forms.Label();
      this.lbBOECubeList = new System.Windows.Forms.ListBox();
      this.cbBOEDataSource = new System.Windows.Forms.ComboBox();
      this.lblDataSource = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.tbConnectionName = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // lbBOECubeList
      // 
      resources.ApplyResources(this.lbBOECubeList, "lbBOECubeList");
      this.lbBOECubeList.FormattingEnabled = true;
      this.lbBOECubeList.Name = "lbBOECubeList";
      // 
      // cbBOEDataSource
      // 
      resources.ApplyResources(this.cbBOEDataSource, "cbBOEDataSource");
      this.cbBOEDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbBOEDataSource.FormattingEnabled = true;
      this.cbBOEDataSource.Name = "cbBOEDataSource";
      // 
      // lblDataSource
      // 
      resources.ApplyResources(this.lblDataSource, "lblDataSource");
      this.lblDataSource.Name = "lblDataSource";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // tbConnectionName
      // 
      resources.ApplyResources(this.tbConnectionName, "tbConnectionName");
      this.tbConnectionName.Name = "tbConnectionName";
      // 
      // CreateEditBoeConnectionUC
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tbConnectionName);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lbBOECubeList);
      this.Controls.Add(this.cbBOEDataSource);
      this.Controls.Add(this.lblDataSource);
      this.Name = "CreateEditBoeConnectionUC";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    #region Attributes

    /// <summary>
    /// The components
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// label1
    /// </summary>
    private System.Windows.Forms.Label label1;

    /// <summary>
    /// lbBOECubeList
    /// </summary>
    private System.Windows.Forms.ListBox lbBOECubeList;

    /// <summary>
    /// cbBOEDataSource
    /// </summary>
    private System.Windows.Forms.ComboBox cbBOEDataSource;

    /// <summary>
    /// lblDataSource
    /// </summary>
    private System.Windows.Forms.Label lblDataSource;

    /// <summary>
    /// label2
    /// </summary>
    private System.Windows.Forms.Label label2;

    /// <summary>
    /// tbConnectionName
    /// </summary>
    private System.Windows.Forms.TextBox tbConnectionName;

    #endregion
  }
}
