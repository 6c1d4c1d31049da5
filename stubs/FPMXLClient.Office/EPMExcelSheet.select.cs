// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// This part writes the members chosen for an =EPMSelectMemberID(...) cell (its member ID and caption, in its formula, and
// the ID in the cell it names) and
// for an =EPMSelectMultiMemberID(...) cell (their IDs and captions down its member and caption ranges, the cells left over
// emptied); each argument keeps the cell it was read from, else takes its value. A caption is the member's value of the
// display property, else its description.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public void SetEPMSelectMemberIDFormula(object arg0, global::Microsoft.Office.Interop.Excel.Range target, string eVMBRConnection, string connectionCellRef, string eVMBRDimension, string dimensionCellRef, string filterCellRef, Member result, Property displayProp, OlapApplication olapApplication)
        {
            target.Formula = "=EPMSelectMemberID(" + string.Join(ExcelWorkAround.ListSeparator.ToString(), Argument(connectionCellRef, eVMBRConnection), Argument(dimensionCellRef, eVMBRDimension),
                Argument(filterCellRef, string.Empty), Argument(null, result.Code), Argument(null, Caption(result, displayProp, olapApplication)), Argument(null, displayProp?.Caption)) + ")";
            var cell = global::FPMXLClient.Common.ExcelWorkAround.GetRange(target.Worksheet, filterCellRef);
            if (cell != null)
                cell.Value2 = result.Code;
        }

        public void SetEPMSelectMultiMemberIDFormula(global::Microsoft.Office.Interop.Excel._Worksheet worksheet, global::Microsoft.Office.Interop.Excel.Range target, string eVMBRConnection, string connectionCellRef, string eVMBRDimension, string dimensionCellRef, string memberCellRef, string captionCellRef, global::Microsoft.Office.Interop.Excel.Range memberRange, global::Microsoft.Office.Interop.Excel.Range captionRange, List<Member> selectedMembers, string eVMBRMember, Property displayProp, OlapApplication olapApplication)
        {
            var members = memberRange.Cells.Cast<global::Microsoft.Office.Interop.Excel.Range>().ToList();
            var captions = captionRange.Cells.Cast<global::Microsoft.Office.Interop.Excel.Range>().ToList();
            for (int i = 0; i < members.Count; i++)
            {
                members[i].Value2 = i < selectedMembers.Count ? selectedMembers[i].Code : null;
                captions[i].Value2 = i < selectedMembers.Count ? Caption(selectedMembers[i], displayProp, olapApplication) : null;
            }
            target.Formula = "=EPMSelectMultiMemberID(" + string.Join(ExcelWorkAround.ListSeparator.ToString(), Argument(connectionCellRef, eVMBRConnection), Argument(dimensionCellRef, eVMBRDimension),
                memberCellRef, captionCellRef, Argument(null, eVMBRMember), Argument(null, displayProp?.Caption)) + ")";
        }

        private static string Caption(Member member, Property displayProp, OlapApplication olapApplication) =>
            System.Convert.ToString((displayProp == null ? null : member.GetDisplayPropertyValue(displayProp, olapApplication)) ?? member.Description ?? member.Code);
    }
}
