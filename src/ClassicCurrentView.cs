/*
 * Drives an Office command bar that shows one combo box per current-view dimension, each listing
 * that dimension's recently chosen members and then an entry that opens a member selector. The bar
 * is created once, then cleared and refilled. CreateItems fills a combo from the dimension's
 * recent-members list and records the first one in _currentMembers. A combo change either picks a
 * listed member or opens a member selector, the WPF one for large-volume applications and an older
 * tree dialog otherwise. Every path ends in SelectMember, which reorders the recent list, rebuilds
 * the combo and, through SelectMemberChanged, applies the member, raises the VBA hooks and
 * refreshes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CommonResources = FPMXLClient.Common.Properties.Resources;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.Migration;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

namespace FPMXLClient
{
    internal partial class ClassicCurrentView
    {
        /// <summary>
        /// Controls keyed by name; emptied together with the bar's controls in ClearCurrentView.
        /// </summary>
        private static Dictionary<string, Microsoft.Office.Core.CommandBarControl> _commandCVs = new Dictionary<string, Microsoft.Office.Core.CommandBarControl>();
        /// <summary>
        /// Maps a dimension ID to the member shown first in its combo, or to null when the
        /// dimension has no recent members; dimCombo_Change compares against it to ignore
        /// reselecting that member.
        /// </summary>
        private static Dictionary<string, Member> _currentMembers = new Dictionary<string, Member>();
        /// <summary>
        /// The bar is both looked up and created under this localized title, and the same name is
        /// used to get the graphics surface for measuring captions.
        /// </summary>
        private static string CV_TOOLBAR_ID = CommonResources.CurrentViewPaneTitle;
        private static Microsoft.Office.Core.CommandBar _currentViewBar = null;
        private static OlapApplication _previousApplication;
        private static Func<CurrentViewDimensionPreferences, int> vr;
        /// <summary>
        /// Reads and writes the bar directly, so CreateCurrentViewBar must have run first.
        /// </summary>
        public static bool Visible
        {
            get
            {
                return _currentViewBar.Visible;
            }
            set
            {
                _currentViewBar.Visible = value;
            }
        }

        /// <summary>
        /// Connection name for the active application, used when saving the current-view
        /// containers.
        /// </summary>
        private static string ConnectionName
        {
            get
            {
                return ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication();
            }
        }

        /// <summary>
        /// Null when no connection is active; the member-selection methods below use it to find the
        /// dimension preferences of the current view.
        /// </summary>
        private static OlapApplication ActiveApplication
        {
            get
            {
                if (ConnectionManager.HasActiveConnection())
                    return ConnectionManager.GetActiveConnection().GetActiveApplication();
                else
                    return null;
            }
        }
        public static void CreateCurrentViewBar(Microsoft.Office.Core.CommandBars cmdBars)
        {
           
            //deleteing the toolbar because when upgreding if user has version1 may be some button are missing
            
            try
            {
                // An existing bar with the same title is removed so it is rebuilt from scratch;
                // errors from the lookup or the delete are ignored.
                _currentViewBar = cmdBars[CV_TOOLBAR_ID];
                _currentViewBar.Delete();
                _currentViewBar = null;
            }
            catch
            {
              
            }
            if (_currentViewBar == null)
            {
                // Added at the top as a toolbar rather than a menu bar, and as temporary, so
                // Office does not keep it after the application closes.
                _currentViewBar = cmdBars.Add(CV_TOOLBAR_ID, Microsoft.Office.Core.MsoBarPosition.msoBarTop, false, true);
            
            }


            // Users cannot customize the bar, change its visibility themselves or dock it
            // vertically; Visible and VisibleToggle still change visibility from code.
            _currentViewBar.Protection = Microsoft.Office.Core.MsoBarProtection.msoBarNoCustomize
                                  | Microsoft.Office.Core.MsoBarProtection.msoBarNoChangeVisible
                                  | Microsoft.Office.Core.MsoBarProtection.msoBarNoVerticalDock;
        }

        /// <summary>
        /// Does nothing before the bar exists.
        /// </summary>
        public static void VisibleToggle()
        {
            if (_currentViewBar != null)
            {
                _currentViewBar.Visible = !_currentViewBar.Visible;
            }
        }

        /// <summary>
        /// Only acts with an active connection: user preferences are reloaded, the current-view
        /// preference is applied to the active application, and only then is the bar updated.
        /// </summary>
        public static void ChangeCurrentView()
        {
            if (ConnectionManager.HasActiveConnection())
            {
                // Mise à jour des UP
                UserPreferenceHelperBase.Load();

                //traitement CV
                ConnectionManager.GetActiveConnection().SetCurrentViewUserPreference(ActiveApplication);

                UpdateCurrentView(false);
            }
        }

        /// <summary>
        /// Empties both lookup tables, deletes every control on the bar and forgets the previous
        /// application, but keeps the bar; it is hidden only when unVisible is true. Nothing
        /// happens to the bar if it was never created.
        /// </summary>
        public static void ClearCurrentView(bool unVisible)
        {
            if (_currentViewBar != null)
            {

                _commandCVs.Clear();
                _currentMembers.Clear();
                //suppression des controles
                foreach (Microsoft.Office.Core.CommandBarControl commandBar in _currentViewBar.Controls)
                {
                    commandBar.Delete(Type.Missing);
                }

                  _previousApplication = null;
            }

            if (unVisible && _currentViewBar != null)
                _currentViewBar.Visible = false;
        }

        /// <summary>
        /// Key selector returning a dimension preference's Order; its signature matches the type of
        /// the vr field.
        /// </summary>
        static int vs(CurrentViewDimensionPreferences p) { return p.Order; }


        /// <summary>
        /// Rebuilds one combo from the dimension's recent members, then appends the open-more entry
        /// and selects item 1. Items are 1-based: with three recent members, items 1 to 3 are those
        /// members and item 4 is the entry, so ListCount is 4. With none, item 1 is the entry
        /// itself and ListCount is 1.
        /// </summary>
        private static void CreateItems(Microsoft.Office.Core.CommandBarComboBox Ctrl, CurrentViewDimensionPreferences DimensionPreferences)
        {
            //Nettoyage des valeurs 
            Ctrl.Clear();
          

            Ctrl.DescriptionText = String.Empty;

            Graphics g = ClassicalMenu.GetCommandBarGraphics(CV_TOOLBAR_ID);
            float maxLenghtCaption = 0;

            string accumulatedMembers = DimensionPreferences.Dimension.Caption;

            // The dimension's current member is reset before refilling, so it stays null when the
            // recent list is empty.
            if (!_currentMembers.ContainsKey(DimensionPreferences.Dimension.ID))
            {
                _currentMembers.Add(DimensionPreferences.Dimension.ID, null);
            }
            else
            {
                _currentMembers[DimensionPreferences.Dimension.ID] = null; ;
            }


            //Remplissage des sélections récentes
            foreach (Member m in DimensionPreferences.LastSelectedMembers.ToArray())
            {
                // Each item shows the member's display value, which is the display property when
                // one applies.
                string displayValue = GetDisplayValue(m, DimensionPreferences);

                Ctrl.AddItem(displayValue, Type.Missing);

                // The first display value becomes the combo's description text.
                if (String.IsNullOrEmpty(Ctrl.DescriptionText))
                {
                    Ctrl.DescriptionText = displayValue;
                }

                // Only the first recent member, the most recent one, is recorded as current.
                if (_currentMembers[DimensionPreferences.Dimension.ID] == null)
                {
                    _currentMembers[DimensionPreferences.Dimension.ID] = m;
                }

                // Tracks the widest member caption in the menu font for sizing the combo.
                SizeF sizeTmp = g.MeasureString(displayValue, SystemFonts.MenuFont);
                if (sizeTmp.Width > maxLenghtCaption)
                {
                    maxLenghtCaption = sizeTmp.Width;
                }
            }

            //Ajout de l'option de recherche
            Ctrl.AddItem(CommonResources.OpenMoreValues, Type.Missing);

            //Selectionne le premier membre si il existe, sinon le menu recherche
            Ctrl.ListIndex = 1;

            // The dimension caption and the open-more entry are measured too, so ResizeCombo
            // receives all three widths.
            SizeF sizeDim = g.MeasureString(accumulatedMembers, SystemFonts.MenuFont);
            SizeF sizeOpen = g.MeasureString(CommonResources.OpenMoreValues, SystemFonts.MenuFont);


            ClassicalMenu.ResizeCombo(Ctrl, sizeOpen.Width, sizeDim.Width, maxLenghtCaption);
        }
        #region MemberSelectors

        /// <summary>
        /// Returns the member caption unless a display property is set and gives a non-empty string
        /// for this member; a value that is not a string also falls back to the caption.
        /// </summary>
        private static string GetDisplayValue(Member member, CurrentViewDimensionPreferences DimensionPreferences)
        {
            string displayValue = member.Caption;

            if (DimensionPreferences.DisplayProperty != null)
            {
                string strProperty = member.GetDisplayPropertyValue(DimensionPreferences.DisplayProperty, ActiveApplication) as string;

                // Le membre possède la propriété active
                if (!String.IsNullOrEmpty(strProperty))
                {
                    displayValue = strProperty;
                }
            }
            return displayValue;
        }

        /// <summary>
        /// Moves the member to the front of the dimension's recent list, keeps at most five
        /// entries, rebuilds the combo and, when memberChanged is true, applies the new member.
        /// </summary>
        private static void SelectMember(Microsoft.Office.Core.CommandBarComboBox Ctrl, Member member, bool memberChanged)
        {
            //On retrouve les dimension préférences depuis l'id stocké dans le combo    
            CurrentViewDimensionPreferences DimensionPreferences =
                ActiveApplication.CurrentViewPreferences.DimensionPreferences.SingleOrDefault(d => d.Dimension.ID.Equals(Ctrl.Parameter));

            // Nothing changes if there is no member, or if no preference has a dimension ID equal
            // to the ID stored in the combo's Parameter.
            if (member == null || DimensionPreferences == null)
                return;
          
            // Recherche de la position existante du membre
            if(DimensionPreferences.LastSelectedMembers.Contains(member))
                DimensionPreferences.LastSelectedMembers.Remove(member);

            DimensionPreferences.LastSelectedMembers.Insert(0, member);


            // On supprime les membres en trop !
            if (DimensionPreferences.LastSelectedMembers.Count > 5)
            {
                // Example: [A,B,C,D,E] with D selected becomes [D,A,B,C,E]; with a new F it
                // becomes [F,A,B,C,D,E], and RemoveRange(5, 1) drops E.
                DimensionPreferences.LastSelectedMembers.RemoveRange(5, DimensionPreferences.LastSelectedMembers.Count - 5);
            }

            // Création des combos
            CreateItems(Ctrl, DimensionPreferences);

            if (memberChanged)
                SelectMemberChanged(DimensionPreferences);
        }

        /// <summary>
        /// Handles a choice in a dimension combo. Any item before the last is a recent member; the
        /// last item, where ListIndex equals ListCount, opens a member selector.
        /// </summary>
        private static void dimCombo_Change(Microsoft.Office.Core.CommandBarComboBox Ctrl)
        {
            //On retrouve les dimension préférences depuis l'id stocké dans le combo    
            CurrentViewDimensionPreferences DimensionPreferences =
                ActiveApplication.CurrentViewPreferences.DimensionPreferences.SingleOrDefault(d => d.Dimension.ID.Equals(Ctrl.Parameter));
            Member member;

            //Le choix est le « Apri steo Member selector…»?
            if (Ctrl.ListIndex != Ctrl.ListCount)
            {
                // ListIndex is 1-based, so item 2 maps to LastSelectedMembers[1]; this holds
                // because CreateItems filled the combo from this same list in order.
                member = DimensionPreferences.LastSelectedMembers[Ctrl.ListIndex - 1];

                // Choosing the member already shown first is ignored.
                if (_currentMembers.ContainsKey(DimensionPreferences.Dimension.ID) && _currentMembers[DimensionPreferences.Dimension.ID].Equals(member))
                    return;

                //On change le membre de la dimension
                SelectMember(Ctrl, member, true);
                return;
            }

            // Apri Member selector
            IConnection connection = ConnectionManager.GetActiveConnection();
            OlapApplication application = connection.GetActiveApplication();
            // The element given to the selector carries the dimension and, if set, its display
            // property.
            ReportManagerElement elem = new ReportManagerElement(
                DimensionPreferences.Dimension,
                HierarchyUsage.GenericApplicationMember,
                application);

            // Adding display property
            if(DimensionPreferences.DisplayProperty != null)
                elem.DisplayProperty = DimensionPreferences.DisplayProperty;

            // Large-volume applications use the WPF selector; the rest fall through to
            // ShowOldMemberSelector.
            if (application.IsBigVolume)
            {
                // The handler is attached only while the modal dialog is open, so display-property
                // changes made there are saved, and detached afterwards so repeated calls do not
                // stack handlers.
                WPFUILayer.View.Factories.MemberSelectorFactory.DisplayPropertyChanged += DisplayPropertyChanged;
                var tmpCellInfos = WPFUILayer.View.Factories.MemberSelectorFactory.ShowDialog(connection, application, elem, WPFUILayer.ViewModel.Options.MemberSelectorOptions.GetContextOptions(connection), null, null);
                WPFUILayer.View.Factories.MemberSelectorFactory.DisplayPropertyChanged -= DisplayPropertyChanged;

                if (tmpCellInfos == null || tmpCellInfos.Count == 0)
                {
                    // On cancel or an empty result the combo returns to item 1, so the open-more
                    // entry does not stay selected.
                    Ctrl.ListIndex = 1;
                    return;
                }
                else
                {
                    Member member2 = null;
                    try
                    {
                        // The chosen member is looked up by unique name; if that throws or returns
                        // null, the member is added to the application before it is selected.
                        member2 = application.GetMemberFromUniqueName(tmpCellInfos[0].GetMember(application).ID);
                    }
                    catch { }
                    finally
                    {
                        if (member2 == null)
                            application.AddMember(tmpCellInfos[0].GetMember(application));
                    }

                    // Only the first returned cell is used.
                    SelectMember(Ctrl, tmpCellInfos[0].GetMember(application), true);
                    return;
                }
            }
            // Apri the small tree
            ShowOldMemberSelector(connection, elem, Ctrl, DimensionPreferences);
        }

        /// <summary>
        /// Receives display-property changes from the WPF selector and stores them on the matching
        /// dimension's preferences, found by the event's dimension ID.
        /// </summary>
        private static void DisplayPropertyChanged(object sender, DisplayPropertyChangedEventArgs args)
        {
            IConnection oConnection = (sender as WPFUILayer.ViewModel.MainViewModel).Connection;
            Property propertyToDisplay = args.Property;

            //On retrouve les dimension préférences depuis l'id stocké dans le combo    
            CurrentViewDimensionPreferences DimensionPreferences = ActiveApplication.CurrentViewPreferences.DimensionPreferences.SingleOrDefault(
                d => d.Dimension.ID.Equals(args.Dimension.ID));

            IOlapApplication oOlapApplication = (sender as WPFUILayer.ViewModel.MainViewModel).Application;

            //Sauvegarde de la propriété d'affichage sélectionné
            Property newPropertyToDisplay = propertyToDisplay;

            // Preferences change and are saved only when the property differs. The caption
            // property clears the setting, so GetDisplayValue falls back to the member caption;
            // any other property is stored.
            if (newPropertyToDisplay != DimensionPreferences.DisplayProperty)
            {
                // Pas de propriété particulière pour l'affichage,
                if (newPropertyToDisplay.Name == Property.CaptionPropertyGUID)
                {
                    DimensionPreferences.DisplayProperty = null;
                }
                else
                {
                    DimensionPreferences.DisplayProperty = newPropertyToDisplay;
                }

                //Sauvegarde des préférences 
                UserPreferenceHelper.Save(oConnection.GetConnectionNameForActiveApplication(), oOlapApplication);
            }
        }

        /// <summary>
        /// Applies the head of the recent list, which SelectMember has just placed there, as the
        /// dimension's current-view member.
        /// </summary>
        private static void SelectMemberChanged(CurrentViewDimensionPreferences DimensionPreferences)
        {
            //On change le membre de la dimension
            Member selectedMember = DimensionPreferences.LastSelectedMembers.FirstOrDefault();
            if (!string.IsNullOrEmpty(selectedMember.ID))
            {
                // The before-change VBA hook can veto the change. When it does, nothing is
                // applied, but the refresh step below still runs.
                if (VbaEventCaller.BeforeCurrentViewChange())
                {
                    // The member is set at the PREF level, then the in-memory containers are
                    // saved, the Office side is notified and the after-change hook is raised, in
                    // that order.
                    selectedMember.Dimension.SetCurrentViewMemberId(OlapUtilities.CurrentViewUtilities.CurrentViewLevel.PREF, selectedMember.ID, ActiveApplication);

                    //Sauvegarde dans les conteners en mémoire de l'axe et de Ctrs_CurrentView
                    CurrentViewConteners.Save(OlapUtilities.CurrentViewUtilities.CurrentViewLevel.PREF, ConnectionName, ActiveApplication, null);
                    OfficeApplicationManager.OfficeApplication.CurrentViewChanged();
                    VbaEventCaller.AfterCurrentViewChange();
                }
            }

            //Rafraichissement des données
            IOfficeConnectionContainer activeConnectionContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
            // Refresh only happens when Office has an active connection container.
            if (activeConnectionContainer != null)
            {
                RefreshOptions();
            }
        }
        #endregion

        // evdre 
        private static void RefreshOptions()
        {
            if (UserPreferenceHelperBase.AutomaticRefresh)
                AddIn.ExecuteUICommand("RefreshDefaultButton");

            Microsoft.Office.Interop.Excel._Workbook workbook = OfficeApplicationManager.GetExcelActiveWorkbook();
            if (workbook != null)
            {
                EvdreManagement.Options.LegacyWorkbookOptions options = EvdreManagement.Options.LegacyWorkbookOptions.RetrieveFromWorkbook(workbook);
                if (options != null && options.ExpandOnCVChange)
                    AddIn.ExecuteUICommand("ExpandWorkbookEvdre");
            }
        }


        /// <summary>
        /// Opens the tree member selector for a dimension; on OK it stores any display-property
        /// change and applies the first selected member, and on cancel it resets the combo.
        /// </summary>
        private static void ShowOldMemberSelector(IConnection connection, ReportManagerElement elem, Microsoft.Office.Core.CommandBarComboBox Ctrl, CurrentViewDimensionPreferences DimensionPreferences)
        {
            // Apri the small tree
            using (UILayer.Forms.ReportManagerMemberSelectorDialog frm = new UILayer.Forms.ReportManagerMemberSelectorDialog(connection.GetActiveApplication(), HierarchyUsage.ReportManagerRow, elem, false))
            {
                // Preselects the most recent member, expanded to its siblings, so the dialog opens
                // on it.
                if (DimensionPreferences.LastSelectedMembers.Count > 0)
                    frm.MembersSelected.Add(UILayer.Classes.MemberSelectorResultHelper.Build(new CellInfo(DimensionPreferences.LastSelectedMembers[0], DynamicExpansionType.Sibling), elem.Application));

                if (UILayer.Classes.UIHelper.ShowDialog(frm, null, true) == DialogResult.OK)
                {
                    Property newPropertyToDisplay = frm.PropertyToDisplay;
                    // Same rule as in DisplayPropertyChanged: the caption property clears the
                    // setting, and preferences are saved only when the property differs.
                    if (newPropertyToDisplay != DimensionPreferences.DisplayProperty)
                    {
                        // Pas de propriété particulière pour l'affichage,
                        if (newPropertyToDisplay.Name == Property.CaptionPropertyGUID)
                        {
                            DimensionPreferences.DisplayProperty = null;
                        }
                        else
                        {
                            DimensionPreferences.DisplayProperty = newPropertyToDisplay;
                        }
                        //Sauvegarde des préférences 
                        UserPreferenceHelper.Save(connection.GetConnectionNameForActiveApplication(), connection.GetActiveApplication());
                    }

                    //On change le membre de la dimension
                    Member selectedMember = frm.MembersSelected.First().CellInfo.GetMember(elem.Application);
                    // The first selected member goes through SelectMember, as in the WPF path.
                    SelectMember(Ctrl, selectedMember, true);
                }
                else
                {
                    // On cancel the combo returns to item 1 rather than staying on the open-more
                    // entry.
                    Ctrl.ListIndex = 1;
                }
            }
        }
    }
}
