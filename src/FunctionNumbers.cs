/*
 * Gives fixed integer numbers to named functions in seven separate enums, and each enum restarts
 * its values at 1. So an integer identifies a function only together with the enum it came from.
 * Explicit values keep each number stable if members are reordered.
 */
namespace FPMXLClient
{
    internal enum FnNumHubI : int
    {
        EVTIMNum = 1,
        EVLCKNum = 2,
    }

    internal enum FnNumHubOO : int
    {
        EVRNGNum = 1,
        EPMSelectMemberIDNum = 2,
        EPMSelectMultiMemberIDNum = 3,
    }

    internal enum FnNumHubOS : int
    {
        EPMMemberIDNum = 1,
        EVPRPNum = 2,
        EPMReportIDNum = 3,
        EPMDimensionListNum = 4,
        EVBETNum = 5,
        EPMInsertCellsBeforeAfterBlockNum = 6,
        EPMCopyRangeNum = 7,
        EVDRENum = 8,
        /// <summary>
        /// Values 9 and 10 are unused in this group, so its numbers are not contiguous.
        /// </summary>
        EPMVariableListNum = 11,
    }

    internal enum FnNumHubObj : int
    {
        EPMDriverBasedRefreshNum = 1,
    }

    internal enum FnNumHubS : int
    {
        EVDESNum = 1,
        EVRTINum = 2,
        EVUSRNum = 3,
        EVSVRNum = 4,
        EVAPPNum = 5,
        EVAPDNum = 6,
        EVASTNum = 7,
        EVASDNum = 8,
        EVCVWNum = 9,
        EVMBRNum = 10,
        EVDIMNum = 11,
        EVPRONum = 12,
        EPMReportOptionsNum = 13,
        EPMFullContextNum = 14,
        EPMDimensionOverrideNum = 15,
        EVHNVNum = 16,
        EVHOTNum = 17,
        EPMPathLinkNum = 18,
        EPMDimensionSelectionNum = 19,
        /// <summary>
        /// Members here run from 1 to 20 with no gaps.
        /// </summary>
        EPMVariableValueNum = 20,
    }

    internal enum FnNumHubSF : int
    {
        EPMReadOnlyDataNum = 1,
    }

    internal enum FnNumHubSave : int
    {
        EVSNDNum = 1,
        EVCOMNum = 2,
        EPMSaveDataOnlyNum = 3,
    }
}
