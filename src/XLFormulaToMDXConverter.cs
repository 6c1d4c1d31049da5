/*
 * Holds a dynamic report and a flag given at construction. Its two methods return null and an
 * empty string without reading either field.
 */
namespace FPMXLClient
{
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Excel;
    using System.Collections.Generic;
    using FPMXLClient.ReportManagement;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.XLServices;

    internal class XLFormulaToMDXConverter
    {
        private DynamicReport m_dynReport;
        /// <summary>
        /// The flag set by the constructor's isColFormula argument.
        /// </summary>
        private bool m_isColFormula;

        public XLFormulaToMDXConverter(DynamicReport dynReport, bool isColFormula)
        {
            this.m_dynReport = dynReport;
            this.m_isColFormula = isColFormula;
        }

        public List<string> GetAxisTupleNames(string xlReference)
        {
            return null;
        }

        public string ConvertFormula(string xlFormula)
        {
            return string.Empty;
        }
    }
}
