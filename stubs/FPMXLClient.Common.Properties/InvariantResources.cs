// Stand-in for FPMXLClient.Common.Properties.InvariantResources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Properties
{
    public partial class InvariantResources
    {
        public static string AccessChangeMode => "Access change mode";
        public static string AccessReadMode => "Access read mode";
        public static string ActiproSoftware_MDX => "Actipro software mdx";
        public static System.Drawing.Bitmap AddDataCellLink_Mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Image delete_reportPart_disabled => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap display_task_panel_16x16 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap ExpandDefaultButtonEvdre_Small => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap GeneralOptionsButton_Mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap HelpButton_Mask => new System.Drawing.Bitmap(16, 16);
        public static string highlightReport => "Highlight report";
        public static System.Drawing.Image IDB_BITMAP_CONNECTION_WIZARD_ => new System.Drawing.Bitmap(16, 16);
        public static string InsertData => "Insert data";
        public static string log_off_16x16 => "Log off 16x16";
        public static string log_on_16x16 => "Log on 16x16";
        public static string logoff => "Logoff";
        public static string logoff_mask => "Logoff mask";
        public static string logoff2013 => "Logoff2013";
        public static string logon => "Logon";
        public static string logon_mask => "Logon mask";
        public static string logon2013 => "Logon2013";
        public static System.Drawing.Image LogonHeader => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Image LogonSAPlogo => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap OptionsDefaultButton_Mask => new System.Drawing.Bitmap(16, 16);
        public static string Oqy_Sample => "Oqy sample";
        public static System.Drawing.Bitmap Prompt16x16 => new System.Drawing.Bitmap(16, 16);
        public static string Prompt32x32 => "Prompt32x32";
        public static System.Drawing.Bitmap refresh_16x16 => new System.Drawing.Bitmap(16, 16);
        public static string RefreshDefaultButton => "Refresh default button";
        public static System.Drawing.Bitmap ResfreshWorksheet_Mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap run_data_package_16x16 => new System.Drawing.Bitmap(16, 16);
        public static string SubmitDefaultButton => "Submit default button";
        public static string SwapAxes => "Swap axes";
        public static string SwitchVersioningDisplayHV => "Switch versioning display hv";
        public static string SwitchVersioningDisplayVH => "Switch versioning display vh";
        public static string UnknownMode => "Unknown mode";
        public static System.Drawing.Bitmap view_status_16x16 => new System.Drawing.Bitmap(16, 16);
        public static string ResourceManager => "Resource manager";
        public static string OptionsDefaultButton => "Options default button";
        public static string AboutMenu => "About menu";
        public static string HelpButton => "Help button";
        public static string MoreTools => "More tools";
        public static string AddDataCellLink => "Add data cell link";
        public static string ManageConnectionsButton => "Manage connections button";
        public static string WorkOfflineButton => "Work offline button";
        public static string Valid => "Valid";
        public static string ImportCustomMembersButton => "Import custom members button";
    }
}
