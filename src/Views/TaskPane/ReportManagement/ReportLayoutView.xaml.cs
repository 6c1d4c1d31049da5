/*
 * Runs a custom drag and drop between the dimension tree and the page header, row and column
 * lists, with a floating DraggedAdorner as the drag preview. OnMouseMove starts a drag from a
 * selected, draggable item: it creates the adorner, records where the drag began and calls
 * DragDrop.DoDragDrop. While that call runs, OnGiveFeedback keeps the ViewModel's IsOver flags
 * current, moves the adorner and switches its template. OnQueryContinueDrag watches for the left
 * button being released and hands the dragged element to the matching Drop method. The adorner and
 * the IsOver flags live on the ViewModel, and every step reads and resets them there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Controls;
using WPFUILayer.DragDrop;
using WPFUILayer.ViewModel.ReportManagement;
using WPFUILayer.Helpers;
using FPMXLClient.Logging;
using WPFUILayer.Extensions;
using FPMXLClient.TaskPane.ReportManagement;


namespace FPMXLClient.Views.TaskPane.ReportManagement
{
    /// <summary>
    /// Interaction logic for ReportLayoutView.xaml
    /// </summary>
    public partial class ReportLayoutView : UserControl
    {
        /// <summary>
        /// The three templates are registered with no metadata, so each stays null until a value is
        /// set on the control. The adorner is created with DragDropMoveTemplate and is switched
        /// between it and DragDropNoneTemplate during the drag.
        /// </summary>
        public static readonly DependencyProperty DragDropMoveTemplateProperty = DependencyProperty.Register("DragDropMoveTemplate", typeof(DataTemplate), typeof(ReportLayoutView), null);
        public static readonly DependencyProperty DragDropNoneTemplateProperty = DependencyProperty.Register("DragDropNoneTemplate", typeof(DataTemplate), typeof(ReportLayoutView), null);
        public static readonly DependencyProperty DragDropMoveStaticTemplateProperty = DependencyProperty.Register("DragDropMoveStaticTemplate", typeof(DataTemplate), typeof(ReportLayoutView), null);


        /// <summary>
        /// Returns null when DataContext is not a ReportLayoutViewModel. The handlers below
        /// dereference it without a check, so the view model must be in place before any mouse or
        /// drag event arrives.
        /// </summary>
        public ReportLayoutViewModel ViewModel
        {
            get { return this.DataContext as ReportLayoutViewModel; }
        }

        public ReportLayoutView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Get or sets the Dragged adorner for the current drag first time(the one that follows the mouse)
        /// </summary>
        public DataTemplate DragDropMoveTemplate
        {
            get { return (DataTemplate)GetValue(DragDropMoveTemplateProperty); }
            set { SetValue(DragDropMoveTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the dragged adorner template for the case of not drag drop possible 
        /// </summary>
        public DataTemplate DragDropNoneTemplate
        {
            get { return (DataTemplate)GetValue(DragDropNoneTemplateProperty); }
            set { SetValue(DragDropNoneTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the dragged Adorner template of Move for page header,row,column static 
        /// </summary>
        public DataTemplate DragDropMoveStaticTemplate
        {
            get { return (DataTemplate)GetValue(DragDropMoveStaticTemplateProperty); }
            set { SetValue(DragDropMoveStaticTemplateProperty, value); }
        }

        #region DragDrop Handling

        /// <summary>
        /// Handles the preview dragging over dimension.
        /// </summary>
        private void PreviewDragOverDimension(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the preview dragging over pageheader.
        /// </summary>
        private void PreviewDragOverPageHeader(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the preview dragging over row.
        /// </summary>
        private void PreviewDragOverRow(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the preview dragging over column.
        /// </summary>
        private void PreviewDragOverColumn(object sender, DragEventArgs e)
        {
        }


        /// <summary>
        /// Handles the dragging enter dimension.
        /// </summary>
        private void DimensionDragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the dragging enter pageheader.
        /// </summary>
        private void PageHeaderDragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the dragging enter row.
        /// </summary>
        private void RowDragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the dragging enter column.
        /// </summary>
        private void ColumnDragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the dragging leave dimension.
        /// </summary>
        private void DimensionDragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the dragging leave pageheader.
        /// </summary>
        private void PageHeaderDragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the dragging leave row.
        /// </summary>
        private void RowDragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the dragging leave column.
        /// </summary>
        private void ColumnDragLeave(object sender, DragEventArgs e)
        {
        }


        /// <summary>
        /// Handles the dragging over the whole drag enabled window.
        /// </summary>
        public void TopLevelGridDragOver(object sender, DragEventArgs e)
        {
            // Keeps the adorner under the pointer by measuring the drag position relative to the
            // element the adorner decorates.
            if (this.ViewModel.DraggedAdorner != null)
            {
                ((DraggedAdorner)this.ViewModel.DraggedAdorner).SetPosition(e.GetPosition(((DraggedAdorner)this.ViewModel.DraggedAdorner).AdornedElement));
            }

            // Marking the event handled stops the DragOver from reaching handlers further up the
            // tree that do not ask for handled events.
            e.Handled = true;
        }

        /// <summary>
        /// Handles the drop pageheader.
        /// </summary>
        private void PageHeaderDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the drop row.
        /// </summary>
        private void RowDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the drop dimension.
        /// </summary>
        private void DimensionDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handles the drop column.
        /// </summary>
        private void ColumnDrop(object sender, DragEventArgs e)
        {
        }

        private void TopLevelDrop(object sender, DragEventArgs e)
        {
        }

        private ElementContainerViewModel GetDragData(IDataObject dataObject)
        {
            return dataObject.GetData(typeof(ElementContainerViewModel).FullName) as ElementContainerViewModel;
        }

        #endregion

        // This event happens continually as the drag drop is taking place.
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);
            // The adorner is null when no drag was started by OnMouseMove, or after a drop or
            // cleanup has already detached it, so there is nothing to update.
            if (this.ViewModel.DraggedAdorner == null)
            {
                return;
            }
            Point p;//drag
            // p receives the pointer position and is used to place the adorner. The IsOver flags
            // are worked out only while the pointer is inside TopLevelGrid.
            if (WpfUIHelper.IsMouseOverDragIndependent(TopLevelGrid, out p))
            {
                Point p1;//ovr
                // Each flag is tested on its own, so more than one could be true at once.
                // OnQueryContinueDrag settles this by checking dimension, then page header, then
                // column, then row.
                this.ViewModel.IsOverDimension = WpfUIHelper.IsMouseOverDragIndependent(DimensionTree, out p1);
                this.ViewModel.IsOverPageHeader = WpfUIHelper.IsMouseOverDragIndependent(PageHeaderControl, out p1);
                this.ViewModel.IsOverColumn = WpfUIHelper.IsMouseOverDragIndependent(ColumnControl, out p1);
                this.ViewModel.IsOverRow = WpfUIHelper.IsMouseOverDragIndependent(RowControl, out p1);

                this.ViewModel.DraggedAdorner.Visibility = Visibility.Visible;
                this.ViewModel.DraggedAdorner.SetPosition(p);

                // The preview depends only on whether the pointer is over one of the four areas.
                // The target's own drop rules are applied later, when the drop happens.
                if (this.ViewModel.IsOverDimension || this.ViewModel.IsOverPageHeader ||
                    this.ViewModel.IsOverColumn || this.ViewModel.IsOverRow)
                {
                    this.ViewModel.DraggedAdorner.UpdateTemplate(this.DragDropMoveTemplate);
                }
                else
                {
                    this.ViewModel.DraggedAdorner.UpdateTemplate(this.DragDropNoneTemplate);
                }

            }
            else
            {
                // Outside the grid, the adorner is hidden and every IsOver flag is cleared, so
                // releasing the button there reaches no Drop method.
                this.ViewModel.DraggedAdorner.Visibility = Visibility.Hidden;
                this.ViewModel.IsOverDimension = false;
                this.ViewModel.IsOverPageHeader = false;
                this.ViewModel.IsOverColumn = false;
                this.ViewModel.IsOverRow = false;
            }
            e.Handled = true;

        }

        // This event happens continually as the drag drop is taking place.
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            base.OnQueryContinueDrag(e);

            //If the left button is up, we finish the drag drop
            if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) == 0)
            {
                // Only the first true flag in this order gets the drop. For example, if both
                // IsOverPageHeader and IsOverRow are true, only PageHeaderDrop runs.
                if (this.ViewModel.IsOverDimension)
                {
                    DimensionDrop(this.ViewModel.DraggedAdorner.DragDropData as ElementContainerViewModel);
                }
                else if (this.ViewModel.IsOverPageHeader)
                {
                    PageHeaderDrop(this.ViewModel.DraggedAdorner.DragDropData as ElementContainerViewModel);
                }
                else if (this.ViewModel.IsOverColumn)
                {
                    ColumnDrop(this.ViewModel.DraggedAdorner.DragDropData as ElementContainerViewModel);
                }
                else if (this.ViewModel.IsOverRow)
                {
                    RowDrop(this.ViewModel.DraggedAdorner.DragDropData as ElementContainerViewModel);
                }

                // This cleanup runs after any release, whether or not a drop was accepted. It goes
                // through ThreadHelper.DelayExecute with a zero delay rather than being called
                // inline, as the Escape branch does.
                ThreadHelper.DelayExecute(() =>
                {
                    this.CleanDragDrop();
                }, TimeSpan.FromSeconds(0));
            }

            //Clean the Drag and Drop if escape is pressed
            if (e.EscapePressed)
            {
                // Escape ends the drag with no Drop call at all: the adorner is detached and the
                // flags are cleared.
                this.CleanDragDrop();
            }

        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                base.OnMouseMove(e);
                // A drag can only begin while the left button is held during the move.
                if ((e.LeftButton != MouseButtonState.Pressed))
                {
                    return;
                }
                // Only a TextBlock under the pointer can start a drag. Its DataContext supplies
                // the element being dragged.
                TextBlock textBlock = e.OriginalSource as TextBlock;

                if (textBlock == null)
                {
                    return;
                }
                
                ElementContainerViewModel elementContainerViewModel = textBlock.DataContext as ElementContainerViewModel;
                bool isDimension = false;
                bool isSelectedItem = false;
                // If a TreeView is found among the ancestors, the item counts as coming from the
                // dimension tree. Selection is then compared against that tree's SelectedItem.
                TreeView treeView = UIHelper.FindVisualParent<TreeView>(textBlock);
                if (treeView != null)
                {
                    isDimension = true;
                    isSelectedItem = treeView.SelectedItem != null && treeView.SelectedItem.Equals(textBlock.DataContext);
                }
                else
                {
                    ListBox listBox = UIHelper.FindVisualParent<ListBox>(textBlock);
                    // Otherwise the nearest ListBox ancestor decides whether the item is selected.
                    // If there is no ListBox, the item counts as not selected and no drag starts.
                    isSelectedItem = listBox != null && listBox.SelectedItem != null && listBox.SelectedItem.Equals(textBlock.DataContext);
                }

                // The last test keeps a second drag from starting while an adorner already exists.
                // Mouse moves keep arriving during a drag, and each would otherwise start another
                // one.
                if (elementContainerViewModel == null || !isSelectedItem || !IsElementDragableToUsage(elementContainerViewModel, isDimension)
                    || this.ViewModel.DraggedAdorner != null)
                {
                    return;
                }

                //Create the Adorner template
                this.ViewModel.ReportAdornerLayer = AdornerLayer.GetAdornerLayer(TopLevelGrid);
                // The adorner keeps the element as its DragDropData. OnQueryContinueDrag later
                // reads it back from there, not from the DataObject.
                this.ViewModel.DraggedAdorner = new DraggedAdorner(elementContainerViewModel, this.DragDropMoveTemplate,
                    this.TopLevelGrid, this.ViewModel.ReportAdornerLayer);

                //Update the IsDraggedOver state base on the mouse position
                UpdateIsMouseOverStateFromMousePosition();

                // The IsOver flags are refreshed just before this call. Whatever
                // GetCurrentDropType reads on the view model therefore describes where the drag
                // starts, and the Drop methods later use it as the source.
                this.ViewModel.DraggedAdorner.SourceType = this.ViewModel.GetCurrentDropType();
                // The element is stored under its type's full name as the format key.
                DataObject data = new DataObject(typeof(ElementContainerViewModel).FullName, elementContainerViewModel, true);
                //Set text for drag and drop outside the Pane
                string memberId = DimensionTreeView.GetMemberIdForDragDropOutOfPane(elementContainerViewModel.ReportManagerElement);
                // Plain text is added only for an element with a non-empty member id whose usage
                // is HierarchyNone. This lets a drop outside the pane receive the member id as
                // text.
                if (!String.IsNullOrEmpty(memberId) && elementContainerViewModel.ReportManagerElement.Usage == HierarchyUsage.HierarchyNone)
                {
                    data.SetText(memberId);
                }

                // DoDragDrop does not return until the drag ends. OnGiveFeedback and
                // OnQueryContinueDrag are raised repeatedly while it runs.
                DragDrop.DoDragDrop(textBlock, data, DragDropEffects.Move);
            }
            catch (Exception exc)
            {
                // Any exception while starting a drag is logged and not rethrown, so the mouse
                // move simply produces no drag.
                Logger.Error(LoggingCategory.WPFUILayer, exc);
            }

        }

        /// <summary>
        /// Sets the four IsOver flags from the current pointer position. OnMouseMove calls it once,
        /// so the flags are already correct before the first feedback event.
        /// </summary>
        private void UpdateIsMouseOverStateFromMousePosition()
        {
            Point p;//ovr
            this.ViewModel.IsOverDimension = WpfUIHelper.IsMouseOverDragIndependent(DimensionTree, out p);
            this.ViewModel.IsOverPageHeader = WpfUIHelper.IsMouseOverDragIndependent(PageHeaderControl, out p);
            this.ViewModel.IsOverColumn = WpfUIHelper.IsMouseOverDragIndependent(ColumnControl, out p);
            this.ViewModel.IsOverRow = WpfUIHelper.IsMouseOverDragIndependent(RowControl, out p);
        }

        #region private methods
        private void DimensionDrop(ElementContainerViewModel elementContainerViewModel)
        {
            // A null SourceType means no drag origin was recorded, so the drop is ignored and the
            // adorner is left for CleanDragDrop.
            if (elementContainerViewModel == null || this.ViewModel.DraggedAdorner == null || this.ViewModel.DraggedAdorner.SourceType == null)
            {
                return;
            }
            // Here the source is taken from the element's current usage, not from the adorner's
            // SourceType. This is also the only target whose drop skips the
            // IsElementDragableToUsage test.
            DropType type = DropTypeHelper.ToHierarchyUsage(elementContainerViewModel.ReportManagerElement.Usage);
            // The adorner is detached and cleared before the view model is called. After that,
            // OnGiveFeedback returns early and CleanDragDrop only resets the flags.
            this.ViewModel.DraggedAdorner.Detach();
            this.ViewModel.DraggedAdorner = null;
            this.ViewModel.Drop(type, DropType.Dimension, elementContainerViewModel, null);
        }

        private void PageHeaderDrop(ElementContainerViewModel elementContainerViewModel)
        {
            // The permission test uses HierarchyUsage.HierarchyPage. An item already in the page
            // header is refused, so moving it within the page header does nothing.
            if (elementContainerViewModel == null || this.ViewModel.DraggedAdorner == null || 
                this.ViewModel.DraggedAdorner.SourceType == null || !IsElementDragableToUsage(elementContainerViewModel, HierarchyUsage.HierarchyPage))
            {
                return;
            }

            // The cast is safe to make here, because the guard above has already ruled out a null
            // SourceType.
            DropType type = (DropType)this.ViewModel.DraggedAdorner.SourceType;

            this.ViewModel.DraggedAdorner.Detach();
            this.ViewModel.DraggedAdorner = null;

            // The item is looked up at the pointer position as it is at drop time. The adorner has
            // already been detached by this point.
            ElementContainerViewModel dropToViewModel = GetContainerViewModelMouseIsOver(PageHeaderControl);
            // The order of the item under the pointer becomes the drop anchor. For example,
            // releasing over an item with Order 2 passes 2, and releasing over empty space or the
            // list border passes null.
            int? dropAfterOrder = dropToViewModel == null ? null : (int?)dropToViewModel.Order;
            this.ViewModel.Drop(type, DropType.PageHeader, elementContainerViewModel, dropAfterOrder);

        }

        /// <summary>
        /// Follows the same steps as PageHeaderDrop, but tests against HierarchyRow. Moving an item
        /// within the row list is therefore allowed.
        /// </summary>
        private void RowDrop(ElementContainerViewModel elementContainerViewModel)
        {
            if (elementContainerViewModel == null || this.ViewModel.DraggedAdorner == null || 
                this.ViewModel.DraggedAdorner.SourceType == null || !IsElementDragableToUsage(elementContainerViewModel, HierarchyUsage.HierarchyRow))
            {
                return;
            }

            DropType type = (DropType)this.ViewModel.DraggedAdorner.SourceType;

            this.ViewModel.DraggedAdorner.Detach();
            this.ViewModel.DraggedAdorner = null;
            ElementContainerViewModel dropToViewModel = GetContainerViewModelMouseIsOver(RowControl);
            int? dropAfterOrder = dropToViewModel == null ? null : (int?)dropToViewModel.Order;
            this.ViewModel.Drop(type, DropType.Row, elementContainerViewModel, dropAfterOrder);
        }

        /// <summary>
        /// Follows the same steps as PageHeaderDrop, but tests against HierarchyColumn and uses
        /// ColumnControl to find the anchor item.
        /// </summary>
        private void ColumnDrop(ElementContainerViewModel elementContainerViewModel)
        {
            if (elementContainerViewModel == null || this.ViewModel.DraggedAdorner == null || 
                this.ViewModel.DraggedAdorner.SourceType == null || !IsElementDragableToUsage(elementContainerViewModel, HierarchyUsage.HierarchyColumn))
            {
                return;
            }

            DropType type = (DropType)this.ViewModel.DraggedAdorner.SourceType;
            this.ViewModel.DraggedAdorner.Detach();
            this.ViewModel.DraggedAdorner = null;

            ElementContainerViewModel dropToViewModel = GetContainerViewModelMouseIsOver(ColumnControl);
            int? dropAfterOrder = dropToViewModel == null ? null : (int?)dropToViewModel.Order;
            this.ViewModel.Drop(type, DropType.Column, elementContainerViewModel, dropAfterOrder);
        }

        /// <summary>
        /// Takes the screen pointer position from WpfUIHelper and converts it into the list's own
        /// coordinates, so the hit test works even while the pointer is captured by a drag.
        /// </summary>
        private static ElementContainerViewModel GetContainerViewModelMouseIsOver(ListBox listBox)
        {
            Point p = listBox.PointFromScreen(WpfUIHelper.GetScreenMousePosition());
            var element = listBox.InputHitTest(p) as DependencyObject;
            if (element == null) 
                return null;
            // The hit element is usually part of an item's template. Walking up to the ListBoxItem
            // gives the item's view model; a hit on the list's own chrome yields null.
            ListBoxItem container = UIHelper.FindVisualParent<ListBoxItem>(element);
            if (container != null)
            {
                return container.DataContext as ElementContainerViewModel;
            }

            return null;
        }

        /// <summary>
        /// Can run more than once for one drag, for example on Escape and then on release. The null
        /// test makes a second run just clear the flags again.
        /// </summary>
        private void CleanDragDrop()
        {
            if (this.ViewModel.DraggedAdorner != null)
            {
                this.ViewModel.DraggedAdorner.Detach();
                this.ViewModel.DraggedAdorner = null;
            }

            // Clearing the flags stops a later release from being sent to a target that was left
            // over from this drag.
            this.ViewModel.IsOverDimension = false;
            this.ViewModel.IsOverPageHeader = false;
            this.ViewModel.IsOverRow = false;
            this.ViewModel.IsOverColumn = false;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Decides whether an item may start a drag. isDimension is true when the item lies inside
        /// the tree.
        /// </summary>
        public bool IsElementDragableToUsage(ElementContainerViewModel element, bool isDimension)
        {
            if (element == null)
            {
                return false;
            }
            // Items in the tree are refused when they are locked or when their usage marks the
            // hierarchy as over the members limit.
            if (isDimension)
            {
                if (element.IsLocked || element.ReportManagerElement != null && element.ReportManagerElement.Usage == HierarchyUsage.HierarchyExceedsMembersLimit)
                {
                    return false;
                }
            }

            // Each type test below is guarded by a ReportManagerElement null test. A tree item
            // without one is refused only by the lock check; a list item without one is never
            // refused.
            if (element.ReportManagerElement != null && element.ReportManagerElement.Type == ElementType.Member)
            {
                return false;
            }
            if (element.ReportManagerElement != null && !element.HideHierarchies && element.ReportManagerElement.Type != ElementType.Dimension && element.ReportManagerElement.Type != ElementType.Hierarchy)
            {
                return false;
            }
            if (element.ReportManagerElement != null && !element.HideHierarchies && element.ReportManagerElement.Type != ElementType.Measure && element.ReportManagerElement.Type != ElementType.Hierarchy)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decides whether an element may be dropped on the axis given by newUsage. Unlike the
        /// other overload, it reads ReportManagerElement without a null test.
        /// </summary>
        public bool IsElementDragableToUsage(ElementContainerViewModel element, HierarchyUsage newUsage)
        {
            if (element == null)
            {
                return false;
            }
            // Refuses only a move from the page header back onto the page header. Rows and columns
            // may receive their own items.
            if (element.ReportManagerElement.Usage == HierarchyUsage.HierarchyPage && element.ReportManagerElement.Usage == newUsage)
            {
                return false;
            }

            // Members can never be placed on an axis, whatever the target is.
            if (element.ReportManagerElement.Type == ElementType.Member)
            {
                return false;
            }
            if (!element.HideHierarchies && element.ReportManagerElement.Type != ElementType.Dimension && element.ReportManagerElement.Type != ElementType.Hierarchy)
            {
                return false;
            }
            if (!element.HideHierarchies && element.ReportManagerElement.Type != ElementType.Measure && element.ReportManagerElement.Type != ElementType.Hierarchy)
            {
                return false;
            }
            // For example, a Measure dropped on the row axis passes only if its hierarchy's
            // RowAxisSupported is true. Other element types pass for any of the four listed
            // usages.
            switch (newUsage)
            {
                case HierarchyUsage.HierarchyNone:
                    return true;
                case HierarchyUsage.HierarchyPage:
                    if (element.ReportManagerElement.Type == ElementType.Measure && !element.ReportManagerElement.Hierarchy.PageAxisSupported)
                    {
                        return false;
                    }
                    break;
                case HierarchyUsage.HierarchyRow:
                    if (element.ReportManagerElement.Type == ElementType.Measure && !element.ReportManagerElement.Hierarchy.RowAxisSupported)
                    {
                        return false;
                    }
                    break;
                case HierarchyUsage.HierarchyColumn:
                    if (element.ReportManagerElement.Type == ElementType.Measure && !element.ReportManagerElement.Hierarchy.ColumnAxisSupported)
                    {
                        return false;
                    }
                    break;
                // Any other usage value, such as HierarchyExceedsMembersLimit, is never a valid
                // target.
                default:
                    return false;
            }
            return true;
        }

        #endregion
    }
}
