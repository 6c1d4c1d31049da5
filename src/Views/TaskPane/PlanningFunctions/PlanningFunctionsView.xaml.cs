/*
 * Lets users reorder planning functions among children of the same parent in a tree view by drag
 * and drop, and saves the drop-down choice as the default to execute. A left press records the
 * start point and clears drag state, and a move past 10 pixels starts the drag. Each drag-over
 * checks the hovered item, stores it as the target and shows an insert line. The drop passes the
 * dragged item, the target and the position to the parent's MovePlanningObject.
 */
#region Using

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.Persistence;
using FPMXLClient.ViewModel.TaskPane;
using FPMXLClient.ViewModel.TaskPane.Connections;
using WPFUILayer.Extensions;
using WPFUILayer.Helpers;
using WPFUILayer.ViewModel;
using WPFUILayer.View.Controls;
using WPFUILayer.View.Base;
using WPFUILayer.ViewModel.Base;
using ViewBase = FPMXLClient.WPFUILayer.View.Base.ViewBase;

#endregion Using

namespace FPMXLClient.Views.TaskPane.PlanningFunctions
{
    /// <summary>
    /// Interaction logic for PlanningFunctionsView.xaml.
    /// </summary>
    public partial class PlanningFunctionsView : ViewBase
    {
        #region Fields

        /// <summary>
        /// Press position relative to the tree view; (0,0) counts as no recorded press, and the
        /// move and drag-over handlers measure the 10 pixel threshold from it.
        /// </summary>
        private Point _lastMouseDown;
        private PlanningFunctionTreeItemViewModel _draggedItem;
        /// <summary>
        /// Target and position from the latest accepted drag-over; Drop moves nothing unless both
        /// the target and the dragged item are set.
        /// </summary>
        private PlanningFunctionTreeItemViewModel _target;
        private bool _insertBefore;
        private Rectangle _lastInsertLine;
        /// <summary>
        /// Line hidden while the pointer is outside the view during a drag, made visible again when
        /// the pointer returns.
        /// </summary>
        private Rectangle _lineBackupElement;
        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="PlanningFunctionsView"/> class.
        /// </summary>
        public PlanningFunctionsView()
        {
            this.InitializeComponent();
        }

        #region Events

        private void DropDownButton_OnOnSelectionChanged(object sender, EventArgs e)
        {
            var dropDownButton = sender as DropDownButton;
            if (dropDownButton.SelectedItem != null)
            {
                // Stores the selected item's Id as the default planning object to execute and
                // saves the user preferences at once; an empty selection changes nothing.
                UserPreferenceHelperBase.PlanningObjectDefaultExecute = dropDownButton.SelectedItem.Id;
                UserPreferenceHelperBase.Save();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:GiveFeedback"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.GiveFeedbackEventArgs"/> instance containing the event data.</param>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);
            Point point;

            // Outside the content the shown line is hidden and remembered; back inside it is shown
            // again and the backup cleared, so it is restored only once.
            if (!(this.Content as System.Windows.FrameworkElement).IsMouseOverDragIndependent(out point))
            {
                this._lineBackupElement = this._lastInsertLine;
                if (this._lastInsertLine != null)
                {
                    this._lastInsertLine.Opacity = 0;
                }
            }
            else
            {
                if (this._lineBackupElement != null)
                {
                    this._lineBackupElement.Opacity = 1;
                    this._lineBackupElement = null;
                }
            }
        }

        private void TreeViewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                try
                {
                    this._lastMouseDown = e.GetPosition(this.PlanningObjectsTreeView);
                }
                catch (Exception)
                {
                }
                // Each new left press starts from a clean state, so a target or dragged item left
                // from an earlier drag cannot be moved by a later drop.
                this._insertBefore = false;
                this._target = null;
                this._draggedItem = null;
            }
        }

        private void TreeViewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }
                Point currentPosition = e.GetPosition(this.PlanningObjectsTreeView);
                // With no recorded press, the first move becomes the start point, so the drag
                // starts only after a further move.
                if (this._lastMouseDown.X == 0 && this._lastMouseDown.Y == 0)
                {
                    this._lastMouseDown = currentPosition;
                }
                //If the mouse moved enough
                if ((Math.Abs(currentPosition.X - this._lastMouseDown.X) <= 10) &&
                    (Math.Abs(currentPosition.Y - this._lastMouseDown.Y) <= 10))
                {
                    // Example: a press at (5,5) and a move to (12,14) is 7 and 9 pixels away and
                    // returns here, while a move to (20,5) is 15 pixels across and starts the
                    // drag.
                    return;
                }
                this._draggedItem = this.PlanningObjectsTreeView.SelectedItem as PlanningFunctionTreeItemViewModel;
                if (this._draggedItem != null)
                {
                    DragDrop.DoDragDrop(this.PlanningObjectsTreeView, this.PlanningObjectsTreeView.SelectedValue,
                        DragDropEffects.Move);
                }
            }
            catch (Exception)
            {
            }
        }

        private void TreeViewDragOver(object sender, DragEventArgs e)
        {
            try
            {
                Point currentPosition = e.GetPosition(this.PlanningObjectsTreeView);
                e.Handled = true;
                //If the mouse moved enough
                if ((Math.Abs(currentPosition.X - this._lastMouseDown.X) <= 10) &&
                    (Math.Abs(currentPosition.Y - this._lastMouseDown.Y) <= 10))
                {
                    return;
                }
                TreeViewItem treeViewItem = WpfHelper.FindAncestorOrSelf<TreeViewItem>(e.OriginalSource as UIElement);
                var target = treeViewItem != null ? treeViewItem.DataContext as PlanningFunctionTreeItemViewModel : null;
                if (this.CheckDropTarget(this._draggedItem, target))
                {
                    // Insertion before the target, shown by the upper line, happens only for the
                    // first child with the pointer within 10 pixels of its top; every other
                    // accepted drop goes below the target, so hovering the third child at any
                    // height inserts after it.
                    this._insertBefore = target.Parent.Children.IndexOf(target) == 0 &&
                                         e.GetPosition(treeViewItem).Y < 10;
                    e.Effects = DragDropEffects.Move;
                    this.UpdateInsertLine(e.OriginalSource as FrameworkElement, this._insertBefore);
                    this._target = target;
                }
                else
                {
                    // An invalid target clears the line and the target, so a drop here moves
                    // nothing.
                    e.Effects = DragDropEffects.None;
                    this._insertBefore = false;
                    this.UpdateInsertLine(null, false);
                    this._target = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void TreeViewDrop(object sender, DragEventArgs e)
        {
            try
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                this.UpdateInsertLine(null, false);
                if (this._target != null && this._draggedItem != null)
                {
                    e.Effects = DragDropEffects.Move;
                    // CheckDropTarget has already made sure the target shares the parent that
                    // performs this move.
                    this._draggedItem.Parent.MovePlanningObject(this._draggedItem, this._target, this._insertBefore);
                    this._insertBefore = false;
                    this._target = null;
                    this._draggedItem = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void TreeViewOnDragLeave(object sender, MouseEventArgs e)
        {
            this.UpdateInsertLine(null, false);
        }

        #endregion Events

        #region Methods

        private void UpdateInsertLine(FrameworkElement toShow, bool useUpperLine)
        {
            // Looks under the element for the rectangle tagged Upperline or Underline, hides the
            // previous line and shows the new one; with no match, no line is shown afterwards.
            var line = toShow.FindChildByTag<Rectangle>(useUpperLine ? "Upperline" : "Underline");
            if (_lastInsertLine != null)
            {

                this._lastInsertLine.Opacity = 0;
                this._lastInsertLine = null;
            }
            if (line != null)
            {
                line.Opacity = 1;
            }
            this._lastInsertLine = line;
        }

        private bool CheckDropTarget(PlanningFunctionTreeItemViewModel sourceItem, PlanningFunctionTreeItemViewModel targetItem)
        {
            if (targetItem == null)
            {
                return false;
            }

            // Only a different item with the same parent is accepted, so items are reordered among
            // siblings and never moved to another parent or dropped onto themselves.
            bool isSame = sourceItem != targetItem && sourceItem.Parent == targetItem.Parent;

            return isSame;
        }

        #endregion Methods
    }
}
