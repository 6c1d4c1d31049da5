/*
 * Declares a second dual COM interface of 68 members, with dispatch ids running from 0x60020000 to
 * 0x60020043 in declaration order. Every EPMHub-prefixed function takes an int targetFunction
 * first and returns an object. The other object-returning functions take strings or optional
 * objects, and every bool-returning member takes no arguments. Object results travel as VARIANTs,
 * so one signature can hand back numbers, strings or other automation values. Fixed-length
 * argument lists stand in for variable argument counts, so the parameter counts themselves are
 * part of the contract.
 */
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the interface for the specifictaion of the user-defined functions exposed to the COM model (that is to define the IDispatch automation interface).
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("A1789546-F7A6-4f0c-AE37-487148432EE0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEPMUserDefinedFunctions
    {
        /// <summary>
        /// cellReference and cellCaller are typed object, so they arrive as VARIANTs and the
        /// implementation has to check what they hold. refValue crosses as a decimal, with the bool
        /// validRefValue passed beside it.
        /// </summary>
        [DispId(0x60020000)]
        object EPMHubSave(int targetFunction, object cellReference, string connectionName, string memberList, bool validRefValue, decimal refValue, object cellCaller);

        [DispId(0x60020001)]
        object EPMHubGet(int targetFunction, string connectionName, string scale, string memberList);

        [DispId(0x60020002)]
        object EPMHubS(int targetFunction, string connectionName, string param1, string param2, string param3);

        [DispId(0x60020003)]
        object EPMHubCW(int targetFunction, string connectionName, string param1, string param2, bool param3);

        [DispId(0x60020004)]
        object EPMHubMBR(int targetFunction, string connectionName, string param1, string param2, string param3, bool param4);

        [DispId(0x60020005)]
        object EPMHubOS(int targetFunction, string param1, string param2, string param3, object reference1, object reference2);

        /// <summary>
        /// After the connection string and the isRow flag come ten fixed dimension and member
        /// pairs, dim1/mbr1 through dim10/mbr10. None is optional, so a call supplies all 23
        /// arguments, targetFunction included.
        /// </summary>
        [DispId(0x60020006)]
        object EPMHubBS(int targetFunction, string connString, bool isRow, string dim1, string mbr1,
            string dim2, string mbr2, string dim3, string mbr3, string dim4, string mbr4, string dim5, string mbr5,
            string dim6, string mbr6, string dim7, string mbr7, string dim8, string mbr8, string dim9, string mbr9, string dim10, string mbr10);

        /// <summary>
        /// Takes apiName, linkValue and then arg1 through arg30, all required strings, for 33
        /// parameters in all.
        /// </summary>
        [DispId(0x60020007)]
        object EPMHubLS(int targetFunction, string apiName, string linkValue,
            string arg1, string arg2, string arg3, string arg4, string arg5, string arg6,
            string arg7, string arg8, string arg9, string arg10, string arg11, string arg12,
            string arg13, string arg14, string arg15, string arg16, string arg17, string arg18, string arg19, string arg20,
            string arg21, string arg22, string arg23, string arg24, string arg25, string arg26, string arg27, string arg28,
            string arg29, string arg30);

        [DispId(0x60020008)]
        object EPMHubI(int targetFunction, string connectionName, string member, int level, string offset);

        /// <summary>
        /// After targetFunction come 32 object slots, ref1 through ref32, each arriving as a
        /// VARIANT, for 33 parameters in all.
        /// </summary>
        [DispId(0x60020009)]
        object EPMHubOO(int targetFunction, object ref1, object ref2, object ref3, object ref4, object ref5, object ref6,
            object ref7, object ref8, object ref9, object ref10, object ref11, object ref12, object ref13, object ref14,
            object ref15, object ref16, object ref17, object ref18, object ref19, object ref20, object ref21, object ref22,
            object ref23, object ref24, object ref25, object ref26, object ref27, object ref28, object ref29, object ref30,
            object ref31, object ref32);

        /// <summary>
        /// A reportID string precedes 31 object slots, which again gives 33 parameters in total.
        /// </summary>
        [DispId(0x6002000A)]
        object EPMHubSF(int targetFunction, string reportID, object ref1, object ref2, object ref3, object ref4, object ref5,
            object ref6, object ref7, object ref8, object ref9, object ref10, object ref11, object ref12, object ref13,
            object ref14, object ref15, object ref16, object ref17, object ref18, object ref19, object ref20, object ref21,
            object ref22, object ref23, object ref24, object ref25, object ref26, object ref27, object ref28, object ref29,
            object ref30, object ref31);

        /// <summary>
        /// Has the same leading parameters as EPMHubLS but stops at arg26, giving 29 parameters
        /// against 33. EPMHubOO_2003 and EPMHubSF_2003 each drop four trailing slots from their
        /// counterparts in the same way, so each pair must be kept in step when the arguments they
        /// share change.
        /// </summary>
        [DispId(0x6002000B)]
        object EPMHubLS_2003(int targetFunction, string apiName, string linkValue,
            string arg1, string arg2, string arg3, string arg4, string arg5, string arg6, string arg7, string arg8, string arg9,
            string arg10, string arg11, string arg12, string arg13, string arg14, string arg15, string arg16, string arg17,
            string arg18, string arg19, string arg20, string arg21, string arg22, string arg23, string arg24, string arg25,
            string arg26);

        [DispId(0x6002000C)]
        object EPMHubOO_2003(int targetFunction, object ref1, object ref2, object ref3, object ref4, object ref5,
            object ref6, object ref7, object ref8, object ref9, object ref10, object ref11, object ref12, object ref13,
            object ref14, object ref15, object ref16, object ref17, object ref18, object ref19, object ref20, object ref21,
            object ref22, object ref23, object ref24, object ref25, object ref26, object ref27, object ref28);

        [DispId(0x6002000D)]
        object EPMHubSF_2003(int targetFunction, string reportID, object ref1, object ref2, object ref3,
            object ref4, object ref5, object ref6, object ref7, object ref8, object ref9, object ref10, object ref11,
            object ref12, object ref13, object ref14, object ref15, object ref16, object ref17, object ref18, object ref19,
            object ref20, object ref21, object ref22, object ref23, object ref24, object ref25, object ref26, object ref27);

        /// <summary>
        /// isPageHeader is declared as a string, not a bool, so any text can arrive in it; the same
        /// holds for isBefore in EPMInsertedMember.
        /// </summary>
        [DispId(0x6002000E)]
        object EPMUnrecognizedMember(string fullName, string caption, string dimension, string isPageHeader);

        [DispId(0x6002000F)]
        object EPMOlapMember(string fullNamePart1, string fullNamePart2, string toDisplay, string toDisplayPart2, string reportListOrErrorMessage);

        /// <summary>
        /// Two full-name strings are required; member3 through member30 are optional objects, so a
        /// late-bound call can describe between two and thirty members.
        /// </summary>
        [DispId(0x60020010)]
        object EPMOlapMultiMember(string toDisplay, string reportList,
                    string fullNameMember1, string fullNameMember2,
                    [Optional] object member3, [Optional] object member4,
                    [Optional] object member5, [Optional] object member6, [Optional] object member7, [Optional] object member8,
                    [Optional] object member9, [Optional] object member10, [Optional] object member11, [Optional] object member12,
                    [Optional] object member13, [Optional] object member14, [Optional] object member15, [Optional] object member16,
                    [Optional] object member17, [Optional] object member18, [Optional] object member19, [Optional] object member20,
                    [Optional] object member21, [Optional] object member22, [Optional] object member23, [Optional] object member24,
                    [Optional] object member25, [Optional] object member26, [Optional] object member27, [Optional] object member28,
                    [Optional] object member29, [Optional] object member30);

        /// <summary>
        /// Has the same shape as EPMUnrecognizedMember, except that the third string is a hierarchy
        /// rather than a dimension.
        /// </summary>
        [DispId(0x60020011)]
        object EPMUnrecognizedMembers(string fullName, string caption, string hierarchy, string isPageHeader);

        [DispId(0x60020012)]
        object EPMLocalMember(string caption, string identifier, string reportOwnerIdentifier);

        [DispId(0x60020013)]
        object EPMInsertedMember(string caption, string dimension, string dimensionHolder, string isBefore, string ID, string reportIdent);

        /// <summary>
        /// reportName is an optional object, so callers may omit it entirely or pass a value of any
        /// automation type.
        /// </summary>
        [DispId(0x60020014)]
        object GetReportDefinition([Optional] object reportName);

        /// <summary>
        /// From here on, most members take no arguments and return only a bool. Any target, such as
        /// the selected cells some names mention, must come from state the implementation reads
        /// itself rather than from the caller.
        /// </summary>
        [DispId(0x60020015)]
        bool HotLinkAction();

        [DispId(0x60020016)]
        bool AddCellHotLink();

        [DispId(0x60020017)]
        bool AddMemberHotLink();

        [DispId(0x60020018)]
        bool AddReportHotLink();

        [DispId(0x60020019)]
        bool RemoveReportHotLink();

        [DispId(0x6002001A)]
        bool RemoveCellHotLink();

        [DispId(0x6002001B)]
        bool RemoveMemberHotLink();

        [DispId(0x6002001C)]
        bool ConvertToCustomMember();

        [DispId(0x6002001D)]
        bool LockSelectedCells();

        [DispId(0x6002001E)]
        bool UnlockSelectedCells();

        [DispId(0x6002001F)]
        bool RefreshSelected();

        [DispId(0x60020020)]
        bool ButtonActionInEPMClientFormattingSheet();

        [DispId(0x60020021)]
        bool SwitchAxes();

        [DispId(0x60020022)]
        bool LogonLogoff();

        [DispId(0x60020023)]
        bool InsertMembers();

        [DispId(0x60020024)]
        bool CreateMember();

        [DispId(0x60020025)]
        bool PasteReport();

        [DispId(0x60020026)]
        bool CopyActiveReport();

        /// <summary>
        /// The Evdre-prefixed commands occupy the consecutive ids 0x60020027 through 0x60020034.
        /// </summary>
        [DispId(0x60020027)]
        bool EvdreExpandAll();

        [DispId(0x60020028)]
        bool EvdreExpandRefreshActiveSheet();

        [DispId(0x60020029)]
        bool EvdreExpandRefreshActiveWorkbook();

        [DispId(0x6002002A)]
        bool EvdreExpandRefreshActiveSelectedSheet();

        [DispId(0x6002002B)]
        bool EvdreExpandCurrentWorkbook();

        [DispId(0x6002002C)]
        bool EvdreDrillDown();

        [DispId(0x6002002D)]
        bool EvdreDrillGoBack();

        [DispId(0x6002002E)]
        bool EvdreDrillGoForward();

        [DispId(0x6002002F)]
        bool EvdreDrillThrough();

        [DispId(0x60020030)]
        bool EvdreRefreshWorkbook();

        [DispId(0x60020031)]
        bool EvdreRefreshRange();

        [DispId(0x60020032)]
        bool EvdreInsertMembers();

        [DispId(0x60020033)]
        bool EvdreSendAndRefresh();

        [DispId(0x60020034)]
        bool EvdreBuildFilter();

        [DispId(0x60020035)]
        bool LoadDrillThroughMenu();

        /// <summary>
        /// An EPMHub function placed among the bool commands; it takes targetFunction first and a
        /// cell reference as an object, as EPMHubSave does.
        /// </summary>
        [DispId(0x60020036)]
        object EPMHubWebDocument(int targetFunction, string actionName, string displayName, object cellReference, string dimensionMembersList);

        [DispId(0x60020037)]
        bool SetSelectedCellsAsHidden();

        [DispId(0x60020038)]
        bool UnsetSelectedCellsAsHidden();

        /// <summary>
        /// Only apiName is required; linkValue and arg1 through arg30 are optional objects. Unlike
        /// EPMHubLS, where every argument is a required string, a late-bound caller here can pass
        /// just the arguments an API needs.
        /// </summary>
        [DispId(0x60020039)]
        object EPMExecuteAPI_I18N(string apiName, [Optional] object linkValue,
            [Optional] object arg1, [Optional] object arg2, [Optional] object arg3, [Optional] object arg4, [Optional] object arg5, [Optional] object arg6,
            [Optional] object arg7, [Optional] object arg8, [Optional] object arg9, [Optional] object arg10, [Optional] object arg11, [Optional] object arg12,
            [Optional] object arg13, [Optional] object arg14, [Optional] object arg15, [Optional] object arg16, [Optional] object arg17, [Optional] object arg18,
            [Optional] object arg19, [Optional] object arg20, [Optional] object arg21, [Optional] object arg22, [Optional] object arg23, [Optional] object arg24,
            [Optional] object arg25, [Optional] object arg26,
            [Optional] object arg27, [Optional] object arg28, [Optional] object arg29, [Optional] object arg30);

        [DispId(0x6002003A)]
        bool EditDataValidation();

        /// <summary>
        /// Mixes an object argument, two strings and a bool condition after targetFunction and
        /// name.
        /// </summary>
        [DispId(0x6002003B)]
        object EPMHubObj(int targetFunction, string name, object obj1, string param1, string param2, bool condition);

        [DispId(0x6002003C)]
        bool ExpandOnActiveCell();

        [DispId(0x6002003D)]
        bool CollapseOnActiveCell();

        [DispId(0x6002003E)]
        bool Undo();

        [DispId(0x6002003F)]
        bool EPMSortAscending();

        [DispId(0x60020040)]
        bool EPMSortDescending();

        [DispId(0x60020041)]
        bool EPMRewriteDocument();

        /// <summary>
        /// Returns an object, like the other member functions, from four strings: an expression, a
        /// dimension, a hierarchy and a report identifier.
        /// </summary>
        [DispId(0x60020042)]
        object EPMOlapDynamicMembers(string expression, string dimension, string hierarchy, string reportIdent);

        /// <summary>
        /// Method to open the Properties editor.
        /// </summary>
        [DispId(0x60020043)]
        bool ActiveRangeProperties();
    }
}
