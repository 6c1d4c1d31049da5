/*
 * Four movement directions used within the report manager controls.
 */
namespace FPMXLClient.Forms.Controls.ReportManager
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }
}
