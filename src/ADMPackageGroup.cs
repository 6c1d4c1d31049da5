using System;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using Microsoft.Win32;

namespace FPMXLClient
{
    /// <summary>
    /// Implementation of the <see cref="IADMPackageGroup"/> interface.
    /// </summary>
    [AutomationProxy(true)]
    [ProgId("FPMXLClient.ADMPackageGroup")]
    [ComVisible(true)]
    [Guid("87C5F8C5-F97B-4c14-B954-38733234DF6D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ADMPackageGroup : IADMPackageGroup, IADM
    {
        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The package group ID.</value>
        public string GroupId { get; set; }

        /// <summary>
        /// Gets or sets the team id.
        /// </summary>
        /// <value>The team id.</value>
        public string TeamId { get; set; }

        /// <summary>
        /// ADM entity parameter validation. Invoke it before use
        /// </summary>
        /// <exception cref="InvalidArgException">Null or empty parameters</exception>
        [ComVisible(false)]
        public void CheckParameters()
        {
            if (GroupId == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "GroupId"));
            }
            if (TeamId == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "TeamId"));
            }
            if (GroupId.Trim() == "")
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsAnEmptyString, GetType().ToString(), "GroupId"));
            }
        }
    }
}
