/*
 * Shows a connection list control inside an OK/Cancel dialog and exposes the list's selection and
 * display settings as its own. OK is enabled only while the list has a selected connection. A
 * connection request raised by the list acts like pressing OK, but only when OK is enabled. When
 * the dialog loads, it asks the list to preselect PreSelectedUserConnection, so that property must
 * be set before the dialog is shown.
 */
namespace FPMXLClient.Forms
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using FPMXLClient.Common;
  using FPMXLClient.Connection;
  using FPMXLClient.Forms.Classes;
  using FPMXLClient.UILayer.Forms;

  /// <summary>
  /// This is a light connection manager dialog used to select a user connection.
  /// </summary>
  public class ConnectionManagerLightDialog : BaseFormOkCancel
  {

    #region Windows Form Designer generated code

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionManagerLightDialog));
      this.ucConnectionManager = new FPMXLClient.Forms.Controls.ConnectionManagerListUserControl();
      this.panelMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelMain
      // 
      this.panelMain.Controls.Add(this.ucConnectionManager);
      resources.ApplyResources(this.panelMain, "panelMain");
      // 
      // panelButton
      // 
      resources.ApplyResources(this.panelButton, "panelButton");
      // 
      // ucConnectionManager
      // 
      resources.ApplyResources(this.ucConnectionManager, "ucConnectionManager");
      this.ucConnectionManager.IsBPCMode = false;
      this.ucConnectionManager.Name = "ucConnectionManager";
      this.ucConnectionManager.PartialConnectionDescriptor = null;
      this.ucConnectionManager.ShowLocalConnections = false;
      this.ucConnectionManager.SsoCredentials = null;
      this.ucConnectionManager.UserConnectionsSource = null;
      // 
      // ConnectionManagerLightDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ButtonCancelVisible = true;
      this.ButtonOkVisible = true;
      this.Name = "ConnectionManagerLightDialog";
      this.panelMain.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
    /// <summary>
    /// Gets the user connection selected in this dialog box
    /// </summary>
    public IUserConnection SelectedUserConnection
    {
      // Reads straight from the list control, so it is null whenever nothing is selected there.
      get { return this.ucConnectionManager.SelectedUserConnection; }
    }

    /// <summary>
    /// Userconnection selected on opening the connection manager
    /// </summary>
    public IUserConnection PreSelectedUserConnection { get; set; }

    /// <summary>
    /// Gets or sets if the Connection manager is displayed in BPC mode
    /// </summary>
    public bool IsBPCMode
    {
      // The dialog stores no copy of this setting; it reads and writes the list control directly.
      get { return ucConnectionManager.IsBPCMode; }
      set { ucConnectionManager.IsBPCMode = value; }
    }

    /// <summary>
    /// Gets or sets the list of connections
    /// </summary>
    public List<IUserConnection> UserConnectionsSource
    {
      // Also forwarded to the list control, which is set to null by InitializeComponent until a
      // caller assigns a source.
      get { return ucConnectionManager.UserConnectionsSource; }
      set { ucConnectionManager.UserConnectionsSource = value; }
    }

    /// <summary>
    /// Initialize the ConnectionManagerDialog with the specified source
    /// </summary>
    public ConnectionManagerLightDialog(string exclusiveConnectionUniqueId)
    {
      // InitializeComponent creates the list control, so the exclusive id can only be assigned to
      // it afterwards.
      InitializeComponent();

      // Set shared properties
      ucConnectionManager.ExclusiveConnectionUniqueId = exclusiveConnectionUniqueId;

      this.StartPosition = FormStartPosition.CenterParent;

      // These handlers keep the OK button in step with the list's selection and turn connection
      // requests into an OK click.
      ucConnectionManager.SelectedUserConnectionChanged += new EventHandler(ucConnectionManager_SelectedUserConnectionChanged);
      ucConnectionManager.ConnectionRequested += new EventHandler(ucConnectionManager_ConnectionRequested);
      // Sets the initial state, which leaves OK disabled while the list has no selection.
      EnableButtons();

    }

    /// <summary>
    /// Event handler for SelectedUserConnection changes
    /// </summary>
    private void ucConnectionManager_SelectedUserConnectionChanged(object sender, EventArgs e)
    {
      EnableButtons();
    }

    /// <summary>
    /// Event handler for Connection Request
    /// </summary>
    private void ucConnectionManager_ConnectionRequested(object sender, EventArgs e)
    {
      //Just call Ok_Click
      if (ButtonOkEnabled)
        this.ButtonOk_Click(this, null);
    }

    /// <summary>
    /// Toggles Enable/disable state of the ok button 
    /// </summary>
    /// <remarks>
    /// Only used in this ConnectionManager
    /// </remarks>
    private void EnableButtons()
    {
      // The only rule for OK is that a connection is selected; it is re-applied on every selection
      // change.
      ButtonOkEnabled = (ucConnectionManager.SelectedUserConnection != null);
    }

    /// <summary>
    /// Overridden onload function
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLoad(EventArgs e)
    {
      // The base load runs before the preselection, which uses whatever PreSelectedUserConnection
      // held at that moment.
      base.OnLoad(e);

      // Try to pre select connection
      ucConnectionManager.PreSelectUserConnection(PreSelectedUserConnection);
    }

    #region Attributes

    /// <summary>
    /// The components
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The connection manager control
    /// </summary>
    protected FPMXLClient.Forms.Controls.ConnectionManagerListUserControl ucConnectionManager;

    #endregion
  }
}
