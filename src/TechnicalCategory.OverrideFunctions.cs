using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using FPMXLClient.Actions.Data;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Firefly;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.Dynamic;
using FPMXLClient.ReportManagement.Dynamic_Formatting;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;


namespace FPMXLClient
{
    public partial class TechnicalCategory : IEPMUserDefinedFunctions
    {

        /// <summary>
        /// EPMOlapMember Function called from Excel's UI.
        /// This function will determine which member name we should select to display on a report based on the parameter passed to it.
        /// </summary>
        /// <param name="fullNamePart1"> This is a parameter that is passed to us by Excel (This is the actual full name (unique name) of an olap member (example EPMOlapMember(nameofproduct)))).</param>
        /// <param name="fullNamePart2"> A regular dimension might have only 1 string to define a member (like it is the case to an Opentext dimension) and a measure dimension will have 2.</param>
        /// <param name="toDisplay"> This is what you want to be displayed on the worksheet. If the fullName argument returns and empty string (meaning you couldnt have access to the full string) then this is the fall back parameter.</param>
        /// <param name="toDisplayPart2"> This is for a measure dimension that has two dynamic inputs. It is concatenated to toDisplay.</param>
        /// <param name="reportListOrErrorMessage"> Is normally the reportname we pass to our excel formula</param>
        /// <returns>Return a string to display</returns>
        public object EPMOlapMember(string fullNamePart1, string fullNamePart2, string toDisplay, string toDisplayPart2, string reportListOrErrorMessage)
        {
            string returnString = string.Empty;
            bool isAddIn = !string.IsNullOrEmpty(fullNamePart2);

            if (string.IsNullOrEmpty(fullNamePart1) && string.IsNullOrEmpty(fullNamePart2))
            {
                returnString = reportListOrErrorMessage;    // no member found, entry for member not exist
            }
            else
            {
                if (isAddIn)
                {
                    returnString = fullNamePart1;
                }
                //Let's see if what we found shouldnt be returned because it is null or empty.
                if (string.IsNullOrEmpty(returnString))
                {
                    returnString = toDisplay;
                    if (!string.IsNullOrEmpty(toDisplayPart2))
                    {
                        returnString += toDisplayPart2;
                    }
                }
            }

            return returnString;
        }

        /// <summary>
        /// Addin for Dynamic Header
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="dimension"></param>
        /// <param name="hierarchy"></param>
        /// <param name="reportIdent"></param>
        /// <returns></returns>
        public object EPMOlapDynamicMembers(string expression, string dimension, string hierarchy, string reportIdent)
        {
            return String.Format(FPMXLClient.Common.Properties.Resources.DynamicReportHeaderDisplay, dimension);
        }

        /// <summary>
        /// Addin for Active Range Properties
        /// </summary>
        /// <returns></returns>
        public bool ActiveRangeProperties()
        {
            AddIn.ActiveRangeProperties();
            return true;
        }

        /// <summary>
        /// Addin for Dimension Selection on Connection
        /// </summary>
        /// <returns></returns>
        public object EPMDimensionSelectionAddin(string connection, string dimension)
        {
            StringBuilder strBuilder = new StringBuilder();

            Microsoft.Office.Interop.Excel._Worksheet sourceSheet = null;
            OlapApplication olapApp = null;
            FPMXLClient.Connection.IConnection conn = GetConnection(connection, ref olapApp, ref sourceSheet);

            if (ConnectionManager.IsFireFly(conn))
            {
                FireflyOlapApplication ffOlapApp = olapApp as FireflyOlapApplication;
                List<string> filterstringList = ffOlapApp.GetFilterAxisSelectionString(dimension);
                for (Int32 i = 0; i < filterstringList.Count; i++)
                {
                    string result = filterstringList[i];
                    if (i == filterstringList.Count - 1)
                        strBuilder.Append(result);
                    else
                        strBuilder.AppendFormat("{0} OR ", result);
                }
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// EPMOlapMultiMember Function called from Excel's UI.
        /// Returns the string to display for the given members.
        /// </summary>
        /// <param name="toDisplay"> This is the string we return.</param>
        /// <returns></returns>
        public object EPMOlapMultiMember(string toDisplay, string reportList,
                                         string fullNameMember1, string fullNameMember2, [Optional] object member3,
                                             [Optional] object member4, [Optional] object member5, [Optional] object member6,
                                             [Optional] object member7, [Optional] object member8, [Optional] object member9,
                                             [Optional] object member10, [Optional] object member11, [Optional] object member12,
                                             [Optional] object member13, [Optional] object member14, [Optional] object member15,
                                             [Optional] object member16, [Optional] object member17, [Optional] object member18,
                                             [Optional] object member19, [Optional] object member20, [Optional] object member21,
                                             [Optional] object member22, [Optional] object member23, [Optional] object member24,
                                             [Optional] object member25, [Optional] object member26, [Optional] object member27,
                                             [Optional] object member28, [Optional] object member29, [Optional] object member30)
        {
            return toDisplay;
        }

        /// <summary>
        /// Addin for Unresolved Cells
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="caption"></param>
        /// <param name="hierarchy"></param>
        /// <param name="isPageHeader"></param>
        /// <returns></returns>
        public object EPMUnrecognizedMembers(string fullName, string caption, string hierarchy, string isPageHeader)
        {
            return String.Format(FPMXLClient.Common.Properties.Resources.UnrecognizedMember, fullName, caption, hierarchy);
        }

        /// <summary>
        /// Method for EPM Formatting Sheet Action buttons
        /// </summary>
        /// <returns></returns>
        public bool ButtonActionInEPMClientFormattingSheet()
        {
            try
            {
                Microsoft.Office.Interop.Excel._Worksheet sourceSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Microsoft.Office.Interop.Excel._Worksheet;
                object caller = OfficeApplicationManager.GetExcelApplication().Caller;

                if (caller != null && caller.GetType() == typeof(string) &&
                    FormattingSheet.IsAFormattingSheet(sourceSheet))
                {
                    Microsoft.Office.Interop.Excel.Shape activeControl = sourceSheet.Shapes.Item(caller) as Microsoft.Office.Interop.Excel.Shape;
                    //update the option button style
                    if (activeControl.Name.StartsWith("ob"))
                    {
                        if (activeControl.Name.Equals(FormattingSheet.OB_DATABASE_LEVEL_HIERARCHY) ||
                            activeControl.Name.Equals(FormattingSheet.OB_RELATIVE_LEVEL_HIERARCHY))
                            FormattingSheet.UpdateStartFromTopCheckBox(sourceSheet, activeControl);
                        else
                            FormattingSheet.updateOptionButton(sourceSheet, activeControl);
                    }

                    string identifier = caller.ToString();
                    if (identifier == "AddMemberFirst" || identifier == "AddMemberSecond" || identifier.Contains(FormattingSheet.CHANGE_FIRST_MEMBER) || identifier.Contains(FormattingSheet.CHANGE_SECOND_MEMBER))
                    {
                        Dictionary<ConnectionDescriptor, FPMXLClient.Connection.IConnection> connections = ConnectionManager.GetAllInitializedConnections();
                        if (connections.Count == 0)
                        {
                            AddIn.Logon();
                            if (!ConnectionManager.HasActiveConnection())
                                return false;

                            IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                            container.SetDefaultConnectionDescriptor(ConnectionManager.GetActiveConnection().GetConnectionDescriptor(), true);
                        }

                        using (FormattingSheetMemberPropertySelectorDialog frmFormattingSheetMemberPropertySelector = new FormattingSheetMemberPropertySelectorDialog())
                        {
                            if (UIHelper.ShowDialog(frmFormattingSheetMemberPropertySelector) == DialogResult.OK)
                            {
                                IMemberFormatting dm = ObjectHelper.Get<IMemberFormatting>();
                                dm.AddFormat(sourceSheet, frmFormattingSheetMemberPropertySelector, caller);
                            }
                        }
                    }

                    if (identifier.Contains("AddedMember1") || identifier.Contains("AddedMember2") || identifier.Contains(FormattingSheet.UP_FIRST_MEMBER) || identifier.Contains(FormattingSheet.DOWN_FIRST_MEMBER) || identifier.Contains(FormattingSheet.UP_SECOND_MEMBER) || identifier.Contains(FormattingSheet.DOWN_SECOND_MEMBER))
                        FormattingSheet.static_ActionOnMember(sourceSheet, identifier,string.Empty, string.Empty);

                    if (identifier == "AddDimension")
                    {
                        Dictionary<ConnectionDescriptor, FPMXLClient.Connection.IConnection> connections = ConnectionManager.GetAllInitializedConnections();
                        if (connections.Count == 0)
                        {
                            //Run login procedure
                            AddIn.Logon();
                            if (!ConnectionManager.HasActiveConnection())
                                return false;

                            IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                            container.SetDefaultConnectionDescriptor(ConnectionManager.GetActiveConnection().GetConnectionDescriptor(), true);
                        }

                        //get the position of new dimension to insert.
                        using (FormattingSheetDimensionSelectorDialog frmFormattingSheetDimensionSelector = new FormattingSheetDimensionSelectorDialog())
                        {
                            if (UIHelper.ShowDialog(frmFormattingSheetDimensionSelector) == DialogResult.OK)
                            {
                                FPMXLClient.OlapUtilities.Element resultElement = frmFormattingSheetDimensionSelector.ResultElement;
                                if (resultElement != null)
                                    FormattingSheet.static_AddOrRemoveDimension(sourceSheet, caller, resultElement.Caption.ToString(), "#NEW_DIMENSION|Dimension:" + resultElement.ID.ToString());
                            }
                        }
                    }

                    if (identifier.Contains("AddedDimension"))
                        FormattingSheet.static_AddOrRemoveDimension(sourceSheet, caller, string.Empty, string.Empty);

                    if (identifier == "AddLevelFirst" || identifier == "AddLevelSecond" || identifier == "RemoveLevelFirst" || identifier == "RemoveLevelSecond")
                        FormattingSheet.static_AddOrRemoveLevel(sourceSheet, caller);

                }
            }
            catch (Exception ex)
            {
                UILayer.ErrorMessageHelper.ShowErrorDialog(ex);
            }
            return false;
        }

        /// <summary>
        /// EPMLocalMember Function called from Excel's UI.
        /// Returns the caption to display for a local member.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="identifier"></param>
        /// <param name="reportOwnerIdentifier"></param>
        /// <returns></returns>
        public object EPMLocalMember(string caption, string identifier, string reportOwnerIdentifier)
        {
            return caption;
        }

        #region RightClick Specific Methods
        /// <summary>
        /// checks if elements of reportIdentList are of correct lenght
        /// </summary>
        /// <param name="reportIdentList"></param>
        /// <returns></returns>
        private bool CheckReportIdentListValidity(List<string> reportIdentList)
        {
            foreach (string reportIdent in reportIdentList)
            {
                if (!CheckReportIdentValidity(reportIdent))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Check if the lenght of ReportIdentString is equal to the length of a report ident (3 characters)
        /// </summary>
        /// <param name="reportIdent"></param>
        /// <returns></returns>
        private bool CheckReportIdentValidity(string reportIdent)
        {
            if (string.IsNullOrEmpty(reportIdent) || reportIdent.Length != "000".Length)
                return false;
            return true;
        }
        /// <summary>
        /// This method supreses null rows. The bottom level items which are present in the second returned list are suppressed since there is no data to be displayed.
        /// </summary>
        /// <param name="reportIdentList">List of unique id&#39;s which corresponds the report of our client session. In case the reports are spreaded in different sheets the reports must be seperated via semicolons.</param>
        /// <param name="isDownAxis">Supress axis(true:axis is down, false:axis is top)</param>
        /// <param name="suppressDefinition">Suppress states wheter to display empty members or not. Possible values Both, Down, Up and None. Both - No empty members are displayed. Down - Empty down-axis members  are suppressed. Up - Only members within up-axis are suppressed. None - No suppression takes place.</param>
        /// <param name="suppressZero">Decides wheter zero is considered a null-value.</param>
        /// <returns>Returns description of supress states for processed the reports.</returns>
        private object EPMSuppressAddIn(string reportIdentList, bool isDownAxis, string suppressDefinition, bool suppressZero)
        {
            if (String.IsNullOrEmpty(reportIdentList))
                return Common.Properties.Resources.FirstParamNotValid;

            if (String.IsNullOrEmpty(suppressDefinition))
                return Common.Properties.Resources.ThirdparamNotValid;

            object caller = OfficeApplicationManager.GetExcelApplication().Caller;

            Microsoft.Office.Interop.Excel.Range rgCaller = caller as Microsoft.Office.Interop.Excel.Range;

            if (rgCaller == null)
                return Common.Properties.Resources.EPMInternalError;

            Microsoft.Office.Interop.Excel._Worksheet sourceSheet = rgCaller.Worksheet;

            List<string> requestedReports = reportIdentList.Split(';').ToList();

            if (!CheckReportIdentListValidity(requestedReports))
                return Common.Properties.Resources.FirstParamNotValid;

            if (SheetReport.EPMSuppressRequestedStatic == null)
                SheetReport.EPMSuppressRequestedStatic = new Dictionary<Microsoft.Office.Interop.Excel._Worksheet, List<EPMSuppressParams>>(new FPMXLClient.ReportManagement.Comparer.XlSheetComparer());

            if (!SheetReport.EPMSuppressRequestedStatic.ContainsKey(sourceSheet))
                SheetReport.EPMSuppressRequestedStatic.Add(sourceSheet, new List<EPMSuppressParams>());
            else
            {
                if (SheetReport.EPMSuppressRequestedStatic[sourceSheet] == null)
                    SheetReport.EPMSuppressRequestedStatic[sourceSheet] = new List<EPMSuppressParams>();
            }

            EPMSuppressParams requestedInfoParams = new EPMSuppressParams(requestedReports, isDownAxis, suppressDefinition, suppressZero);

            EPMExcelReportManager connMngr = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(sourceSheet);
            string errorMessge;
            if (connMngr.HasReport(requestedReports.First()))
            {
                IDynamicReport rep = connMngr.GetDynamicReport(requestedReports.First());
                var app = rep?.OlapApplication;
                if (!EPMSuppressParams.IsValidForReport(rep, requestedInfoParams, out errorMessge))
                    return errorMessge;
            }
            else
                return string.Format(Common.Properties.Resources.UnknownReportIdent, requestedReports.First());


            EPMSuppressParams toRemoveItem = null;
            foreach (EPMSuppressParams item in SheetReport.EPMSuppressRequestedStatic[sourceSheet])
            {
                if (requestedInfoParams.Equals(item))
                {
                    toRemoveItem = item;
                    break;
                }
            }
            if (toRemoveItem != null)
                SheetReport.EPMSuppressRequestedStatic[sourceSheet].Remove(toRemoveItem);
            SheetReport.EPMSuppressRequestedStatic[sourceSheet].Add(requestedInfoParams);

            return GetResultStringForEPMSuppress(isDownAxis, reportIdentList);
        }

        /// <summary>
        /// Calls method "CreateAxisOverrideListParameters" to stack restricted dimensions and members during the Axis Override method
        /// </summary>
        /// <param name="reportIdentList">List of unique id&#39;s which corresponds the report of our client session. In case the reports are spreaded in different sheets the reports must be seperated via semicolons.</param>
        /// <param name="isDownAxis">Supress axis(true:axis is down, false:axis is top)</param>
        /// <param name="dimension1">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members1">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension2">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members2">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension3">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members3">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension4">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members4">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension5">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members5">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension6">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members6">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension7">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members7">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension8">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members8">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension9">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members9">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <param name="dimension10">Specifies dimension to restrict members of during Expansions.</param>
        /// <param name="members10">Defines members of related column. It is a string and numerous members are seperated by semicolons.</param>
        /// <returns></returns>
        private object EPMAxisOverrideAddIn(string reportIdentList, 
            bool isDownAxis, 
            string dimension1, 
            string members1,
            string dimension2,
            string members2, 
            string dimension3,
            string members3,
            string dimension4,
            string members4,
            string dimension5,
            string members5,
            string dimension6,
            string members6,
            string dimension7,
            string members7,
            string dimension8,
            string members8, 
            string dimension9,
            string members9,
            string dimension10, 
            string members10)
        {
            if (String.IsNullOrEmpty(reportIdentList))
                return Common.Properties.Resources.FirstParamNotValid;
            if (String.IsNullOrEmpty(dimension1))
                return Common.Properties.Resources.ThirdparamNotValid;
            if (String.IsNullOrEmpty(members1))
                return Common.Properties.Resources.FourthParamNotValid;

            object caller = OfficeApplicationManager.GetExcelApplication().Caller;

            Microsoft.Office.Interop.Excel.Range rgCaller = caller as Microsoft.Office.Interop.Excel.Range;
            if (rgCaller == null)
                return Common.Properties.Resources.EPMInternalError;

            Microsoft.Office.Interop.Excel._Worksheet sourceSheet = rgCaller.Worksheet;

            List<string> requestedReports = reportIdentList.Split(';').ToList();
            if (!CheckReportIdentListValidity(requestedReports))
                return Common.Properties.Resources.FirstParamNotValid;

            if (SheetReport.AxisOverrideRequestedStatic == null)
                SheetReport.AxisOverrideRequestedStatic = new Dictionary<Microsoft.Office.Interop.Excel._Worksheet, List<AxisOverrideParams>>(new ReportManagement.Comparer.XlSheetComparer());

            if (!SheetReport.AxisOverrideRequestedStatic.ContainsKey(sourceSheet))
                SheetReport.AxisOverrideRequestedStatic.Add(sourceSheet, new List<AxisOverrideParams>());
            else
            {
                if (SheetReport.AxisOverrideRequestedStatic[sourceSheet] == null)
                    SheetReport.AxisOverrideRequestedStatic[sourceSheet] = new List<AxisOverrideParams>();
            }

            List<string> holderDimensionForMembers = new List<string>(10);
            List<string> retList = new List<string>(10);
            CreateAxisOverrideListParameters(dimension1, members1, dimension2, members2, dimension3, members3, dimension4, members4, 
                dimension5, members5, dimension6, members6, dimension7, members7, dimension8, members8, dimension9, members9, 
                dimension10, members10,
                ref holderDimensionForMembers, ref retList);

            #region Ctor
            AxisOverrideParams requestedInfoParams = new AxisOverrideParams(requestedReports, isDownAxis, holderDimensionForMembers, retList);
            #endregion
            //search if there is already an item with same properties, if TRUE then we must change new item with old      
            AxisOverrideParams toRemoveItem = null;
            foreach (AxisOverrideParams item in SheetReport.AxisOverrideRequestedStatic[sourceSheet])
            {
                if (requestedInfoParams.Equals(item))
                {
                    toRemoveItem = item;
                    break;
                }
            }
            if (toRemoveItem != null)
                SheetReport.AxisOverrideRequestedStatic[sourceSheet].Remove(toRemoveItem);

            //add item
            SheetReport.AxisOverrideRequestedStatic[sourceSheet].Add(requestedInfoParams);

            return GetResultStringForEPMAxisOverride(isDownAxis, reportIdentList);
        }

        /// <summary>
        /// Helping method to put params to 2 lists: string list for holder dimensions and string list for members
        /// </summary>
        /// <param name="dimension1">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members1">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension2">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members2">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension3">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members3">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension4">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members4">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension5">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members5">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension6">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members6">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension7">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members7">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension8">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members8">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension9">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members9">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="dimension10">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="members10">Refer to EPMAxisOverrideAddIn method</param>
        /// <param name="holderList">Result string list for holder dimensions</param>
        /// <param name="membersList">Result string list for restricted members</param>
        private void CreateAxisOverrideListParameters(string dimension1,
            string members1,
            string dimension2,
            string members2,
            string dimension3,
            string members3,
            string dimension4,
            string members4,
            string dimension5,
            string members5,
            string dimension6,
            string members6,
            string dimension7,
            string members7,
            string dimension8,
            string members8,
            string dimension9,
            string members9,
            string dimension10,
            string members10,
            ref List<string> holderList,
            ref List<string> membersList)
        {
            //set first member/dimension
            if (!string.IsNullOrEmpty(dimension1) && !string.IsNullOrEmpty(members1) && !holderList.Contains(dimension1.ToUpperInvariant()))
            {
                holderList.Add(dimension1.ToUpperInvariant());
                membersList.Add(members1);
            }

            //set second member/dimension
            if (!string.IsNullOrEmpty(dimension2) && !string.IsNullOrEmpty(members2) && !holderList.Contains(dimension2.ToUpperInvariant()))
            {
                holderList.Add(dimension2.ToUpperInvariant());
                membersList.Add(members2);
            }
            //set 3. member
            if (!string.IsNullOrEmpty(dimension3) && !string.IsNullOrEmpty(members3) && !holderList.Contains(dimension3.ToUpperInvariant()))
            {
                holderList.Add(dimension3.ToUpperInvariant());
                membersList.Add(members3);
            }
            //set 4. member
            if (!string.IsNullOrEmpty(dimension4) && !string.IsNullOrEmpty(members4) && !holderList.Contains(dimension4.ToUpperInvariant()))
            {
                holderList.Add(dimension4.ToUpperInvariant());
                membersList.Add(members4);
            }
            //set 5. member
            if (!string.IsNullOrEmpty(dimension5) && !string.IsNullOrEmpty(members5) && !holderList.Contains(dimension5.ToUpperInvariant()))
            {
                holderList.Add(dimension5.ToUpperInvariant());
                membersList.Add(members5);
            }
            //set 6. member
            if (!string.IsNullOrEmpty(dimension6) && !string.IsNullOrEmpty(members6) && !holderList.Contains(dimension6.ToUpperInvariant()))
            {
                holderList.Add(dimension6.ToUpperInvariant());
                membersList.Add(members6);
            }
            //set 7. member
            if (!string.IsNullOrEmpty(dimension7) && !string.IsNullOrEmpty(members7) && !holderList.Contains(dimension7.ToUpperInvariant()))
            {
                holderList.Add(dimension7.ToUpperInvariant());
                membersList.Add(members7);
            }
            //set 8. member
            if (!string.IsNullOrEmpty(dimension8) && !string.IsNullOrEmpty(members8) && !holderList.Contains(dimension8.ToUpperInvariant()))
            {
                holderList.Add(dimension8.ToUpperInvariant());
                membersList.Add(members8);
            }
            //set 9. member
            if (!string.IsNullOrEmpty(dimension9) && !string.IsNullOrEmpty(members9) && !holderList.Contains(dimension9.ToUpperInvariant()))
            {
                holderList.Add(dimension9.ToUpperInvariant());
                membersList.Add(members9);
            }
            //set 10. member
            if (!string.IsNullOrEmpty(dimension10) && !string.IsNullOrEmpty(members10) && !holderList.Contains(dimension10.ToUpperInvariant()))
            {
                holderList.Add(dimension10.ToUpperInvariant());
                membersList.Add(members10);
            }
        }
        
        /// <summary>
        /// Returns translated string for EPM override
        /// </summary>
        /// <param name="isDownAxis"></param>
        /// <param name="reportIdentList"></param>
        /// <returns></returns>
        private string GetResultStringForEPMAxisOverride(bool isDownAxis, string reportIdentList)
        {
            if (isDownAxis)
                return string.Format(FPMXLClient.Common.Properties.Resources.EPMRowAxisOverrideDesc, reportIdentList);
            return string.Format(FPMXLClient.Common.Properties.Resources.EPMColAxisOverrideDesc, reportIdentList);
        }
        
        /// <summary>
        /// Returns translated string for EPM Suppress
        /// </summary>
        /// <param name="isDownAxis"></param>
        /// <param name="reportIdentList"></param>
        /// <returns></returns>
        private string GetResultStringForEPMSuppress( bool isDownAxis, string reportIdentList)
        {
            if (isDownAxis)
                return string.Format(FPMXLClient.Common.Properties.Resources.EPMRowSuppressDesc, reportIdentList);
            return string.Format(FPMXLClient.Common.Properties.Resources.EPMColSuppressDesc, reportIdentList);
        }
        
        /// <summary>
        /// This method sets the Dimension Members Parameters
        /// </summary>
        /// <param name="reportIdentList"></param>
        /// <param name="dimension"></param>
        /// <param name="members"></param>
        /// <returns></returns>
        private object EPMDimensionOverrideAddIn(string reportIdentList, string dimension, string members)
        {
            if (String.IsNullOrEmpty(reportIdentList))
                return Common.Properties.Resources.FirstParamNotValid;

            if (String.IsNullOrEmpty(dimension))
                return Common.Properties.Resources.SecondParamNotValid;

            if (String.IsNullOrEmpty(members))
                return Common.Properties.Resources.ThirdparamNotValid;

            List<string> requestedReports = reportIdentList.Split(';').ToList();
            if (!CheckReportIdentListValidity(requestedReports))
                return Common.Properties.Resources.FirstParamNotValid;

            object caller = OfficeApplicationManager.GetExcelApplication().Caller;

            Microsoft.Office.Interop.Excel.Range rgCaller = caller as Microsoft.Office.Interop.Excel.Range;
            if (rgCaller == null)
                return Common.Properties.Resources.EPMInternalError;

            Microsoft.Office.Interop.Excel._Worksheet sourceSheet = rgCaller.Worksheet;

            if (SheetReport.DimensionMembersRequestedStatic == null)
                SheetReport.DimensionMembersRequestedStatic = new Dictionary<Microsoft.Office.Interop.Excel._Worksheet, List<DimensionMembersParams>>(new ReportManagement.Comparer.XlSheetComparer());

            if (!SheetReport.DimensionMembersRequestedStatic.ContainsKey(sourceSheet))
                SheetReport.DimensionMembersRequestedStatic.Add(sourceSheet, new List<DimensionMembersParams>());
            else
            {
                if (SheetReport.DimensionMembersRequestedStatic[sourceSheet] == null)
                    SheetReport.DimensionMembersRequestedStatic[sourceSheet] = new List<DimensionMembersParams>();
            }

            DimensionMembersParams requestedDimMembParams = new DimensionMembersParams(requestedReports, dimension, members);
            DimensionMembersParams toRemoveItem = null;
            foreach (DimensionMembersParams item in SheetReport.DimensionMembersRequestedStatic[sourceSheet])
            {
                if (item.ExpansionString == requestedDimMembParams.ExpansionString && item.ReportListEqualsToList(requestedReports) && item.Holder == requestedDimMembParams.Holder)
                {
                    toRemoveItem = item;
                    break;
                }
            }
            if (toRemoveItem != null)
                SheetReport.DimensionMembersRequestedStatic[sourceSheet].Remove(toRemoveItem);

            SheetReport.DimensionMembersRequestedStatic[sourceSheet].Add(requestedDimMembParams);

            return String.Format(FPMXLClient.Common.Properties.Resources.EPMDimensionOverrideDesc, dimension);
        }

        /// <summary>
        /// This method sets the Member Sorting Override Parameters
        /// </summary>
        /// <param name="reportIdentList"></param>
        /// <param name="dimension"></param>
        /// <returns></returns>
        private object EPMMemberSortingOverrideAddIn(string reportIdentList, string dimension, bool activateSorting, bool ascending, string propertyName, bool addLocalMemberBefore, bool addLocalMemberAfter)
        {
            if (String.IsNullOrEmpty(reportIdentList))
                return Common.Properties.Resources.FirstParamNotValid;

            if (String.IsNullOrEmpty(dimension))
                return Common.Properties.Resources.SecondParamNotValid;

            List<string> requestedReports = reportIdentList.Split(';').ToList();

            if (!CheckReportIdentListValidity(requestedReports))
                return Common.Properties.Resources.FirstParamNotValid;

            object caller = OfficeApplicationManager.GetExcelApplication().Caller;

            Microsoft.Office.Interop.Excel.Range rgCaller = caller as Microsoft.Office.Interop.Excel.Range;
            if (rgCaller == null)
                return Common.Properties.Resources.EPMInternalError;
            Microsoft.Office.Interop.Excel._Worksheet sourceSheet = rgCaller.Worksheet;

            if (SheetReport.DimensionSortingRequestedStatic == null)
                SheetReport.DimensionSortingRequestedStatic = new Dictionary<Microsoft.Office.Interop.Excel._Worksheet, List<DimensionSortingParams>>(new ReportManagement.Comparer.XlSheetComparer());

            if (!SheetReport.DimensionSortingRequestedStatic.ContainsKey(sourceSheet))
                SheetReport.DimensionSortingRequestedStatic.Add(sourceSheet, new List<DimensionSortingParams>());
            else
            {
                if (SheetReport.DimensionSortingRequestedStatic[sourceSheet] == null)
                    SheetReport.DimensionSortingRequestedStatic[sourceSheet] = new List<DimensionSortingParams>();
            }

            DimensionSortingParams requestedInfoParams = new DimensionSortingParams(requestedReports, dimension, activateSorting, ascending, propertyName, addLocalMemberBefore, addLocalMemberAfter);

            DimensionSortingParams toRemoveItem = null;
            foreach (DimensionSortingParams item in SheetReport.DimensionSortingRequestedStatic[sourceSheet])
            {
                //if report idents and holders are equal then remove old item and add new
                if (!item.ReportListEqualsToList(requestedReports) || item.Holder != requestedInfoParams.Holder)
                    continue;

                toRemoveItem = item;
                break;
            }
            if (toRemoveItem != null)
                SheetReport.DimensionSortingRequestedStatic[sourceSheet].Remove(toRemoveItem);

            SheetReport.DimensionSortingRequestedStatic[sourceSheet].Add(requestedInfoParams);

            return String.Format(FPMXLClient.Common.Properties.Resources.EPMSortingOverrideDesc, dimension);
        }

        /// <summary>
        /// This method takes a list of unique ids for contained reports which should be cleared and a cell instance for which worksheet the reports are being cleared.
        /// </summary>
        /// <param name="reportList">List of unique ids for contained reports which should be cleared.</param>
        /// <param name="rgCaller">Specifies for which worksheet the reports are being become cleared.</param>
        private void ResetSheetReportFromReportIdentList(List<string> reportList, Microsoft.Office.Interop.Excel.Range rgCaller)
        {
            if (rgCaller != null)
            {
                Microsoft.Office.Interop.Excel.Worksheet sourceSheet = rgCaller.Worksheet;
                EPMExcelSheet excelSh = new EPMExcelSheet(sourceSheet);

                if (ConnectionManager.HasActiveConnection())
                {
                    EPMReportManager connMngr = EPMExcelReportManagerRepository.GetReportManager(excelSh);
                    EPMExcelReportManager excelreportManager = connMngr as EPMExcelReportManager;
                    if (excelreportManager != null)
                    {
                        excelreportManager.ResetSheetReportForReportIdentList(reportList);
                    }
                }
            }
        }
        #endregion
    }
}
