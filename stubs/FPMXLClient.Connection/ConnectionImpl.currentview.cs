// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part applies the user's current-view preferences to a model: they are the ones the context options dialog
// keeps on the model (OlapApplication.CurrentViewPreferences); a model given none yet starts from empty preferences.
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;

namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        public void SetCurrentViewUserPreference(OlapApplication application)
        {
            if (application != null && application.CurrentViewPreferences == null)
                application.CurrentViewPreferences = new CurrentViewPreferences();
        }
    }
}
