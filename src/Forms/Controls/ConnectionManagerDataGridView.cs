using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.UILayer.Controls;

namespace FPMXLClient.Forms.Controls
{
    /// <summary>
    /// This class represents a datagridview used to store the usr connection
    /// </summary>
    public class ConnectionManagerDataGridView : DataGridView
    {
        #region Private and protected members

        protected const string ColumnConnectionNameName = "ConnectionNameColumn";
        protected const string ColumnServerName = "ServerColumn";
        protected const string ColumnConnectedName = "ConnectedColumn";
        protected const string ColumnDefaultName = "DefaultColumn";

        protected static Image PersistedConnectionImage = Common.Properties.InvariantResources.ManageConnectionsButton.ToBitmap();
        protected static Image UnPersistedConnectionImage = Common.Properties.InvariantResources.WorkOfflineButton.ToBitmap();
        protected static Image CheckImage = Common.Properties.InvariantResources.Valid.ToBitmap();
        protected static Image EmptyImage = new Bitmap(1, 1); //As a cell cannot be null. we use this bitmap instead

        private IContainer components;

        /// <summary>
        /// Make sure to release the components attached to the instance.
        /// </summary>
        /// <param name="disposing">Flag stating if the instance is still referenced.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the control before it is rendered.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion

        #region Protected Properties

        protected int ColumnConnectionNameIndex
        {
            get { return GetColumnIndex(ColumnConnectionNameName); }
        }

        protected int ColumnServerIndex
        {
            get { return GetColumnIndex(ColumnServerName); }
        }

        protected int ColumnConnectedIndex
        {
            get { return GetColumnIndex(ColumnConnectedName); }
        }

        protected int ColumnDefaultIndex
        {
            get { return GetColumnIndex(ColumnDefaultName); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor used to initialize as well the objects composing this class.
        /// </summary>
        public ConnectionManagerDataGridView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Override the OnCreateControl method to initialize some intern data.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            BorderStyle = BorderStyle.Fixed3D;
            CellBorderStyle = DataGridViewCellBorderStyle.None;
            AllowDrop = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            EditMode = DataGridViewEditMode.EditProgrammatically;
            BackgroundColor = SystemColors.ControlLightLight;
            AutoGenerateColumns = false;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            CreateColumns();
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// We override this method to move away from a behavior which consist
        /// to navigate to the next row as Enter has been pressed
        /// </summary>
        /// <param name="e">Key event params</param>
        /// <returns>True if the key has been processed, false otherwise</returns>
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // We do nothing when enter is pressed
                return false;
            } 
            return base.ProcessDataGridViewKey(e);
        }
        /// <summary>
        /// Callback called when a cell will be rendered.
        /// </summary>
        /// <param name="e">Parameters associated with the row being rendered.</param>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            FormatConnectionNameCells(e);
            FormatDefaultCells(e);
            FormatConnectedCells(e);
        }

        protected virtual void CreateColumns()
        {
            // Column connection create 
            Columns.Clear();
            DataGridViewTextAndImageColumn connectionNameColumn = new DataGridViewTextAndImageColumn();
            Columns.Add(connectionNameColumn);
            // The populated type is ObservableCollection<UserConnectionUIWrapper> , We take care about ConnectionName to fill the Name column
            connectionNameColumn.Image = PersistedConnectionImage;
            connectionNameColumn.ImagePoint = new Point(3, 3);
            connectionNameColumn.Name = ColumnConnectionNameName;
            connectionNameColumn.HeaderText = Common.Properties.Resources.ConnectionManagerConnectionNameHeaderText;
            connectionNameColumn.DataPropertyName = "ConnectionName";
            connectionNameColumn.ReadOnly = true;
            connectionNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            connectionNameColumn.SortMode = DataGridViewColumnSortMode.Automatic;

            // Column server create 
            DataGridViewColumn serverColumn = new DataGridViewTextBoxColumn();
            Columns.Add(serverColumn);
            // The populated type is ObservableCollection<UserConnectionUIWrapper> , We take care about ServerName to fill the Server column
            serverColumn.Name = ColumnServerName;
            serverColumn.HeaderText = Common.Properties.Resources.ConnectionManagerServerHeaderText;
            serverColumn.DataPropertyName = "ServerName";
            serverColumn.ReadOnly = true;
            serverColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            connectionNameColumn.SortMode = DataGridViewColumnSortMode.Automatic;

            // Column isconnected create 
            DataGridViewImageColumn connectedColumn = new DataGridViewImageColumn();
            Columns.Add(connectedColumn);
            // The populated type is ObservableCollection<UserConnectionUIWrapper> , We take care about IsConnected to fill the Connected column
            connectedColumn.Name = ColumnConnectedName;
            connectedColumn.HeaderText = Common.Properties.Resources.ConnectionManagerConnectedHeaderText;
            connectedColumn.DataPropertyName = "IsConnected";
            connectedColumn.ReadOnly = true;
            connectedColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            // Column isdefault create 
            DataGridViewImageColumn defaultColumn = new DataGridViewImageColumn();
            Columns.Add(defaultColumn);
            // The populated type is ObservableCollection<UserConnectionUIWrapper> , We take care about IsDefault to fill the Default column
            defaultColumn.Name = ColumnDefaultName;
            defaultColumn.HeaderText = Common.Properties.Resources.ConnectionManagerDefaultHeaderText;
            defaultColumn.DataPropertyName = "IsDefault";
            defaultColumn.ReadOnly = true;
            defaultColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\n' || e.KeyChar == '\r')
            {
                // On Enter, we do nothing (Dialog is closed ...)
                return;
            }
            // Selects the next row whose connection name  starting with the pressed key.
            string pressedKey = e.KeyChar.ToString().ToLower();

            DataGridViewRow firstOccurrence = null;
            bool selectedRowFound = false;
            bool nextRowFound = false;

            foreach (DataGridViewRow row in Rows)
            {
                UserConnectionUIWrapper connectionWrapper = row.DataBoundItem as UserConnectionUIWrapper;
                if (connectionWrapper != null)
                {
                    if (connectionWrapper.ConnectionName[0].ToString().ToLower() == pressedKey)
                    {
                        if (firstOccurrence == null)
                        {
                            firstOccurrence = row;
                        }

                        if (selectedRowFound)
                        {
                            row.Selected = true;
                            nextRowFound = true;

                            FirstDisplayedScrollingRowIndex = row.Index; // Align the visible part of the list on the result

                            break;
                        }
                        if(row.Selected)
                        {
                            selectedRowFound = true;
                        } 
                    } 
                }
            }
            if (!nextRowFound && firstOccurrence != null)
            {
                firstOccurrence.Selected = true;
                FirstDisplayedScrollingRowIndex = firstOccurrence.Index; // Align the visible part of the list on the result
            }
        }

        protected virtual void FormatConnectionNameCells(DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == ColumnConnectionNameIndex)
            {
               DataGridViewTextAndImageCell cell = this[e.ColumnIndex, e.RowIndex] as DataGridViewTextAndImageCell;

               UserConnectionUIWrapper connectionItem = Rows[e.RowIndex].DataBoundItem as UserConnectionUIWrapper;
               if (connectionItem != null && cell != null)
               {
                   cell.Image = connectionItem.IsPersisted ? PersistedConnectionImage : UnPersistedConnectionImage;
               }
            }
        }

        protected virtual void FormatDefaultCells(DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == ColumnDefaultIndex)
            {
                SetCheckIcon(e);
            }
        }

        protected virtual void FormatConnectedCells(DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == ColumnConnectedIndex)
            {
                SetCheckIcon(e);
            }
        }

        protected int GetColumnIndex(string columnName)
        {
            int columnNameIndex = -1;

            foreach (DataGridViewColumn column in Columns)
            {
                if (column.Name == columnName)
                {
                    columnNameIndex = column.Index;
                }
            }

            return columnNameIndex;
        }

        protected static void SetCheckIcon(DataGridViewCellFormattingEventArgs e)
        {
            bool check = false;
            if (e.Value is bool)
            {
                check = (bool)e.Value;
            }
            e.Value = check ? CheckImage : EmptyImage;
        } 

        #endregion

    }
}
