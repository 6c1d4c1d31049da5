/*
 * Answers the Office ribbon callbacks for the add-in's Connect class: labels, descriptions, key
 * tips, menu content, enabled, visible and pressed states, images, the toggle action and the
 * worksheet-type drop-down items. Most getters follow one fallback order. A built-in answer comes
 * first, from GetCommandInfo, AddInCommandManager, a fixed id switch or the image cache. Next
 * comes a macro configured for the control, where there is one, and only then each extension in
 * RibbonReader.Extensions in turn until one gives a usable answer. RibbonGetEnabled and
 * RibbonGetVisible return false until _initialized is set, and most getters catch and log
 * exceptions so the ribbon gets an empty or default value instead. The drill-through menu is built
 * as customUI XML from the active connection and the lists kept by DrillThroughFileManager, and
 * two static handlers forward connection-manager events to AddIn.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Eventing;
using Extensibility;
using FPMXLClient.AddInState;
using FPMXLClient.Bakery;
using FPMXLClient.Common;
using FPMXLClient.Common.ExceptionHandling;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.ContextMD;
using FPMXLClient.DataManager;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Factories;
using FPMXLClient.FormulaExtensibility;
using FPMXLClient.Logging;
using FPMXLClient.Migration;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.PublicConstants;
using FPMXLClient.RecorderPlayer;
using FPMXLClient.ReportManagement;
using FPMXLClient.RibbonExtension;
using FPMXLClient.RibbonReader;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.UILayer.UI.Classes;
using FPMXLClient.UILayer.UI.UserControls;
using FPMXLClient.BPCProxy;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using stdole;
using FPMXLClient.ExceptionHandling;
using System.Xml;
using System.Collections.Generic;
using FPMXLClient.Formula.CellMigration;
using System.Linq.Expressions;
using FPMXLClient.FormulaExtensibility.ActionPane;
using FPMXLClient.Context.Navigator;
using FPMXLClient.Context;
using FPMXLClient.SLAddin.ArgumentParser;

namespace FPMXLClient
{
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer
    {
        /// <summary>
        /// Kinds of text GetCommandInfo can return for a ribbon control id; the getters below ask
        /// for Content, Label, Supertip and KeyTip.
        /// </summary>
        public enum CommandInfos
        {
            Supertip,
            KeyTip,
            Label,
            Label2003,
            Content
        }        

        #region Ribbon Interface

        /// <summary>
        /// Dynamic Drill Through to Url/Table Event Handler
        /// </summary>
        private String RibbonGetDrillThroughMenuContent()
        {
            // Builds the body of a dynamic menu as a customUI "menu" element whose children are
            // separators and buttons; every clickable button is wired to the ExecuteDrillThrough
            // callback.
            XmlDocument xmlRibbon = new XmlDocument();
            XmlElement root = xmlRibbon.CreateElement("menu");
            // The customUI namespace is set on the root so the serialized menu carries the xmlns
            // that ribbon content XML has to declare.
            root.SetAttribute("xmlns", "http://schemas.microsoft.com/office/2006/01/customui");
            xmlRibbon.AppendChild(root);

            // Every section below needs an active connection; without one only the empty root
            // element is returned.
            if (ConnectionManager.HasActiveConnection())
            {
                IConnection conn = ConnectionManager.GetActiveConnection();
                

                //#################################################################
                // Application Level
                //#################################################################                
                // Drill To Url
                BPC10Connection bpcConn = conn as BPC10Connection;
                // The URL and table sections appear only for a BPC10Connection whose user holds
                // the EpmTask_AdministrationTools capability; other connections go straight to the
                // file-manager lists further down.
                if (bpcConn != null && AddInBpcSecurityManager.HasCapability(BpcTasks.EpmTask_AdministrationTools))
                {
                    // The active application's id selects which URL drill-throughs are listed.
                    String appId = bpcConn.GetActiveApplication().ID;                    

                    // The URL separator is added even when the list turns out empty, so the user
                    // sees the heading followed by a disabled placeholder button.
                    XmlElement drillURLElement = xmlRibbon.CreateElement("menuSeparator");
                    drillURLElement.SetAttribute("id", "DrillThroughToUrlMenuSeparator");
                    drillURLElement.SetAttribute("title", FPMXLClient.RibbonUtilies.Properties.Resources.IDMS_ADDIN_DRILLTHROUGH_TO_URL_MENU);
                    root.AppendChild(drillURLElement);

                    List<DrillThroughToUrl> listDrillThroughUrls = bpcConn.GetAllDrillThroughsToUrl(appId);
                    if (listDrillThroughUrls != null && listDrillThroughUrls.Count > 0)
                    {
                        // Running counter that keeps each URL button's control id unique, giving
                        // DrillID0, DrillID1 and so on, while the tag carries the drill-through's
                        // own id.
                        Int32 drillURLNO = 0;
                        foreach (DrillThroughToUrl drillThroughToUrl in listDrillThroughUrls)
                        {
                            // The label falls back to the id when the description is null or
                            // empty, so a drill-through without a description is shown by its id.
                            String listName = drillThroughToUrl.Description;
                            if (String.IsNullOrEmpty(listName))
                                listName = drillThroughToUrl.Id;

                            XmlElement subMenuElement = xmlRibbon.CreateElement("button");
                            subMenuElement.SetAttribute("id", "DrillID" + drillURLNO++);
                            subMenuElement.SetAttribute("tag", drillThroughToUrl.Id);                            
                            subMenuElement.SetAttribute("label", listName);                            
                            subMenuElement.SetAttribute("onAction", "ExecuteDrillThrough");
                            root.AppendChild(subMenuElement);
                        }
                    }
                    else
                    {
                        // Placeholder used when the application has no URL drill-throughs; it is
                        // disabled and has no onAction, so clicking it does nothing.
                        XmlElement subMenuElement = xmlRibbon.CreateElement("button");
                        subMenuElement.SetAttribute("id", "DrillThroughToURLNotAvailable");
                        subMenuElement.SetAttribute("label", FPMXLClient.Common.Properties.Resources.NotAvailable);                        
                        subMenuElement.SetAttribute("enabled", "false");
                        root.AppendChild(subMenuElement);
                    }


                    //#################################################################
                    // Cube level
                    //#################################################################
                    // Drill Through To Table
                    if (bpcConn.GetConnectionDescriptor().ConnClass
                        == ConnectionClass.Database)
                    {
                        // The table section is added only when the connection descriptor's class
                        // is Database; its two fixed buttons carry no tag, so only their ids
                        // DrillKeyToBrowser and DrillKeyToExcel tell them apart.
                        XmlElement drillTableElement = xmlRibbon.CreateElement("menuSeparator");
                        drillTableElement.SetAttribute("id", "DrillThroughToDBMenuSeparator");
                        drillTableElement.SetAttribute("title", FPMXLClient.RibbonUtilies.Properties.Resources.IDMS_ADDIN_DRILLTHROUGH_TO_DB_MENU);
                        root.AppendChild(drillTableElement);

                        XmlElement browserElement = xmlRibbon.CreateElement("button");
                        browserElement.SetAttribute("id", "DrillKeyToBrowser");
                        browserElement.SetAttribute("label", FPMXLClient.Common.Properties.Resources.DrillThroughToTable_DrillToBrowser);
                        browserElement.SetAttribute("onAction", "ExecuteDrillThrough");
                        root.AppendChild(browserElement);

                        XmlElement excelElement = xmlRibbon.CreateElement("button");
                        excelElement.SetAttribute("id", "DrillKeyToExcel");
                        excelElement.SetAttribute("label", FPMXLClient.Common.Properties.Resources.DrillThroughToTable_DrillToExcel);
                        excelElement.SetAttribute("onAction", "ExecuteDrillThrough");
                        root.AppendChild(excelElement);
                    }
                }

                //#################################################################
                // AnalyzerOne application level
                //#################################################################
                List<DrillThroughToCube> listDrillThroughToApplication = DrillThroughFileManager.DrillThroughToCubeList;
                // This section comes from DrillThroughFileManager rather than the connection and
                // is skipped entirely, separator included, when its list is null or empty.
                if (listDrillThroughToApplication != null && listDrillThroughToApplication.Count > 0)
                {
                    XmlElement drillSeperatorElement = xmlRibbon.CreateElement("menuSeparator");
                    drillSeperatorElement.SetAttribute("id", "DrillThroughToApplicationMenuSeparator");
                    drillSeperatorElement.SetAttribute("title", FPMXLClient.RibbonUtilies.Properties.Resources.IDMS_ADDIN_DRILLTHROUGH_TO_CUBE_MENU);
                    root.AppendChild(drillSeperatorElement);

                    foreach (DrillThroughToCube drillThroughToApp in listDrillThroughToApplication)
                    {
                        String name = drillThroughToApp.Name;                        

                        XmlElement subMenuElement = xmlRibbon.CreateElement("button");
                        // The item's own ID is both control id and tag here, so these ids have to
                        // stay unique across the whole menu, including the DrillID and DrillKey
                        // ids above, because ribbon control ids must be unique.
                        subMenuElement.SetAttribute("id", drillThroughToApp.ID);
                        subMenuElement.SetAttribute("tag", drillThroughToApp.ID);
                        subMenuElement.SetAttribute("label", name);                        
                        subMenuElement.SetAttribute("onAction", "ExecuteDrillThrough");
                        root.AppendChild(subMenuElement);
                    }
                }

                //#################################################################
                // SAP application level
                //#################################################################
                if (DrillThroughFileManager.DrillThroughToSAPList != null &&
                    DrillThroughFileManager.DrillThroughToSAPList.Count > 0)
                {
                    // Separator
                    XmlElement drillSeperatorElement = xmlRibbon.CreateElement("menuSeparator");
                    // Same pattern as the section above for the table list held by
                    // DrillThroughFileManager, with its separator title taken from the Common
                    // resources.
                    drillSeperatorElement.SetAttribute("id", "DrillThroughToSAPTableMenuSeparator");
                    drillSeperatorElement.SetAttribute("title", FPMXLClient.Common.Properties.Resources.IDMS_ADDIN_DRILLTHROUGH_TO_SAP_TABLE_MENU);
                    root.AppendChild(drillSeperatorElement);

                    foreach (DrillThroughToSAPTable drillThroughToApp in DrillThroughFileManager.DrillThroughToSAPList)
                    {
                        XmlElement subMenuElement = xmlRibbon.CreateElement("button");
                        subMenuElement.SetAttribute("id", drillThroughToApp.ID);
                        subMenuElement.SetAttribute("tag", drillThroughToApp.ID);
                        subMenuElement.SetAttribute("label", drillThroughToApp.Name);
                        subMenuElement.SetAttribute("onAction", "ExecuteDrillThrough");
                        root.AppendChild(subMenuElement);
                    }
                }
            }

            // OuterXml serializes the whole document including the root, which is the string
            // handed back for the menu content.
            return xmlRibbon.OuterXml;
        }


        /// <summary>
        /// getContent callback. GetCommandInfo is asked for Content first. Only when that is null
        /// or empty are the extensions asked, in order, and the first non-empty answer wins. If
        /// every extension also answers empty, the last extension's answer is returned. With no
        /// extensions, the original empty result is returned.
        /// </summary>
        public string RibbonGetContent(IRibbonControl ribbonControl)
        {
            string ret;

            try
            {
                var id = ribbonControl.Id;

                ret = GetCommandInfo(id, CommandInfos.Content);

                // Nothing was found from the user defined configuration file, so we look for plugins
                if (string.IsNullOrEmpty(ret))
                    foreach (var extension in RibbonReader.RibbonReader.Extensions)
                    {
                        // Extensions receive the full IRibbonControl, not just its id.
                        ret = extension.RibbonGetContent(ribbonControl);

                        if (!string.IsNullOrEmpty(ret))
                            return ret;
                    }

                return ret;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                // Next to the error entry an Info entry is written. In the pattern
                // "{0}{1}{2}{1}{3}", {1} is the newline used twice, giving "Error", newline, the
                // unknown-error resource text, newline, the exception message.
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, FPMXLClient.Common.Properties.Resources.UnknownError, ex.Message);

                // The ribbon gets an empty string instead of the exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// getLabel callback with the same lookup order as RibbonGetContent, using
        /// CommandInfos.Label and each extension's RibbonGetLabel.
        /// </summary>
        public string RibbonGetLabel(IRibbonControl ribbonControl)
        {
            string ret;

            try
            {
                var id = ribbonControl.Id;

                ret = GetCommandInfo(id, CommandInfos.Label);

                // Nothing was found from the user defined configuration file, so we look for plugins
                if (String.IsNullOrEmpty(ret))
                    foreach (var extension in RibbonReader.RibbonReader.Extensions)
                    {
                        ret = extension.RibbonGetLabel(ribbonControl);

                        if (!String.IsNullOrEmpty(ret))
                            return ret;
                    }

                return ret;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, FPMXLClient.Common.Properties.Resources.UnknownError, ex.Message);

                return string.Empty;
            }
        }

        /// <summary>
        /// Description callback that maps to CommandInfos.Supertip, then to each extension's
        /// RibbonGetDescription; the first non-empty answer wins.
        /// </summary>
        public string RibbonGetDescription(IRibbonControl ribbonControl)
        {
            string ret;

            try
            {
                var id = ribbonControl.Id;

                ret = GetCommandInfo(id, CommandInfos.Supertip);

                // Nothing was found from the user defined configuration file, so we look for plugins
                if (String.IsNullOrEmpty(ret))
                    foreach (var extension in RibbonReader.RibbonReader.Extensions)
                    {
                        ret = extension.RibbonGetDescription(ribbonControl);

                        if (!String.IsNullOrEmpty(ret))
                            return ret;
                    }

                return ret;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, FPMXLClient.Common.Properties.Resources.UnknownError, ex.Message);

                return string.Empty;
            }
        }

        /// <summary>
        /// getKeytip callback using CommandInfos.KeyTip, then each extension's RibbonGetKeyTip,
        /// with the same empty-string result on error.
        /// </summary>
        public string RibbonGetKeyTip(IRibbonControl ribbonControl)
        {
            string ret;

            try
            {
                var id = ribbonControl.Id;

                ret = GetCommandInfo(id, CommandInfos.KeyTip);

                // Nothing was found from the user defined configuration file, so we look for plugins
                if (string.IsNullOrEmpty(ret))
                    foreach (var extension in RibbonReader.RibbonReader.Extensions)
                    {
                        ret = extension.RibbonGetKeyTip(ribbonControl);

                        if (!string.IsNullOrEmpty(ret))
                            return ret;
                    }

                return ret;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, FPMXLClient.Common.Properties.Resources.UnknownError, ex.Message);

                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Called when a toggle button control is clicked.
        /// </summary>
        /// <param name="ribbonControl">Toggle button control triggle action.</param>
        public void RibbonOnActionToggle(IRibbonControl ribbonControl, bool isPressed)
        {
            try
            {
                // Main menu component that should not call to RibbonActionManager (plugin menu, sheetopt, etc.)
                string ribbonCtrlId = ribbonControl.Id;
                // The four built-in toggles pass the negation of isPressed to AddIn. For example,
                // pressing WorkOfflineButton arrives with isPressed true, so
                // ChangeWorkBookOnlineState(false) is called.
                switch (ribbonCtrlId)
                {
                    //Offline/Online
                    case "WorkOfflineButton":
                        AddIn.ChangeWorkBookOnlineState(!isPressed);
                        // Only the online/offline toggle runs UpdateRibbon, which reconnects the
                        // active sheet's reports and reruns dynamic detection.
                        UpdateRibbon();
                        break;
                    //Pause Refresh
                    case "IDS_PAUSEREFRESH":
                        AddIn.PauseRefreshState(!isPressed);                        
                        break;
                    //Display Link Symbol...
                    case "DisplayLinkSymbol":
                        AddIn.DisplayLinkSymbol(!isPressed);
                        break;
                    //Change Access Mode...
                    case "ChangeAccessModeToggleButton":
                        AddIn.ChangeAccessModeForAllQueries(!isPressed);
                        break;
                    // Call plugin ribbon action
                    default:
                        // Ids registered as plug-in commands go to the extensions; any other
                        // unmatched id is handled as a plain button through RibbonOnAction.
                        if (AddInCommandManager.HasPlugInCommand(ribbonControl.Id))
                        {
                            // Every extension is notified; unlike the getters, the loop does not
                            // stop after the first one.
                            foreach (var extension in RibbonReader.RibbonReader.Extensions)
                                extension.RibbonOnActionToggle(ribbonControl, isPressed);
                        }
                        else
                            RibbonOnAction(ribbonControl);    
                        break;
                }                
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the ribbon receives no failure from the
                // toggle.
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

       // RibbonGetSelectedItemId
       // Event that returns value for dynamic combobox
       public string RibbonGetSelectedItemID(IRibbonControl ribbonControl)
       {
           // Only WorkSheetTypeDropDownControl is answered. Any other id, a host application that
           // is not an IExcelApplication, or an exception yields an empty string.
           try
           {
               var id = ribbonControl.Id;
               if (id == "WorkSheetTypeDropDownControl")
               {   
                   IExcelApplication _excelApplication = OfficeApplicationManager.OfficeApplication as IExcelApplication;

                   if (_excelApplication != null)
                   {
                       // The active sheet's options, or defaults when it has none, decide which
                       // drop-down item id is reported as selected.
                       SheetOptions sheetOption = _excelApplication.GetActiveSheetOptionsOrDefault();

                       return (WorksheetTypeUiHelper.GetWorkSheetTypeDropDownListIdtoSelect(sheetOption));
                   }               
               }
           }
           catch (Exception ex)
           {
               LogTraceHelper.Error(LoggingCategory.Connection, ex);
           }
           return string.Empty;
       }

       // RibbonGetItemCount
       // Event that returns value for dynamic combobox
       public int RibbonGetItemCount(IRibbonControl ribbonControl)
       {
           // Item count for WorkSheetTypeDropDownControl, or 0 for any other id or on error. The
           // ribbon then asks RibbonGetItemID and RibbonGetItemLabel for each index from 0 to
           // count minus one.
           try
           {
               var id = ribbonControl.Id;
               if (id == "WorkSheetTypeDropDownControl")
               {
                   return (WorksheetTypeUiHelper.AllWorkSheetTypeDropDownList.Count);
               }
           }
           catch (Exception ex)
           {
               LogTraceHelper.Error(LoggingCategory.Connection, ex);
           }
           return 0;
       }

       // RibbonGetItemID
       // Event that returns value for dynamic combobox
       public string RibbonGetItemID(IRibbonControl ribbonControl, int index)
       {
           try
           {
               var id = ribbonControl.Id;
               if (id == "WorkSheetTypeDropDownControl")
               {
                   // The entry's Key serves as the item id. An index outside the list throws,
                   // which is logged below and yields an empty string.
                   return (WorksheetTypeUiHelper.AllWorkSheetTypeDropDownList[index].Key);
               }
           }
           catch (Exception ex)
           {
               LogTraceHelper.Error(LoggingCategory.Connection, ex);
           }
           return string.Empty;
       }

       // RibbonGetItemLabel
       // Event that returns value for dynamic combobox
       public string RibbonGetItemLabel(IRibbonControl ribbonControl, int index)
       {
           try
           {
               var id = ribbonControl.Id;
               if (id == "WorkSheetTypeDropDownControl")
               {
                   // The label is the Value of the same entry whose Key RibbonGetItemID returns
                   // for this index, so ids and labels line up by position.
                   return (WorksheetTypeUiHelper.AllWorkSheetTypeDropDownList[index].Value);
               }
           }
           catch (Exception ex)
           {
               LogTraceHelper.Error(LoggingCategory.Connection, ex);
           }
           return string.Empty;
       }

       /// <summary>
       /// Runs after the online/offline toggle. When the active sheet has a report manager, all
       /// disconnected reports are reconnected first, then the dynamic reports are counted and the
       /// result is passed to ActiveSheetEvdreDetection. Without a report manager nothing happens.
       /// </summary>
       private static void UpdateRibbon()
       {
            // Check if need to detect new dynamic while going online from offline
            _Workbook currWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();
            EPMReportManager currWorkbookReportManager = EPMExcelReportManagerRepository.GetReportManager(currWorkbook.ActiveSheet);
            if (currWorkbookReportManager != null)
            {
                currWorkbookReportManager.ConnectAllDisconnectedReports();
                // The sheet counts as dynamic when at least one dynamic report exists: a count of
                // 2 gives true, 0 gives false.
                bool bActiveSheetIsDynamic = currWorkbookReportManager.GetAllDynamicReports().Count > 0;
                // The as-cast yields null when the active sheet is not a Worksheet, for example a
                // chart sheet, and that null is passed on unchanged.
                EvdreManagerRepository.ActiveSheetEvdreDetection(currWorkbook.ActiveSheet as Worksheet, bActiveSheetIsDynamic);
            }
        }       

        public bool RibbonGetEnabled(IRibbonControl ribbonControl)
        {
            // Until _initialized is set, every control reports disabled.
            if (!_initialized)
                return false;

            var enabled = true;

            try
            {
                var id = ribbonControl.Id;

                if (RibbonActionManager.MapRibbonButtonToggledStates.ContainsKey(id))
                    enabled = RibbonActionManager.MapRibbonButtonToggledStates[id];

                // AddInCommandManager's answer for the id is the base value that the steps below
                // refine.
                enabled = AddInCommandManager.IsEnabled(ribbonControl.Id);

                string isEnabledCommand = EpmRibbonXmlExtensibility.GetIsEnabledMacro(id);

                if (!string.IsNullOrEmpty(isEnabledCommand))
                {
                    try
                    {
                        // A configured isEnabled macro overrides everything else. A null result
                        // counts as enabled, a result of 0 converts to false, and a value Convert
                        // cannot turn into a boolean throws. That exception is logged, and the
                        // command-manager value is then used.
                        object result = VbaEventCaller.ExecMacro(isEnabledCommand);
                        return result == null || Convert.ToBoolean(result);
                    }
                    catch (Exception ex)
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                    }
                }

                // A command the manager reports disabled returns false before any extension is
                // asked.
                if (!enabled)
                    return false;

                // Check if an extension manages this control
                if (AddInCommandManager.HasPlugInCommand(ribbonControl.Id))
                    foreach (var ext in RibbonReader.RibbonReader.Extensions)
                    {
                        // For plug-in commands every extension must agree. The first false stops
                        // the loop, and the last answer read becomes the result.
                        enabled = ext.RibbonGetEnabled(ribbonControl);

                        if (!enabled)
                            break;
                    }
            }
            catch (Exception ex)
            {
                // On an exception, whatever enabled held at that moment is returned; it starts as
                // true.
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
            return enabled;
        }

        /// <summary>
        /// Image callback without flip. RibbonGetImage(false) already asks the extensions'
        /// RibbonGetImage; if the result is still null, each extension's
        /// RibbOnGetImageWithNoHorizontalFlip is tried and the first non-null picture wins. Errors
        /// yield null.
        /// </summary>
        public IPictureDisp RibbOnGetImageWithNoHorizontalFlip(IRibbonControl ribbonControl)
        {
            try
            {
                IPictureDisp pictureDisp = RibbonGetImage(ribbonControl, false);

                if (pictureDisp == null)
                    // Check if an extension manages this control
                    foreach (var ext in RibbonReader.RibbonReader.Extensions)
                    {
                        pictureDisp = ext.RibbOnGetImageWithNoHorizontalFlip(ribbonControl);

                        if (pictureDisp != null)
                            break;
                    }

                return pictureDisp;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                return null;
            }
        }

        /// <summary>
        /// Flipped counterpart of the method above. It calls RibbonGetImage with true, then falls
        /// back to each extension's RibbonGetImageWithHorizontalFlip until one returns a picture.
        /// </summary>
        public IPictureDisp RibbonGetImageWithHorizontalFlip(IRibbonControl ribbonControl)
        {
            IPictureDisp pictureDisp = RibbonGetImage(ribbonControl, true);

            if (pictureDisp == null)
                // Check if an extension manages this control
                foreach (var ext in RibbonReader.RibbonReader.Extensions)
                {
                    pictureDisp = ext.RibbonGetImageWithHorizontalFlip(ribbonControl);

                    if (pictureDisp != null)
                        break;
                }

            return pictureDisp;
        }

        /// <summary>
        /// Resolves a control's image from _invariantResourcesImageCache. Logon and
        /// DataManagerLogonButton switch between logoff and logon pictures by connection state.
        /// Other ids are looked up by id, then in a fixed fallback list, then through the
        /// extensions. horizontalFlip is only forwarded to the extensions.
        /// </summary>
        public IPictureDisp RibbonGetImage(IRibbonControl ribbonControl, bool horizontalFlip)
        {
            IPictureDisp pictureDisp = null;

            try
            {
                // Logon shows the logoff picture while a connection descriptor for
                // "NonExclusiveConnectionId" is connected and the logon picture otherwise, so one
                // button reads as either disconnect or connect.
                if (ribbonControl.Id == "Logon")
                {
                    // Work around for the connect/disconnect image
                    if (ConnectionManager.GetFirstConnectedConnectionDescriptor
                            ("NonExclusiveConnectionId") != null)
                    {
                        pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logoff);
                        // When OfficeVersion equals 15, the picture just fetched is replaced by
                        // the 2013-named variant; both are requested from the cache and the first
                        // is discarded.
                        if (FPMXLClient.Common.FPMXlGlobals.OfficeVersion == 15)
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logoff2013);
                        }
                    }
                    else
                    {
                        pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logon);
                        if (FPMXLClient.Common.FPMXlGlobals.OfficeVersion == 15)
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logon2013);
                        }
                    }
                }
                else if (ribbonControl.Id == "DataManagerLogonButton")
                {
                    // The data manager button follows ConnectionManager.DataManagerConnected
                    // instead of the descriptor lookup and uses the same picture pairs.
                    if (ConnectionManager.DataManagerConnected)
                    {
                        pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logoff);
                        if (FPMXLClient.Common.FPMXlGlobals.OfficeVersion == 15)
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logoff2013);
                        }
                    }
                    else
                    {
                        pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logon);
                        if (FPMXLClient.Common.FPMXlGlobals.OfficeVersion == 15)
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.logon2013);
                        }
                    }
                }
                else
                {
                    // Ordinary controls are first looked up by their own id. The ids below come
                    // back without a picture there and receive a shared one; for example,
                    // SheetOptionsButton and WorkbookOptions both get OptionsDefaultButton.
                    pictureDisp = _invariantResourcesImageCache.GetPicture(ribbonControl.Id);
                    if (pictureDisp == null)
                    {
                        // These options only send a tag without image tag.
                        if (ribbonControl.Id == "SheetOptionsButton")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.OptionsDefaultButton);
                        }
                        else if (ribbonControl.Id == "WorkbookOptions")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.OptionsDefaultButton);
                        }
                        else if (ribbonControl.Id == "SubmitSheetDataButton")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.SubmitDefaultButton);
                        }
                        else if (ribbonControl.Id == "DataManagerAboutMenu")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.AboutMenu);
                        }
                        else if (ribbonControl.Id == "DataManagerHelpButton")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.HelpButton);
                        }
                        else if (ribbonControl.Id == "DMMoreMenu" || ribbonControl.Id == "ReportActions")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.MoreTools);
                        }
                        else if (ribbonControl.Id == "AddMemberCellLink" || ribbonControl.Id == "AddReportCellLink")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.AddDataCellLink);
                        }
                        else if (ribbonControl.Id == "RefreshDefaultButtonEvdre")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.RefreshDefaultButton);
                        }
                        else if (ribbonControl.Id == "ResfreshWorksheetEvdre")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.RefreshDefaultButton);
                        }
                        else if (ribbonControl.Id == "InsertDataMenuButton")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.InsertData);
                        }
                        else if (ribbonControl.Id == "PromptDefaultVariablesButton")
                        {
                            pictureDisp = _invariantResourcesImageCache.GetPicture(() => FPMXLClient.Common.Properties.InvariantResources.Prompt32x32);
                        }
                    }
                }

                // Extensions are asked only when no built-in picture was found, and the first
                // extension returning a non-null image supplies it.
                if (pictureDisp == null)
                    // Check if an extension manages this control
                    foreach (var ext in RibbonReader.RibbonReader.Extensions)
                        if (ext.RibbonGetImage(ribbonControl, horizontalFlip) != null)
                            return ext.RibbonGetImage(ribbonControl, horizontalFlip);

                if (pictureDisp != null)
                    return pictureDisp;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
            // Null is returned when nothing matched or an exception was logged.
            return null;
        }

        /// <summary>
        /// getPressed callback. Five expansion toggles compare AddIn.ExpansionMode() with their own
        /// ZoomInMode value. Three further ids read user preferences or the recorder state. Any
        /// other id goes to an OnPressed macro, then to the toggled-state map, then to the plug-in
        /// extensions.
        /// </summary>
        public bool RibbonGetPressed(IRibbonControl ribbonControl)
        {
            var bPressed = false;

            try
            {
                var id = ribbonControl.Id;
                switch (id)
                {
                    // Each expansion button is pressed only while the current mode equals its own
                    // ZoomInMode value.
                    case "ExpandChildrenAndMemberToggleButton":
                        return AddIn.ExpansionMode() == ZoomInMode.ZoomInIncludeChildrenAndMemberName;
                    case "ExpandChildrenToggleButton":
                        return AddIn.ExpansionMode() == ZoomInMode.ZoomInKeepAll;
                    case "ExpandDescendantsAndMemberToggleButton":
                        return AddIn.ExpansionMode() == ZoomInMode.ZoomInIncludeDescendantsAndMemberName;
                    case "ExpandDescendantsToggleButton":
                        return AddIn.ExpansionMode() == ZoomInMode.ZoomInIncludeDescendants;
                    case "ExpandLevelDescendantsAndMemberToggleButton":
                        return AddIn.ExpansionMode() == ZoomInMode.ZoomInIncludeLevelDescendantsAndMemberName;
                    case "IDS_PAUSEREFRESH":
                        return UserPreferenceHelperBase.PauseRefresh;
                    case "Recorder":
                        return RecorderManager.IsRecording;
                    // Pressed means links are shown, the inverse of the HideLinks preference;
                    // RibbonOnActionToggle likewise passes the negated state to DisplayLinkSymbol.
                    case "DisplayLinkSymbol":
                        return !UserPreferenceHelperBase.HideLinks;
                    default:
                        // Call OnPressed callback macro (if any)
                        string calledMacro = EpmRibbonXmlExtensibility.GetOnPressedMacro(id);

                        if (!string.IsNullOrEmpty(calledMacro))
                        {
                            try
                            {
                                // A configured OnPressed macro decides the state when it runs, and
                                // a null result converts to false, unlike the enabled macro where
                                // null means true. If the macro throws, the map and the extensions
                                // below are used instead.
                                object result = VbaEventCaller.ExecMacro(calledMacro);
                                return Convert.ToBoolean(result);
                            }
                            catch (Exception ex)
                            {
                                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                            }
                        }

                        // Toggled states kept by RibbonActionManager take precedence, so an id
                        // found in the map never reaches the extension loop.
                        if (RibbonActionManager.MapRibbonButtonToggledStates.ContainsKey(id))
                            bPressed = RibbonActionManager.MapRibbonButtonToggledStates[id];

                        // Check if an extension manages this control
                        else if (AddInCommandManager.HasPlugInCommand(ribbonControl.Id))
                        {
                            // Any extension reporting pressed ends the search with true; if none
                            // does, the result is reset to false.
                            foreach (var ext in RibbonReader.RibbonReader.Extensions)
                            {
                                bPressed = ext.RibbonGetPressed(ribbonControl);

                                if (bPressed)
                                    return bPressed;
                            }

                            bPressed = false;
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors read as not pressed.
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                return false;
            }

            return bPressed;
        }

        // The toggle button control and dropdown are usually driven from a
        // configuration XML file, whereas this one is driven by the extensions.
        public bool RibbonGetPressedForDynamicExtension(IRibbonControl ribbonControl)
        {
            // Asks every extension directly, skipping AddInCommandManager and the toggled-state
            // map. The first true wins, and false is returned when no extension reports pressed or
            // there are none.
            bool bPressed = false;
            foreach (var ext in RibbonReader.RibbonReader.Extensions)
            {
                bPressed = ext.RibbonGetPressed(ribbonControl);
                if (bPressed)
                    return bPressed;
            }
            return bPressed;
        }

        /// <summary>
        /// getVisible callback. Before initialization it returns false. Known commands use
        /// AddInCommandManager.IsVisible, and unknown ids default to visible. A hidden command
        /// returns false at once, and for plug-in commands every extension must return true, with
        /// the first false ending the loop.
        /// </summary>
        public bool RibbonGetVisible(IRibbonControl ribbonControl)
        {
            if (!_initialized)
                return false;

            var visible = true;            

            // When running embedded, DataManagerTab visibility comes only from the user
            // preference, bypassing both the command manager and the extensions.
            if (AddInConfiguration.RunningEmbedded && ribbonControl.Id == "DataManagerTab")
            {
                return UserPreferenceHelperBase.VisibilityDataManager;
            }

            // Ids the command manager does not contain stay visible unless an extension says
            // otherwise.
            if (AddInCommandManager.ContainsCommand(ribbonControl.Id))
            {
                visible = AddInCommandManager.IsVisible(ribbonControl.Id);
            }

            if (!visible)
                return false;

            // Check if an extension manages this control
            if (AddInCommandManager.HasPlugInCommand(ribbonControl.Id))
                foreach (var ext in RibbonReader.RibbonReader.Extensions)
                {
                    visible = ext.RibbonGetVisible(ribbonControl);

                    if (!visible)
                        break;
                }
            return visible;
        }

        /// <summary>
        /// Invalidate makes Office re-request every callback of the ribbon, so all the getters
        /// above run again; nothing happens while no RibbonUI has been stored.
        /// </summary>
        void EnableRibbon()
        {
            IRibbonUI ribbonPtr = RibbonActionManager.RibbonUI;
            if (ribbonPtr != null)
            {
                ribbonPtr.Invalidate();
            }
        }

        #region Events

        /// <summary>
        /// Metadata-refresh handler. e is cast directly to BooleanEventArgs, which throws for any
        /// other EventArgs type, and its flag is passed to AddIn.RefreshMetadatas.
        /// </summary>
        private static void ConnectionManagerOnMetadataRefresh(object s, EventArgs e)
        {
            AddIn.RefreshMetadatas(((BooleanEventArgs) (e)).BooleanValue);
        }

        /// <summary>
        /// Connection-changed handler. It casts e to ConnectionEventArgs and hands the carried
        /// connection to AddIn.RefreshDatas.
        /// </summary>
        private static void ConnectionManagerOnConnectionChanged(object s, EventArgs e)
        {
            AddIn.RefreshDatas(((ConnectionEventArgs) e).Connection);
        }    
        #endregion

    }
}
