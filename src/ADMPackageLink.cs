using System;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using Microsoft.Win32;

namespace FPMXLClient
{
    /// <summary>
    /// Implementation of the <see cref="IADMPackageLink"/> interface.
    /// </summary>
    [Guid("31665418-A1D4-4711-B52F-249D58DFA802")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [AutomationProxy(true)]
    [ProgId("FPMXLClient.ADMPackageLink")]
    public class ADMPackageLink : IADMPackageLink, IADM
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// ADM entity parameter validation. Invoke it before use
        /// </summary>
        /// <exception cref="InvalidArgException">Null parameters</exception>
        [ComVisible(false)]
        public void CheckParameters()
        {
            if (Id == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "Id"));
            }
            if (Name == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "Name"));
            }
            if (Description == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "Description"));
            }
        }
    }
}
