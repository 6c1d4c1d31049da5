/*
 * Two layout orientations, vertical or horizontal, for showing the current view.
 */
namespace FPMXLClient.Forms
{
    public enum CurrentViewDisplayView
    {
        Vertical,
        Horizontal
    }
}
