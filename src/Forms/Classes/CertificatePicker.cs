/*
 * Shows the standard Windows certificate selection dialog over the available client certificates,
 * owned by the given window handle, and returns the chosen certificate, or null when the user
 * cancels or picks nothing.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using FPMXLClient.Common;
using System.Security.Cryptography;
using FPMXLClient.Common.Properties;

namespace FPMXLClient.Forms.Classes
{
    class CertificatePicker
    {
        public static X509Certificate2 PickCertificate(IntPtr parentHandle)
        {
            var certs = X509Certificate2UI.SelectFromCollection(ClientCertificatesHelper.GetAvailableCertificates(),
                Resources.ClientCertificateChooserDialog_Title,
                Resources.ClientCertificateChooserDialog_Message,
                X509SelectionFlag.SingleSelection,
                parentHandle);

            if (certs == null || certs.Count == 0)
            {
                return null;
            }

            // SingleSelection allows at most one certificate, so the first entry is the user's
            // choice.
            return certs[0];
        }
    }
}
