// Stand-in for FPMXLClient.Office.HotShapes.ExcelReportHotShapesWriter, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office.HotShapes
{
    public partial class ExcelReportHotShapesWriter
    {
        public ExcelReportHotShapesWriter(object report) {  }
        public dynamic BuildHotShape(global::FPMXLClient.Common.HotShapeType hotShapeType, global::Microsoft.Office.Interop.Excel.Range activeRange) => default;
        public dynamic GetHotShapeToExecute(object activeCell) => default;
        public string GetHotShapeTypeName(object currentHotShape) => default;
        public static System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> GetMembers(object key, object hotShape, object activeCell) => default;
        public static System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> GetMembers(global::Microsoft.Office.Interop.Excel.Shape calledShape, global::Microsoft.Office.Interop.Excel._Worksheet activeSheet) => default;
        public void RemoveHotShapes(global::FPMXLClient.Common.HotShapeType hotShapeType, global::Microsoft.Office.Interop.Excel.Range activeRange) { }
        public void WriteHotShape(object hotShape, bool arg1) { }
    }
}
