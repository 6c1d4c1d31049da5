/*
 * Lists the two directions of a transfer: Import or Export.
 */
namespace FPMXLClient.Forms.Controls
{
    public enum Mode
    {
        Import,
        Export
    }
}
