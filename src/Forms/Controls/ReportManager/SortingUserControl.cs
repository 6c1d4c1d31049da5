/*
 * Edits the sorting settings held in a ReportManagerEngine's SortingInfo through a stack of
 * SortingCriteriaUserControl rows, one per level, in a single-column table. Init stores the engine
 * and application, subscribes to the engine's deactivation event and builds the rows. InitCriteria
 * and OnCriteriaRemoved tear every row down and rebuild it from MembersByLevel, while AddCriteria
 * appends one row and grows MembersByLevel and SortingModes to match. The checkboxes write
 * straight into SortingInfo, and Clean undoes every subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;


namespace FPMXLClient.Forms.Controls.ReportManager
{
    public partial class SortingUserControl : UserControl
    {
        public bool SortInsideLevel { get { return chkbxSortInsideLevel.Checked; } }

        /// <summary>
        /// _lastLevel counts the rows built so far and is the 1-based level of the newest row;
        /// AddCriteria uses it to index MembersByLevel, SortingModes and the table rows, and both
        /// rebuild paths reset it to 0 first.
        /// </summary>
        private ReportManagerEngine _engine = null;
        private int _lastLevel;
        private IOlapApplication _application;

        #region Constructors

        public SortingUserControl()
        {
            InitializeComponent();
            //Remove since it currently doesn't work
            btnClearAllExpressions.Visible = false;
        }

        public EventHandler OnLevelChange { get; set; }

        /// <summary>
        /// Rebuilds all rows when the engine reports deactivation, so the display follows whatever
        /// SortingInfo now holds.
        /// </summary>
        void _engine_FilteringSortingRankingDeactivated(object sender, EventArgs e)
        {
            InitCriteria();
        }

        #endregion

        public void SynchronizeMemberDisplay()
        {
            InitCriteria();
        }

        public void Init(ReportManagerEngine engine, IOlapApplication application)
        {
            _engine = engine;
            _engine.FilteringSortingRankingDeactivated += new EventHandler(_engine_FilteringSortingRankingDeactivated);
            _application = application;

            // Big-volume applications do not offer sorting inside levels; the checkbox is only
            // hidden, so SortInsideLevel still reports its last state.
            if (application.IsBigVolume)
            {
                chkbxSortInsideLevel.Visible = false;
            }
            else
            {
                chkbxSortInsideLevel.Visible = true;
            }

            InitCriteria();
        }



        private void InitCriteria()
        {
            _lastLevel = 0;

            // Handlers are detached before the rows are removed so discarded rows can no longer
            // call back into this control.
            foreach (Control oneControl in tableLayoutPanelCriterias.Controls)
            {
                SortingCriteriaUserControl temp = oneControl as SortingCriteriaUserControl;
                if (temp != null)
                {
                    temp.OnCriteriaRemoved -= OnCriteriaRemoved;
                    temp.OnStaticCriteriaChanged -= OnStaticCriteriaChanged;
                    temp.Clean();
                }
            }

            tableLayoutPanelCriterias.Controls.Clear();
            tableLayoutPanelCriterias.RowStyles.Clear();
            tableLayoutPanelCriterias.RowCount = 0;
            

            // Assigning Checked raises CheckedChanged only when the value differs; the handler
            // then enables or disables groupBox1 and writes the same value back to UseSortingInfo.
            chkbxActivateSorting.Checked = _engine.SortingInfo.UseSortingInfo;

            
      

            // The first level's mode decides the checkbox: the AND_CHIERARCHY modes check it, the
            // BUT_CHIERARCHY modes and anything else clear it; with no modes the checkbox keeps
            // its state. A change here fires chkbxSortInsideLevel_CheckedChanged, which rewrites
            // SortingModes.
            if (_engine.SortingInfo.SortingModes.Count > 0)
            {
                switch (_engine.SortingInfo.SortingModes.First())
                {
                    case SORTING_MODE.ASCENDING_BUT_CHIERARCHY_BY_LEVEL:
                        chkbxSortInsideLevel.Checked = false;
                        break;
                    case SORTING_MODE.DESCENDING_BUT_CHIERARCHY_BY_LEVEL:
                        chkbxSortInsideLevel.Checked = false;
                        break;
                    case SORTING_MODE.ASCENDING_AND_CHIERARCHY_BY_LEVEL:
                        chkbxSortInsideLevel.Checked = true;
                        break;
                    case SORTING_MODE.DESCENDING_AND_CHIERARCHY_BY_LEVEL:
                        chkbxSortInsideLevel.Checked = true;
                        break;
                    default:
                        chkbxSortInsideLevel.Checked = false;
                        break;
                }
            }


            // Static sorting and extra criteria exclude each other: adding is blocked here, and
            // AddCriteria turns static sorting off on the first row once a second row is added.
            if (_engine.SortingInfo.StaticSorting == STATIC_SORTING.STATIC_ASCENDING || _engine.SortingInfo.StaticSorting == STATIC_SORTING.STATIC_DESCENDING)
            {
                buttonAddCriteria.Enabled = false;
            }
            else
            {
                buttonAddCriteria.Enabled = true;
            }

            // One row per saved level, for example two member lists give two rows; with none
            // saved, a single new first level is created.
            if (_engine.SortingInfo.MembersByLevel != null && _engine.SortingInfo.MembersByLevel.Count > 0)
            {
                foreach (List<Member> oneLevelMemberList in _engine.SortingInfo.MembersByLevel)
                {
                    AddCriteria();
                }
            }
            else
            {
                AddCriteria();
            }
        }

        private void chkbxActivateSorting_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                groupBox1.Enabled = checkbox.Checked;
                _engine.SortingInfo.UseSortingInfo = checkbox.Checked;
              
            }
        }

        private void chkbxSortInsideLevel_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // Maps each entry between the BUT_CHIERARCHY and AND_CHIERARCHY forms: checking
                // turns ASCENDING_BUT into ASCENDING_AND and other modes into DESCENDING_AND,
                // skipping entries already in an AND form; unchecking turns ASCENDING_AND into
                // ASCENDING_BUT and other modes into DESCENDING_BUT.
                for (int i = 0; i < _engine.SortingInfo.SortingModes.Count; i++ )
                {
                    SORTING_MODE sortingModeI = _engine.SortingInfo.SortingModes[i];

                    if (!checkBox.Checked || (sortingModeI != SORTING_MODE.ASCENDING_AND_CHIERARCHY_BY_LEVEL && sortingModeI != SORTING_MODE.DESCENDING_AND_CHIERARCHY_BY_LEVEL))
                    {
                        _engine.SortingInfo.SortingModes[i] = checkBox.Checked ? (sortingModeI == SORTING_MODE.ASCENDING_BUT_CHIERARCHY_BY_LEVEL ? SORTING_MODE.ASCENDING_AND_CHIERARCHY_BY_LEVEL :SORTING_MODE.DESCENDING_AND_CHIERARCHY_BY_LEVEL) :
                                                                                  (sortingModeI == SORTING_MODE.ASCENDING_AND_CHIERARCHY_BY_LEVEL ? SORTING_MODE.ASCENDING_BUT_CHIERARCHY_BY_LEVEL : SORTING_MODE.DESCENDING_BUT_CHIERARCHY_BY_LEVEL);
                    }
                }
            }
        }

        private void buttonAddCriteria_Click(object sender, EventArgs e)
        {
            // Caps the stack at three levels: once _lastLevel is 3, a click does nothing.
            if (_lastLevel < 3)
            {
                AddCriteria();
            }
        }

        private void OnStaticCriteriaChanged(object sender, EventArgs e)
        {
            SortingCriteriaUserControl senderControl = sender as SortingCriteriaUserControl;
            if (senderControl != null)
            {
                StaticSortingEventArg settings = e as StaticSortingEventArg;
                if (settings != null)
                {
                    _engine.SortingInfo.StaticSorting = settings.StaticSorting;
                }

                // Adding is enabled again as soon as the static choice is neither ascending nor
                // descending.
                if (_engine.SortingInfo.StaticSorting == STATIC_SORTING.STATIC_ASCENDING || _engine.SortingInfo.StaticSorting == STATIC_SORTING.STATIC_DESCENDING)
                {
                    buttonAddCriteria.Enabled = false;
                }
                else
                {
                    buttonAddCriteria.Enabled = true;
                }
            }
        }

        private void OnCriteriaRemoved(object sender, EventArgs e)
        {
            SortingCriteriaUserControl senderControl = sender as SortingCriteriaUserControl;
            // Level 1 is never removed. For Level 2, index 1 is removed from both MembersByLevel
            // and SortingModes, keeping the lists aligned, then every row is rebuilt so levels
            // renumber from 1 without gaps.
            if (senderControl != null && senderControl.Level > 1)
            {
                _engine.SortingInfo.MembersByLevel.RemoveAt(senderControl.Level - 1);
                _engine.SortingInfo.SortingModes.RemoveAt(senderControl.Level - 1);
                _lastLevel = 0;

                foreach (Control oneControl in tableLayoutPanelCriterias.Controls)
                {
                    SortingCriteriaUserControl temp = oneControl as SortingCriteriaUserControl;
                    if (temp != null)
                    {
                        temp.OnCriteriaRemoved -= OnCriteriaRemoved;
                        temp.OnStaticCriteriaChanged -= OnStaticCriteriaChanged;
                        temp.Clean();
                    }
                }

                tableLayoutPanelCriterias.Controls.Clear();
                tableLayoutPanelCriterias.RowCount = 0;
                tableLayoutPanelCriterias.RowStyles.Clear();

                // The lists already hold an entry for every remaining level, so AddCriteria
                // appends nothing to them and only recreates the rows.
                foreach (List<Member> memberInStack in _engine.SortingInfo.MembersByLevel)
                {
                    AddCriteria();
                }
            }
        }

        private void AddCriteria()
        {
            // From the second row on, static sorting is switched off on the control at cell (0,
            // 0), which is the first level's row.
            if (_lastLevel > 0)
            {
                SortingCriteriaUserControl lastControl = tableLayoutPanelCriterias.GetControlFromPosition(0, 0) as SortingCriteriaUserControl;
                if (lastControl != null)
                {
                    lastControl.DisableStatic();
                }
            }

            _lastLevel++;

            SortingCriteriaUserControl criteria = new SortingCriteriaUserControl();



            // Grows the engine lists only when this level has no entry yet. A new level gets an
            // empty member list and the ASCENDING_BUT_CHIERARCHY_BY_LEVEL mode, while a rebuild
            // reuses the stored entries. For example, adding level 1 to empty lists appends one of
            // each at index 0.
            if (_engine.SortingInfo.MembersByLevel.Count < _lastLevel)
                _engine.SortingInfo.MembersByLevel.Add(new List<Member>());

            if (_engine.SortingInfo.SortingModes.Count < _lastLevel)
                _engine.SortingInfo.SortingModes.Add(SORTING_MODE.ASCENDING_BUT_CHIERARCHY_BY_LEVEL);

            ConnectionManager.GetConnection(_application);


            // The row receives the very list instance stored in SortingInfo for its level, not a
            // copy.
            criteria.Init(_lastLevel, _engine.SortingInfo.MembersByLevel[_lastLevel - 1], _engine, this, true, _application);
            criteria.Dock = DockStyle.Fill;


            criteria.OnCriteriaRemoved += OnCriteriaRemoved;
            criteria.OnStaticCriteriaChanged += OnStaticCriteriaChanged;

            // A row style is added only when none exists yet for this level and is then
            // auto-sized; the control goes into column 0 at row _lastLevel - 1.
            if (tableLayoutPanelCriterias.RowStyles.Count < _lastLevel)
            {
                tableLayoutPanelCriterias.RowStyles.Add(new RowStyle());
            }
            tableLayoutPanelCriterias.RowStyles[_lastLevel - 1].Height = criteria.Height;
            tableLayoutPanelCriterias.RowStyles[_lastLevel - 1].SizeType = SizeType.AutoSize;
            tableLayoutPanelCriterias.Controls.Add(criteria, 0, _lastLevel - 1);
        }

        internal void Clean()
        {
            // The new delegate compares equal to the one subscribed in Init, so this removes it.
            // Once _engine is nulled below, handlers that read it must not run again.
            _engine.FilteringSortingRankingDeactivated -= new EventHandler(_engine_FilteringSortingRankingDeactivated);
            foreach (Control oneControl in tableLayoutPanelCriterias.Controls)
            {
                SortingCriteriaUserControl temp = oneControl as SortingCriteriaUserControl;
                if (temp != null)
                {
                    temp.OnCriteriaRemoved -= OnCriteriaRemoved;
                    temp.OnStaticCriteriaChanged -= OnStaticCriteriaChanged;
                    temp.Clean();
                }
            }

            tableLayoutPanelCriterias.Controls.Clear();

            _engine = null;
            _application = null;
        }
    }
}
