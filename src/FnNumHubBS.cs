/*
 * Six function numbers valued 1 to 6; zero is unnamed.
 */
namespace FPMXLClient
{
    internal enum FnNumHubBS
    {
        EPMAxisOverrideNum = 1,
        EVBNVNum,
        EVDNVNum,
        OSCLDNum,
        EPMMemberSortingOverrideNum,
        EPMSuppressNum
    }
}
