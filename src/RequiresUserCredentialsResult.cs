/*
 * Carries a credentials check's outcome: whether user credentials and a language are needed, any
 * credentials, and a log summary.
 */
using FPMXLClient.Common;

namespace FPMXLClient
{
    public class RequiresUserCredentialsResult
    {
        public bool RequiresUserCredentials { get; set; }
        public bool RequiresLanguage { get; set; }
        public Credentials Credentials { get; set; }

        public RequiresUserCredentialsResult(bool requiresUserCredentials, bool requiresLanguage, Credentials credentials)
        {
            RequiresUserCredentials = requiresUserCredentials;
            RequiresLanguage = requiresLanguage;
            Credentials = credentials;
        }


        /// <summary>
        /// Logs only the two flags, never Credentials, e.g. "Credentials required: True Requires
        /// language: False".
        /// </summary>
        internal string ForLoggerInfo()
        {
            return string.Format("Credentials required: {0} Requires language: {1}", RequiresUserCredentials, RequiresLanguage);
        }
    }
}
