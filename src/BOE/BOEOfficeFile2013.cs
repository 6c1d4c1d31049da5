/*
 * Opens the document for a BOE integration session. When the new-document flag is set, an empty
 * Office document is created; otherwise the file is downloaded and opened through the container
 * open/save service. Any failure is logged, reported in an error message box and rethrown.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Logging;
using FPMXLClient.Office;

namespace FPMXLClient.BOE
{
    internal class BOEOfficeFile2013 : IBOEOfficeFile
    {
        #region IBOEOfficeFile Members

        public void OpenOfficeDocument(IOfficeApplication officeApplication)
        {
            try
            {
                if (BOEData.IsNewDocument)
                {
                    OfficeApplicationManager.OfficeApplication.CreateOfficeDocument();
                    return;
                }
                IBOEFileManager fileManager = ObjectHelper.Get<IBOEFileManager>();
                string downloadedFileName = fileManager.DownloadFile();
                // An empty or null download name becomes an exception, which the catch below logs,
                // reports and rethrows like any other failure.
                if (string.IsNullOrEmpty(downloadedFileName))
                    throw new FPMXLClientException("Cannot open file: " + BOEData.DocumentUrl);
                IOfficeContainerOpenSave openSave = ObjectHelper.Get<IOfficeContainerOpenSave>();
                openSave.OpenFile(downloadedFileName, true);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                MessageBoxControler.Show(Resources.Default_OpenFileFailed, Resources.Error, MessageBoxButtons.OK,MessageBoxIcon.Error);
                throw;
            }
        }

        #endregion
    }
}
