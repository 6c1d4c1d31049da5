namespace FPMXLClient
{
    /// <summary>
    /// Interface to declare the clean method to clean email and cellref when the action link is a 
    /// ExcelActionLinkProcessor.If the action link is not of that type, noop.
    /// </summary>
    public interface IOfficeRelatedActionLinkExecutor
    {
        /// <summary>
        /// Resets the posting email and cell to nothing so that a new Email can be created.
        /// </summary>
        void Clean();
    }
}
