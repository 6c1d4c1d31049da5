// Stand-in for FPMXLClient.Common.PACKAGE_LINK_DIALOG_TYPE, part of a library of the product that the repository does not hold:
// what the package link dialog is opened for.
namespace FPMXLClient.Common
{
    public enum PACKAGE_LINK_DIALOG_TYPE
    {
        RUN,
        ORGANIZE,
    }
}
