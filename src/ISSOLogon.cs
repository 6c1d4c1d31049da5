namespace FPMXLClient
{
    using FPMXLClient.Common;

    /// <summary>
    /// Represents an Logon class which supports SSO (Single Sign On)
    /// </summary>
    public interface ISSOLogon
    {
        /// <summary>
        /// Gets or sets the SSO credential.
        /// </summary>
        BPCCredentials SSOCredentials { get; set; }
    }
}
