/*
 * Holds the string constants used to record and play back actions. They cover the prefixes for
 * persisted player connection names, the log and final-workbook file names, action labels, and the
 * keys and values written for recorded entries. Being const, each value is compiled into the code
 * that uses it, so changing one requires rebuilding every caller.
 */
namespace FPMXLClient.RecorderPlayer {
    using System;
    using Microsoft.Office.Interop.Excel;
    using log4net;
    using FPMXLClient;
    using FPMXLClient.Actions;
    using BusinessObjects.DSWS.Session;
    using FPMXLClient.Utils;
    using FPMXLClient.BPCProxy;
    using FPMXLClient.Connection;
    using FPMXLClient.Formatting;
    using FPMXLClient.Forms.Controls;
    using FPMXLClient.Forms.Controls.ReportManager;
    using FPMXLClient.Context;
    using FPMXLClient.Persistence;
    using FPMXLClient.RibbonReader;
    using FPMXLClient.RibbonUtilies;
    using FPMXLClient.Settings;
    using FPMXLClient.Repository;
    using FPMXLClient.XLServices;
    using FPMXLClient.XLServices.Data;
    using FPMXLClient.XLServices.Data.Files.Model;
    using FPMXLClient.XLServices.Exceptions;
    using FPMXLClient.XLServices.Providers.WriteBackProvider.Infrastructure;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.DataManager;
    using FPMXLClient.DataManager.Data;
    using FPMXLClient.DataManager.Data.Dimension;
    using FPMXLClient.DataManager.Data.XLObject;
    using FPMXLClient.DataManager.Data.XLObject.Model;
    using FPMXLClient.Logging;

    public static class RecorderPlayerHelper
    {
        /// <summary>
        /// The two prefixes share "_FPM_BPC" and "10PLAYER_" and differ only in the two letters
        /// between them, so a prefix test needs the full string to tell them apart.
        /// </summary>
        public const string BPCMSPLAYER_CONNECTION_PERSIST_NAME_PREFIX = "_FPM_BPCMS10PLAYER_";
        public const string BPCNWPLAYER_CONNECTION_PERSIST_NAME_PREFIX = "_FPM_BPCNW10PLAYER_";
        /// <summary>
        /// File_Information already ends with File_InformationExt, so adding the extension to it
        /// would double ".log".
        /// </summary>
        public const String File_Information = "Information.log";
        public const String File_InformationExt = ".log";
        public const String File_FinalWorkbook = "FinalWorkbook";
        /// <summary>
        /// Format template taking an action index: string.Format(Action_User, 3) gives "Action3".
        /// </summary>
        public const String Action_User = "Action{0}";
        public const String Action_Logon = "Logon";
        public const String Action_Logoff = "Logoff";
        public const String Action_Recorder = "Recorder";
        public const String Action_Unknown = "Unknown";
        /// <summary>
        /// Key_Options contains a space, unlike the other keys, so it cannot be used unchanged
        /// wherever an identifier-safe key is required.
        /// </summary>
        public const String Key_ActionsTotal = "ActionsTotal";
        public const String Key_Connection = "Connection";
        public const String Key_User = "User";
        public const String Key_Metadata = "Metadata";
        public const String Key_Workbook = "Workbook";
        public const String Key_Options = "Sheet Options";
        public const String Value_None = "None";
        public const String Value_Copied = "Copied";
        public const String Value_Written = "Written";
    }
}
