/*
 * Lists four display kinds, numbered 0 to 3 by default.
 */
namespace FPMXLClient
{
    public enum DisplayInfo
    {
        ID,
        Caption,
        Description,
        Property
    }
}
