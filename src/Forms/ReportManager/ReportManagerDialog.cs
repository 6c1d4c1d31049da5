/*
 * Hosts the report designer as a tabbed Windows Forms dialog whose tabs all read and write one
 * ReportManagerEngine, taken from the layout control through the Engine property. The constructor
 * drops tabs the application or host cannot support. Load then rebuilds the layout control, wires
 * its events and the engine's, initializes every tab control against the engine, and calls the
 * sync handlers once to push the starting state. The handlers keep display properties, captions,
 * key date and local members the same across engine and controls. OK validates, copies each
 * control's result into the engine, builds or updates the report, and passes on to the base OK
 * handling only when the report can be refreshed; OnClosed unhooks handlers and cleans the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

using FPMXLClient.Forms.Controls.ReportManager;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Controls;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.UI.Controls.ReportManagement.ReportOption;
using FPMXLClient.Common.Properties;
using FPMXLClient.Logging;

using FPMXLClient.UILayer;
using FPMXLClient.Office;

using FPMXLClient.UILayer.Classes;
using System.ComponentModel;
using FPMXLClient.UILayer.Controls;



namespace FPMXLClient.Forms.ReportManager
{
    /// <summary>
    /// Every tab control reads and writes the same engine, so a change made on one tab reaches the
    /// others only through the handlers below, which forward it by hand.
    /// </summary>
    public class ReportManagerDialog : BaseFormOkCancel
    {
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabLayout;
        private ReportManagerLayoutUserControl ucReportManager;
        private System.Windows.Forms.TabPage tabOptions;
        private System.Windows.Forms.TabPage tabSorting;
        private SortingUserControl sortingUserControl1;
        private ReportOptionControl reportOptionControl;
        private System.Windows.Forms.TabPage tabFiltering;
        private System.Windows.Forms.TabPage tabRanking;
        private RankingUserControl rankingUserControl1;
        private FilteringUserControl filteringUserControl;
        private System.Windows.Forms.TabPage tabSubmitFiltering;
        private SubmitFilteringUserControl ucSubmitFiltering;
        private System.Windows.Forms.TabPage tabLocalMembers;
        private LocalMembersUserControl ucLocalMembers;
        private System.Windows.Forms.TabPage tabMemberCaptionCustomization;
        private MemberCaptionCustomizationUserControl ucCaptionCustomization;
        private System.Windows.Forms.TabPage tabDynamicFiltering;
        private DynamicFilteringUserControl ucDynamicFiltering;
        private System.Windows.Forms.TabPage tabInserteableFiltering;
        private InserteableMembersFiltering ucInserteableFiltering;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the ten tab pages in display order and applies the localized layout from the
        /// form's resources. Only the Load handler is wired here; the child controls' handlers are
        /// attached in ReportManagerDialog_Load. The ucReportManager created here is replaced when
        /// the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportManagerDialog));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabLayout = new System.Windows.Forms.TabPage();
            this.ucReportManager = new ReportManagerLayoutUserControl();
            this.tabOptions = new System.Windows.Forms.TabPage();
            this.reportOptionControl = new ReportOptionControl();
            this.tabSorting = new System.Windows.Forms.TabPage();
            this.sortingUserControl1 = new SortingUserControl();
            this.tabFiltering = new System.Windows.Forms.TabPage();
            this.filteringUserControl = new FilteringUserControl();
            this.tabRanking = new System.Windows.Forms.TabPage();
            this.rankingUserControl1 = new RankingUserControl();
            this.tabSubmitFiltering = new System.Windows.Forms.TabPage();
            this.ucSubmitFiltering = new SubmitFilteringUserControl();
            this.tabLocalMembers = new System.Windows.Forms.TabPage();
            this.ucLocalMembers = new LocalMembersUserControl();
            this.tabMemberCaptionCustomization = new System.Windows.Forms.TabPage();
            this.ucCaptionCustomization = new MemberCaptionCustomizationUserControl();
            this.tabDynamicFiltering = new System.Windows.Forms.TabPage();
            this.ucDynamicFiltering = new DynamicFilteringUserControl();
            this.tabInserteableFiltering = new System.Windows.Forms.TabPage();
            this.ucInserteableFiltering = new InserteableMembersFiltering();
            this.panelMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabLayout.SuspendLayout();
            this.tabOptions.SuspendLayout();
            this.tabSorting.SuspendLayout();
            this.tabFiltering.SuspendLayout();
            this.tabRanking.SuspendLayout();
            this.tabSubmitFiltering.SuspendLayout();
            this.tabLocalMembers.SuspendLayout();
            this.tabMemberCaptionCustomization.SuspendLayout();
            this.tabDynamicFiltering.SuspendLayout();
            this.tabInserteableFiltering.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.panelMain, "panelMain");
            // 
            // panelButton
            // 
            resources.ApplyResources(this.panelButton, "panelButton");
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabLayout);
            this.tabControl1.Controls.Add(this.tabOptions);
            this.tabControl1.Controls.Add(this.tabSorting);
            this.tabControl1.Controls.Add(this.tabFiltering);
            this.tabControl1.Controls.Add(this.tabRanking);
            this.tabControl1.Controls.Add(this.tabSubmitFiltering);
            this.tabControl1.Controls.Add(this.tabLocalMembers);
            this.tabControl1.Controls.Add(this.tabMemberCaptionCustomization);
            this.tabControl1.Controls.Add(this.tabDynamicFiltering);
            this.tabControl1.Controls.Add(this.tabInserteableFiltering);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabLayout
            // 
            this.tabLayout.Controls.Add(this.ucReportManager);
            resources.ApplyResources(this.tabLayout, "tabLayout");
            this.tabLayout.Name = "tabLayout";
            this.tabLayout.UseVisualStyleBackColor = true;
            // 
            // ucReportManager
            // 
            resources.ApplyResources(this.ucReportManager, "ucReportManager");
            this.ucReportManager.Name = "ucReportManager";
            // 
            // tabOptions
            // 
            this.tabOptions.Controls.Add(this.reportOptionControl);
            resources.ApplyResources(this.tabOptions, "tabOptions");
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.UseVisualStyleBackColor = true;
            // 
            // reportOptionControl
            // 
            resources.ApplyResources(this.reportOptionControl, "reportOptionControl");
            this.reportOptionControl.Name = "reportOptionControl";
            // 
            // tabSorting
            // 
            this.tabSorting.Controls.Add(this.sortingUserControl1);
            resources.ApplyResources(this.tabSorting, "tabSorting");
            this.tabSorting.Name = "tabSorting";
            this.tabSorting.UseVisualStyleBackColor = true;
            // 
            // sortingUserControl1
            // 
            resources.ApplyResources(this.sortingUserControl1, "sortingUserControl1");
            this.sortingUserControl1.Name = "sortingUserControl1";
            this.sortingUserControl1.OnLevelChange = null;
            // 
            // tabFiltering
            // 
            this.tabFiltering.Controls.Add(this.filteringUserControl);
            resources.ApplyResources(this.tabFiltering, "tabFiltering");
            this.tabFiltering.Name = "tabFiltering";
            this.tabFiltering.UseVisualStyleBackColor = true;
            // 
            // filteringUserControl
            // 
            resources.ApplyResources(this.filteringUserControl, "filteringUserControl");
            this.filteringUserControl.Name = "filteringUserControl";
            this.filteringUserControl.OnFilteringVsCriteriaOrderChange = null;
            // 
            // tabRanking
            // 
            this.tabRanking.Controls.Add(this.rankingUserControl1);
            resources.ApplyResources(this.tabRanking, "tabRanking");
            this.tabRanking.Name = "tabRanking";
            this.tabRanking.UseVisualStyleBackColor = true;
            // 
            // rankingUserControl1
            // 
            resources.ApplyResources(this.rankingUserControl1, "rankingUserControl1");
            this.rankingUserControl1.Name = "rankingUserControl1";
            this.rankingUserControl1.OnFilteringVsCriteriaOrderChange = null;
            // 
            // tabSubmitFiltering
            // 
            this.tabSubmitFiltering.Controls.Add(this.ucSubmitFiltering);
            resources.ApplyResources(this.tabSubmitFiltering, "tabSubmitFiltering");
            this.tabSubmitFiltering.Name = "tabSubmitFiltering";
            this.tabSubmitFiltering.UseVisualStyleBackColor = true;
            // 
            // ucSubmitFiltering
            // 
            resources.ApplyResources(this.ucSubmitFiltering, "ucSubmitFiltering");
            this.ucSubmitFiltering.Name = "ucSubmitFiltering";
            // 
            // tabLocalMembers
            // 
            this.tabLocalMembers.Controls.Add(this.ucLocalMembers);
            resources.ApplyResources(this.tabLocalMembers, "tabLocalMembers");
            this.tabLocalMembers.Name = "tabLocalMembers";
            this.tabLocalMembers.UseVisualStyleBackColor = true;
            // 
            // ucLocalMembers
            // 
            this.ucLocalMembers.DisplayPropertiesByDimension = null;
            resources.ApplyResources(this.ucLocalMembers, "ucLocalMembers");
            this.ucLocalMembers.MemberCaptionCustomizationInfo = null;
            this.ucLocalMembers.Name = "ucLocalMembers";
            // 
            // tabMemberCaptionCustomization
            // 
            this.tabMemberCaptionCustomization.Controls.Add(this.ucCaptionCustomization);
            resources.ApplyResources(this.tabMemberCaptionCustomization, "tabMemberCaptionCustomization");
            this.tabMemberCaptionCustomization.Name = "tabMemberCaptionCustomization";
            this.tabMemberCaptionCustomization.UseVisualStyleBackColor = true;
            // 
            // ucCaptionCustomization
            // 
            resources.ApplyResources(this.ucCaptionCustomization, "ucCaptionCustomization");
            this.ucCaptionCustomization.DisplayPropertiesByDimension = null;
            this.ucCaptionCustomization.Name = "ucCaptionCustomization";
            // 
            // tabDynamicFiltering
            // 
            this.tabDynamicFiltering.Controls.Add(this.ucDynamicFiltering);
            resources.ApplyResources(this.tabDynamicFiltering, "tabDynamicFiltering");
            this.tabDynamicFiltering.Name = "tabDynamicFiltering";
            this.tabDynamicFiltering.UseVisualStyleBackColor = true;
            // 
            // ucDynamicFiltering
            // 
            this.ucDynamicFiltering.DisplayPropertiesByDimension = null;
            resources.ApplyResources(this.ucDynamicFiltering, "ucDynamicFiltering");
            this.ucDynamicFiltering.MemberCaptionCustomizationInfo = null;
            this.ucDynamicFiltering.Name = "ucDynamicFiltering";
            // 
            // tabInserteableFiltering
            // 
            this.tabInserteableFiltering.Controls.Add(this.ucInserteableFiltering);
            resources.ApplyResources(this.tabInserteableFiltering, "tabInserteableFiltering");
            this.tabInserteableFiltering.Name = "tabInserteableFiltering";
            this.tabInserteableFiltering.UseVisualStyleBackColor = true;
            // 
            // ucInserteableFiltering
            // 
            this.ucInserteableFiltering.DisplayPropertiesByDimension = null;
            resources.ApplyResources(this.ucInserteableFiltering, "ucInserteableFiltering");
            this.ucInserteableFiltering.MemberCaptionCustomizationInfo = null;
            this.ucInserteableFiltering.Name = "ucInserteableFiltering";
            // 
            // ReportManagerDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ButtonActionVisible = true;
            this.ButtonCancelVisible = true;
            this.ButtonOkVisible = true;
            this.Name = "ReportManagerDialog";
            this.Load += new System.EventHandler(this.ReportManagerDialog_Load);
            this.panelMain.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabLayout.ResumeLayout(false);
            this.tabOptions.ResumeLayout(false);
            this.tabSorting.ResumeLayout(false);
            this.tabFiltering.ResumeLayout(false);
            this.tabRanking.ResumeLayout(false);
            this.tabSubmitFiltering.ResumeLayout(false);
            this.tabLocalMembers.ResumeLayout(false);
            this.tabMemberCaptionCustomization.ResumeLayout(false);
            this.tabDynamicFiltering.ResumeLayout(false);
            this.tabInserteableFiltering.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
     
        #region Public Property

        /// <summary>
        /// Set by the constructor and cleared in OnClosed, so it is null after the dialog has
        /// closed.
        /// </summary>
        public IOlapApplication Application { get; private set; }

        /// <summary>
        /// Null means OK will build a new report. After a successful OK it holds the built or
        /// updated report. It goes back to null when a newly built report cannot be refreshed.
        /// </summary>
        public IDynamicReport Report
        {
            get { return _report; }
            set
            {
                _report = value;
            }
        }

        /// <summary>
        /// Assigned in Load to the options control on the Options tab.
        /// </summary>
        public ReportOptionControl ReportOptionForm
        {
            get { return _reportOptionForm; }
            set
            {
                _reportOptionForm = value;
            }
        }

        /// <summary>
        /// Every handler reads the engine through this property, so they all use the engine of
        /// whichever layout control the field currently holds. After Load, that is the one created
        /// there. It throws only when the field is null.
        /// </summary>
        public ReportManagerEngine Engine
        {
            get
            {
                if (this.ucReportManager == null)
                {
                    throw new Exception("Report Manager User Control");
                }

                return this.ucReportManager.Engine;
            }
        }

        #endregion

        #region Private member

        IDynamicReport _report;

        private ReportOptionControl _reportOptionForm;
        /// <summary>
        /// Held until Load passes it to the layout control's Init.
        /// </summary>
        private ConnectionDescriptor _connectionDescriptor;
        /// <summary>
        /// Last key date read from the layout control. It is updated only when TDH is enabled.
        /// </summary>
        private string _keydate;
        #endregion

        /// <summary>Initializes a new instance of the ReportManagerDialog class.</summary>
        public ReportManagerDialog(
            ConnectionDescriptor connDesc,
            IOlapApplication application,
            IDynamicReport report)
        {
            // Must run first, because the removals below need the tab pages to exist.
            InitializeComponent();
            
            // Removing a page only hides it. Its control stays in the field and is still
            // initialized in Load and touched by the sync handlers.
            if (!application.CanSorting)
            {
                tabControl1.TabPages.Remove(tabSorting);
            }
            if (!application.CanFiltering)
            {
                tabControl1.TabPages.Remove(tabFiltering);
            }
            if (!application.CanRanking)
            {
                tabControl1.TabPages.Remove(tabRanking);
            }
            if (application.DisableReportLayout)
            {
                tabControl1.TabPages.Remove(tabLayout);
            }
           
            // Overrides the visible action button set in InitializeComponent.
            ButtonActionVisible = false;

            if (connDesc == null)
            {
                throw new InvalidArgException("ConnectionDescriptor");
            }
            if (application == null)
            {
                throw new InvalidArgException("application");
            }
            Application = application;
         
            _connectionDescriptor = connDesc;

            _report = report;
        }

        /// <summary>
        /// For a slave report, sorting, ranking and filtering are always disabled. Otherwise they
        /// follow the OK button, which HierarchyUsageChanged sets from IsReportCreatable.
        /// </summary>
        private void ucReportManager_AxisOwnerChanged(object sender, EventArgs e)
        {
            if (Engine.IsSlaveReport)
            {
                sortingUserControl1.Enabled = false;
                rankingUserControl1.Enabled = false;
                filteringUserControl.Enabled = false;
            }
            else
            {
                this.sortingUserControl1.Enabled = this.ButtonOkEnabled;
                this.rankingUserControl1.Enabled = this.ButtonOkEnabled;
                this.filteringUserControl.Enabled = this.ButtonOkEnabled;
            }
        }

        void ucReportManager_HierarchyUsageChanged(object sender, EventArgs e)
        {
            // OK is enabled only while the layout control reports that a report can be created.
            this.ButtonOkEnabled =  ucReportManager.IsReportCreatable;

            // A slave report keeps the three controls disabled, as AxisOwnerChanged left them.
            if (!Engine.IsSlaveReport)
            {
                this.sortingUserControl1.Enabled = this.ButtonOkEnabled;
                this.rankingUserControl1.Enabled = this.ButtonOkEnabled;
                this.filteringUserControl.Enabled = this.ButtonOkEnabled;
            }
        }

        void ucReportManager_KeyDateChanged(object sender, EventArgs e)
        {
            // Without TDH nothing is copied, so the engine and controls keep whatever key date
            // they had.
            if (!this.Application.IsTDHEnabled)
                return;

            this._keydate = this.ucReportManager.KeyDate;

            // Every control that looks up members gets the same key date as the engine, so their
            // member lists agree.
            this.Engine.KeyDate = this._keydate;
            this.ucSubmitFiltering.KeyDate = this._keydate;
            this.filteringUserControl.KeyDate = this._keydate;
            this.ucInserteableFiltering.KeyDate = this._keydate;
            this.ucLocalMembers.KeyDate = this._keydate;
            this.ucDynamicFiltering.KeyDate = this._keydate;
            this.ucCaptionCustomization.KeyDate = this._keydate;

        }


        /// <summary>Handle the Form load event.</summary>
        private void ReportManagerDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Paired with ResumeLayout in the finally block, so layout resumes even if
                // initialization throws.
                UIHelper.StopLayout(tabLayout);
                if (this.ucReportManager != null)
                {
                    // Drops the layout control built in InitializeComponent and puts a freshly
                    // created one in its place. The handlers are attached before Init, so any
                    // event Init raises reaches them.
                    tabLayout.Controls.Remove(this.ucReportManager);
                    this.ucReportManager.Dispose();
                }
                this.ucReportManager = new ReportManagerLayoutUserControl();
                tabLayout.Controls.Add(this.ucReportManager);
                ucReportManager.AxisOwnerChanged += new EventHandler(ucReportManager_AxisOwnerChanged);
                ucReportManager.HierarchyUsageChanged += new EventHandler(ucReportManager_HierarchyUsageChanged);
                ucReportManager.KeyDateChanged += new EventHandler(ucReportManager_KeyDateChanged);

                this.ucReportManager.Init(this._connectionDescriptor,
                                          Application,
                                          this._report);
                // Called directly to set the OK button and the three controls from the initial
                // hierarchy usage, because no change event has fired yet.
                ucReportManager_HierarchyUsageChanged(null, null);
                this.ucReportManager.Dock = DockStyle.Fill;

                // These engine subscriptions are removed again in OnClosed.
                this.Engine.DisplayPropertyByDimensionChanged += new EventHandler(Engine_DisplayPropertyByDimensionChanged);
                this.Engine.SelectedMembersChanged += new EventHandler(Engine_SelectedMembersChanged);
                
                // SORTING
                this.sortingUserControl1.Init(this.Engine, this.Application);

                //RANKING
                this.rankingUserControl1.Init(this.Engine, this.Application);
                // Ranking and filtering each report their order checkbox through these handlers,
                // which keep the two boxes opposite to each other.
                this.rankingUserControl1.OnFilteringVsCriteriaOrderChange += new EventHandler(ucReportManager_OnRankingOrderChange);

                //FILTERING
                this.filteringUserControl.Init(this.Engine, this.Application);
                 this.filteringUserControl.OnFilteringVsCriteriaOrderChange += new System.EventHandler(this.ucReportManager_OnFilteringOrderChange);

                // Works on a clone, so caption edits do not touch the report object until OK
                // updates it. A new report starts with null.
                MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo = this._report != null ?
                    this._report.MemberCaptionCustomizationInfo.Clone() as MemberCaptionCustomizationInfo : null;

                // SUBMIT FILTERING
                if (!ProviderSupport.HasCapability(ConnectionManager.GetConnection(Application).GetConnectionDescriptor(), ProviderCapability.SubmitPackageFiltering) ||
                    OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.WordInstance ||
                    OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.PowerPointInstance)
                {
    
                    // Removed when the provider lacks SubmitPackageFiltering or the host is Word
                    // or PowerPoint. In that case the control is never initialized.
                    tabControl1.TabPages.Remove(tabSubmitFiltering);
                    this.Refresh();
                
                }
                else
                {
                    // Starts from the engine's current read-only members filtering. OK reads the
                    // control's Result back into the engine.
                    this.ucSubmitFiltering.Init(Application, Engine.readOnlyMembersFilteringInfo, SubmitFilteringUiMode.TheoDataPackagePublisher);
                }

                // Local Members
                if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.WordInstance ||
                     OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.PowerPointInstance)
                {
                    // The Local Members tab disappears for Word and PowerPoint, but its control is
                    // still initialized below, so the local member sync keeps running.
                    tabControl1.TabPages.Remove(this.tabLocalMembers);
                    this.Refresh();
                   
                }

                // Set before Init. OK copies it back into ReportOptions after the options are
                // saved.
                this.ucLocalMembers.PriorityToRows = Engine.ReportOptions.PriorityToRowsForLocalMembers;
                this.ucLocalMembers.LocalMembersChanged += new System.EventHandler(this.ucLocalMembers_LocalMembersChanged);
                this.ucLocalMembers.Init(Application, this._report);

                // CAPTION CUSTO
                this.ucCaptionCustomization.MemberCaptionCustomizationElementInfoChanged += new System.EventHandler(this.ucCaptionCustomization_MemberCaptionCustomizationElementInfoChanged);
                this.ucCaptionCustomization.Initialize(Application, ConnectionManager.GetConnection(Application).HideHierarchies(), MemberCaptionCustomizationInfo);
             
                // DYNAMIC FILTERING
                DynamicFilteringInfo dynFilteringInfo = this._report != null ? this._report.DynamicFilteringInfo.Clone() as DynamicFilteringInfo : null;
                this.ucDynamicFiltering.Init(this,
                                             Application,
                                             Engine.ReportOptions,
                                             dynFilteringInfo);
                
                // INSERT MEMBER 
                InserteableMembersFilteringInfo memberFilter = this._report!=null ? ((ICloneable)this._report.InserteableMembersFilteringInfo).Clone() as InserteableMembersFilteringInfo: null;
                this.ucInserteableFiltering.Init(this,
                                                   Application,
                                                   Engine.ReportOptions,
                                                   memberFilter,
                                                   Resources.InsertableMembersfiltering_lblFilter_Text_InsertMember,
                                                   null);
                // Runs after sorting, ranking and filtering are initialized, so their enabled
                // state reflects a slave report or the current OK state.
                ucReportManager_AxisOwnerChanged(null, null);

                // REPORT OPTIONS
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                DocumentConnectionDesc doc = new DocumentConnectionDesc(container);

                // The options control is filled from the engine's ReportOptions. OK replaces the
                // engine's options with the control's object.
                reportOptionControl.IntitializeFromReportOptions(Application, doc, Engine.ReportOptions, Application.CanMixHierarchyMembers,_report);

                ReportOptionForm = reportOptionControl;

                // Raise events
                Engine_DisplayPropertyByDimensionChanged(null, null);
                // These calls push the initial display properties, caption settings and key date
                // to all controls, since no change event has fired yet.
                ucCaptionCustomization_MemberCaptionCustomizationElementInfoChanged(null, null);
                ucReportManager_KeyDateChanged(null, null);
            }
            finally
            {
                UIHelper.ResumeLayout(tabLayout);
            }
        }

        /// <summary>Synchronize ReportManagerAxis and DisplayPropertyByDimensions.</summary>
        private void Engine_DisplayPropertyByDimensionChanged(object sender, EventArgs e)
        {
            // The same DisplayPropertyByDimensions object is handed to four controls. The other
            // three only resynchronize their member display.
            if (this.Engine != null)
            {
                this.ucCaptionCustomization.DisplayPropertiesByDimension = this.Engine.DisplayPropertyByDimensions;
                this.ucDynamicFiltering.DisplayPropertiesByDimension = this.Engine.DisplayPropertyByDimensions;
                this.ucLocalMembers.DisplayPropertiesByDimension = this.Engine.DisplayPropertyByDimensions;
                this.ucInserteableFiltering.DisplayPropertiesByDimension = this.Engine.DisplayPropertyByDimensions;

                this.sortingUserControl1.SynchronizeMemberDisplay();
                this.rankingUserControl1.SynchronizeMemberDisplay();
                this.filteringUserControl.SynchronizeMemberDisplay();
            }
        }

        // Handling Selected Members changed
        private void Engine_SelectedMembersChanged(object sender, EventArgs e)
        {
            if (this.Engine != null)
            {
                // Grouping local members follow the engine's selection; the others belong to the
                // user and are kept. Example: the control holds grouping A and manual B, and the
                // engine holds grouping A2 and C. Afterwards the control holds B, A2, C in that
                // order.
                this.ucLocalMembers.LocalMembers.RemoveAll(localMember => localMember.IsAGroupingLocalMember);
                var newLocalMembers = this.Engine.LocalMembers.Values.Where(localMember => localMember.IsAGroupingLocalMember);
                this.ucLocalMembers.LocalMembers.AddRange(newLocalMembers);
            }
        }

        /// <summary>Handling Member Caption Customization changed.</summary>
        private void ucCaptionCustomization_MemberCaptionCustomizationElementInfoChanged(object sender, EventArgs e)
        {
            if (this.Engine != null)
            {
                // Control to engine to the other controls, so all of them share the engine's
                // object rather than separate copies.
                this.Engine.MemberCaptionCustomizationInfo = this.ucCaptionCustomization.MemberCaptionCustomizationInfo;
                this.ucDynamicFiltering.MemberCaptionCustomizationInfo = this.Engine.MemberCaptionCustomizationInfo;
                this.ucLocalMembers.MemberCaptionCustomizationInfo = this.Engine.MemberCaptionCustomizationInfo;
                this.ucSubmitFiltering.MemberCaptionCustomizationInfo = this.Engine.MemberCaptionCustomizationInfo;
                this.ucInserteableFiltering.MemberCaptionCustomizationInfo = this.Engine.MemberCaptionCustomizationInfo;

                this.sortingUserControl1.SynchronizeMemberDisplay();
                this.rankingUserControl1.SynchronizeMemberDisplay();
                this.filteringUserControl.SynchronizeMemberDisplay();
            }
        }

        /// <summary>Handling Local Members changed.</summary>
        private void ucLocalMembers_LocalMembersChanged(object sender, EventArgs e)
        {
            if (this.Engine != null)
            {
                // Clear empties the old dictionary instance before the new one replaces it.
                // ToDictionary throws on two local members with the same ID.
                this.Engine.LocalMembers.Clear();
                this.Engine.LocalMembers = ucLocalMembers.LocalMembers.ToDictionary(p => p.ID, p => p);
            }
        }

        private void ucReportManager_OnRankingOrderChange(object sender, EventArgs e)
        {
            // A checked ranking box unchecks the filtering box and sets
            // PerformFilteringBeforeRanking to false. An unchecked one does the reverse. Senders
            // that are not a CheckBox are ignored.
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                this.filteringUserControl.OrderCheckBox.Checked = !chk.Checked;
                if (this.Engine.FilteringInfo != null)
                    this.Engine.FilteringInfo.PerformFilteringBeforeRanking = !chk.Checked;
            }
        }
        private void ucReportManager_OnFilteringOrderChange(object sender, EventArgs e)
        {
            // The mirror of the ranking handler: a checked filtering box unchecks the ranking box
            // and sets PerformRankingBeforeFiltering to false.
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                this.rankingUserControl1.OrderCheckBox.Checked = !chk.Checked;
                if (this.Engine.RankingInfo != null)
                    this.Engine.RankingInfo.PerformRankingBeforeFiltering = !chk.Checked;
            }
        }



        /// <summary>
        /// Validation runs in a fixed order: filtering, ranking, sorting, then page header
        /// placement. The first failure shows a message and returns, leaving the dialog open with
        /// nothing applied.
        /// </summary>
        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                //Handle case when the editbox is not leaved (no LeaveEdit event thrown)
                ucLocalMembers.SaveSelectedMember(null, null);

                //Validate Filtering
                if (this.Engine.FilteringInfo.UseFilteringInfo && !this.Engine.FilteringInfo.IsValid())
                {
                    FPMXLClient.Common.MessageBoxControler.Show(Resources.FILTERING_ERROR_INFORMATIONS_NOT_VALID, Resources.VALIDATION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //Validate Ranking
                if (this.Engine.RankingInfo.UseRankingInfo && !this.Engine.RankingInfo.IsValid())
                {
                    FPMXLClient.Common.MessageBoxControler.Show(Resources.RANKING_ERROR_INFORMATIONS_NOT_VALID, Resources.VALIDATION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //Validate Sorting
                if (this.Engine.SortingInfo.UseSortingInfo)
                {
                    if (!Engine.SortingInfo.IsValid())
                    {
                        FPMXLClient.Common.MessageBoxControler.Show(Resources.SORTING_ERROR_INFORMATIONS_NOT_VALID, Resources.VALIDATION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Inside-level sorting is checked against the nesting of the row header
                    // hierarchies.
                    if (!Engine.SortingInfo.CheckInsideLevelOption(Engine.RowHeaderHierarchies))
                    {
                        FPMXLClient.Common.MessageBoxControler.Show(Resources.SORTING_ERROR_INSIDE_LEVEL_NESTED_DIMENSIONS, Resources.VALIDATION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                //Validate page headers is not on columns or headers and report not has only rows
                if (!CheckPageHeaderPosition())
                {
                        FPMXLClient.Common.MessageBoxControler.Show(Resources.PageHeaderInWrongPlace, Resources.VALIDATION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return; 
                }

                // Submit filtering
                if (this.ucSubmitFiltering.Result != null)
                {
                    // Without a result from the control, the engine gets a fresh
                    // ReadOnlyMembersFilteringInfo, replacing any earlier filtering.
                    Engine.readOnlyMembersFilteringInfo = (ReadOnlyMembersFilteringInfo)this.ucSubmitFiltering.Result;
                }
                else
                {                  
                    Engine.readOnlyMembersFilteringInfo = new ReadOnlyMembersFilteringInfo(this.Application);
                }

                // Set informations completed by the control
                Engine.MemberCaptionCustomizationInfo = this.ucCaptionCustomization.MemberCaptionCustomizationInfo;
                Engine.DynamicFilteringInfo = this.ucDynamicFiltering.DynamicFilteringInfo;
                Engine.InserteableMembersFilteringInfo = this.ucInserteableFiltering.InserteableMembers;
                // Must run before reading ReportOptions so the control's pending edits are
                // included. The PriorityToRows line must come after, because the assignment
                // replaces the options object.
                reportOptionControl.SaveReportOption();
                Engine.ReportOptions = reportOptionControl.ReportOptions;
                Engine.ReportOptions.PriorityToRowsForLocalMembers = ucLocalMembers.PriorityToRows;

                // True when the dialog was opened without a report.
                bool reportCreated = _report == null;
                // Build or Update the report
                if (reportCreated)
                {
                    this._report = ucReportManager.BuildReport();
                } 
                else
                {
                    ucReportManager.UpdateReport(this._report);
                }

                // Refresh if it exists in the sheet
                if (EPMReportManager.HasRefreshRepport(this._report))
                {
                    base.ButtonOk_Click(sender, e);
                }
                else
                {
                    // server fails to create the report, or report is not in the sheet
                    if (reportCreated)
                    {
                        // Dropping the new report makes the next OK build again instead of
                        // updating. For an existing report the update already applied stays.
                        _report = null;
                    }                   
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown and logged, and the dialog stays open.
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.IDS_ERROR_TITLE, ex);
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        private bool CheckPageHeaderPosition()
        {
            // There is nothing to check unless row, column and page headers all exist.
            if (this.Engine.RowHeaderHierarchies.Count == 0 ||
                this.Engine.ColumnHeaderHierarchies.Count == 0 ||
                this.Engine.PageHeaderHierarchies.Count == 0)
            {
                return true;
            }

            // Placement is only checked when the host is Excel.
            if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.ExcelInstance)
                return true;

            Cell topLeftRow;
            Cell topRightRow;

            int columnTop;
            // columnTop is the top row of the column header area, taken from the column owner,
            // else the row owner's across axis, else the column header cells.
            if (this.Engine.ColumnHeaderOwner != null)
            { // COLUMN
                columnTop = this.Engine.ColumnHeaderOwner.AcrossAxis.TopLeft.GetRow();
            }
            else if (this.Engine.RowHeaderOwner != null)
            { // ROW
                columnTop = this.Engine.RowHeaderOwner.AcrossAxis.TopLeft.GetRow();
            }
            else
            { // AXIS
                // The row is the primary key and the column only the tie-breaker. For example,
                // cells at (row 5, col 3), (2, 4) and (7, 3) sort to (2,4), (5,3), (7,3), giving
                // row 2.
                columnTop = ( this.Engine.ColumnHeaderHierarchies.OrderBy( t=>t.Cell.GetRow()).ThenBy( u=> u.Cell.GetCol())).ElementAt(0).Cell.GetRow();
            }

            // These two cells bound the top row of the row header band, left and right.
            if (this.Engine.RowHeaderOwner != null)
            {  // ROW
                topLeftRow=this.Engine.RowHeaderOwner.DownAxis.TopLeft;
                topRightRow = new Cell(topLeftRow.GetRow(), EPMExcelHelper.GetRowRight(this.Engine.RowHeaderOwner));
            }
            else if (this.Engine.ColumnHeaderOwner != null) 
            {  // COLUMN
                topLeftRow = this.Engine.ColumnHeaderOwner.DownAxis.TopLeft;
                topRightRow = new Cell(topLeftRow.GetRow(), EPMExcelHelper.GetRowRight(this.Engine.ColumnHeaderOwner));
            }
            else
            { // AXIS
                topLeftRow = (this.Engine.RowHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol())).ElementAt(0).Cell;
                // Without an owner, the band is as wide as the count of column header hierarchies.
                // For example, the first row header at (10, 2) with 3 column header hierarchies
                // gives a right cell of (10, 5).
                topRightRow = new Cell(topLeftRow.GetRow(), topLeftRow.GetCol()+ this.Engine.ColumnHeaderHierarchies.Count);
            }

            // When the rows are shifted, a page header may also sit above the row header band, not
            // only above the column headers.
            bool positiveOffsetRow = this.Engine.RowHeaderShift > 0 ? true : false;

            foreach (var hierarchy in this.Engine.PageHeaderHierarchies)
            {
                if (!CheckPageHeaderPositionDetail(hierarchy.Cell, positiveOffsetRow, topLeftRow, columnTop, topRightRow))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A page header with no cell always fails.
        /// </summary>
        private bool CheckPageHeaderPositionDetail(Cell cell, bool positiveOffsetRow, Cell topLeftRow, int columnTop, Cell topRightRow)
        {
            if (cell == null)
            {
                return false;
            }

            if (!positiveOffsetRow)
            {
                // A page header must leave at least one free row above the column headers. For
                // example, with columnTop 8, row 6 passes and row 7 fails.
                if (cell.GetRow() < columnTop - 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // With the shift, a cell also passes when it is two or more rows above the row
                // band and not right of its right edge. For example, with topLeftRow at row 10,
                // right column 5 and columnTop 4, (7, 5) passes, (7, 6) fails, and (2, 9) passes.
                if ((cell.GetRow() < columnTop - 1) ||
                     (cell.GetRow() < topLeftRow.GetRow() - 1 && cell.GetCol() <= topRightRow.GetCol()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        protected override void OnClosed(System.EventArgs e)
        {
            try
            {
                // The base close handling runs first, then each control is unhooked and cleaned.
                base.OnClosed(e);

                // RESET USER CONTROL
                // Fitering
                if (this.filteringUserControl != null)
                {
                    // Removing a new delegate works because delegates compare equal by target and
                    // method.
                    this.filteringUserControl.OnFilteringVsCriteriaOrderChange -= new System.EventHandler(this.ucReportManager_OnFilteringOrderChange);
                    this.filteringUserControl.Clean();
                }

                // Sorting
                if (this.sortingUserControl1 != null)
                {
                    this.sortingUserControl1.Clean();
                }

                // Ranking
                if (this.rankingUserControl1 != null)
                {
                    this.rankingUserControl1.OnFilteringVsCriteriaOrderChange -= new System.EventHandler(this.ucReportManager_OnRankingOrderChange);
                    this.rankingUserControl1.Clean();
                }

                // Local members
                if (ucLocalMembers != null)
                {
                    ucLocalMembers.LocalMembersChanged -= new System.EventHandler(this.ucLocalMembers_LocalMembersChanged);
                    ucLocalMembers.Clean();
                }

                // Caption customization
                if (ucCaptionCustomization != null)
                {
                    ucCaptionCustomization.MemberCaptionCustomizationElementInfoChanged -= new System.EventHandler(this.ucCaptionCustomization_MemberCaptionCustomizationElementInfoChanged);
                    ucCaptionCustomization.Clean();
                }

                // Report manager engine event
                Engine.DisplayPropertyByDimensionChanged -= new EventHandler(Engine_DisplayPropertyByDimensionChanged);
                Engine.SelectedMembersChanged -= new EventHandler(Engine_SelectedMembersChanged);

                if (ucDynamicFiltering != null)
                {
                    this.ucDynamicFiltering.Clean();
                }

                if (reportOptionControl != null)
                {
                    this.reportOptionControl.Clean();
                }

                if (ucSubmitFiltering != null)
                {
                    this.ucSubmitFiltering.Clean();
                }

                if (ucReportManager != null)
                {
                    ucReportManager.AxisOwnerChanged -= new System.EventHandler(this.ucReportManager_AxisOwnerChanged);
                    ucReportManager.HierarchyUsageChanged -= new System.EventHandler(this.ucReportManager_HierarchyUsageChanged);
                    ucReportManager.KeyDateChanged -= new System.EventHandler(this.ucReportManager_KeyDateChanged);

                    this.ucReportManager.Clean();
                }

                // Application is null from here on, so the dialog cannot be reused after closing.
                this.Application = null;
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so any cleanup after the failing step is
                // skipped.
                Logger.Error(LoggingCategory.ReportManagement, ex);
            }
        }
    }
}
