/*
 * Edits the engine's RankingInfo: whether ranking is on, top or bottom mode, how many members to
 * keep, the criteria members and the ranking-before-filtering flag. Init stores the engine and
 * application and listens for the engine's deactivation event. It then runs InitCriteria to fill
 * defaults before InitControls copies RankingInfo into the controls, and deactivation and
 * SynchronizeMemberDisplay repeat those two steps. Control events write changes straight back to
 * RankingInfo, except the order checkbox, which only raises OnFilteringVsCriteriaOrderChange.
 * Clean reverses Init.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FPMXLClient.Forms.Controls.ReportManager;
using FPMXLClient;
using FPMXLClient.ReportManagement;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Connection;
namespace FPMXLClient.Forms
{
    public class RankingUserControl : UserControl
    {
        #region Variables

        /// <summary>
        /// Set by Init and cleared by Clean; every handler except the order checkbox reads
        /// RankingInfo through it, so Init must run before the controls are used.
        /// </summary>
        ReportManagerEngine _engine = null;
        IOlapApplication _application = null;

        /// <summary>
        /// A plain delegate property rather than an event, so assigning it replaces any earlier
        /// listener; it is invoked whenever the ranking-versus-filtering checkbox changes.
        /// </summary>
        public EventHandler OnFilteringVsCriteriaOrderChange { get; set; }
        #endregion

        public CheckBox OrderCheckBox
        {
            get
            {
                return checkBoxRankingVsFiltering;
            }
        }

        #region Constructor

        public RankingUserControl()
        {
            InitializeComponent();
            numericUpDownNbItems.AccessibleName = label2.Text;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// When the engine reports deactivation, this reloads defaults and control states from
        /// RankingInfo so the panel matches the engine again.
        /// </summary>
        private void _engine_FilteringSortingRankingDeactivated(object sender, EventArgs e)
        {
                InitCriteria();
                InitControls();
        }

        #region Public methods
        public void SynchronizeMemberDisplay()
        {
            InitCriteria();
            InitControls();
        }        
 
        #endregion Public methods


        #region UI Specific
        /// <summary>
        /// Init the engine
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="application"></param>
        public void Init(ReportManagerEngine engine, IOlapApplication application)
        {
            _engine = engine;
            _application = application;

            // Criteria go before controls because InitCriteria fills in the default mode and count
            // that InitControls then shows.
            _engine.FilteringSortingRankingDeactivated += new System.EventHandler(_engine_FilteringSortingRankingDeactivated);
            InitCriteria();
            InitControls();
        }
 
        private void InitControls()
        {
            //checkbox
            chkbxActivateRanking.Checked = _engine.RankingInfo.UseRankingInfo;
            groupBox1.Enabled = chkbxActivateRanking.Checked;
            // Setting Checked fires the radio handlers when the state changes, and they write the
            // mode back; any mode other than Bottom shows Top.
            switch (_engine.RankingInfo.RankingMode)
            {
                case RANKING_MODE.RANK_TOP:
                    rbRankBottom.Checked = false;
                    rbRankTop.Checked = true;
                    break;
                case RANKING_MODE.RANK_BOTTOM:
                    rbRankBottom.Checked = true;
                    rbRankTop.Checked = false;
                    break;
                default:
                    rbRankBottom.Checked = false;
                    rbRankTop.Checked = true;
                    break;                    
            }
            //Numeric updown control
            if (_engine.RankingInfo.Count > 0)
            {
                // The guard keeps zero out of a control whose Minimum is 1; the change fires
                // numericUpDownNbItems_ValueChanged, which writes the same count back.
                numericUpDownNbItems.Value = _engine.RankingInfo.Count;
            }

            checkBoxRankingVsFiltering.Checked = _engine.RankingInfo.PerformRankingBeforeFiltering;
        }

        private void InitCriteria()
        {
            ConnectionManager.GetConnection(_application);

            // Unhooking before the sub-control's Init and rehooking after keeps repeated calls
            // from Init, SynchronizeMemberDisplay and deactivation from stacking handlers.
            sortingCriteriaUserControl1.OnStaticCriteriaChanged -= OnStaticCriteriaChanged;
            sortingCriteriaUserControl1.Init(1, _engine.RankingInfo.Members, _engine, null, false, _application);
            sortingCriteriaUserControl1.Dock = DockStyle.Fill;
            sortingCriteriaUserControl1.OnStaticCriteriaChanged += OnStaticCriteriaChanged;
            //Init rank mode
            if (_engine.RankingInfo.RankingMode == RANKING_MODE.RANK_UNKNOWN)
            {
                _engine.RankingInfo.RankingMode = RANKING_MODE.RANK_TOP;
                rbRankTop.Checked = true;
            }

            //Init nb items
            if (_engine.RankingInfo.Count == 0)
            {
                _engine.RankingInfo.Count = 5;
                numericUpDownNbItems.Value = _engine.RankingInfo.Count;
            }
        }

        /// <summary>
        /// Copies the static-ranking choice only when the sender is the criteria control and the
        /// args are StaticSortingEventArg; anything else is ignored.
        /// </summary>
        private void OnStaticCriteriaChanged(object sender, EventArgs e)
        {
            SortingCriteriaUserControl sortingCriteriaUserControl = sender as SortingCriteriaUserControl;
            if (sortingCriteriaUserControl != null)
            {
                StaticSortingEventArg staticSortingArg = e as StaticSortingEventArg;
                if (staticSortingArg != null)
                {
                    _engine.RankingInfo.StaticRanking = staticSortingArg.StaticSorting;
                }
            }
        }

        private void chkbxActivateRanking_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkbx = sender as CheckBox;
            if (chkbx != null)
            {
                // The activate checkbox sits outside groupBox1, so it stays clickable while the
                // other settings are disabled.
                groupBox1.Enabled = chkbx.Checked;
                _engine.RankingInfo.UseRankingInfo = chkbx.Checked;
            }
        }

        /// <summary>
        /// Both radio handlers set the mode on check and on uncheck; clicking Bottom also unchecks
        /// Top, so both events fire and both set RANK_BOTTOM, whatever order they run in.
        /// </summary>
        private void rbRankTop_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                if (radioButton.Checked)
                {
                    _engine.RankingInfo.RankingMode = RANKING_MODE.RANK_TOP;
                }
                else
                {
                    _engine.RankingInfo.RankingMode = RANKING_MODE.RANK_BOTTOM;
                }


            }
        }

        private void rbRankBottom_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                if (radioButton.Checked)
                {
                    _engine.RankingInfo.RankingMode = RANKING_MODE.RANK_BOTTOM;
                }
                else
                {
                    _engine.RankingInfo.RankingMode = RANKING_MODE.RANK_TOP;
                }


            }
        }

        private void numericUpDownNbItems_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numericUpDown = sender as NumericUpDown;
            if (numericUpDown != null)
            {
                // With Minimum at 1 the guard keeps a zero count out of RankingInfo; the int cast
                // drops any fractional part.
                if (numericUpDown.Value > 0)
                {
                    _engine.RankingInfo.Count = (int)numericUpDown.Value;
                }
            }
        }

        private void checkBoxRankingVsFiltering_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkBx = sender as CheckBox;
            if(chkBx != null)
            {
                // Nothing here stores PerformRankingBeforeFiltering; the change reaches
                // RankingInfo only through a listener.
                if (OnFilteringVsCriteriaOrderChange != null)
                {
                    OnFilteringVsCriteriaOrderChange(sender, e);
                }
            }            
        }

        #endregion UI Specific
        #endregion Private methods

        private void sortingCriteriaUserControl1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Undoes Init: unhooks both subscriptions, cleans the criteria control and drops the
        /// engine and application, so Init must run again before reuse.
        /// </summary>
        internal void Clean()
        {
            sortingCriteriaUserControl1.OnStaticCriteriaChanged -= OnStaticCriteriaChanged;
            sortingCriteriaUserControl1.Clean();
            if (_engine != null)
            {
                // A new delegate over the same method and target compares equal, so this removes
                // the handler that Init added.
                _engine.FilteringSortingRankingDeactivated -= new System.EventHandler(_engine_FilteringSortingRankingDeactivated);
            }
            _engine = null;
            _application = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelRanking;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbRankTop;
        private System.Windows.Forms.RadioButton rbRankBottom;
        private System.Windows.Forms.CheckBox chkbxActivateRanking;
        private SortingCriteriaUserControl sortingCriteriaUserControl1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownNbItems;
        private System.Windows.Forms.CheckBox checkBoxRankingVsFiltering;

        /// <summary>
        /// The count box is limited to 1 through 10000 and starts at 1, and its ValueChanged
        /// handler is attached only after that value is set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RankingUserControl));
            this.panelRanking = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sortingCriteriaUserControl1 = new SortingCriteriaUserControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxRankingVsFiltering = new System.Windows.Forms.CheckBox();
            this.numericUpDownNbItems = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rbRankTop = new System.Windows.Forms.RadioButton();
            this.rbRankBottom = new System.Windows.Forms.RadioButton();
            this.chkbxActivateRanking = new System.Windows.Forms.CheckBox();
            this.panelRanking.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNbItems)).BeginInit();
            this.SuspendLayout();
            // 
            // panelRanking
            // 
            this.panelRanking.Controls.Add(this.groupBox1);
            this.panelRanking.Controls.Add(this.chkbxActivateRanking);
            resources.ApplyResources(this.panelRanking, "panelRanking");
            this.panelRanking.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelRanking.Name = "panelRanking";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.sortingCriteriaUserControl1);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // sortingCriteriaUserControl1
            // 
            resources.ApplyResources(this.sortingCriteriaUserControl1, "sortingCriteriaUserControl1");
            this.sortingCriteriaUserControl1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.sortingCriteriaUserControl1.Name = "sortingCriteriaUserControl1";
            this.sortingCriteriaUserControl1.OnCriteriaRemoved = null;
            this.sortingCriteriaUserControl1.OnStaticCriteriaChanged = null;
            this.sortingCriteriaUserControl1.SortingParent = null;
            this.sortingCriteriaUserControl1.Load += new System.EventHandler(this.sortingCriteriaUserControl1_Load);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxRankingVsFiltering);
            this.panel1.Controls.Add(this.numericUpDownNbItems);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.rbRankTop);
            this.panel1.Controls.Add(this.rbRankBottom);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel1.Name = "panel1";
            // 
            // checkBoxRankingVsFiltering
            // 
            resources.ApplyResources(this.checkBoxRankingVsFiltering, "checkBoxRankingVsFiltering");
            this.checkBoxRankingVsFiltering.Name = "checkBoxRankingVsFiltering";
            this.checkBoxRankingVsFiltering.UseVisualStyleBackColor = true;
            this.checkBoxRankingVsFiltering.CheckedChanged += new System.EventHandler(this.checkBoxRankingVsFiltering_CheckedChanged);
            // 
            // numericUpDownNbItems
            // 
            resources.ApplyResources(this.numericUpDownNbItems, "numericUpDownNbItems");
            this.numericUpDownNbItems.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownNbItems.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownNbItems.Name = "numericUpDownNbItems";
            this.numericUpDownNbItems.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownNbItems.ValueChanged += new System.EventHandler(this.numericUpDownNbItems_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Tag = "Items";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbRankTop
            // 
            resources.ApplyResources(this.rbRankTop, "rbRankTop");
            this.rbRankTop.Name = "rbRankTop";
            this.rbRankTop.TabStop = true;
            this.rbRankTop.UseVisualStyleBackColor = true;
            this.rbRankTop.CheckedChanged += new System.EventHandler(this.rbRankTop_CheckedChanged);
            // 
            // rbRankBottom
            // 
            resources.ApplyResources(this.rbRankBottom, "rbRankBottom");
            this.rbRankBottom.Name = "rbRankBottom";
            this.rbRankBottom.TabStop = true;
            this.rbRankBottom.UseVisualStyleBackColor = true;
            this.rbRankBottom.CheckedChanged += new System.EventHandler(this.rbRankBottom_CheckedChanged);
            // 
            // chkbxActivateRanking
            // 
            resources.ApplyResources(this.chkbxActivateRanking, "chkbxActivateRanking");
            this.chkbxActivateRanking.Name = "chkbxActivateRanking";
            this.chkbxActivateRanking.UseVisualStyleBackColor = true;
            this.chkbxActivateRanking.CheckedChanged += new System.EventHandler(this.chkbxActivateRanking_CheckedChanged);
            // 
            // RankingUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelRanking);
            this.Name = "RankingUserControl";
            this.panelRanking.ResumeLayout(false);
            this.panelRanking.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNbItems)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
