// Stand-in for FPMXLClient.Office.EPMReportManager (the product's report library, not in the repository): the special
// paste of a report. The clipboard's text holds, between its markers, the credentials of the copied report's connection,
// the connection, its custom members and the report; the paste makes the report again on this sheet, under a free id,
// its top-left corner at the active cell, over the application of the connection and the custom members of this sheet.
using System;
using FPMXLClient.Common;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMReportManager
    {
        private static readonly string[] PasteMarkers = { "||FPMPC||", "||FPMCC||", "||FPMCM||", "||FPMRPT||" };

        public void GetDataFromSpecialPaste(string clipBoardData, out DynamicReport drep, out Credentials copiedCredentials, out ConnectionDescriptor copiedConnectionDescriptor, out global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency copiedCustomMembersHolder)
        {
            drep = null;
            copiedCredentials = null;
            copiedConnectionDescriptor = null;
            copiedCustomMembersHolder = null;
            var text = clipBoardData ?? string.Empty;
            if (!text.StartsWith(PasteMarkers[0], StringComparison.Ordinal))
                return;
            var parts = text.Substring(PasteMarkers[0].Length).Split(new[] { PasteMarkers[1], PasteMarkers[2], PasteMarkers[3] }, StringSplitOptions.None);
            if (parts.Length != 4)
                return;
            if (parts[0].Length > 0)
                copiedCredentials = global::FPMXLClient.Persistence.SerializeHelper.GetObjectFromXML<global::FPMXLClient.OfficeGUI.ApplicationLayer.CredentialsForSerialization>(parts[0]).Credentials;
            copiedConnectionDescriptor = ConnectionDescriptor.BuildFromName(parts[1]);
            copiedCustomMembersHolder = global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency.Read(parts[2]);
            if (parts[3].Length > 0)
                drep = DynamicReport.FromSerialisation(parts[3]);
        }

        public void ProcessSpecialPaste(DynamicReport drep, ConnectionDescriptor copiedConnectionDescriptor)
        {
            if (drep == null || copiedConnectionDescriptor == null)
                return;
            var application = global::FPMXLClient.Connection.ConnectionManager.IsConnectionOpened(copiedConnectionDescriptor)
                ? global::FPMXLClient.Connection.ConnectionManager.GetConnection(copiedConnectionDescriptor)?.GetApplication(copiedConnectionDescriptor.GetApplicationName()) as global::FPMXLClient.OlapUtilities.OlapApplication
                : null;
            var cell = Sheet?.Application?.ActiveCell;
            drep.ReportIdent = GetFreeReportIdentifier();
            drep.ConnectionDescriptor = copiedConnectionDescriptor;
            drep.OlapApplication = application;
            drep.ApplicationName = application?.ApplicationName ?? copiedConnectionDescriptor.GetApplicationName();
            drep.PersistHelper = new global::FPMXLClient.Persistence.PersistHelper(Document);
            drep.Document = Document;
            drep.PlaceCopy(application, cell == null ? new Cell(1, 1) : new Cell(cell.Row, cell.Column));
            RefreshNewReport(drep);
        }
    }
}
