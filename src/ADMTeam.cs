/*
 * A COM-visible object carrying an Id and a Description string, whose check method throws
 * InvalidArgException when either one is null.
 */
using System;
using System.Runtime.InteropServices;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients reach these members only through the implemented
    /// interfaces, not through a generated class interface.
    /// </summary>
    [Guid("8C950645-83A0-4b72-ADB5-704B4E198DCC"),
    ProgId("FPMXLClient.ADMTeam"),
    ClassInterface(ClassInterfaceType.None),
    ComVisible(true),
    AutomationProxy(true),
    ]    
    public class ADMTeam : IADMTeam, IADM
    {
        public string Id { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Hidden from COM, so only .NET code can run this check.
        /// </summary>
        [ComVisible(false)]
        public void CheckParameters()
        {
            // Only null is rejected; empty strings pass. Id is checked first, so when both are
            // null the message names Id.
            if (Id == null)
            {
                throw new Common.InvalidArgException(string.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "Id"));
            }
            if (Description == null)
            {
                throw new Common.InvalidArgException(string.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "Description"));
            }
        }                        
    }
}
