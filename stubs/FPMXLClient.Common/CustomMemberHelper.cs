// Stand-in for FPMXLClient.Common.CustomMemberHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A special copy carries the custom
// members that the copied sheet defines on the hierarchies of the report's application; the paste adds to the target sheet
// each of them that it does not have yet (by ID) and keeps them in its workbook. The import's validity step checks an
// expression against the model and a member against the sheet's (by ID). The custom members kept in a workbook (a document,
// a presentation): CustomMemberHelper.kept.cs.
using System;
using System.Linq;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Common
{
    public partial class CustomMemberHelper
    {
        public static void DeleteCustomMember(global::FPMXLClient.Connection.IConnection connection, global::FPMXLClient.OlapUtilities.OlapApplication application, global::FPMXLClient.Office.EPMExcelSheet epmSheet, global::FPMXLClient.OlapUtilities.CustomMember customMember) { }
        public static dynamic GetSerialisation(object olapApplication, global::FPMXLClient.Office.IOfficeConnectionContainer officeContainer) => Serialise(olapApplication as OlapApplication, officeContainer);

        // The set of custom members that the document defines on the model's hierarchies; empty when it defines none.
        private static string Serialise(OlapApplication application, object document)
        {
            var set = new global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency();
            if (application != null && document != null)
                foreach (var hierarchy in application.GetAllHierarchyInfo())
                    foreach (var member in hierarchy.GetCustomMembers(document))
                        set.Members.Add(new global::FPMXLClient.UILayer.CustomMembers.CustomMemberFileEntry
                        {
                            Dimension = hierarchy.Parent?.ID as string, Hierarchy = hierarchy.Code as string, ID = member.ID,
                            Name = Convert.ToString(member.Name), Caption = member.Caption, IsEnabled = member.IsEnabled, Expression = member.Expression,
                        });
            return set.Members.Count == 0 ? string.Empty : set.Serialize();
        }
        public static event EventHandler HierarchyMappingRequested;
        public static bool IsACustomMembersSetPersistencySerialization(string strOleObj) => default;
        // Whether the sheet already has a custom member of that ID on the hierarchy.
        public static dynamic IsCustomMemberExisting(object app, string hierarchyName, global::FPMXLClient.Office.IOfficeConnectionContainer arg2, global::FPMXLClient.OlapUtilities.CustomMember key) =>
            (app as OlapApplication)?.GetHierarchyInfo(hierarchyName)?.GetCustomMembers(arg2).Any(m => string.Equals(m.ID, key?.ID, StringComparison.OrdinalIgnoreCase)) == true;
        public static void MergeCustomMemberAfterSpecialPaste(ConnectionDescriptor copiedConnectionDescriptor, global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency copiedCustomMembersHolder, global::FPMXLClient.Office.IOfficeConnectionContainer officeContainer)
        {
            if (copiedConnectionDescriptor == null || copiedCustomMembersHolder == null || officeContainer == null
                || !global::FPMXLClient.Connection.ConnectionManager.IsConnectionOpened(copiedConnectionDescriptor))
                return;
            var application = global::FPMXLClient.Connection.ConnectionManager.GetConnection(copiedConnectionDescriptor)?.GetApplication(copiedConnectionDescriptor.GetApplicationName()) as OlapApplication;
            if (application != null)
                AddMissing(application, copiedCustomMembersHolder, officeContainer);
            SaveCustomMembers(null, application);
        }

        // Adds to the model's hierarchies, for the document, each member of the set that it does not have yet (by ID).
        private static void AddMissing(OlapApplication application, global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency set, object document)
        {
            foreach (var entry in set.Members)
            {
                var hierarchy = application.GetAllHierarchyInfo().FirstOrDefault(h =>
                    string.Equals(h.Parent?.ID as string, entry.Dimension, StringComparison.OrdinalIgnoreCase) && string.Equals(h.Code as string, entry.Hierarchy, StringComparison.OrdinalIgnoreCase));
                if (hierarchy != null && !hierarchy.GetCustomMembers(document).Any(m => string.Equals(m.ID, entry.ID, StringComparison.OrdinalIgnoreCase)))
                    hierarchy.AddCustomMember(document, new CustomMember(entry.Name, entry.Caption, entry.Expression) { ID = entry.ID, IsEnabled = entry.IsEnabled });
            }
        }
        public static void ReplicateCustomMember(object prevConnDesc, object newConnDesc, object ofcc, bool removedConnection) { }
        // Whether the expression is arithmetic over members (unique names) that the model has.
        public static bool VerifyCustomMemberExpression(object connection, object app, string hierarchyName, global::FPMXLClient.OlapUtilities.CustomMember key)
        {
            bool known = true;
            return global::Microsoft.Office.Interop.Excel.Arithmetic.TryEvaluate(key?.Expression ?? string.Empty, name =>
            {
                known &= (app as OlapApplication)?.TryGetMemberInfo(name, null) != null;
                return 0;
            }, out _) && known;
        }
    }
}
