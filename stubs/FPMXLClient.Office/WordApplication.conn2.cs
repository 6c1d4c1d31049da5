// Stand-in for FPMXLClient.Office.WordApplication, part of a library of the product that the repository does not hold.
// This part holds the event by which the application asks the add-in to update its task pane
// (src/ subscribes its handler to it when it registers the host's events).
using System;

namespace FPMXLClient.Office
{
    public partial class WordApplication
    {
        public event EventHandler RequestUpdateTaskPane;

        public void OnRequestUpdateTaskPane() => RequestUpdateTaskPane?.Invoke(this, EventArgs.Empty);
    }
}
