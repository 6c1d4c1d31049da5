/*
 * Four function numbers valued 1 to 4; zero is unnamed.
 */
namespace FPMXLClient
{
    internal enum FnNumHubGet
    {
        EVGETNum = 1,
        EVGTSNum,
        EVCGPNum,
        EVCGTNum
    }
}
