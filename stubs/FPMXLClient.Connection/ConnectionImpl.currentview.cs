// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part applies the user's current-view (context) preferences to a model: they are the ones the context options
// dialog keeps on the model (OlapApplication.CurrentViewPreferences); a model without any gets new ones.
namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        public void SetCurrentViewUserPreference(global::FPMXLClient.OlapUtilities.OlapApplication application)
        {
            if (application != null && application.CurrentViewPreferences == null)
                application.CurrentViewPreferences = new global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewPreferences();
        }
    }
}
