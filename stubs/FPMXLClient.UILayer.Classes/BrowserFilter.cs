// Stand-in for FPMXLClient.UILayer.Classes.BrowserFilter, part of a library of the product that the repository does not hold.
// A file filter of the file browsers: the patterns and the text shown for them; the filters of the Office documents (Excel
// workbooks, Word documents, PowerPoint presentations), the ones of the host application, and of the Data Manager's files.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Office;

namespace FPMXLClient.UILayer.Classes
{
    public partial class BrowserFilter
    {
        public BrowserFilter(string pattern, object description)
        {
            Pattern = pattern;
            Description = description as string ?? pattern;
        }

        public string Pattern { get; }
        public string Description { get; }

        public override string ToString() => Description + " (" + Pattern + ")";

        public static BrowserFilter xlFilter { get; set; } = new BrowserFilter("*.xls;*.xlsx;*.xlsm;*.xlt;*.xltx;*.xltm", "Excel files");
        public static BrowserFilter doFilter { get; set; } = new BrowserFilter("*.doc;*.docx;*.docm;*.dot;*.dotx", "Word files");
        public static BrowserFilter ppFilter { get; set; } = new BrowserFilter("*.ppt;*.pptx;*.pptm;*.pot;*.potx", "PowerPoint files");
        public static List<BrowserFilter> ConversionFilesBrowserFilters { get; set; } = new List<BrowserFilter> { new BrowserFilter("*.xls;*.xlsx", "Conversion files") };
        public static List<BrowserFilter> TransformationFilesBrowserFilters { get; set; } = new List<BrowserFilter> { new BrowserFilter("*.xls;*.xlsx", "Transformation files") };

        // The filter of the documents of the application that hosts the add-in.
        public static List<BrowserFilter> GetBrowserListFromOfficeApplication() =>
            new List<BrowserFilter> { OfficeApplicationManager.GetWordApplication() != null ? doFilter : OfficeApplicationManager.GetPowerPointApplication() != null ? ppFilter : xlFilter };

        // The filters as an Open/Save dialog's Filter text: "text|patterns", joined by the separator.
        public static string ArrayToStringFilters(object filters) => ArrayToStringFilters(filters, "|");
        public static string ArrayToStringFilters(object filters, string separator) =>
            string.Join(separator, ((filters as IEnumerable<BrowserFilter>) ?? Enumerable.Empty<BrowserFilter>()).Select(f => f.Description + "|" + f.Pattern));
    }
}
