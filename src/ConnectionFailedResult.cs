/*
 * Holds two flags describing how a failed connection is handled, and refuses to build an instance
 * where both flags are true.
 */
using System;

namespace FPMXLClient
{
    public class ConnectionFailedResult
    {
        public bool IsLooping { get; private set; }
        public bool SilentException { get; private set; }
        public ConnectionFailedResult(bool isLooping, bool silentException)
        {
            // Only the pair (true, true) throws, so (true, false), (false, true) and (false,
            // false) are all accepted.
            if (isLooping)
            {
                if (silentException)
                {
                    throw new ArgumentException("IsLooping cannot be set to true when silent exception is set to true.");
                }
            }
            this.IsLooping = isLooping;
            this.SilentException = silentException;
        }
    }
}
