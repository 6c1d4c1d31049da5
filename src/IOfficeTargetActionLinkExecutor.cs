namespace FPMXLClient
{
    /// <summary>
    /// Interface to declare the clean method to clean all informations relative to the target file.
    /// </summary>
    public interface IOfficeTargetActionLinkExecutor
    {
        /// <summary>
        /// Resets the posting email and cell to nothing so that a new Email can be created.
        /// </summary>
        void Clean();
    }
}
