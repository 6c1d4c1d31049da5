/*
 * A node of a task-pane tree that keeps its children, links each added child back to itself as
 * parent, and walks ancestors and descendants on demand. Changes to the check or selection state
 * are broadcast through the MVVM Light messenger under a message key built from the item's token,
 * so listeners for one tree hear only its items. A parent's three-state check is derived from its
 * checkable children, and children can be reordered relative to one another.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FPMXLClient.Common;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using WPFUILayer.ViewModel.Messaging;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{

    /// <summary>
    /// An item of the connection tree of the task pane (connection, sheet or document, report, planning object).
    /// A checked or selected item is announced through the messenger, under the token of its tree.
    /// </summary>
    public abstract class ConnectionManagerTreeItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Items added to this collection get their Parent set by the handler wired in the
        /// constructor; removing an item does not reset its Parent.
        /// </summary>
        private readonly ObservableCollection<ConnectionManagerTreeItemViewModel> _children = new ObservableCollection<ConnectionManagerTreeItemViewModel>();
        /// <summary>
        /// Starts unchecked; null is the undetermined state that UpdateIsCheckedFromChildren sets
        /// for a mixed set of children.
        /// </summary>
        private bool? _isChecked = false;
        private bool _isSelected;
        private string _text;
        private ItemState _imageKey;
        private bool _isExpanded;

        protected ConnectionManagerTreeItemViewModel(object token)
        {
            // The token is turned into text for every check or selection message, so it must not
            // be null once those properties change.
            Token = token;
            CanCheck = true;
            _children.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (ConnectionManagerTreeItemViewModel child in e.NewItems)
                    {
                        child.Parent = this;
                    }
                }
            };
        }

        public object Token { get; private set; }

        public virtual ItemType ItemType
        {
            // The base class answers the enum's default value; subclasses override it to give
            // their real kind.
            get { return default(ItemType); }
        }

        public ConnectionManagerTreeItemViewModel Parent { get; set; }

        public ObservableCollection<ConnectionManagerTreeItemViewModel> Children
        {
            get { return _children; }
        }

        public IEnumerable<ConnectionManagerTreeItemViewModel> AllParents
        {
            get
            {
                // Yields the nearest parent first, then each ancestor up to the root.
                for (ConnectionManagerTreeItemViewModel parent = Parent; parent != null; parent = parent.Parent)
                {
                    yield return parent;
                }
            }
        }

        public IEnumerable<ConnectionManagerTreeItemViewModel> Descendants
        {
            // Pre-order, depth first, rebuilt lazily on each enumeration, so it reflects the
            // current children.
            get { return _children.SelectMany(child => child.SelfAndDescendants); }
        }

        public IEnumerable<ConnectionManagerTreeItemViewModel> SelfAndDescendants
        {
            get { return new[] { this }.Concat(Descendants); }
        }

        public bool CanCheck { get; set; }

        public string Text
        {
            get { return _text; }
            set { Set("Text", ref _text, value); }
        }

        public ItemState ImageKey
        {
            get { return _imageKey; }
            set { Set("ImageKey", ref _imageKey, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set("IsExpanded", ref _isExpanded, value); }
        }

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Set returns true only when the value differs, so assigning the same state sends
                // nothing; true, false and null all send a message.
                if (Set("IsChecked", ref _isChecked, value))
                {
                    Messenger.Default.Send(this, MessageTypeGen.Generate(MessageType.EventItemChecked, Token.ToString(), null));
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Only a change to selected is announced; deselection is silent.
                if (Set("IsSelected", ref _isSelected, value) && value)
                {
                    Messenger.Default.Send(this, MessageTypeGen.Generate(MessageType.EventItemSelected, Token.ToString(), null));
                }
            }
        }

        /// <summary>
        /// Moves a child just before or just after another child of this item.
        /// </summary>
        public void MovePlanningObject(ConnectionManagerTreeItemViewModel item, ConnectionManagerTreeItemViewModel target, bool insertBefore)
        {
            int oldIndex = _children.IndexOf(item);
            int targetIndex = _children.IndexOf(target);
            // An item or target that is not a child, or a move onto itself, does nothing.
            if (oldIndex < 0 || targetIndex < 0 || item == target)
            {
                return;
            }

            // Removing the item first shifts later indexes down by one. For children A,B,C,D,
            // moving A after C gives targetIndex 1, Move(0,2) and A,B... becomes B,C,A,D.
            if (targetIndex > oldIndex)
            {
                targetIndex--;
            }

            _children.Move(oldIndex, insertBefore ? targetIndex : targetIndex + 1);
        }

        /// <summary>
        /// Checked when all checkable children are, unchecked when none is, undetermined otherwise.
        /// </summary>
        public void UpdateIsCheckedFromChildren()
        {
            List<ConnectionManagerTreeItemViewModel> checkable = _children.Where(child => child.CanCheck).ToList();
            // With no checkable children, IsChecked keeps whatever value it had.
            if (checkable.Count == 0)
            {
                return;
            }

            // A child in the undetermined state fails both tests, so the parent also becomes
            // undetermined.
            if (checkable.All(child => child.IsChecked == true))
            {
                IsChecked = true;
            }
            else if (checkable.All(child => child.IsChecked == false))
            {
                IsChecked = false;
            }
            else
            {
                IsChecked = null;
            }
        }
    }
}
