/*
 * Opens the document that BOEData points to, in whichever Office host the caller passes, and picks
 * Excel, Word or PowerPoint from the runtime type of officeApplication. The parameter is used only
 * for that type test. The interop application objects come from OfficeApplicationManager. When
 * BOEData.IsNewDocument is set, each branch asks OfficeApplicationManager.OfficeApplication to
 * create a document instead, and the URL is ignored.
 */
using FPMXLClient.BOEIntegration;
using FPMXLClient.Office;

namespace FPMXLClient.BOE
{
    public class BOEOfficeFile : IBOEOfficeFile
    {
        public void OpenOfficeDocument(IOfficeApplication officeApplication)
        {
            // The three type checks are separate if statements, not an else chain, so an object
            // that matches none of them leads to no action and no error.
            if (officeApplication is ExcelApplication)
            {
                Microsoft.Office.Interop.Excel._Application excelApplication = OfficeApplicationManager.GetExcelApplication();
                if (BOEData.IsNewDocument)
                {
                    OfficeApplicationManager.OfficeApplication.CreateOfficeDocument();
                }
                else
                {
                    ExcelOfficeFile.OpenWorkbook(excelApplication, BOEData.DocumentUrl, true);
                }
            }

            if (officeApplication is WordApplication)
            {
                Microsoft.Office.Interop.Word._Application wordApplication = OfficeApplicationManager.GetWordApplication();

                object objectMissing = System.Reflection.Missing.Value;

                if (BOEData.IsNewDocument)
                {
                    OfficeApplicationManager.OfficeApplication.CreateOfficeDocument();
                }
                else
                {
                    object srcDoc = BOEData.DocumentUrl;
                    // The third positional argument of Word's Documents.Open is ReadOnly, so
                    // passing true opens the document read-only; every other optional argument
                    // stays Missing.
                    object efFalse = true;
                    wordApplication.Documents.Open(ref srcDoc, ref objectMissing, ref efFalse, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing, ref objectMissing);
                }
            }

            if (officeApplication is PowerPointApplication)
            {
                Microsoft.Office.Interop.PowerPoint._Application powerPointApplication = OfficeApplicationManager.GetPowerPointApplication();

                if (BOEData.IsNewDocument)
                {
                    OfficeApplicationManager.OfficeApplication.CreateOfficeDocument();
                }
                else
                {
                    // In order, the three flags are ReadOnly, Untitled and WithWindow: the
                    // presentation opens read-only, keeps its file name and gets a visible window.
                    powerPointApplication.Presentations.Open(BOEData.DocumentUrl,
                        Microsoft.Office.Core.MsoTriState.msoTrue,
                        Microsoft.Office.Core.MsoTriState.msoFalse,
                        Microsoft.Office.Core.MsoTriState.msoTrue);
                }
            }
        }
    }
}
