using System;
using System.Linq;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.DataManager.UI.Forms;
using Microsoft.Win32;

namespace FPMXLClient
{
    /// <summary>
    /// Implementation of the <see cref="IADMPackage"/> interface.
    /// </summary>
    [Guid("CBF9329C-4BAB-4ae9-A36E-D9D54E69DF60")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [AutomationProxy(true)]
    [ProgId("FPMXLClient.ADMPackage")]
    public class ADMPackage : IADMPackage, IADM
    {
        /// <summary>
        /// Gets or sets the package group ID.
        /// </summary>
        /// <value>
        /// The package group ID.
        /// </value>
        public string GroupId { get; set; }
        /// <summary>
        /// Gets or sets the package ID.
        /// </summary>
        /// <value>
        /// The package ID.
        /// </value>
        public string PackageId { get; set; }
        /// <summary>
        /// Gets or sets the package description.
        /// </summary>
        /// <value>
        /// The package description.
        /// </value>
        public string PackageDesc { get; set; }
        /// <summary>
        /// Gets or sets the package type.
        /// </summary>
        /// <value>
        /// The package type.
        /// </value>
        public string PackageType { get; set; }
        /// <summary>
        /// Gets or sets the user group.
        /// </summary>
        /// <value>
        /// The user group.
        /// </value>
        public string UserGroup { get; set; }
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the team id.
        /// </summary>
        /// <value>
        /// The team id.
        /// </value>
        public string TeamId { get; set; }

        /// <summary>
        /// ADM entity parameter validation. Invoke it before use
        /// </summary>
        /// <exception cref="InvalidArgException">Null, empty or invalid parameters</exception>
        [ComVisible(false)]
        public void CheckParameters()
        {
            if (GroupId == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "GroupId"));
            }
            if (PackageId == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "PackageId"));
            }
            if (PackageDesc == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "PackageDesc"));
            }
            if (PackageType == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "PackageType"));
            }
            if (UserGroup == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "UserGroup"));
            }
            if (FileName == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "FileName"));
            }
            if (TeamId == null)
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsNull, GetType().ToString(), "TeamId"));
            }
            if (GroupId.Trim() == "")
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsAnEmptyString, GetType().ToString(), "GroupId"));
            }
            if (!AddModifyPackage.PackageTypes.Contains(PackageType.Trim()))
            {
                throw new InvalidArgException(Resources.ExceptionWrongPackageType);
            }
            int ugValue;
            if ((UserGroup.Trim() == "") || (!Int32.TryParse(UserGroup, out ugValue)))
            {
                throw new InvalidArgException(Resources.ExceptionWrongUserGroup);
            }
            if (FileName.Trim() == "")
            {
                throw new InvalidArgException(String.Format(Resources.ExceptionPropertyOfObjectIsAnEmptyString, GetType().ToString(), "FileName"));
            }
        }
    }
}
