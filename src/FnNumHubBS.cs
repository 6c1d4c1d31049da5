namespace FPMXLClient
{
    internal enum FnNumHubBS
    {
        EPMAxisOverrideNum = 1,
        EVBNVNum,
        EVDNVNum,
        OSCLDNum,
        EPMMemberSortingOv1errideNum,
        EPMSuppressNum
    }
}
