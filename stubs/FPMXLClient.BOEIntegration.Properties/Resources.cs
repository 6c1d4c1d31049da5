// Stand-in for FPMXLClient.BOEIntegration.Properties.Resources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BOEIntegration.Properties
{
    public partial class Resources
    {
        public static System.Globalization.CultureInfo Culture { get; set; }
        public static string InvalidBOEReference => "Invalid boereference";
        public static string NoActiveDocumentToPublish => "No active document to publish";
        public static string PublicationDenied => "Publication denied";
        public static string PublicationFailed => "Publication failed";
        public static string UnknownDataSource => "Unknown data source";
    }
}
