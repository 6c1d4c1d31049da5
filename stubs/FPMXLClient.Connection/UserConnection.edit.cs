// Stand-in for FPMXLClient.Connection.UserConnection (continued): the connection dialog edits a user connection as an
// IEditableObject. BeginEdit keeps its name and a copy of its descriptor, CancelEdit puts them back, EndEdit keeps the edit
// unless another saved connection has its name.
using System.ComponentModel;

namespace FPMXLClient.Connection
{
    public partial class UserConnection : IEditableObject
    {
        private UserConnection _beforeEdit;

        public void BeginEdit() => _beforeEdit = (UserConnection)Copy();

        public void CancelEdit()
        {
            if (_beforeEdit == null) return;
            Name = _beforeEdit.Name;
            ((IUserConnection)this).ConnectionDescriptor = ((IUserConnection)_beforeEdit).ConnectionDescriptor;
            _beforeEdit = null;
        }

        // A name that another saved connection has is refused (the dialog stays open with the edit pending).
        public void EndEdit()
        {
            if (global::FPMXLClient.Office.UserConnectionManager.Instance.IsNameTakenByAnother(this))
                throw new DuplicatedConnectionNameException("A connection named '" + Name + "' already exists.");
            _beforeEdit = null;
        }
    }
}
