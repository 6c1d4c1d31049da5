// Stand-in for FPMXLClient.BOEIntegration.BOEData, part of a library of the product that the repository does not hold:
// the context of a document opened from the BI platform, which the local server plays (LocalServer.BIPlatform.cs). The
// local platform hands its context in the clear, as XML:
//   <BOEContext User="..." Password="..." Folder="Public Folders/..." Document="name, or none for a new document" Language="en" />
// The reference is valid when the user logs on to the platform and the folder (and the document, when one is named) is
// there; the document is then copied into the user's temporary folder and opened from there. The right to publish is the
// user's right on the folder.
using System;
using System.IO;
using System.Xml.Linq;
using FPMXLClient.Connection;

namespace FPMXLClient.BOEIntegration
{
    public partial class BOEData
    {
        public static string ApplicationLanguage { get; set; }
        public static string DocumentUrl { get; set; }
        public static bool HasPublisReportRight { get; set; }
        public static bool IsNewDocument { get; set; }
        public static bool ReferenceIsValid { get; set; }
        public static dynamic BoeSessionReferenceForLocalLogon { get; set; } = new System.Collections.Generic.Dictionary<object, object>();

        // The platform the context logged on to, and the folder of the document (the publish dialog's).
        internal static LocalServer.BIPlatform Platform { get; private set; }
        internal static string Folder { get; private set; }

        public static void SetContext(string encryptedXmlContext)
        {
            ReferenceIsValid = HasPublisReportRight = IsNewDocument = false;
            DocumentUrl = null;
            Platform = null;
            XElement context;
            try
            {
                context = XElement.Parse(encryptedXmlContext ?? string.Empty);
                Platform = LocalServer.Instance.LogonToBIPlatform((string)context.Attribute("User"), (string)context.Attribute("Password"));
            }
            catch (Exception e) when (e is System.Xml.XmlException || e is global::FPMXLClient.Common.UnauthorizedException)
            {
                global::FPMXLClient.Logging.Logger.Error(global::FPMXLClient.Logging.LoggingCategory.AnalyzerOne, "BI platform context refused: " + e.Message);
                return;
            }
            Folder = (string)context.Attribute("Folder");
            var document = (string)context.Attribute("Document");
            ApplicationLanguage = (string)context.Attribute("Language") ?? "en";
            IsNewDocument = string.IsNullOrEmpty(document);
            ReferenceIsValid = Platform.HasFolder(Folder) && (IsNewDocument || Platform.HasDocument(Folder, document));
            if (!ReferenceIsValid)
                return;
            HasPublisReportRight = Platform.CanPublish(Folder);
            if (!IsNewDocument)
            {
                DocumentUrl = Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalTempRootPath, "BOE", document);
                Directory.CreateDirectory(Path.GetDirectoryName(DocumentUrl));
                File.WriteAllBytes(DocumentUrl, Platform.ReadDocument(Folder, document));
            }
        }
    }
}
