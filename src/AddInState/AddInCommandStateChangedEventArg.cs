using System;

namespace FPMXLClient.AddInState
{
    /// <summary>
    /// Args to trigger Command state changed
    /// </summary>
    public class AddInCommandStateChangedEventArg : EventArgs
    {
        /// <summary>
        /// Ribbon command id
        /// </summary>
        public string CommandId { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="commandId">CommandId</param>
        public AddInCommandStateChangedEventArg(string commandId)
        {
            this.CommandId = commandId;
        }
    }
}
