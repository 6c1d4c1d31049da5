/*
 * Declares the IDispatch-only COM interface through which outside callers drive the add-in. It
 * covers showing panes, reading and toggling command visibility, listing connections and reports,
 * connecting or deleting reports on a worksheet, building a formatting sheet, and registering for
 * active-report change notices. Excel interop types such as Range and _Worksheet pass across the
 * boundary directly.
 */
using Microsoft.Office.Interop.Excel;
using System;

namespace FPMXLClient.Automation
{
    /// <summary>
    /// COM clients find the interface by this GUID, so changing it breaks clients that are already
    /// registered or compiled.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("0EF0701B-F352-410A-804F-47936D1CD8BD")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public interface IEPMOneOfficeAutomation
    {
        /// <summary>
        /// Late-bound callers bind through these DispId values, which rise by one per member, so a
        /// new member should take the next unused value and existing values must stay fixed.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744576)]
        void ShowHidePanes(bool isShown);

        [System.Runtime.InteropServices.DispId(1610744577)]
        void SetCommandVisibility(String commandId, Boolean visibility);

        [System.Runtime.InteropServices.DispId(1610744578)]
        Boolean GetCommandVisibility(String commandId);

        [System.Runtime.InteropServices.DispId(1610744579)]
        void ToggleCommandVisibility(String commandId);

        [System.Runtime.InteropServices.DispId(1610744580)]
        String GetAllAvailableConnections();

        [System.Runtime.InteropServices.DispId(1610744581)]
        String[] GetCurrentFloorplan();

        [System.Runtime.InteropServices.DispId(1610744582)]
        String GetReportRangeFromDefinition(string reportDefinitionXml, Range StartRange);

        [System.Runtime.InteropServices.DispId(1610744583)]
        String[] GetReportListFromConnection(_Worksheet sheet, string connectionString);

        [System.Runtime.InteropServices.DispId(1610744584)]
        void ConnectReport(_Worksheet sheet, string reportId, bool useScan);

        [System.Runtime.InteropServices.DispId(1610744585)]
        void GenerateFormattingSheet(string formattingSheetName);

        [System.Runtime.InteropServices.DispId(1610744586)]
        void RegisterActiveReportChangedHandler();

        [System.Runtime.InteropServices.DispId(1610744587)]
        void UnRegisterActiveReportChangedHandler();

        [System.Runtime.InteropServices.DispId(1610744588)]
        void DeleteReportFromActiveSheet(string[] reportIdentifiers, bool clearCells);
    }
}
