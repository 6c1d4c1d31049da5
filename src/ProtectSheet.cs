namespace FPMXLClient
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.GuidAttribute("6F015375-380A-41DC-BA21-FA275C7CF1D0")]
    public enum ProtectSheet
    {
        /// <summary>
        /// None (no protection).
        /// </summary>
        None = 0,

        AllowRowInsert = 1,

        AllowColumnInsert = 2,

        AllowRowDelete = 4,

        AllowColumnDelete = 8,

        AllowFormatCells = 16,

        AllowFormatColumns = 32,

        AllowFormatRows = 64,

        AllowSorting = 128,

        AllowFiltering = 256,

        AllowUsingPivotTables = 512,

        AllowHyperlinkInsert = 1024,

        ProtectDrawingObjects = 2048,

        ProtectContents = 4096,

        ProtectScenarios = 8192,

        /// <summary>
        /// Default protection parameters to be used for a range.
        /// </summary>
        ProtectDefault = ProtectDrawingObjects | ProtectContents | ProtectScenarios,
        UserInterfaceOnly = 0x4000,

        /// <summary>
        /// Value indicating whether the user can affect the context by changing the allocation of members between the report page axis and the worksheet when the report worksheet is protected.
        /// </summary>
        AllowEditContextOptions = 0x8000
    }
}
