// Stand-in for FPMXLClient.Common.Properties.InvariantResources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses: readable text for each string, a blank image for each image, an empty file for each file.
using System;

namespace FPMXLClient.Common.Properties
{
    public partial class InvariantResources
    {
        public static string AccessChangeMode => "Access change mode";
        public static string AccessReadMode => "Access read mode";
        public static byte[] ActiproSoftware_MDX => new byte[0];
        public static System.Drawing.Bitmap AddDataCellLink_Mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Image delete_reportPart_disabled => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap display_task_panel_16x16 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap ExpandDefaultButtonEvdre_Small => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap GeneralOptionsButton_Mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap HelpButton_Mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap highlightReport => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Image IDB_BITMAP_CONNECTION_WIZARD_ => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap InsertData => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap log_off_16x16 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap log_on_16x16 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap logoff => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap logoff_mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap logoff2013 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap logon => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap logon_mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap logon2013 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Image LogonHeader => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Image LogonSAPlogo => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap OptionsDefaultButton_Mask => new System.Drawing.Bitmap(16, 16);
        public static byte[] Oqy_Sample => new byte[0];
        public static System.Drawing.Bitmap Prompt16x16 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap Prompt32x32 => new System.Drawing.Bitmap(32, 32);
        public static System.Drawing.Bitmap refresh_16x16 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap RefreshDefaultButton => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap ResfreshWorksheet_Mask => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap run_data_package_16x16 => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap SubmitDefaultButton => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap SwapAxes => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap SwitchVersioningDisplayHV => new System.Drawing.Bitmap(16, 16);
        public static System.Drawing.Bitmap SwitchVersioningDisplayVH => new System.Drawing.Bitmap(16, 16);
        public static string UnknownMode => "Unknown mode";
        public static System.Drawing.Bitmap view_status_16x16 => new System.Drawing.Bitmap(16, 16);
        // No resource file stands behind it: a look-up by name answers the member of that name (a blank image, an
        // empty file, a readable text), or null when there is none.
        public static System.Resources.ResourceManager ResourceManager { get; } = new MemberResourceManager();
        private sealed class MemberResourceManager : System.Resources.ResourceManager
        {
            public override object GetObject(string name) => GetObject(name, null);
            /// <summary>
            /// A null name gives null here, where the base ResourceManager throws
            /// ArgumentNullException, and the culture is ignored, where the base class looks the
            /// name up for that culture.
            /// </summary>
            public override object GetObject(string name, System.Globalization.CultureInfo culture) =>
                name == null || name == nameof(ResourceManager) ? null
                : typeof(InvariantResources).GetProperty(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)?.GetValue(null);
            public override string GetString(string name) => GetString(name, null);
            /// <summary>
            /// A member that exists but is not a string, such as an image or a byte array, gives
            /// null here, where the base ResourceManager's GetString throws
            /// InvalidOperationException.
            /// </summary>
            public override string GetString(string name, System.Globalization.CultureInfo culture) => GetObject(name, culture) as string;
        }
        public static System.Drawing.Icon OptionsDefaultButton => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon AboutMenu => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon HelpButton => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon MoreTools => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon AddDataCellLink => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon ManageConnectionsButton => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon WorkOfflineButton => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon Valid => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
        public static System.Drawing.Icon ImportCustomMembersButton => new System.Drawing.Icon(System.Drawing.SystemIcons.Application, 16, 16);
    }
}
