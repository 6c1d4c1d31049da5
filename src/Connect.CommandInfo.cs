/*
 * GetCommandInfo turns a ribbon control id and a requested kind of text (label, supertip, keytip,
 * menu content or the Office 2003 label) into the string shown for that control. Most ids map to
 * fixed localized resource strings through chains of conditional expressions. A few read live
 * state when called: the host application type, the active query or connection, the logon state,
 * the recorder state and a toggle's pressed state. Their text therefore reflects that state at the
 * moment of the call. Any id or kind the switch does not handle ends in an empty string rather
 * than an exception, except where the active-query lookup throws and is caught.
 */
using System;
using System.Diagnostics;
using Extensibility;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Forms;
using System.Web;
using Microsoft.Office.Core;
using Office = Microsoft.Office.Core;
using XLS = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using log4net;
using FPMXLClient.OlapPresentation;
using FPMXLClient.vdSpecifications;
using FPMXLClient.BOEIntegration;
using FPMXLClient.DataManager;
using FPMXLClient.ContentLibrary.Commands;
using FPMXLClient.ContextActions;
using FPMXLClient.Generation.Commands;
using FPMXLClient.CustomFormatter;
using FPMXLClient.CustomMembers;
using FPMXLClient.Wizard.BookWizard;
using FPMXLClient.Wizard.DistribWizard;
using FPMXLClient.vdRanges;
using FPMXLClient.UserLog;
using FPMXLClient.CommentManagement;
using FPMXLClient.Connection;
using FPMXLClient.EvdheInterface;
using FPMXLClient.MetaDataBrowser;
using FPMXLClient.MemberRecognition;
using FPMXLClient.MemberRecognitionGuided;
using FPMXLClient.NotificationHub;
using FPMXLClient.DimensionMapping;
using FPMXLClient.ContextActions.NoAlertCommands;
using FPMXLClient.Generation;
using FPMXLClient.Manager;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer;
using FPMXLClient.RibbonUtilies.Properties;
using FPMXLClient.Localization;
using FPMXLClient.RibbonUtilities;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.MachineSetting;
using FPMXLClient.Context;
using FPMXLClient.EvdreManagement;
using FPMXLClient.ReportManagement;
using FPMXLClient.Actions.Data;
using FPMXLClient.POVManagement;
using FPMXLClient.Force;
using CustomActionsCommands= FPMXLClient.iCora;
using FPMXLClient.RecorderPlayer;
using FPMXLClient.Client.Service.RibbonTabHandlerService;
using FPMXLClient.WPFUILayer;
using FPMXLClient.WPFUILayer.UserControls.CollaborationCenter;
using FPMXLClient.WPFUILayer.UserControls;
using FPMXLClient.Migration;
using ActiproSoftware.SyntaxEditor.Addons.VBA.Implementation;
using GalaSoft.MvvmLight.Command;
using FPMXLClient.FpmArrayFormulas;
using ActiproSoftware.SyntaxEditor.Addons.MXL;
using FPMXLClient.Commands;

using FPMXLClient.BPCProxy;
using FPMXLClient.Client.Service.IServiceImplementation;


namespace FPMXLClient
{
    public partial class Connect : Object, global::Extensibility.IDTExtensibility2, Microsoft.Office.Core.IRibbonExtensibility, Microsoft.Office.Core.ICustomTaskPaneConsumer
    {

        /// <summary>
        /// Get command related info (label, supertip, keytip, content)
        /// </summary>
        /// <param name="command">Command name</param>
        /// <param name="commandInfos">Command info type</param>
        /// <returns></returns>
        internal string GetCommandInfo(string command, CommandInfos commandInfos)
        {
            // Most cases use one pattern: a chain of conditional expressions tests commandInfos in
            // a fixed order, usually Label, Supertip, KeyTip and then Label2003, and returns the
            // first match. Any kind the chain does not test falls to the final string.Empty.
            // Example: for NEW_REPORT_BUTTON, Label2003 returns IDMS_ADDIN_NEW_REPORT_2003, while
            // Content reaches the tail and yields an empty string. Only five cases leave the
            // switch with break instead of returning.
            switch (command)
            {
                // The add-in's main tab label can be replaced by
                // FPMXlGlobals.EpmCoreTabNameOverride. The localized name is used only while that
                // override is null or empty. Trace: with no override, Label gives IDMS_ADDIN_MENU;
                // with the override set to "My Tab", Label skips both branches and the return
                // below yields "My Tab".
                case FPMButtonIdentifierString.ADDIN_MENU:
                    // string.IsNullOrEmpty treats a null override and "" alike, so an empty value
                    // in the globals keeps the localized tab name.
                    if (commandInfos == CommandInfos.Label && string.IsNullOrEmpty(Common.FPMXlGlobals.EpmCoreTabNameOverride))
                    {
                        return Resources.IDMS_ADDIN_MENU;
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        // The keytip does not depend on the override, so renaming the tab leaves
                        // its keyboard shortcut unchanged.
                        return Resources.IDMS_ADDIN_MENU_KEYTIP;
                    }

                    // Two groups of calls reach this line. The first is Label while an override is
                    // set, which returns the override text. The second is any kind other than
                    // Label and KeyTip, such as Supertip, Label2003 or Content, which returns an
                    // empty string whether or not an override exists.
                    return commandInfos == CommandInfos.Label && !string.IsNullOrEmpty(Common.FPMXlGlobals.EpmCoreTabNameOverride) ? Common.FPMXlGlobals.EpmCoreTabNameOverride : string.Empty;
                case FPMButtonIdentifierString.DATA_MANAGER_MENU:
                    // The data manager tab only has a label and a keytip; every other kind falls
                    // through to the empty string on the next return.
                    if (commandInfos == CommandInfos.Label)
                    {
                        return Resources.IDMS_DATA_MANAGER_MENU;
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        return Resources.IDMS_DATA_MANAGER_MENU_KEYTIP;
                    }

                    return string.Empty;
                case FPMButtonIdentifierString.DEVTAB:
                    // This is a fixed literal rather than a resource lookup, so it stays the same
                    // whatever UI culture is set. Every kind other than Label is empty.
                    return commandInfos == CommandInfos.Label ? "Temp Dev Tab" : string.Empty;

                // Custom Actions buttons
                case FPMButtonIdentifierString.TEST: 
                    // A literal label with nothing for supertip or keytip, unaffected by
                    // localization.
                    return commandInfos == CommandInfos.Label ? "Test" : string.Empty;

                case FPMButtonIdentifierString.BPF_CUSTOM_TOGGLE_BUTTON:
                    // Like the case above, the label is a literal and does not follow the culture.
                    // All other kinds return empty.
                    return commandInfos == CommandInfos.Label ? "Business Process Flow" : string.Empty;

                case FPMButtonIdentifierString.COLLABORATION_GROUP:
                    // Ribbon groups here define no supertip. Supertip is not tested, so it falls
                    // to the last empty string. KeyTip is tested explicitly only to return empty
                    // before the Label2003 check.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_COLLABORATION : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMG_ADDIN_COLLABORATION_2003 : string.Empty;
                case FPMButtonIdentifierString.DEFAULT_PUBLISH_BUTTON:
                    // This case produces exactly the same texts as PUBLISH_BUTTON below for every
                    // kind, so the two controls stay in step only if both chains are edited
                    // together.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_PORTAL_PUBLISHING : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_PORTAL_PUBLISHING_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_PORTAL_PUBLISHING_2003 : string.Empty;
                case FPMButtonIdentifierString.PUBLISH_SPLIT_BUTTON:
                    // Split-button containers return text only for KeyTip. Their label and
                    // supertip are empty, so the visible text comes from the buttons inside them.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_PORTAL_PUBLISHING_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.PUBLISH_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_PORTAL_PUBLISHING : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_PORTAL_PUBLISHING_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_PORTAL_PUBLISHING_2003 : string.Empty;
                case FPMButtonIdentifierString.NEW_REPORT_BUTTON:
                    // This is the full four-kind chain: Label, Supertip, KeyTip and Label2003 each
                    // get their own resource. Only Content yields empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_NEW_REPORT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_NEW_REPORT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_NEW_REPORT_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_NEW_REPORT_2003 : string.Empty;
                case FPMButtonIdentifierString.WORK_OFFLINE_BUTTON:
                    // The offline-mode button uses the same full four-kind chain. Each kind reads
                    // its own resource, and Content alone is empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OFFLINE_MODE : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_OFFLINE_MODE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_OFFLINE_MODE_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_OFFLINE_MODE_2003 : string.Empty;
                case FPMButtonIdentifierString.OPTIONS_SPLIT_BUTTON:
                    // The options split button follows the split-button rule: it has a keytip and
                    // an empty label and supertip.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDS_OPTIONSSPLITBUTTON_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.CONTENT_LIBRARY_BUTTON:
                    // The KeyTip test returns empty on both branches, so only Label and Supertip
                    // carry text. There is no Label2003 text.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_CONTENT_LIBRARY : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_CONTENT_LIBRARY_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.BOOK_MENU:
                    // The book menu provides all four kinds, including a separate Office 2003
                    // label.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_BOOK_MENU : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_BOOK_MENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_BOOK_MENU_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_BOOK_MENU_2003 : string.Empty;
                case FPMButtonIdentifierString.DISTRIBUTION_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISTRIBUTION_MENU : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISTRIBUTION_MENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_DISTRIBUTION_MENU_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DISTRIBUTION_MENU_2003 : string.Empty;
                case FPMButtonIdentifierString.CONNECTION_GROUP:
                    // The connection group has a label only; KeyTip is tested but empty, and
                    // Supertip and Label2003 are not tested.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_CONNECTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.REPORT_ACTIONS:
                    // Report actions have label, supertip and keytip but no Office 2003 label, so
                    // Label2003 returns empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REPORT_ACTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_REPORT_ACTIONS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_REPORT_ACTIONS_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.REPORTS_GROUP:
                    // The reports group has no supertip. It has a Label2003 text that differs from
                    // the ribbon label.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_REPORTS : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMG_ADDIN_REPORTS_2003 : string.Empty;
                case FPMButtonIdentifierString.EDIT_REPORT_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EDIT_REPORT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_EDIT_REPORT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_EDIT_REPORT_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_EDIT_REPORT_2003 : string.Empty;
                case FPMButtonIdentifierString.OPEN:
                    // The open menu provides all four kinds. The entries that follow it carry only
                    // label and supertip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPEN_MENU : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPEN_MENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_OPEN_MENU_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_OPEN_MENU_2003 : string.Empty;
                case FPMButtonIdentifierString.OPEN_MY_REPORTS:
                    // The items under the open menu return only Label and Supertip; KeyTip,
                    // Label2003 and Content are all empty for each of them.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPEN_MYREPORTS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPEN_MYREPORTS_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.OPEN_MY_INPUT_FORMS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPEN_MYINPUTFORMS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPEN_MYINPUTFORMS_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.OPEN_REPORTS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPEN_REPORTSLIBRARY : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPEN_REPORTSLIBRARY_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.OPEN_INPUT_SCHEDULES:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPEN_INPUTSCHEDULESLIBRARY : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPEN_INPUTSCHEDULESLIBRARY_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.OPEN_ROOT_FOLDER:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPEN_ROOTFOLDER : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPEN_ROOTFOLDER_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.OPEN_SERVER_FOLDER:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPEN_SERVERFOLDER : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPEN_SERVERFOLDER_SUPERTIP : string.Empty;
                // Both ids share one set of texts, so the two change-connection controls always
                // show the same label and supertip.
                case FPMButtonIdentifierString.CHANGE_CONNECTION:
                case FPMButtonIdentifierString.CHANGE_CONNECTION_2:
                    return commandInfos == CommandInfos.Label ? Resources.ChangeFilesManagementConnection : commandInfos == CommandInfos.Supertip ? Resources.ChangeFilesManagementConnection_SuperTip : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.SAVE:
                    // The save menu mirrors the open menu: it provides four kinds of text, while
                    // its items below give only label and supertip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SAVE_MENU : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SAVE_MENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_SAVE_MENU_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_SAVE_MENU_2003 : string.Empty;
                case FPMButtonIdentifierString.SAVE_MY_REPORTS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SAVE_MYREPORTS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SAVE_MYREPORTS_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.SAVE_MY_INPUT_FORMS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SAVE_MYINPUTFORMS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SAVE_MYINPUTFORMS_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.SAVE_REPORTS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SAVE_REPORTSLIBRARY : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SAVE_REPORTSLIBRARY_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.SAVE_PAK_REPORTS:
                    // The PAK save entry follows the same label-and-supertip-only rule as its
                    // sibling save items.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SAVE_PAK_REPORTS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SAVE_PAK_REPORTS_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.SAVE_INPUT_SCHEDULES:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SAVE_INPUTSCHEDULESLIBRARY : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SAVE_INPUTSCHEDULESLIBRARY_SUPERTIP : string.Empty;
                case FPMButtonIdentifierString.EDIT_WORKSTATUS_BUTTON:
                    // The work status button has label and supertip, while its keytip is
                    // explicitly empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_WORKSTATUS : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_WORKSTATUS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DELETE_REPORT_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DELETE_REPORT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DELETE_REPORT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DELETE_REPORT_2003 : string.Empty;
                case FPMButtonIdentifierString.FORMAT_REPORT_BUTTON:
                    // Format report provides all four kinds, including its own keytip and Office
                    // 2003 label.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_FORMAT_REPORT : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_FORMAT_REPORT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_FORMAT_REPORT_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_FORMAT_REPORT_2003 : string.Empty;
                case FPMButtonIdentifierString.INSERT_DATA:
                    // INSERT_DATA, INSERT_DATA_MENU_BUTTON and INSERT_COMMENT_MENU_BUTTON all
                    // return the same keytip resource, IDS_ADDIN_INSERT_MEMBER_KEYTIP.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_INSERT : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_INSERT_DATA_MEMBER_WORD_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_INSERT_MEMBER_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.INSERT_DATA_MENU_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_INSERT_DATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_INSERT_DATA_WORD_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_INSERT_MEMBER_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.INSERT_CONTEXT:
                    // The insert-context entry has its own keytip resource, unlike the three
                    // insert entries that share one.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_INSERT_CONTEXT : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_INSERT_CONTEXT_WORD_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_INSERT_CONTEXT_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.INSERT_COMMENT_MENU_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_INSERT_COMMENT : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_INSERT_COMMENT_WORD_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_INSERT_MEMBER_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.WORKBOOK_OPTIONS:
                    // The legacy workbook option button provides label, description and keytip,
                    // each from its own resource.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_LEGACY_WORKBOOK_OPTION : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_LEGACY_WORKBOOK_OPTION_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_LEGACY_WORKBOOK_OPTION_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.PROMPT_DEFAULT_VARIABLES_BUTTON:
                    // Prompt default has label, supertip and keytip from matching resources;
                    // Label2003 and Content are empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_PROMPT_DEFAULT : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_PROMPT_DEFAULT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_PROMPT_DEFAULT_KEYTIP : string.Empty;
                // The text of the active-query entry is built from live data: it is the localized
                // prefix followed by the alias of the query for the default connection's
                // application. It returns empty whenever that alias cannot be found.
                case FPMButtonIdentifierString.PROMPT_ACTIVE_QUERY:
                    //  Active Query
                    string strApplicationName = string.Empty;
                    // The lookup walks several objects, and any of them may be missing, for
                    // example when no document is active. Catching every exception turns such a
                    // failure into empty text for all kinds. The exception is neither logged nor
                    // rethrown.
                    try
                    {
                        // The chain goes from the active container to its default connection
                        // descriptor and then to that descriptor's application name. A null link
                        // anywhere throws, and the catch below handles it.
                        strApplicationName = OfficeApplicationManager
                                              .OfficeApplication
                                              .GetActiveContainer()
                                              .GetDefaultConnectionDescriptor()
                                              .GetApplicationName();
                    }
                    catch (Exception)
                    {
                        // Every kind, Label and Supertip included, gets empty text when the
                        // application name cannot be read.
                        return string.Empty;
                    }

                    // The alias is looked up by application name in the shared variable container
                    // list. A null or empty alias means there is no query to name.
                    string queryName = OlapUtilities.Variables.VariableContainerList.Instance.GetQueryAlias(strApplicationName);
                    if (string.IsNullOrEmpty(queryName))
                    {
                        // Without a query alias, no prefix is returned either, so the entry shows
                        // no text at all rather than a dangling "prompt" label.
                        return string.Empty;
                    }
                    // Only the label is shortened to fit the menu. Supertip and the other kinds
                    // keep the full alias.
                    if (commandInfos == CommandInfos.Label)
                    {
                        const int maxMenuLenght = 32;

                        // Worked numbers: a 40-character alias becomes its first 30 characters
                        // plus "...", giving 33 characters. An alias of exactly 32 characters is
                        // left unchanged, because the test is strictly greater than.
                        if (queryName.Length > maxMenuLenght)
                        {
                            queryName = queryName.Substring(0, maxMenuLenght - 2) + "...";
                        }
                    }
                    // The prefix and alias are joined with a single space. This line is reached
                    // for every kind, so KeyTip, Label2003 and Content also get the full prefixed
                    // alias rather than an empty string.
                    return Resources.IDMS_ADDIN_PROMPT_ACTIVE_QUERY + " " + queryName;
                case FPMButtonIdentifierString.PROMPT_ALL_QUERIES:
                    // Prompt all queries has a plain three-kind chain, unlike the active-query
                    // entry above it.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_PROMPT_ALL_QUERIES : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_PROMPT_ALL_QUERIES_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_PROMPT_ALL_QUERIES_KEYTIP : string.Empty;
                // The default refresh button's label and supertip depend on which Office host is
                // running. The application type is read on each call.
                case FPMButtonIdentifierString.REFRESH_DEFAULT_BUTTON:
                    if (commandInfos == CommandInfos.Label)
                    {
                        // Excel, Word and PowerPoint each get their own label. Any other
                        // application type hits the default branch and returns empty.
                        switch (OfficeApplicationManager.OfficeApplication.GetApplicationType())
                        {
                            case ApplicationType.EXCEL:
                                return Resources.IDMS_ADDIN_REFRESH_DEFAULT;
                            case ApplicationType.WORD:
                                return Resources.IDMS_ADDIN_REFRESH_WORD;
                            case ApplicationType.POWER_POINT:
                                return Resources.IDMS_ADDIN_REFRESH_POWERPOINT;
                            default:
                                return string.Empty;
                        }
                    }
                    else if (commandInfos == CommandInfos.Supertip)
                    {
                        // The supertip follows the same host switch, but its resources differ:
                        // Excel uses the IDS supertip key, while Word and PowerPoint use their
                        // IDMS description keys.
                        switch (OfficeApplicationManager.OfficeApplication.GetApplicationType())
                        {
                            case ApplicationType.EXCEL:
                                return Resources.IDS_ADDIN_REFRESH_DEFAULT_SUPERTIP;
                            case ApplicationType.WORD:
                                return Resources.IDMS_ADDIN_REFRESH_WORD_DESCRIPTION;
                            case ApplicationType.POWER_POINT:
                                return Resources.IDMS_ADDIN_REFRESH_POWERPOINT_DESCRIPTION;
                            default:
                                return string.Empty;
                        }
                    }
                    else if (commandInfos == CommandInfos.KeyTip )
                    {
                        // The keytip is empty in every host, and the return after it also covers
                        // Label2003 and Content.
                        return string.Empty;
                    }
                    return string.Empty;
                case FPMButtonIdentifierString.RESFRESH_ACTIVE_REPORT:
                    // Refreshing the active report uses a fixed label and description that do not
                    // depend on the host application.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_REPORT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_REPORT_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.REFRESH_REPORTS_DATA_ONLY:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_REPORTS_DATA : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_REPORTS_DATA_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                // For the worksheet refresh, only the label depends on the host: sheet for Excel,
                // document for Word, presentation for PowerPoint.
                case FPMButtonIdentifierString.RESFRESH_WORKSHEET:
                    if (commandInfos == CommandInfos.Label)
                    {
                        switch (OfficeApplicationManager.OfficeApplication.GetApplicationType())
                        {
                            case ApplicationType.EXCEL:
                                return Resources.IDMS_ADDIN_REFRESH_SHEET;
                            case ApplicationType.WORD:
                                return Resources.IDMS_ADDIN_REFRESH_DOCUMENT;
                            case ApplicationType.POWER_POINT:
                                return Resources.IDMS_ADDIN_REFRESH_PRESENTATION;
                            default:
                                return string.Empty;
                        }
                    }
                    else if (commandInfos == CommandInfos.Supertip)
                    {
                        // The supertip uses one description for all hosts, without the
                        // application-type switch applied to the label.
                        return Resources.IDS_ADDIN_REFRESH_DOCUMENT_DESCRIPTION;
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        return string.Empty;
                    }
                    return string.Empty;
                case FPMButtonIdentifierString.RESFRESH_WORKBOOK:
                    // Refreshing the workbook has a fixed label and description, and its keytip is
                    // empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_WORKBOOK : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_ALL_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.RESFRESH_SELECTED_CELLS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_CELLS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_CELLS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.REFRESH_DEFAULT_BUTTON_EVDRE:
                    // This variant returns exactly the texts of the Excel branch of
                    // REFRESH_DEFAULT_BUTTON, without reading the application type.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_DEFAULT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_DEFAULT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.RESFRESH_SELECTED_CELLS_EVDRE:
                    // This variant reuses the selected-cells texts of RESFRESH_SELECTED_CELLS
                    // unchanged.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_CELLS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_CELLS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.RESFRESH_WORKBOOK_EVDRE:
                    // This variant reuses the workbook-refresh texts of RESFRESH_WORKBOOK.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_WORKBOOK : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_ALL_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.RESFRESH_WORKSHEET_EVDRE:
                    // This variant returns the Excel sheet label and the shared document
                    // description of RESFRESH_WORKSHEET, fixed to the Excel wording.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REFRESH_SHEET : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_REFRESH_DOCUMENT_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EXPAND_DEFAULT_BUTTON_EVDRE:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_EVDRE_DEFAULT : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_EXPAND_EVDRE_DEFAULT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EXPAND_WORKSHEET_EVDRE:
                    // The sheet and workbook expand entries add an Office 2003 label, which the
                    // default expand entry above does not have.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_EVDRE_SHEET : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_EXPAND_EVDRE_SHEET_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_EXPAND_EVDRE_SHEET_2003 : string.Empty;
                case FPMButtonIdentifierString.EXPAND_WORKBOOK_EVDRE:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_EVDRE_WORKBOOK : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_EXPAND_EVDRE_WORKBOOK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_EXPAND_EVDRE_WORKBOOK_2003 : string.Empty;
                case FPMButtonIdentifierString.CUSTOM_TASKPANE_TOGGLE_BUTTON:
                    // The task pane toggle provides label, supertip and its own keytip resource.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SHOWCURVIEWPANE_BUTTON : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SHOWCURVIEWPANE_BUTTON_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_SHOWCURVIEWPANE_BUTTON_KEYTIP : string.Empty;
                // The data manager help group and the main help group share one label, with no
                // supertip.
                case FPMButtonIdentifierString.DATA_MANGER_HELP_GROUP:
                case FPMButtonIdentifierString.HELP_GROUP:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_HELP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.INPUT_DATA_MENU:
                    //DataGroup
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_SUBMIT_DATA : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMG_ADDIN_SUBMIT_DATA_2003 : string.Empty;
                // The change input mode button's label is fixed, but its supertip depends on the
                // button's current pressed state.
                case FPMButtonIdentifierString.CHANGE_INPUT_MODE:
                    //ChangeAccessModeToggleButton 
                    if (commandInfos == CommandInfos.Label)
                    {
                        return Resources.IDMS_ADDIN_CHANGEINPUTMODE_DEFAULT;
                    }
                    else if (commandInfos == CommandInfos.Supertip)
                    {
                        // When the toggle is reported as pressed, the display supertip is
                        // returned; otherwise the input supertip is returned. The text reflects
                        // the state held by RibbonActionManager at the time of the call.
                        if (RibbonActionManager.GetPressed(FPMButtonIdentifierString.CHANGE_INPUT_MODE))
                        {
                            return Resources.IDMS_ADDIN_CHANGEINPUTMODE_DEFAULT_DISPLAY_SUPERTIP;
                        }
                        else
                        {
                            return Resources.IDMS_ADDIN_CHANGEINPUTMODE_DEFAULT_INPUT_SUPERTIP;
                        }
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        // The keytip is the same whether or not the button is pressed.
                        return Resources.IDS_CHANGEINPUTMODE_SPLITBUTTON_KEYTIP;
                    }
                    // Label2003 and Content leave the switch here and reach the final return, so
                    // they get an empty string.
                    break;
                // This dynamic menu is the one entry whose Content is answered in this file apart
                // from the drill-through menu. Content returns whatever
                // RibbonGetChangeInputModeMenuContent produces at call time.
                case FPMButtonIdentifierString.CHANGE_INPUT_MODE_DYNAMIC_MENU:
                    //ChangeAccessModeDynamicMenu
                    if (commandInfos == CommandInfos.Label)
                    {
                        return Resources.IDMS_ADDIN_CHANGEINPUTMODE_DETAILS_MENU;
                    }
                    else if (commandInfos == CommandInfos.Supertip)
                    {
                        return Resources.IDMS_ADDIN_CHANGEINPUTMODE_DETAILS_MENU_SUPERTIP;
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        return string.Empty;
                    }
                    else if (commandInfos == CommandInfos.Content)
                    {
                        // The content is produced only when Content is requested, so label and
                        // supertip queries do not pay for building the menu.
                        return RibbonGetChangeInputModeMenuContent();
                    }
                    // Label2003 is not handled here and ends at the final empty return.
                    break;
                // Changing input mode for all connections gives label and supertip. Keytip is
                // empty, and other kinds break out to the final return.
                case FPMButtonIdentifierString.CHANGE_INPUT_MODE_FOR_ALL_CONNECTIONS:
                    //ChangeAccessModeAllConnectionsButton
                    if (commandInfos == CommandInfos.Label)
                    {
                        return Resources.IDMS_ADDIN_CHANGEINPUTMODE_ALL_MENU;
                    }
                    else if (commandInfos == CommandInfos.Supertip)
                    {
                        return Resources.IDMS_ADDIN_CHANGEINPUTMODE_ALL_MENU_SUPERTIP;
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        return string.Empty;
                    }
                    break;
                case FPMButtonIdentifierString.SUBMIT_REFRESH_SPLIT_BUTTON:
                    // The submit-and-refresh split container follows the split-button rule: keytip
                    // only.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDS_SUBMITANDREFRESH_SPLITBUTTON_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.SUBMIT_SHEET_DATA_BUTTON:
                    // Submitting sheet data provides a distinct Office 2003 label alongside the
                    // ribbon label and description.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SUBMIT_CELLDATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SUBMIT_CELLDATA_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_SUBMIT_CELLDATA_2003 : string.Empty;
                case FPMButtonIdentifierString.SUBMIT_AND_REFRESH_DEFAULT_BUTTON:
                    // The default submit-and-refresh button has label and supertip only. Its
                    // keytip is explicitly empty and there is no Office 2003 label.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SUBMITANDREFRESH_DEFAULT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SUBMITANDREFRESH_DEFAULT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.SUBMIT_AND_REFRESH_SHEET_DATA_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SUBMITANDREFRESH_CELLDATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SUBMITANDREFRESH_CELLDATA_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_SUBMITANDREFRESH_CELLDATA_2003 : string.Empty;
                case FPMButtonIdentifierString.SUBMIT_WORKBOOK_DATA_BUTTON:
                    // The workbook submit entries, with and without refresh, each provide an
                    // Office 2003 label as well.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SUBMIT_WORKBOOKDATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SUBMIT_WORKBOOKDATA_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_SUBMIT_WORKBOOKDATA_2003 : string.Empty;
                case FPMButtonIdentifierString.SUBMIT_AND_REFRESH_WORKBOOK_DATA_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SUBMITANDREFRESH_WORKBOOKDATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SUBMITANDREFRESH_WORKBOOKDATA_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_SUBMITANDREFRESH_WORKBOOKDATA_2003 : string.Empty;
                case FPMButtonIdentifierString.COMMIT_CHANGES_BUTTON:
                    // Commit and abort share one shape: label and description, with an empty
                    // keytip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_COMMIT_CHANGES : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_COMMIT_CHANGES_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.ABORT_CHANGES_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_ABORT_CHANGES : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_ABORT_CHANGES_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.TRANSFER_SPLIT_BUTTON:
                    // The transfer split container carries only a keytip; the default transfer
                    // button below supplies the visible text.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDS_TRANSFER_SPLITBUTTON_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.TRANSFER_DEFAULT_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_TRANSFER_DEFAULT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_TRANSFER_DEFAULT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.TRANSFER_WORKSHEET:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_TRANSFER_WORKSHEET_DATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_TRANSFER_WORKSHEET_DATA_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.TRANSFER_WORKBOOK:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_TRANSFER_WORKBOOK_DATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_TRANSFER_WORKBOOK_DATA_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.TRANSFER_ROLLBACK:
                    // Transfer rollback has a label and description of its own.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_TRANSFER_ROLLBACK : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_TRANSFER_ROLLBACK_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.LOCK_CELLS_BUTTON:
                    // Lock and unlock cells each return a label and description, and both keytips
                    // are empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_LOCK_CELL : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_LOCK_CELL_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.UNLOCK_CELLS_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_UNLOCK_CELL : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_UNLOCK_CELL_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.SPECIALCOPY:
                    // The special copy and paste entries read resources whose names differ from
                    // the id names. The mapping is by id alone.
                    return commandInfos == CommandInfos.Label ? Resources.CopyActiveReport : commandInfos == CommandInfos.Supertip ? Resources.CopyActiveReport_Supertip : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.SPECIALPASTE:
                    return commandInfos == CommandInfos.Label ? Resources.PasteReport : commandInfos == CommandInfos.Supertip ? Resources.PasteReport_Supertip : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.MANAGE_CONNECTIONS_BUTTON:
                    // Manage connections gives label and supertip; its keytip and Office 2003
                    // label are empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_MANAGE_CONNECTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_MANAGE_CONNECTIONS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.REFRESH_SPLIT_BUTTON:
                    // The refresh split container also follows the keytip-only rule.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDS_REFRESHSPLITBUTTON_KEYTIP : string.Empty;
                // The logon button's label and supertip switch between logoff and logon texts,
                // depending on whether any connection is connected when the call is made.
                case FPMButtonIdentifierString.BTN_LOGON:
                    if (commandInfos == CommandInfos.Label)
                    {
                        // A non-null first connected descriptor means at least one connection is
                        // live, so the button offers to log off. Example: with no connected
                        // descriptor, Label returns Resources.Logon.
                        return ConnectionManager.GetFirstConnectedConnectionDescriptor() != null
                                   ? Resources.Logoff
                                   : Resources.Logon;
                    }
                    else if (commandInfos == CommandInfos.Supertip)
                    {
                        // The supertip applies the same connected test separately, so label and
                        // supertip read the connection state independently at each call.
                        return ConnectionManager.GetFirstConnectedConnectionDescriptor() != null
                                   ? Resources.LogoffSuperTip
                                   : Resources.LogonSuperTip;
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        // The keytip is fixed in both states, and DATA_MANAGER_LOGON_BUTTON reuses
                        // the same LogonKeyTip.
                        return Resources.LogonKeyTip;
                    }
                    // Label2003 and Content break out to the final empty return.
                    break;
                case FPMButtonIdentifierString.INPUT_HELPERS_MENU:
                    // The input helpers menu provides label, supertip and keytip from matching
                    // resources.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_INPUT_HELPERS : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_INPUT_HELPERS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_INPUT_HELPERS_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.SPREADBUTTON:
                    // Spread, trend, weight and disaggregate each give label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SPREAD : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SPREAD_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.TRENDBUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_TREND : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_TREND_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.WEIGHTBUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_WEIGHT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_WEIGHT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DISAGGREGATEBUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISAGGREGATE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISAGGREGATE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EXPAND_DEFAULT_BUTTON:
                    // The default expand button provides an Office 2003 label, while the specific
                    // expand variants below give only label and description.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_EXPAND_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_EXPAND_2003 : string.Empty;
                case FPMButtonIdentifierString.EXPAND_CHILDREN:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_CHILDREN : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_EXPAND_CHILDREN_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EXPAND_CHILDREN_AND_MEMBER:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_CHILDREN_AND_MEMBER : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_EXPAND_CHILDREN_AND_MEMBER_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EXPAND_DESCENDANTS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_DESCENDANTS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_EXPAND_DESCENDANTS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EXPAND_DESCENDANTS_AND_MEMBER:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_DESCENDANTS_AND_MEMBER : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_EXPAND_DESCENDANTS_AND_MEMBER_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EXPAND_LEVEL_MEMBER_AND_DESCENDANTS:
                    // The level-member expand entry uses IDMS description keys where its sibling
                    // expand entries use IDS keys. Either way, each id reads its own pair.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPAND_LEVEL_MEMBER_AND_DESCENDANTS : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_EXPAND_LEVEL_MEMBER_AND_DESCENDANTS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.EVDRE_MIGRATION:
                    // Both label and supertip are the same literal, so the text does not follow
                    // the UI culture.
                    return commandInfos == CommandInfos.Label ? "EvdreMigration" : commandInfos == CommandInfos.Supertip ? "EvdreMigration" : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CHANGE_EVDRE_MIGRATION_CONNECTION:
                    return commandInfos == CommandInfos.Label ? Resources.ChangeEvdreMigrationConnection : commandInfos == CommandInfos.Supertip ? Resources.ChangeEvdreMigrationConnection_SuperTip : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.REPORT_COLLECTOR:
                    // Report collector uses one resource for both label and supertip.
                    return commandInfos == CommandInfos.Label ? Resources.ReportCollector : commandInfos == CommandInfos.Supertip ? Resources.ReportCollector : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.INSERTEPMMEMBERIDINEPMFORMULAS:
                    // The label and supertip come from one resource here as well.
                    return commandInfos == CommandInfos.Label ? Resources.InsertEPMMemberIDInEPMFomulas : commandInfos == CommandInfos.Supertip ? Resources.InsertEPMMemberIDInEPMFomulas : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.COLLAPSEBUTTON:
                    // Collapse provides all four kinds, each from its own resource.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_COLLAPSE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_COLLAPSE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_COLLAPSE_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_COLLAPSE_2003 : string.Empty;
                case FPMButtonIdentifierString.KEEP_MEMBER:
                    // The supertip is passed through string.Format with Environment.NewLine as
                    // argument zero, so any {0} in the resource text becomes a platform line
                    // break. A resource containing other placeholders would make Format throw.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_KEEP_MEMBER : commandInfos == CommandInfos.Supertip ? string.Format(Resources.IDS_ADDIN_KEEP_MEMBER_SUPERTIP, Environment.NewLine) : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_KEEP_MEMBER_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_KEEP_MEMBER_2003 : string.Empty;
                case FPMButtonIdentifierString.ELIMINATE_MEMBER:
                    // The same formatting as KEEP_MEMBER applies to the eliminate supertip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_ELIMINATE_MEMBER : commandInfos == CommandInfos.Supertip ? string.Format(Resources.IDS_ADDIN_ELIMINATE_MEMBER_SUPERTIP, Environment.NewLine) : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_ELIMINATE_MEMBER_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_ELIMINATE_MEMBER_2003 : string.Empty;
                case FPMButtonIdentifierString.MEMBER_PROPERTIES:
                    // Member properties has label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_MEMBER_PROPERTIES : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_MEMBER_PROPERTIES_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.IDS_PAUSEREFRESH:
                    // Pause refresh has label and supertip, and its keytip is empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_PAUSEREFRESH_MODE : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_PAUSEREFRESH_MODE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.UNDO_REDO_GROUP:
                    // The undo/redo group has a label only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_UNDO_TAB : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.UNDO_BUTTON:
                    // Undo provides all four kinds. Redo below has no Office 2003 label, so
                    // Label2003 returns empty for redo but not for undo.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_UNDO : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_UNDO_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_UNDO_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_UNDO_2003 : string.Empty;
                case FPMButtonIdentifierString.REDO_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_REDO : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_REDO_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_REDO_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.ANALYSIS_GROUP:
                    // The analysis group supplies label and Office 2003 label from a resource
                    // keyed as active member.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_ACTIVE_MEMBER : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMG_ADDIN_ACTIVE_MEMBER_2003 : string.Empty;
                case FPMButtonIdentifierString.EXPAND_SPLITBUTTON:
                    // The expand split container carries a keytip only.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDS_EXPANDSPLITBUTTON_KEYTIP : string.Empty;
                // The recorder button's label toggles between stop and start, according to
                // RecorderManager.IsRecording at call time.
                case FPMButtonIdentifierString.RECORDER_BUTTON:
                    if (commandInfos == CommandInfos.Label)
                    {
                        return RecorderManager.IsRecording
                                   ? Resources.IDS_RECORDER_STOP
                                   : Resources.IDS_RECORDER_START;
                    }
                    // Every kind other than Label is empty, whatever the recording state.
                    return commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CUBEINFO:
                    // The cube info entry uses one resource for both label and supertip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_CUBE_INFO : commandInfos == CommandInfos.Supertip ? Resources.IDMS_CUBE_INFO : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CUSTOM_MEMBERS_DEFAULT_BUTTON:
                    // The default custom members button and the manage, import and export entries
                    // after it give label and description only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_CUSTOM_MEMBERS_DEFAULT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_CUSTOM_MEMBERS_DEFAULT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.ManageCustomMembersButton:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_MANAGE_CUSTOM_MEMBERS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_MANAGE_CUSTOM_MEMBERS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.ImportCustomMembersButton:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_IMPORT_CUSTOM_MEMBERS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_IMPORT_CUSTOM_MEMBERS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.ExportCustomMembersButton:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_EXPORT_CUSTOM_MEMBERS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_EXPORT_CUSTOM_MEMBERS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DRILL_THROUGH_RELOAD_FILE:
                    // Label and supertip are the same fixed literal, not a resource.
                    return commandInfos == CommandInfos.Label ? "Reload DrillThough File" : commandInfos == CommandInfos.Supertip ? "Reload DrillThough File" : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DISPLAYMDX_BUTTON:
                    // Display MDX has label and supertip from resources, and an empty keytip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISPLAYMDX : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_DISPLAYMDX_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.FLASH_INSERTION_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_MANAGE_FLASH_MOVIES : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_MANAGE_FLASH_MOVIES_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.BtnUserLog:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SHOW_USERLOG_BUTTON : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SHOW_USERLOG_BUTTON : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.FUNCTION_WIZARD_BUTTON:
                    // The function wizard entry provides all four kinds, including an Office 2003
                    // label.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SHOW_EXCEL_FUNCTION_WIZARD : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SHOW_EXCEL_FUNCTION_WIZARD_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_SHOW_EXCEL_FUNCTION_WIZARD_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_SHOW_EXCEL_FUNCTION_WIZARD_2003 : string.Empty;
                case FPMButtonIdentifierString.OPTIONS_DEFAULT_BUTTON:
                    // The default options button has an Office 2003 label, which the specific
                    // options entries below do not have.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_OPTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_OPTIONS_DEFAULT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_OPTIONS_2003 : string.Empty;
                case FPMButtonIdentifierString.CURRENTVIEW_OPTIONS_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_CURRENTVIEW_OPTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_CURRENTVIEW_OPTIONS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.SHEET_OPTIONS_BUTTON:
                    // The sheet options id uses the combined sheet-and-workbook label resource.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SHEET_AND_WORKBOOK_OPTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_SHEET_OPTIONS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.PRESENTATION_OPTIONS_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_PRESENTATION_OPTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_PRESENTATION_OPTIONS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.WORD_OPTIONS_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_WORD_OPTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_WORD_OPTIONS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.GLOBAL_OPTIONS_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_GLOBAL_OPTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_GLOBAL_OPTIONS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.VISIBILITY_OPTIONS_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_VISIBILITY_OPTIONS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_VISIBILITY_OPTIONS_DESCRIPTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.MORE_TOOLS:
                    // More tools provides all four kinds. DM_MORE_TOOLS shares its label, supertip
                    // and keytip but has no Office 2003 label.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_MOREMENU : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_MOREMENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_MOREMENU_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_MOREMENU_2003 : string.Empty;
                case FPMButtonIdentifierString.DATA_MANAGER_ABOUT_MENU:
                // The data manager and main about menus share all texts, including the Office 2003
                // label.
                case FPMButtonIdentifierString.ABOUT_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_ABOUTMENU : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_ABOUTMENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_ABOUTMENU_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_ABOUTMENU_2003 : string.Empty;
                case FPMButtonIdentifierString.DATA_MANAGER_ABOUT_BUTTON_MENU:
                case FPMButtonIdentifierString.ABOUT_BUTTON_MENU:
                    // The data manager and main ids share one chain for each of about, help and
                    // updates, so both tabs show identical entries.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_ABOUT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_ABOUT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_ABOUT_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.DATA_MANAGER_HELP_BUTTON_MENU:
                case FPMButtonIdentifierString.HELP_BUTTON_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_HELP : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_HELP_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_HELP_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.DATA_MANAGER_UPDATES_BUTTON_MENU:
                case FPMButtonIdentifierString.UPDATES_BUTTON_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_UPDATES : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_UPDATES_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDS_ADDIN_UPDATES_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.MIGRATION_TEST:
                    // The label is a literal, and every other kind is empty.
                    return commandInfos == CommandInfos.Label ? "MigrationTest" : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.MigrateReport:
                    // Label and supertip repeat the same literal, which is not localized.
                    return commandInfos == CommandInfos.Label ? "Migrate Report 7.5 to 10.0(in the same sheet)" : commandInfos == CommandInfos.Supertip ? "Migrate Report 7.5 to 10.0(in the same sheet)" : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.MigrateToNewReport:
                    return commandInfos == CommandInfos.Label ? "Migrate Report 7.5 to 10.0(into new worksheet)" : commandInfos == CommandInfos.Supertip ? "Migrate Report 7.5 to 10.0(into new worksheet)" : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DATA_MANAGER_CONNECTION_GROUP:
                    // The data manager connection group returns exactly the texts of
                    // CONNECTION_GROUP.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_CONNECTION : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                // The data manager logon button switches its texts on
                // ConnectionManager.DataManagerConnected rather than on the first connected
                // descriptor used by BTN_LOGON.
                case FPMButtonIdentifierString.DATA_MANAGER_LOGON_BUTTON:
                    if (commandInfos == CommandInfos.Label)
                    {
                        // When the flag is true, the logoff label is returned; otherwise the logon
                        // label.
                        return ConnectionManager.DataManagerConnected
                                   ? Resources.LogoffDataManager
                                   : Resources.LogonDataManager;
                    }
                    else if (commandInfos == CommandInfos.Supertip)
                    {
                        // The supertip reads the same flag again for its own logoff or logon
                        // wording.
                        return ConnectionManager.DataManagerConnected
                                   ? Resources.LogoffDataManagerSuperTip
                                   : Resources.LogonDataManagerSuperTip;
                    }
                    else if (commandInfos == CommandInfos.KeyTip)
                    {
                        return Resources.LogonKeyTip;
                    }
                    // Label2003 and Content fall through to the final empty return.
                    break;
                case FPMButtonIdentifierString.DATA_MANAGER_E_DATA:
                    // The data group of the data manager tab has a label only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_E_DATA : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DM_RUN_PACKAGE_SPLIT:
                    // The run-package split container carries a keytip only.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDS_RUNPACKAGE_SPLITBUTTON_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.DM_RUN_PACKAGE_DEFAULT:
                // The default and menu run-package ids share one chain, including the Office 2003
                // label.
                case FPMButtonIdentifierString.DM_RUN_PACKAGE_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_RUN_PACKAGE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_RUN_PACKAGE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_RUN_PACKAGE_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_RUN_PACKAGE_LINK:
                    // Label and supertip come from Common.Properties.Resources, while the Office
                    // 2003 label comes from the unqualified Resources class, so the two kinds are
                    // maintained in different resource sets.
                    return commandInfos == CommandInfos.Label ? Common.Properties.Resources.IDMS_ADDIN_DM_RUN_PACKAGE_LINK : commandInfos == CommandInfos.Supertip ? Common.Properties.Resources.IDS_ADDIN_DM_RUN_PACKAGE_LINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_RUN_PACKAGE_LINK_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_VIEW_STATUS_SPLIT:
                    // The view-status split container has a keytip only.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DM_VIEW_STATUS_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.DM_DATA_PREVIEW:
                    // Data preview provides all four kinds, including its own keytip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_DATA_PREVIEW : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_DATA_PREVIEW_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DM_DATA_PREVIEW_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_DATA_PREVIEW_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_ORGANIZE_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_ORGANIZE : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_DM_ORGANIZE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DM_ORGANIZE_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_ORGANIZE_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_CLEAR_SAVED_PROMPT_VALUE:
                    // Clearing the saved prompt value has label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_CLEAR_SAVED_PROMPT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_CLEAR_SAVED_PROMPT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CHANGE_DATA_MANAGER_CONNECTION:
                    // The data manager connection change shows label and supertip, like the other
                    // change-connection entries.
                    return commandInfos == CommandInfos.Label ? Resources.ChangeDataManagerConnection : commandInfos == CommandInfos.Supertip ? Resources.ChangeDataManagerConnection_SuperTip : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DM_COPY_CONVERSION:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_COPY_CONVERSION : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_COPY_CONVERSION_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_COPY_CONVERSION_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_COPY_TRANSFORM:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_COPY_TRANSFORM : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_COPY_TRANSFORM_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_COPY_TRANSFORM_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_CONVERSION_FILE_MENU:
                    // The conversion file menu provides all four kinds, as does the transformation
                    // file menu below.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_CONVERSION_FILE : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_DM_CONVERSION_FILE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DM_CONVERSION_FILE_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_CONVERSION_FILE_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_ORGANIZE_PACKAGE_LIST:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_ORGANIZE_PACKAGE_LIST : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_ORGANIZE_PACKAGE_LIST_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_ORGANIZE_PACKAGE_LIST_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_ORGANIZE_PACKAGE_LINK_LIST:
                    // As with the run-package link, the label and supertip come from
                    // Common.Properties.Resources, and the Office 2003 label from Resources.
                    return commandInfos == CommandInfos.Label ? Common.Properties.Resources.IDMS_ADDIN_DM_ORGANIZE_PACKAGE_LINK_LIST : commandInfos == CommandInfos.Supertip ? Common.Properties.Resources.IDS_ADDIN_DM_ORGANIZE_PACKAGE_LINK_LIST_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_ORGANIZE_PACKAGE_LINK_LIST_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_ORGANIZE_DELTA_INITIALIZATION:
                    // Delta initialization has label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_ORGANIZE_DELTA_INIT : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_DM_ORGANIZE_DELTA_INIT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DM_TRANSFORMATION_FILE_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_TRANSFORMATION_FILE : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_DM_TRANSFORMATION_FILE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DM_TRANSFORMATION_FILE_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_TRANSFORMATION_FILE_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_VIEW_STATUS_DEFAULT:
                // The default and menu view-status ids share one chain.
                case FPMButtonIdentifierString.DM_VIEW_STATUS_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_VIEW_STATUS : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_DM_VIEW_STATUS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_VIEW_STATUS_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_VIEW_PACKAGE_LINK_STATUS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_VIEW_LINK_STATUS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_VIEW_LINK_STATUS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_VIEW_LINK_STATUS_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_VIEW_SCHEDULE_STATUS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_VIEW_SCHEDULE_STATUS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_VIEW_SCHEDULE_STATUS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_VIEW_SCHEDULE_STATUS_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_FILE_UPLOAD:
                    // Upload and download each provide all four kinds with their own keytips.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_FILE_UPLOAD : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_FILE_UPLOAD_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DM_FILE_UPLOAD_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_FILE_UPLOAD_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_FILE_DOWNLOAD:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_FILE_DOWNLOAD : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_FILE_DOWNLOAD_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DM_FILE_DOWNLOAD_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_FILE_DOWNLOAD_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_NEW_TRANSFORM:
                    // The new, manage and validate entries for transformations and conversions all
                    // provide an Office 2003 label beside the ribbon texts.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_NEW_TRANSFORM : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_NEW_TRANSFORM_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_NEW_TRANSFORM_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_MANAGE_TRANSFORM:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_MANAGE_TRANSFORM : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_MANAGE_TRANSFORM_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_MANAGE_TRANSFORM_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_VALIDATE_TRANSFORM:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_VALIDATE_TRANSFORM : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_VALIDATE_TRANSFORM_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_VALIDATE_TRANSFORM_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_VALIDATE_SERVER_TRANSFORM:
                    // Server-side validation has no Office 2003 label, unlike the local validate
                    // entry above.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_VALIDATE_SERVER_TRANSFORM : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_VALIDATE_SERVER_TRANSFORM_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DM_NEW_CONVERSION:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_NEW_CONVERSION : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_NEW_CONVERSION_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_NEW_CONVERSION_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_MANAGE_CONVERSION:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_MANAGE_CONVERSION : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_MANAGE_CONVERSION_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_MANAGE_CONVERSION_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_VALIDATE_CONVERSION:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_VALIDATE_CONVERSION : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_VALIDATE_CONVERSION_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_VALIDATE_CONVERSION_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_NEW_CONVERSION_SHEET:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DM_NEW_CONVERSION_SHEET : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DM_NEW_CONVERSION_SHEET_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DM_NEW_CONVERSION_SHEET_2003 : string.Empty;
                case FPMButtonIdentifierString.DM_MORE_TOOLS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_MOREMENU : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_MOREMENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_MOREMENU_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.BookPublicationWizard:
                    // The wizard and generation entries give label and supertip only, with empty
                    // keytips.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_BOOK_WIZARD : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_BOOK_WIZARD_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.OfflineDistributionWizard:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISTRIBUTION_WIZARD : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISTRIBUTION_WIZARD_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CollectionWorksheetGeneration:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_WORKSHEET_GENERATION : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_WORKSHEET_GENERATION_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CollectionWizard:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_COLLECTION_WIZARD : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_COLLECTION_WIZARD_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.NEW_BOOK_MENU:
                    // The book and distribution menu items below all give label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_BOOK_CREATE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_BOOK_CREATE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.BMB_EDIT:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_BOOK_EDIT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_BOOK_EDIT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.BMB_SAVE:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_BOOK_SAVE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_BOOK_SAVE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.BMB_SAVE_AS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_BOOK_SAVEAS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_BOOK_SAVEAS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.BMB_VALIDATE:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_BOOK_VALIDATE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_BOOK_VALIDATE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.NEW_DISTRIBUTION_MENU:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISTRIBUTION_CREATE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISTRIBUTION_CREATE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DISTRIBUTION_EDIT:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISTRIBUTION_EDIT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISTRIBUTION_EDIT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DISTRIBUTION_SAVE:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISTRIBUTION_SAVE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISTRIBUTION_SAVE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DISTRIBUTION_SAVE_AS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISTRIBUTION_SAVEAS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISTRIBUTION_SAVEAS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DISTRIBUTION_VALIDATE:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DISTRIBUTION_VALIDATE : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_DISTRIBUTION_VALIDATE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CHANGE_BOOKS_CONNECTION:
                // The two change-books-connection ids share one set of texts.
                case FPMButtonIdentifierString.CHANGE_BOOKS_CONNECTION_2:
                    return commandInfos == CommandInfos.Label ? Resources.ChangeBooksConnection : commandInfos == CommandInfos.Supertip ? Resources.ChangeBooksConnection_SuperTip : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.COMMENTS_MENU:
                    // The comments menu has its own keytip; the comment items below do not.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_COMMENT_MENU : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_COMMENT_MENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_COMMENT_MENU_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.NEW_COMMENT:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_ADD_NEW_COMMENT : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_ADD_NEW_COMMENT_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.FIND_COMMENTS:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_FIND_COMMENTS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_FIND_COMMENTS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.OPEN_JOURNALS:
                    // Journals has label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_JOURNALS : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_JOURNALS_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.TOOLS_GROUP:
                    // The tools group has a label and an Office 2003 label, with no supertip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_TOOLS : commandInfos == CommandInfos.KeyTip ? string.Empty : commandInfos == CommandInfos.Label2003 ? Resources.IDMG_ADDIN_TOOLS_2003 : string.Empty;
                case FPMButtonIdentifierString.ADDLINK_MENU:
                    // The link menu provides all four kinds. Its supertip resource name differs
                    // from its label key.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_MENU : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_ADDMENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMG_ADDIN_EVHOT_MENU_KEYTIP : commandInfos == CommandInfos.Label2003 ? Resources.IDMG_ADDIN_EVHOT_MENU_2003 : string.Empty;
                case FPMButtonIdentifierString.ADD_DATA_CELL_LINK:
                    // The add, delete, follow and display link entries each return only a label
                    // and supertip.
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_ADDDATACELLLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_ADDDATACELLLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.ADD_MEMBER_CELL_LINK:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_ADDMEMBERCELLLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_ADDMEMBERCELLLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.ADD_REPORT_CELL_LINK:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_ADDREPORTCELLLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_ADDREPORTCELLLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DEL_DATA_CELL_LINK:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_DELDATACELLLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_DELDATACELLLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DEL_MEMBER_CELL_LINK:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_DELMEMBERCELLLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_DELMEMBERCELLLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DEL_REPORT_CELL_LINK:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_DELREPORTCELLLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_DELREPORTCELLLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.FOLLOW_LINK:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_FOLLOWLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_FOLLOWLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DISPLAY_LINK_SYMBOL:
                    return commandInfos == CommandInfos.Label ? Resources.IDMG_ADDIN_EVHOT_DISPLAYLINK : commandInfos == CommandInfos.Supertip ? Resources.IDMG_ADDIN_EVHOT_DISPLAYLINK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DrillThroughMenu:
                    // The drill-through menu is the only chain that tests Content. It calls
                    // RibbonGetDrillThroughMenuContent only when that kind is asked, and this
                    // happens before the Label2003 test.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DRILLTHROUGH_MENU : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_DRILLTHROUGH_MENU_SUPERTIP : commandInfos == CommandInfos.KeyTip ? Resources.IDMS_ADDIN_DRILLTHROUGH_MENU_KEYTIP : commandInfos == CommandInfos.Content ? RibbonGetDrillThroughMenuContent() : commandInfos == CommandInfos.Label2003 ? Resources.IDMS_ADDIN_DRILLTHROUGH_MENU_2003 : string.Empty;
                case FPMButtonIdentifierString.DRILL_THROUGH_TO_URL_MENU_SEPARATOR:
                    // Menu separators get only a title label; supertip and keytip are empty.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DRILLTHROUGH_TO_URL_MENU : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.DRILL_THROUGH_TO_DB_MENU_SEPARATOR:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_DRILLTHROUGH_TO_DB_MENU : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CUSTOM_MEMBERS_SPLITBUTTON:
                    // The custom members split container carries a keytip only.
                    return commandInfos == CommandInfos.Label ? string.Empty : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? Resources.IDS_CUSTOMMEMBERSSPLITBUTTON_KEYTIP : string.Empty;
                case FPMButtonIdentifierString.VALIDATE_DATA:
                    // Validate data reads resources keyed under work status.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_WORKSTATUS_VALIDATEDATA : commandInfos == CommandInfos.Supertip ? Resources.IDMS_WORKSTATUS_VALIDATEDATA_DESC : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CLEAR_METADATA_CACHE:
                    // Clearing the metadata cache has label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_CLEARMETADATACACHE : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_CLEARMETADATACACHE_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.SCAN_FOR_MEMBRE_RECOGNITION_BUTTON:
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SCANFORMEMBERRECOGNITION : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SCANFORMEMBERRECOGNITION_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.SCAN_FOR_MEMBRE_RECOGNITION_GUIDED:
                    // The guided scan uses its own label but shares its supertip with the
                    // non-guided scan above.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_SCANFORMEMBERRECOGNITIONGUIDED : commandInfos == CommandInfos.Supertip ? Resources.IDMS_ADDIN_SCANFORMEMBERRECOGNITION_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.PUBLISH_WORKBOOK:
                    // Publishing the workbook has label and supertip only.
                    return commandInfos == CommandInfos.Label ? Resources.IDMS_ADDIN_PUBLISH_WORKBOOK : commandInfos == CommandInfos.Supertip ? Resources.IDS_ADDIN_PUBLISH_WORKBOOK_SUPERTIP : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.MIGRATION_GROUP:
                    // The label is a fixed literal, and every other kind is empty.
                    return commandInfos == CommandInfos.Label ? "Don't touch" : commandInfos == CommandInfos.Supertip ? string.Empty : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.CONNECTION_TEST:
                    // Label and supertip each repeat the id-like literal, and neither is
                    // localized.
                    return commandInfos == CommandInfos.Label ? "ConnectionTest" : commandInfos == CommandInfos.Supertip ? "ConnectionTest" : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.LOGON_TEST:
                    return commandInfos == CommandInfos.Label ? "LogonTest" : commandInfos == CommandInfos.Supertip ? "LogonTest" : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                case FPMButtonIdentifierString.TEST_ADD_DOCUMENT_WEB_FEATURE:
                    return commandInfos == CommandInfos.Label ? "TestAddDocumentWebFeature" : commandInfos == CommandInfos.Supertip ? "TestAddDocumentWebFeature" : commandInfos == CommandInfos.KeyTip ? string.Empty : string.Empty;
                // The refresh-metadata entry names the active connection in its text. It is
                // checked before commandInfos, so the result depends on connection state for every
                // kind.
                case FPMButtonIdentifierString.REFRESH_METADATAS:
                    if (ConnectionManager.HasActiveConnection())
                    {
                        // The display name comes from the active connection's descriptor, which is
                        // read only after HasActiveConnection returns true.
                        string connectionName = ConnectionManager.GetActiveConnection().ConnectionDescriptor.GetDisplayName();

                        // Only the label is shortened; all other kinds get the full display name.
                        if (commandInfos == CommandInfos.Label)
                        {
                            const int MenuMaxLenght = 32;
                            // Worked numbers: a 35-character name becomes its first 30 characters
                            // plus "...", 33 characters in all. A name of 32 characters or fewer
                            // is kept whole.
                            if (connectionName.Length > MenuMaxLenght)
                            {
                                connectionName = connectionName.Substring(0, MenuMaxLenght-2) + "...";
                            }    
                        }

                        // The prefix and name are joined with one space, and this text is returned
                        // for KeyTip and Label2003 too.
                        return Resources.IDS_REFRESH_METADATAS + " " + connectionName;
                    }
                    // Without an active connection, every kind, including KeyTip, gets the
                    // no-connection text instead of an empty string.
                    return Resources.IDS_REFRESH_METADATAS_NO_ACTIVE_CONNECTION;
                case FPMButtonIdentifierString.WORK_SHEET_TYPE_GROUP:
                    // The worksheet type group label comes from Common.Properties.Resources; all
                    // other kinds are empty.
                    return commandInfos == CommandInfos.Label ? Common.Properties.Resources.WorkSheetTypeGroup_Name : string.Empty;
                case FPMButtonIdentifierString.WORK_SHEET_TYPE_DD_CONTROL:
                    // This drop-down control gets empty text for every kind.
                    return string.Empty;
                
                // Any id not listed returns an empty string, so an unknown control shows no text
                // rather than raising an error.
                default:
                    return string.Empty;
            }
            // Only reached after a break from one of five cases: CHANGE_INPUT_MODE,
            // CHANGE_INPUT_MODE_DYNAMIC_MENU, CHANGE_INPUT_MODE_FOR_ALL_CONNECTIONS, BTN_LOGON and
            // DATA_MANAGER_LOGON_BUTTON, for kinds those cases do not handle.
            return string.Empty;
        }
    }
}
