/*
 * Hosts one floating process-flow window that wraps a WPF view inside a Windows Forms ElementHost.
 * Create makes the single instance and shows it owned by Word's window when a Word application
 * exists, or by the host Office application's window. Initialize then builds the view model and
 * view, and from then on the window's visibility follows the view model's IsVisible. BPFToggle
 * keeps the menu and toolbar buttons in step and shows or hides the panel through the active
 * UIActionManager. A user closing the window is turned into a toggle, so the form itself survives.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using FPMXLClient.Security;
using FPMXLClient.TaskPane;
using FPMXLClient.UILayer.UI;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using System.Runtime.InteropServices;

namespace FPMXLClient.Forms.BPF
{
  public class BPFActionPanelDialog : Form
  {
    #region "User32.dll declaration."
    [DllImport("user32.dll", SetLastError = true)]
    private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    #endregion

    /// <summary>
    /// Set once by Create and never cleared here, so Instance returns null until Create has run.
    /// </summary>
    private static BPFActionPanelDialog _instance;
    private static object _instanceLock = new object();

    public Panel ActionsPanel;

    public BpfViewModel BpfViewModel { get; private set; }

    private PropertyChangedEventHandler _bpfViewModelPropertyChangedEventHandler;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    public static void Create()
    {
      // Double-checked lock: the outer test skips locking once the instance exists, and the inner
      // test stops two threads that both passed the outer test from each creating a window.
      if (_instance == null)
      {
        lock (_instanceLock)
        {
          if (_instance == null)
          {
            // BOE645 - Incorrect behavior in excel 2010 when using BPF
            IntPtr hwnd;
            // FindWindow with a null class name matches any top-level window whose title equals
            // Word's caption, and it returns a zero handle when none matches.
            if (OfficeApplicationManager.GetWordApplication() != null)
            {
              var wordApplication = OfficeApplicationManager.GetWordApplication();
              var captionWord = wordApplication.Caption;
              hwnd = FindWindow(null, captionWord); // This will allow word in background through the wrapper
            }
            else
            {
              hwnd = OfficeApplicationManager.OfficeApplication.GetApplicationHwnd();
            }

            _instance = new BPFActionPanelDialog();
            // The wrapper lets Show take the native window as owner, so the dialog stays above
            // that window.
            var hwndWrapper = new WindowWrapper(hwnd);
            _instance.Show(hwndWrapper);
          }
        }
      }
    }

    public static BPFActionPanelDialog Instance
    {
      get
      {
        return _instance;
      }
    }

    /// <summary>
    /// Does nothing without an active UIActionManager; each button flips on its own from up (0) to
    /// down, or from anything else to up, and then the menu button alone decides: up hides, down
    /// shows.
    /// </summary>
    public static void BPFToggle()
    {
      UIActionManager uiActionManager = UIActionManager.GetActiveInstance();
      if (uiActionManager != null)
      {
        ClassicalMenu.BPFToggleMenuButton.State = ClassicalMenu.BPFToggleMenuButton.State == 0 ? Microsoft.Office.Core.MsoButtonState.msoButtonDown : Microsoft.Office.Core.MsoButtonState.msoButtonUp;
        ClassicalMenu.BPFToggleToolbarButton.State = ClassicalMenu.BPFToggleToolbarButton.State == 0 ? Microsoft.Office.Core.MsoButtonState.msoButtonDown : Microsoft.Office.Core.MsoButtonState.msoButtonUp;

        if (ClassicalMenu.BPFToggleMenuButton.State == 0)
        {
          uiActionManager.Hide();
        }
        else
        {
          uiActionManager.Show();
        }
      }
    }

    public BPFActionPanelDialog()
    {
      InitializeComponent();
      MaximizeBox = false;
      MinimizeBox = false;
      ShowIcon = false;
      ShowInTaskbar = false;
      FormClosing += BPFActionPanelDialog_FormClosing;
    }

    /// <summary>
    /// Only a user close is cancelled and turned into a toggle, so the window can be shown again
    /// later; closes for other reasons go through.
    /// </summary>
    void BPFActionPanelDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (e.CloseReason == CloseReason.UserClosing)
      {
        e.Cancel = true;
        BPFToggle();
      }
    }

    public void Initialize()
    {
      // Removes any earlier host so repeated calls don't stack views.
      var oldControls = new Control[this.Controls.Count];
      this.Controls.CopyTo(oldControls, 0);
      this.Controls.Clear();
      foreach (var oldControl in oldControls)
      {
        oldControl.Dispose();
      }
      this.Opacity = 100;

      this.Text = Resources.EPMClientTaskPanelExcelTitle;

      BpfViewModel = new BpfViewModel();
      // Starts hidden, and the window shows only after something sets IsVisible to true.
      BpfViewModel.IsVisible = false;

      System.Windows.Forms.Integration.ElementHost controlHost = new System.Windows.Forms.Integration.ElementHost();
      controlHost.Dock = DockStyle.Fill;
      BpfView bpfView = new BpfView();
      bpfView.DataContext = BpfViewModel;

      controlHost.Child = bpfView;

      this.Controls.Add(controlHost);

      _bpfViewModelPropertyChangedEventHandler = new PropertyChangedSynchronizedUiHandler(this, BpfViewModelPropertyChangedEventHandler).Handler;
      BpfViewModel.PropertyChanged += _bpfViewModelPropertyChangedEventHandler;

      ClassicalMenu.BPFToggleMenuButton.Visible = true;
      // Both buttons start pressed, so the first BPFToggle sets them up and hides the panel.
      ClassicalMenu.BPFToggleMenuButton.State = Microsoft.Office.Core.MsoButtonState.msoButtonDown;
      ClassicalMenu.BPFToggleToolbarButton.Visible = true;
      ClassicalMenu.BPFToggleToolbarButton.State = Microsoft.Office.Core.MsoButtonState.msoButtonDown;

      CurrentViewManager.CurrentViewMemberInfoChanged -= ClassicalMenu.CurrentViewManager_CurrentViewMemberInfoChanged;
      CurrentViewManager.CurrentViewMemberInfoChanged += ClassicalMenu.CurrentViewManager_CurrentViewMemberInfoChanged;
    }

    /// <summary>
    /// Only IsVisible changes matter, and the form's Visible is set to match them.
    /// </summary>
    private void BpfViewModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == PropertyHelper.GetPropertyName<BpfViewModel>(x => x.IsVisible))
      {
        if (BpfViewModel.IsVisible)
        {
          this.Visible = true;
        }
        else
        {
          this.Visible = false;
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // BPFActionPanelDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(334, 362);
      this.Name = "BPFActionPanelDialog";
      this.Opacity = 0D;
      this.ShowInTaskbar = false;
      this.Text = "BPFActionPanel";
      this.ResumeLayout(false);

    }

    #endregion
  }
}
