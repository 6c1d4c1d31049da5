// Stand-in for FPMXLClient.Common.CustomMemberHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CustomMemberHelper
    {
        public static void DeleteCustomMember(global::FPMXLClient.Connection.IConnection connection, global::FPMXLClient.OlapUtilities.OlapApplication application, global::FPMXLClient.Office.EPMExcelSheet epmSheet, global::FPMXLClient.OlapUtilities.CustomMember customMember) { }
        public static dynamic GetSerialisation(object olapApplication, global::FPMXLClient.Office.IOfficeConnectionContainer officeContainer) => default;
        public static event EventHandler HierarchyMappingRequested;
        public static bool IsACustomMembersSetPersistencySerialization(string strOleObj) => default;
        public static dynamic IsCustomMemberExisting(object app, string hierarchyName, global::FPMXLClient.Office.IOfficeConnectionContainer arg2, global::FPMXLClient.OlapUtilities.CustomMember key) => default;
        public static void LoadCustomMembers(object connection, object app, object epmWordDoc) { }
        public static void LoadCustomMembers(global::FPMXLClient.Connection.IConnection connection, global::FPMXLClient.OlapUtilities.OlapApplication application) { }
        public static void MergeCustomMemberAfterSpecialPaste(ConnectionDescriptor copiedConnectionDescriptor, global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency copiedCustomMembersHolder, global::FPMXLClient.Office.IOfficeConnectionContainer officeContainer) { }
        public static void ReplicateCustomMember(object prevConnDesc, object newConnDesc, object ofcc, bool removedConnection) { }
        public static void SaveCustomMembers(object arg0, object olapApplication) { }
        public static bool VerifyCustomMemberExpression(object connection, object app, string hierarchyName, global::FPMXLClient.OlapUtilities.CustomMember key) => default;
    }
}
