/*
 * Declares a separate dual COM interface for data manager work: connecting, listing teams, package
 * groups, packages and links, moving files as byte arrays, and running, adding, changing, copying,
 * moving or removing packages. Package objects returned by the list methods are the same
 * IADMPackage, IADMPackageGroup and IADMTeam types the other methods take.
 */
namespace FPMXLClient
{
    /// <summary>
    /// This interface does not derive from another interface and has its own GUID and DispId range,
    /// so its vtable starts fresh and must keep its member order.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.GuidAttribute("21FF7684-641B-451b-BF7F-7B735A40DFB5")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IEPMDataManagerAutomation
    {

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        void Connect(string connectionString, [System.Runtime.InteropServices.Optional]string login, [System.Runtime.InteropServices.Optional]string password);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743809)]
        IADMTeam[] GetPackageTeamsList();

        /// <summary>
        /// Download returns and Upload takes the whole file as a byte array, marshaled as a
        /// SAFEARRAY; _teamId is optional in both.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
        byte[] Download(string module, string subModule, string subFolder, string fileName, [System.Runtime.InteropServices.Optional]string _teamId);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743811)]
        void Upload(byte[] file, string module, string subModule, string subFolder, string fileName, [System.Runtime.InteropServices.Optional]string _teamId);

        /// <summary>
        /// The team and group arguments are Optional with no default value declared, so callers may
        /// leave them out.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
        IADMPackageGroup[] GetPackageGroupList([System.Runtime.InteropServices.Optional]IADMTeam team);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743813)]
        IADMPackageLink[] GetPackageLinkList();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743814)]
        IADMPackage[] GetPackageList([System.Runtime.InteropServices.Optional]IADMTeam pckTeam,[System.Runtime.InteropServices.Optional] IADMPackageGroup pckGroup);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743815)]
        void RunMacro(string subFolder, string fileName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743816)]
        void RunPackage(IADMPackage package, string filename);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743817)]
        bool CreateLocalResponseFile(IADMPackage package, string filename);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743818)]
        void AddPackageGroup(IADMPackageGroup newGroup);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743819)]
        void ModifyPackageGroup(IADMPackageGroup oldGroup, string newGroupName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743820)]
        void RemovePackageGroup(IADMPackageGroup packageGroup);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743821)]
        void AddPackage(IADMPackage package);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743822)]
        void MofifyPackage(IADMPackage oldPackage, IADMPackage newPackage);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743823)]
        void RemovePackage(IADMPackage package);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743824)]
        void CopyPackage(IADMPackage package, IADMTeam destinationTeam, IADMPackageGroup destinationGroup);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743825)]
        void MovePackage(IADMPackage package, IADMTeam destinationTeam, IADMPackageGroup destinationGroup);
    }
}
