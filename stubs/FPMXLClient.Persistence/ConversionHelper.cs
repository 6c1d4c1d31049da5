// Stand-in for FPMXLClient.Persistence.ConversionHelper, part of a library of the product that the repository does not hold:
// validates the active conversion workbook, then saves it (as another file when asked) and sends it and its rows to the server.
using System;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.DataManager;
using FPMXLClient.DataManager.Conversion;

namespace FPMXLClient.Persistence
{
    public partial class ConversionHelper
    {
        public static void ValidateAndSaveConversionFile(bool saveAs)
        {
            var workbook = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelActiveWorkbook();
            if (!ConversionManager.ValidateFormat(workbook, out string uniqueId))
            {
                MessageBoxControler.Show(Common.Properties.Resources.Conversion_ValidationError, Common.Properties.Resources.IDMPS_TITLE_QBEX, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (DataManagerHelper.SaveToServer(workbook, BPC10SubModule.Conversion, saveAs))
            {
                DataManagerHelper.SendXMLDataManagerFile(System.IO.Path.Combine(workbook.Path, workbook.Name), DataManagerHelper.OpenedFiles[workbook.FullName], uniqueId, workbook.Name, BPC10SubModule.Conversion);
                MessageBoxControler.Show(Common.Properties.Resources.Conversion_ValidationSuccess, Common.Properties.Resources.IDMPS_TITLE_QBEX, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
