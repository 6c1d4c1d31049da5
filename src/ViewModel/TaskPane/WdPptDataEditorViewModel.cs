/*
 * Backs the Word and PowerPoint data selection editor, where the linked selection is in one of
 * three modes: a list of members, a favorite name, or a context member, which is a dimension
 * display property read from a favorite or from the current view. UpdateSelectedMembers,
 * SetFavoriteName and InitializeSelectedContextMember each switch to their mode and reset the
 * state the other modes use. The link commands resolve the active Word or PowerPoint container and
 * its open connection, show a dialog, pass the choice to the container, and then reload this view
 * model from what the container returns. IsComment decides whether a member link opens the comment
 * dialog or the data dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;
using GalaSoft.MvvmLight.Command;
using FPMXLClient.Office;
using FPMXLClient.Common;
using System.Windows.Input;
using WPFUILayer.ViewModel;
using System.Collections.ObjectModel;

namespace FPMXLClient.ViewModel.TaskPane
{
    /// <summary>
    /// MVVM ViewModel for the data selection editor in MS Word and MS PowerPoint
    /// </summary>
    public class WdPptDataEditorViewModel : EPMViewModelBase
    {
        /// <summary>
        /// The setter also raises NoMembers and IsListMember because both are computed from this
        /// collection. SetFavoriteName and InitializeSelectedContextMember set it to null.
        /// </summary>
        private ObservableCollection<Member> _listMembers = new ObservableCollection<Member>();
        public ObservableCollection<Member> ListMembers
        {
            get { return _listMembers; }
            set
            {
                this.SetProperty<ObservableCollection<Member>>(() => this.ListMembers, ref _listMembers, value);
                this.RaisePropertyChanged(() => this.NoMembers);
                this.RaisePropertyChanged(() => this.IsListMember);
            }
        }

        /// <summary>
        /// A favorite always means members exist. Otherwise this is true when the list is null or
        /// empty and the editor is not in context mode, or is in context mode without a stored
        /// dimension or property. Example: FavoriteName "", ListMembers null, IsContextMember true,
        /// with both _dimension and _property set, gives false.
        /// </summary>
        public bool NoMembers
        {
            get
            {
                if (IsFavorite) { return false; }

                if ((ListMembers == null) || (ListMembers.Count() == 0))
                {
                    if ((IsContextMember == false) || (IsContextMember && ((_dimension == null) || (_property == null))))
                        return true;
                }

                return false;
            }
        }

        private string _favoriteName;
        /// <summary>
        /// An empty FavoriteName counts as no favorite, which is how the other modes clear it.
        /// </summary>
        public bool IsFavorite { get { return String.IsNullOrEmpty(FavoriteName) == false; } }
        public bool IsListMember { get { return (((ListMembers != null) && (ListMembers.Count > 0))); } }
        public string FavoriteName
        {
            get { return _favoriteName; }
            set
            {
                this.SetProperty<string>(() => this.FavoriteName, ref _favoriteName, value);
                this.RaisePropertyChanged(() => this.IsFavorite);
                this.RaisePropertyChanged(() => this.NoMembers);
            }
        }

        private OlapApplication _application;
        public OlapApplication Application
        {
            get { return _application; }
            set
            {
                this.SetProperty<OlapApplication>(() => this.Application, ref _application, value);
            }
        }

        private bool _isComment;
        public bool IsComment
        {
            get { return _isComment; }
            set
            {
                this.SetProperty<bool>(() => this.IsComment, ref _isComment, value);
            }
        }

        private bool _isContextMember;
        public bool IsContextMember
        {
            get { return _isContextMember; }
            set
            {
                this.SetProperty<bool>(() => this.IsContextMember, ref _isContextMember, value);
            }
        }

        private string _ContextMember;
        public string ContextMember
        {
            get { return _ContextMember; }
            set
            {
                this.SetProperty<string>(() => this.ContextMember, ref _ContextMember, value);
            }
        }

        private string _caption;
        public string Caption
        {
            get { return _caption; }
            set
            {
                this.SetProperty<string>(() => this.Caption, ref _caption, value);
            }
        }

        /// <summary>
        /// New selection!
        /// </summary>
        /// <param name="lstMems"></param>
        public void UpdateSelectedMembers(List<Member> lstMems, OlapApplication app)
        {
            // The list is copied into a new collection, so later changes to lstMems do not appear
            // in the editor.
            this.ListMembers = new ObservableCollection<Member>(lstMems);
            this.Application = app;
            this.FavoriteName = String.Empty;
            this.IsContextMember = false;
        }

        /// <summary>
        /// Favorite mode: the member list becomes null, so IsListMember turns false and NoMembers
        /// turns false through IsFavorite.
        /// </summary>
        public void SetFavoriteName(string favName)
        {
            this.FavoriteName = favName;
            this.ListMembers = null;
            this.IsContextMember = false;
        }

        /// <summary>
        /// Does nothing when the parameter is not a string or is empty.
        /// </summary>
        private void EditFavorite(object param)
        {
            string FavoriteName = param as string;
            if (String.IsNullOrEmpty(FavoriteName)) { return; }

            AddIn.OpenSelectedFavoriteName(FavoriteName);
        }

        /// <summary>
        /// Stored so that NoMembers can test context mode and the context dialog can open with the
        /// current choice preselected.
        /// </summary>
        private Dimension _dimension;
        private Property _property;
        private string _contextfavoriteName;

        public void InitializeSelectedContextMember(Dimension dimension, Property property, string favoriteName, OlapApplication application)
        {
            // Preconditions: dimension and property must be non-null, and the property must be one
            // of the dimension's display properties.
            if (dimension == null || property == null) { throw new ArgumentNullException(); }
            if (dimension.DisplayProperties.Contains(property) == false) { throw new ArgumentException(); } // property not in properties of dimension.

            _dimension = dimension;
            _property = property;
            _contextfavoriteName = favoriteName;

            Caption = dimension.Caption;
            // Example: a dimension captioned "Entity" with favorite "F1" gives the caption "Entity
            // (F1)".
            if (String.IsNullOrEmpty(favoriteName) == false) { Caption = Caption + " (" + favoriteName + ")"; }

            Member contextMember = null;
            // The favorite's member for this dimension is preferred when the favorite is found.
            if (String.IsNullOrEmpty(favoriteName) == false)
            {
                OlapUtilities.CurrentViewUtilities.EpmCurrentViewFavorite favorite = null;
                if (application.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favoriteName, out favorite))
                {
                    contextMember = favorite.GetDimensionMember(dimension);
                }
            }

            // Falls back to the derived current-view member when no favorite is given, the
            // favorite is not found, or it yields no member for this dimension.
            if (contextMember == null) { contextMember = dimension.GetCurrentViewMember(OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Derived, application); }

            // The "as string" cast gives null when the property value is not a string.
            this.ContextMember = (contextMember.GetPropertyValue(property, application)) as string;

            this.IsContextMember = true;
            this.IsComment = false;

            // These are assigned last because their setters raise NoMembers, and that must happen
            // after IsContextMember and the stored dimension and property are in place; the
            // IsContextMember setter raises no NoMembers notification of its own.
            this.ListMembers = null;
            this.FavoriteName = String.Empty;
        }

        private RelayCommand<Member> _linkCommand;
        public ICommand LinkCommand
        {
            get
            {
                // Created on first access, and the same instance is returned afterwards.
                if (_linkCommand == null) { _linkCommand = new RelayCommand<Member>((Member member) => this.lnkMember_Click(member)); }
                return _linkCommand;
            }
        }

        private RelayCommand _linkContextMemberCommand;
        public ICommand LinkContextMemberCommand
        {
            get
            {
                if (_linkContextMemberCommand == null) { _linkContextMemberCommand = new RelayCommand(() => this.lnkContextMember_Click()); }
                return _linkContextMemberCommand;
            }
        }

        private RelayCommand<string> _editFavoriteCommand;
        public ICommand EditFavoriteCommand
        {
            get
            {
                if (_editFavoriteCommand == null) { _editFavoriteCommand = new RelayCommand<string>((string favoriteName) => this.EditFavorite(favoriteName)); }
                return _editFavoriteCommand;
            }
        }

        /// <summary>
        /// Returns quietly when there is no Word or PowerPoint container, no context connection
        /// descriptor, or the connection is not open. The descriptor is made active before
        /// HasActiveConnection is checked.
        /// </summary>
        private void lnkContextMember_Click()
        {
            var container = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as IWordAndPptContainer;
            if (container == null) { return; }

            ConnectionDescriptor connDescriptor = container.ConnectionDescrForSelectedContext();
            if ((connDescriptor == null) || (Connection.ConnectionManager.IsConnectionOpened(connDescriptor) == false)) { return; }

            Connection.ConnectionManager.SetActiveConnectionDescriptor(connDescriptor);
            if (Connection.ConnectionManager.HasActiveConnection())
            {
                Connection.IConnection conn = Connection.ConnectionManager.GetConnection(connDescriptor);
                OlapApplication app = conn.GetActiveApplication();

                using (UILayer.UI.Forms.CurrentView.ContextMemberDisplayPropertySelectionForm dlg = new UILayer.UI.Forms.CurrentView.ContextMemberDisplayPropertySelectionForm())
                {
                    dlg.SetSelection(app, _dimension, _property, _contextfavoriteName);
                    if (UILayer.Classes.UIHelper.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The container is updated first and this view model is rebuilt second,
                        // both from the dialog's choices. InitializeSelectedContextMember throws
                        // if the dialog returns a null dimension or property, or a property that
                        // is not in the dimension's display properties.
                        container.ChangeContextMember(dlg.SelectedDimension, dlg.SelectedProperty, dlg.SelectedFavorite, app);

                        this.InitializeSelectedContextMember(dlg.SelectedDimension, dlg.SelectedProperty, dlg.SelectedFavorite, app);
                    }
                }
            }
        }

        /// <summary>
        /// IsComment chooses between the comment dialog and the data dialog for the same member
        /// link.
        /// </summary>
        private void lnkMember_Click(object param)
        {
            if (IsComment) { ChangeCommentMember(param); }
            else { ChangeDataMember(param); }
        }

        private void ChangeDataMember(object param)
        {
            Member member1 = param as Member;
            // Passed to the legacy dialog as the starting element: the member's dimension when the
            // application can mix hierarchy members, otherwise its hierarchy, and null when the
            // parameter is not a Member.
            Element dimension = (member1 == null) ? null : (this.Application.CanMixHierarchyMembers ? (Element)member1.Dimension : member1.Hierarchy);

            IWordAndPptContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as IWordAndPptContainer;
            if (container == null) { return; }

            ConnectionDescriptor connDescriptor = container.ConnectionDescrForSelectedData();
            if ((connDescriptor == null) || (Connection.ConnectionManager.IsConnectionOpened(connDescriptor) == false)) { return; }

            Connection.ConnectionManager.SetActiveConnectionDescriptor(connDescriptor);
            if (Connection.ConnectionManager.HasActiveConnection())
            {
                Connection.IConnection conn = Connection.ConnectionManager.GetConnection(connDescriptor);
                OlapApplication app = conn.GetActiveApplication();
                // Passed by reference to the WPF selector; a non-empty value after the dialog
                // means a favorite was chosen there.
                string currentFavorite = this.FavoriteName;

                // multi dimension member selector
                if (app.UseWpfMemberSelector)
                {
                    WPFUILayer.ViewModel.Options.MultiDimensionMemberSelectorOptions.GetWordMode(conn);
                    // A null member list is passed as an empty list here, while the legacy dialog
                    // receives null.
                    List<Element> elements = WPFUILayer.View.Factories.InsertDataSelectorFactory.ShowDialog<List<Element>>(conn, app, this.ListMembers == null ? new List<Member>() : this.ListMembers.ToList(), ref currentFavorite);

                    List<Member> selectedMembers = null;
                    // A chosen favorite takes precedence over selected elements. If the favorite
                    // is empty and elements is null, neither the container nor this view model
                    // changes.
                    if (!String.IsNullOrEmpty(currentFavorite))
                    {
                        selectedMembers = container.ChangeDataOrComment(currentFavorite);
                        this.SetFavoriteName(currentFavorite);
                    }
                    else if (elements != null)
                    {
                        selectedMembers = container.ChangeDataOrComment(elements);
                        // The view model is reloaded from the members the container returns, not
                        // directly from the dialog's elements.
                        this.UpdateSelectedMembers(selectedMembers, app);
                    }
                }
                else
                {
                    // legacy member selector
                    using (UILayer.Forms.InsertDataDialog dlg = new UILayer.Forms.InsertDataDialog())
                    {
                        dlg.Init(app, dimension, this.ListMembers == null ? null : this.ListMembers.ToList(), currentFavorite);
                        if (UILayer.Classes.UIHelper.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
                        {
                            List<Member> selectedMembers = null;
                            if (!String.IsNullOrEmpty(dlg.SelectedFavorite))
                            {
                                selectedMembers = container.ChangeDataOrComment(dlg.SelectedFavorite);
                                this.SetFavoriteName(dlg.SelectedFavorite);
                            }
                            else
                            {
                                // Only the selected items that are Element instances are passed to
                                // the container.
                                List<Element> elements = dlg.SelectedMembers.OfType<Element>().ToList();
                                selectedMembers = container.ChangeDataOrComment(elements);
                                this.UpdateSelectedMembers(selectedMembers, app);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the legacy data path but takes the connection descriptor for the selected
        /// comment and opens the dialog in comment mode.
        /// </summary>
        private void ChangeCommentMember(object param)
        {
            Member member = param as Member;
            Element dimension = (member == null) ? null : (this.Application.CanMixHierarchyMembers ? (Element)member.Dimension : member.Hierarchy);

            IWordAndPptContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as IWordAndPptContainer;
            if (container == null) { return; }

            ConnectionDescriptor connDescriptor = container.ConnectionDescrForSelectedComment();
            if ((connDescriptor == null) || (Connection.ConnectionManager.IsConnectionOpened(connDescriptor) == false)) { return; }

            Connection.ConnectionManager.SetActiveConnectionDescriptor(connDescriptor);
            if (Connection.ConnectionManager.HasActiveConnection())
            {
                Connection.IConnection conn = Connection.ConnectionManager.GetConnection(connDescriptor);
                OlapApplication app = conn.GetActiveApplication();
                string currentFavorite = this.FavoriteName;

                // note: always legacy member selector (no multi dim mem sel currently supports comment select)
                using (UILayer.Forms.InsertDataDialog dlg = new UILayer.Forms.InsertDataDialog(true))
                {
                    dlg.Init(app, dimension, this.ListMembers == null ? null : this.ListMembers.ToList(), currentFavorite);
                    if (UILayer.Classes.UIHelper.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
                    {
                        List<Member> selectedMembers = null;
                        if (!String.IsNullOrEmpty(dlg.SelectedFavorite))
                        {
                            selectedMembers = container.ChangeDataOrComment(dlg.SelectedFavorite);
                            this.SetFavoriteName(dlg.SelectedFavorite);
                        }
                        else
                        {
                            List<Element> elements = dlg.SelectedMembers.OfType<Element>().ToList();
                            selectedMembers = container.ChangeDataOrComment(elements);
                            this.UpdateSelectedMembers(selectedMembers, app);
                        }
                    }
                }
            }
        }
    }
}
