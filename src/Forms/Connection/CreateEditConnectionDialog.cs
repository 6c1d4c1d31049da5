/*
 * Lets the user create a connection or edit an existing one, depending on whether a connection was
 * passed to the constructor. Nothing is set up until the dialog is shown: Init then picks the
 * mode, FillConnectionComboBox lists the extensions that pass the host-application, exclusivity,
 * visibility and mode filters, and InitUC builds the selected extension's editor control inside
 * the properties panel. The user connection is put into edit state before the selection handler is
 * attached. OK pushes the volume and navigation flags through the editor and descriptor, checks
 * the name and commits with EndEdit. Cancel, and a launch-update request from the editor, roll
 * back with CancelEdit.
 */
using FPMXLClient.Common;
using FPMXLClient.Common.Exception;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace FPMXLClient.Forms.Connection
{
	/// <summary>
	/// Modal Form to create or edit a connection.
	/// </summary>
	public class CreateEditConnectionDialog : FPMXLClient.UILayer.Forms.BaseFormOkCancel
	{
		#region Enums
		/// <summary>
		/// Mode of the dialog.
		/// </summary>
		private enum Mode
		{
			CREATE,
			EDIT
		};
		#endregion

		#region Designer variables

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBoxConnectionProperties;
		private System.Windows.Forms.GroupBox groupBoxConnectionType;
		private System.Windows.Forms.Button btnClearCache;
		private System.Windows.Forms.ComboBox ConnectionsComboBox;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel connectionUserControlPanel;
		public System.Windows.Forms.CheckBox isBigVolume;

		#endregion

		#region Private variables

		/// <summary>
		/// Editor returned by the selected extension's GetEditorInstance; it is replaced on every
		/// selection change, and OK writes through it.
		/// </summary>
		private ConnectionEditorUserControl _connectionUserControl = null;
		/// <summary>
		/// A null value when the dialog is shown selects create mode. In create mode InitUC
		/// replaces it with the selected extension's UserConnectionInstance on every selection
		/// change.
		/// </summary>
		private IUserConnection _userConnection = null;
		/// <summary>
		/// Set once in Init and read by the filtering, editor setup and clear-cache logic.
		/// </summary>
		private Mode _mode;
		
		// Used when creating a new connection (we want to display only known informations)
		private ConnectionDescriptor _partialConnectionDescriptor=null;

		#endregion
    
		#region Interface implementation: IDispose "Standard Design Modal dialog Box with OK and Cancel button"
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateEditConnectionDialog));
			this.groupBoxConnectionProperties = new System.Windows.Forms.GroupBox();
			this.connectionUserControlPanel = new System.Windows.Forms.Panel();
			this.groupBoxConnectionType = new System.Windows.Forms.GroupBox();
			this.isBigVolume = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.ConnectionsComboBox = new System.Windows.Forms.ComboBox();
			this.btnClearCache = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			this.groupBoxConnectionProperties.SuspendLayout();
			this.groupBoxConnectionType.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Controls.Add(this.groupBoxConnectionProperties);
			this.panelMain.Controls.Add(this.groupBoxConnectionType);
			// 
			// panelButton
			// 
			resources.ApplyResources(this.panelButton, "panelButton");
			// 
			// groupBoxConnectionProperties
			// 
			resources.ApplyResources(this.groupBoxConnectionProperties, "groupBoxConnectionProperties");
			this.groupBoxConnectionProperties.Controls.Add(this.connectionUserControlPanel);
			this.groupBoxConnectionProperties.Name = "groupBoxConnectionProperties";
			this.groupBoxConnectionProperties.TabStop = false;
			// 
			// connectionUserControlPanel
			// 
			resources.ApplyResources(this.connectionUserControlPanel, "connectionUserControlPanel");
			this.connectionUserControlPanel.Name = "connectionUserControlPanel";
			// 
			// groupBoxConnectionType
			// 
			this.groupBoxConnectionType.Controls.Add(this.isBigVolume);
			this.groupBoxConnectionType.Controls.Add(this.tableLayoutPanel1);
			resources.ApplyResources(this.groupBoxConnectionType, "groupBoxConnectionType");
			this.groupBoxConnectionType.Name = "groupBoxConnectionType";
			this.groupBoxConnectionType.TabStop = false;
			// 
			// isBigVolume
			// 
			resources.ApplyResources(this.isBigVolume, "isBigVolume");
			this.isBigVolume.Name = "isBigVolume";
			this.isBigVolume.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.ConnectionsComboBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnClearCache, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// ConnectionsComboBox
			// 
			resources.ApplyResources(this.ConnectionsComboBox, "ConnectionsComboBox");
			this.ConnectionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ConnectionsComboBox.FormattingEnabled = true;
			this.ConnectionsComboBox.Name = "ConnectionsComboBox";
			// 
			// btnClearCache
			// 
			resources.ApplyResources(this.btnClearCache, "btnClearCache");
			this.btnClearCache.Name = "btnClearCache";
			this.btnClearCache.UseVisualStyleBackColor = true;
			this.btnClearCache.Click += new System.EventHandler(this.btnClearCache_Click);
			// 
			// CreateEditConnectionDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ButtonCancelVisible = true;
			this.ButtonOkVisible = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "CreateEditConnectionDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.panelMain.ResumeLayout(false);
			this.groupBoxConnectionProperties.ResumeLayout(false);
			this.groupBoxConnectionType.ResumeLayout(false);
			this.groupBoxConnectionType.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
    
		#region Properties
		public IUserConnection UserConnection
		{
			get
			{
				return this._userConnection;
			}
		}

		/// <summary>
		/// Reads the checkbox live, so it reflects the last state the user left before closing.
		/// </summary>
		public bool IsBigVolumeMode
		{
			get { return this.isBigVolume.Checked; }
		}

		/// <summary>
		/// Loaded from the descriptor in edit mode, settable through SetUseNavigationAttribute, and
		/// written back to the descriptor on OK.
		/// </summary>
		protected bool UseNavigationAttribute { get; set; }

		public bool IsBPCMode
		{
			get;
			set;
		}

		/// <summary>
		/// "NonExclusiveConnectionId" keeps only extensions that are not
		/// IExclusiveConnectionExtension; any other value keeps only the exclusive extension whose
		/// UniqueID equals it exactly.
		/// </summary>
		public string ExclusiveConnectionUniqueId
		{
			get; set;
		}

		public ConnectionDescriptor PartialConnectionDescriptor
		{
			get
			{
				return _partialConnectionDescriptor;
			}

			set
			{
				// A non-null descriptor turns IsBPCMode on; assigning null leaves IsBPCMode as it
				// was.
				if (value != null)
				{
					// For the moment, only BPC connection use partial connection
					IsBPCMode = true;
				}
				_partialConnectionDescriptor = value;
			}
		}

		#endregion

		#region Construtor
		/// <summary>
		/// Create/edit dialog constructor.
		/// </summary>
		/// <param name="userConnection">Connection to edit.</param>
		public CreateEditConnectionDialog(IUserConnection userConnection)
		{
			// Mode is not decided here; Init does that on first show, after callers have set the
			// public properties.
			InitializeComponent();

			this._userConnection = userConnection;
		}
		#endregion

		#region Virtual methods (Override)
		/// <summary>
		/// Init runs here rather than in the constructor, so ExclusiveConnectionUniqueId, IsBPCMode
		/// and PartialConnectionDescriptor set after construction are already in place when the
		/// list is filled.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			Init();
		}
		#endregion

		private void Init()
		{
			// Set the connection type list.
			if (_userConnection != null)
			{
				// An edit without a descriptor cannot be filtered or edited, so the dialog reports
				// the error and closes; the return skips all further setup.
				if (_userConnection.ConnectionDescriptor == null)
				{
					MessageBoxControler.Show(Resources.IDS_ERROR_INVALID_CONNECTION, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.Close();
					return;
				}

				this._mode = Mode.EDIT;
				this.Text = Resources.IDS_EDIT_CONNECTION;

				this.btnClearCache.Enabled = true;
				// The clear-cache button stays hidden for FireFly descriptors.
				this.btnClearCache.Visible = !_userConnection.ConnectionDescriptor.IsFireFly();

				// Only the exact string "true" checks the box; a missing or other value leaves it
				// unchecked.
				this.isBigVolume.Checked = _userConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ParameterVolumeMode) == "true";
				this.UseNavigationAttribute = _userConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ParameterUseNavigationAttribute) == "true";
			}
			else // Create mode
			{
				this._mode = Mode.CREATE;
				this.Text = Resources.IDS_CREATE_CONNECTION;

				this.btnClearCache.Enabled = false;
				this.btnClearCache.Visible = true;
			}

			FillConnectionComboBox();

			// Initialize the user control according to the current selection.
			InitUC();

			// Edit mode locks the type choice after the list has been filtered down to the
			// matching extension. The connection then enters edit state, and only after that is
			// the selection handler attached.
			if (_mode == Mode.EDIT)
			{
				ConnectionsComboBox.Enabled = false; //Cannot change the connection type on Edit
			}

			((IEditableObject)_userConnection).BeginEdit();

			// Attach an handler on selectionchange
			ConnectionsComboBox.SelectedIndexChanged += ConnectionsComboBox_SelectedIndexChanged;
		}

		private void FillConnectionComboBox()
		{
			// Set up the list of supported connection types
			List<IConnectionExtension> connectionExtensions = ConnectionManager.ExtensionManager.Extensions;
			string extensionName = null;

			// In edit mode the stored connection name is matched against extension UniqueIDs
			// further down.
			if (_mode == Mode.EDIT && _userConnection != null)
			{
				extensionName = _userConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ConnectionName);
			}

			ApplicationType applicationType = OfficeApplicationManager.OfficeApplication.GetApplicationType();
			// The host Office application becomes a flag value that is tested against each
			// extension's Type with a bitwise AND.
			RibbonUtilies.CompatibleOfficeApplicationType compatibleOfficeApplicationType = applicationType.ToExtensionAppType();
			foreach (IConnectionExtension connectionExtension in connectionExtensions)
			{
				IExclusiveConnectionExtension exclusiveConnectionExtension = connectionExtension as IExclusiveConnectionExtension;
				// Exclusivity filter, applied before any other test.
				if (this.ExclusiveConnectionUniqueId == "NonExclusiveConnectionId")
				{
					if(exclusiveConnectionExtension != null)
					{
						continue;
					}
				}
				else if((exclusiveConnectionExtension == null) || (exclusiveConnectionExtension.UniqueID != this.ExclusiveConnectionUniqueId))
				{
					continue;
				}
				if ((connectionExtension.Type & compatibleOfficeApplicationType) > 0)
				{
					if (!connectionExtension.Visible)
						continue;

					bool bAddToCombo = true;

					// A new connection in BPC mode may only be FireFly or BPC; every other class
					// is dropped.
					if (_mode == Mode.CREATE)
					{
						// In BPC mode, do not display non BPC connection
						if( this.IsBPCMode 
							&& connectionExtension.ConnectionType != ConnectionClass.FireFly
							&& connectionExtension.ConnectionType != ConnectionClass.BPC)
						{
							bAddToCombo = false;
						}
					}
					else if (_userConnection != null)
					{
						// Fitler by Type
						if (connectionExtension.ConnectionType != _userConnection.ConnectionDescriptor.ConnClass)
						{
							bAddToCombo = false;
						}
						else
						{
							// Filter by ExtensionName if necessary
							if (ConnectionExtensionManager.IsAnExtension(connectionExtension.ConnectionType)
								&& (connectionExtension.UniqueID != extensionName))
							{
								bAddToCombo = false;
							}
						}
					}

					if (bAddToCombo == true)
					{
						this.ConnectionsComboBox.Items.Add(connectionExtension);
					}
				}
			}

			// An edit with no matching extension cannot go on, so the error is logged and thrown.
			if (_mode == Mode.EDIT && ConnectionsComboBox.Items.Count == 0)
			{
                //The connection has not been found the Connection is not possible to be connected anymore
                //There is no way to create a connection extension without having a relaunch of the Client after the Installation of a Connection Extension.
				string message = String.Format("Connection Extension '{0}' is unknown...", extensionName);
                FPMXLClient.Logging.Logger.Error(FPMXLClient.Logging.LoggingCategory.Connection, message);
				throw new FPMXLClientException(message);
			}

			ConnectionsComboBox.DisplayMember = "Caption";
			// The selection handler is not attached yet, so this does not run InitUC; Init calls
			// it directly afterwards.
			ConnectionsComboBox.SelectedIndex = 0; // Default to display a user control
		}

		/// <summary>
		/// Initialize the user control according to the current selection.
		/// </summary>
		private void ConnectionsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			InitUC();
		}

		/// <summary>
		/// Initialize the user control according to the current selection.
		/// </summary>
		private void InitUC()
		{
			IConnectionExtension connectionExtension = ConnectionsComboBox.SelectedItem as IConnectionExtension;

			// The checkbox is shown by default; the switch below hides it for FireFly, Evdre,
			// EPMLive, Ermes, SPBR and BPC.
			bool bShowBigVolume = true;

			this.isBigVolume.Visible = bShowBigVolume;

			// Create a new UserConnection if we are in create mode
			if (_mode == Mode.CREATE)
			{
				// Each type change in create mode starts over with a new connection from the
				// selected extension, discarding what the previous editor held.
				_userConnection = connectionExtension.UserConnectionInstance;

				// Update connection descriptor if this is not a BPC connection
				if (connectionExtension.ConnectionType != ConnectionClass.FireFly
					&& connectionExtension.ConnectionType != ConnectionClass.BPC)
				{
					this._userConnection.ConnectionDescriptor = connectionExtension.ConnectionDescriptorInstance;
				}
			}

			this._connectionUserControl = connectionExtension.GetEditorInstance(this);
            // A single ampersand in a GroupBox caption marks a mnemonic in Windows Forms, so it is
            // doubled to show it literally.
            this.groupBoxConnectionProperties.Text = connectionExtension.Caption.Replace("&", "&&");
			// Removes the previous editor so the panel holds only the one for the current
			// selection.
			this.connectionUserControlPanel.Controls.Clear();

			if (_connectionUserControl != null)
			{
				_connectionUserControl.Visible = true;

				// Listen on its events
				_connectionUserControl.ButtonOkEnabledChange += _createEditBpcConnectionUC_ButtonOkEnabledChange;
				_connectionUserControl.LaunchUpdate += _createEditBpcConnectionUC_LaunchUpdate;

				// Dedicated things
				switch (connectionExtension.ConnectionType)
				{
					case ConnectionClass.DataManager:
					case ConnectionClass.ExternalData:
						{
							// DataManager and ExternalData editors start with the dialog's current
							// OK state.
							_connectionUserControl.ButtonOkEnabled = this.ButtonOkEnabled;
							this.isBigVolume.Visible = bShowBigVolume;
						}
						break;

					// no ok button
					case ConnectionClass.FireFly:
					case ConnectionClass.Evdre:
					case ConnectionClass.EPMLive:
					case ConnectionClass.Ermes:
					case ConnectionClass.SPBR:
                   
						{
							this.isBigVolume.Visible = false;
						}
						break;
					case ConnectionClass.BPC:
						{
                            // BPC connections does not have BigVolume option
                            this.isBigVolume.Visible = false;

							// Only the BPC editor gets the partial descriptor; a control of
							// another type skips this.
							FPMXLClient.Forms.Controls.Connection.CreateEditBpcConnectionUC ctrl = _connectionUserControl as FPMXLClient.Forms.Controls.Connection.CreateEditBpcConnectionUC;
							if (ctrl != null)
							{
								ctrl.PartialConnectionDescriptor = _partialConnectionDescriptor;
							}
						}
						break;

				}

				// The editor loads the connection before it is placed in the panel and focused.
				_connectionUserControl.Init(_userConnection);
				connectionUserControlPanel.Controls.Add(_connectionUserControl);
				_connectionUserControl.Focus();

			}
			else
			{
				// Without an editor the panel stays empty and the failure is only logged.
				string message = String.Format("The Connection Extension '{0}' did not create a valid ConnectionEditorUserControl", connectionExtension.UniqueID);
				FPMXLClient.Logging.Logger.Error(FPMXLClient.Logging.LoggingCategory.Connection, message);
			}
		}
		
		/// <summary>
		/// Callback for BPC Connection User Control.
		/// Handles launch update event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _createEditBpcConnectionUC_LaunchUpdate(object sender, EventArgs e)
		{
			((IEditableObject)_userConnection).CancelEdit();
			// The editor's launch-update request rolls back pending edits and closes the dialog as
			// cancelled.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Callback for BPC Connection User Control.
		/// Handles ButtonOkEnabledChange event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _createEditBpcConnectionUC_ButtonOkEnabledChange(object obj, EventArgs e)
		{
			// The event argument obj carries the new OK state as a boxed bool; a null value
			// changes nothing.
			if (obj != null)
			{
				bool bEnabled = (bool)obj;

				this.ButtonOkEnabled = bEnabled;

				IConnectionExtension connectionExtension = ConnectionsComboBox.SelectedItem as IConnectionExtension;
				if ((this._connectionUserControl != null) && (connectionExtension != null))
				{
					// Only DataManager editors are told the resulting OK state in return.
					if (connectionExtension.ConnectionType == ConnectionClass.DataManager)
					{
						this._connectionUserControl.ButtonOkEnabled = this.ButtonOkEnabled;
					}
				}
			}
		}

		/// <summary>
		/// A null isCheck keeps the current checked state. InitUC sets Visible again on each
		/// selection change, so a later change can override what this sets.
		/// </summary>
		public void SetBigVolumeCheckBox(bool? isCheck, bool isEnabled, bool isVisible)
		{
			isBigVolume.Visible = isVisible;
			isBigVolume.Enabled = isEnabled;
			if (isCheck.HasValue)
				isBigVolume.Checked = isCheck.Value;
			
		}

		/// <summary>
		/// Volume mode and navigation flag reach the editor before UpdateUserConnection. The
		/// descriptor's volume-mode property is written after it, so the checkbox value is what is
		/// stored. If either name check throws, EndEdit and the base click are skipped: the dialog
		/// stays open and the edit remains pending.
		/// </summary>
		protected override void ButtonOk_Click(object sender, EventArgs e)
		{
			try
			{
				if (this._connectionUserControl != null)
				{
					this._connectionUserControl.VolumeMode = this.isBigVolume.Checked;
					this._connectionUserControl.UseNavigationAttribute = this.UseNavigationAttribute;
				}
				this._userConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.ParameterUseNavigationAttribute, (this.UseNavigationAttribute == true) ? "true" : "false");
				if (this._connectionUserControl != null)
				{
					this._connectionUserControl.UpdateUserConnection();
					this._connectionUserControl.UseNavigationAttribute = this.UseNavigationAttribute;
				}
				this._userConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.ParameterVolumeMode, isBigVolume.Checked ? "true" : "false");

				if (string.IsNullOrEmpty(this._userConnection.Name))
				{
					throw new EmptyConnectionNameException();
				}

				((IEditableObject)_userConnection).EndEdit();
				base.ButtonOk_Click(sender, e);
			}
			catch (DuplicatedConnectionNameException ex)
			{
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.DuplicatedConnectionName);
				FPMXLClient.Logging.LogTraceHelper.Info(FPMXLClient.Logging.LoggingCategory.Connection, ex.Message);
			}
			catch (EmptyConnectionNameException exception)
			{
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.EmptyConnectionName);
				FPMXLClient.Logging.LogTraceHelper.Info(FPMXLClient.Logging.LoggingCategory.Connection, exception.Message);
			}
		}

		/// <summary>
		/// Rolls back the changes begun with BeginEdit in Init before the base cancel handling.
		/// </summary>
		protected override void ButtonCancel_Click(object sender, EventArgs e)
		{
			((IEditableObject)_userConnection).CancelEdit();
			base.ButtonCancel_Click(sender, e);
		}

		private void btnClearCache_Click(object sender, EventArgs e)
		{
			// Clears cached metadata stored under the descriptor's persist name. Only edit mode
			// has a saved connection; in create mode the button is disabled.
			if (_mode == Mode.EDIT)
			{
				try
				{
					string s = this._userConnection.ConnectionDescriptor.GetPersistName();
					MetaDataPersistenceManager.Clean(s);
				}
				catch (Exception ex)
				{
					FPMXLClient.Logging.Logger.Error(FPMXLClient.Logging.LoggingCategory.Connection, ex.Message);
					ErrorMessageHelper.ShowErrorDialog(ex);
				}
			}
		}

		/// <summary>
		/// Public way to set the protected property; the value is stored in the descriptor on OK.
		/// </summary>
		public void SetUseNavigationAttribute(bool value)
		{
			this.UseNavigationAttribute = value;
		}
	}
}
