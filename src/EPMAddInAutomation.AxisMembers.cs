using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Extensibility;

using Microsoft.Office;
using _Excel = Microsoft.Office.Interop.Excel;

using ActiproSoftware.SyntaxEditor;

using FPMXLClient;
using FPMXLClient.Office;
using FPMXLClient.WPFUILayer;
using FPMXLClient.UILayer;

using System.Linq;

using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Logging;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.XLServices;
using FPMXLClient.XLServices.Data;
using FPMXLClient.Tasks;
using System.Reflection;
using FPMXLClient.Automation;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, IReflect
    {
        #region Row Axis

        private bool GetMemberFromRawInfos(IDynamicReport report, DynamicExpansionType expansionType, ref string arg,
                ref Member member, ref Dimension dimension, ref Hierarchy hierarchy, ref Property property, ref string comparaisonOperator,
                ref string propertyValueLow, ref string propertyValueHigh)
        {
            if (expansionType == DynamicExpansionType.MemberProperty || expansionType == DynamicExpansionType.PropertyValues)
            {
                string[] splitLine = arg.Split(':');

                if (splitLine.Length < 3 || splitLine.Length > 6)
                {
                    return false;
                }

                string dimName = splitLine[0];
                string propertyName = string.Empty;

                dimension = report.OlapApplication.GetDimensionInfo(dimName);

                bool result = false;

                if (expansionType == DynamicExpansionType.MemberProperty)
                {
                    result = ParseMemberPropertyInfos(splitLine, report, dimension, ref hierarchy, ref member, ref propertyName);
                }
                else
                {
                    result = ParsePropertyInfos(splitLine, report, dimName, ref hierarchy, ref propertyName, ref comparaisonOperator,
                                                ref propertyValueLow, ref propertyValueHigh);
                }

                if (!result)
                {
                    return false;
                }

                if (hierarchy == null)
                {
                    hierarchy = dimension.DefaultHierarchy;
                }

                if (!report.OlapApplication.TryGetProperty(dimension, propertyName, out property))
                {
                    LogTraceHelper.Warn(LoggingCategory.AnalyzerOneAutomation, String.Format("The property {0} has not been found for the dimension {1}", propertyName, dimension.ID));
                    return false;
                }
            }
            else
            {
                member = report.OlapApplication.TryGetMemberInfo(arg, report.OfficeDocument);

                if (member == null)
                {
                    LogTraceHelper.Warn(LoggingCategory.AnalyzerOneAutomation, String.Format("The member {0} has not been found", arg));
                    return false;
                }

                dimension = member.Dimension;
                hierarchy = member.Hierarchy;
            }
            return true;
        }

        private bool ParseMemberPropertyInfos(string[] splitArg, IDynamicReport report, Dimension dimension, ref Hierarchy hierarchy,
                                                ref Member member, ref string propertyName)
        {
            try
            {
                if (splitArg.Length < 3 || splitArg.Length > 4)
                {
                    return false;
                }

                string unMemberName = string.Empty;

                if (splitArg.Length == 3)
                {
                    unMemberName = splitArg[1];
                    propertyName = splitArg[2];
                    member = report.OlapApplication.GetMemberInfo(unMemberName, report.OfficeDocument);
                }
                else
                {
                    string houName = splitArg[1];
                    hierarchy = report.OlapApplication.GetHierarchyInfo(houName, dimension.ID);

                    unMemberName = splitArg[2];
                    propertyName = splitArg[3];

                    if (hierarchy == null)
                    {
                        member = report.OlapApplication.GetMemberInfo(unMemberName, dimension, report.OfficeDocument);
                        hierarchy = member.Hierarchy;
                        LogTraceHelper.Warn(LoggingCategory.AnalyzerOneAutomation, String.Format("The Hierarchy {0} has not been found, we use {1} instead.", houName, hierarchy.ID));
                    }
                    else
                    {
                        member = report.OlapApplication.GetMemberInfo(unMemberName, hierarchy, report.OfficeDocument);
                    }
                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private bool ParsePropertyInfos(string[] splitArg, IDynamicReport report, string dimensionName, ref Hierarchy hierarchy,
                                        ref string propertyName, ref string comparaisonOperator, ref string propertyValueLow, ref string propertyValueHigh)
        {
            try
            {
                if (splitArg.Length < 4 || splitArg.Length > 6)
                {
                    return false;
                }

                string houName = string.Empty;

                if (splitArg.Length == 4)
                {
                    propertyName = splitArg[1];
                    comparaisonOperator = splitArg[2];
                    propertyValueLow = splitArg[3];
                }
                else if (splitArg.Length == 5)
                {
                    comparaisonOperator = splitArg[2];

                    if (Utilities.FilteringRule.IsAnOperator(comparaisonOperator))
                    {
                        propertyName = splitArg[1];
                        propertyValueLow = splitArg[3];
                        propertyValueHigh = splitArg[4];
                    }
                    else
                    {
                        houName = splitArg[1];
                        hierarchy = report.OlapApplication.GetHierarchyInfo(houName, dimensionName);

                        propertyName = splitArg[2];
                        comparaisonOperator = splitArg[3];
                        propertyValueLow = splitArg[4];
                    }
                }
                else
                {
                    houName = splitArg[1];
                    hierarchy = report.OlapApplication.GetHierarchyInfo(houName, dimensionName);

                    propertyName = splitArg[2];
                    comparaisonOperator = splitArg[3];
                    propertyValueLow = splitArg[4];
                    propertyValueHigh = splitArg[5];
                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Adding a member to the row axis (down axis) of a report (identified by the reportId in the worksheet passed as parameter)
        /// </summary>
        /// <param name="sheet">Worksheet where is defined the report</param>
        /// <param name="reportId">Unique identifier of the report in the worksheet</param>
        /// <param name="memberUniqueName">The unique name calculated with ICE dimension, memberpath and present hierarchy</param>
        /// <param name="dynamicRelation">Specifies the dynamic expansion relative to the passed member</param>
        /// <example>
        /// <para><code>AddMemberToRowAxis("Sheet1", "2", "\ActualData", 0)</code></para>
        /// <para>Will add the Actual member to the down axis of the report with an id equal to 2.</para>
        /// <para></para>
        /// <para><code>AddMemberToRowAxis("Sheet1", "2", "Account>Amortization:Amortization01", -1)</code></para>
        /// <para>Will add the Amortization member of the Account dimension to the down axis of the report with an id equal to 2 and add the 'Parents' dynamic expansion to this member.</para>
        /// <para></para>
        /// <para> Dimension relations :</para>
        /// <para>0 = none</para>
        /// <para>1 = children (axis continues to include direct children only)</para>
        /// <para>2 = descendants (axis continues to include descendants at any level below)</para>
        /// <para>3 = parents (axis continues as well at any upper level)</para>
        /// <para>4 = ancestors (axis continues to include its ascendants in the dimension)</para>
        /// <para>5 = siblings (axis continues to include its siblings in the dimension)</para>
        /// <para>6 = descendants leaves</para>
        /// <para>7 = ancestors leaves</para>
        /// <para>8 = descendants Udas</para>
        /// <para>9 = 8</para>
        /// <para>10 = Uda Parent Relation Ancestors </para>
        /// <para>11 = Uda Parent Relation Descendants </para>
        /// <para>12 = Dynamic Filter on member property value</para>
        /// <para>13 = Translation</para>
        /// <para>14 = The expansion specified by the dynamicHierarchyName : users can specify its own dynamic expansion or use an existing one already defined in the uds hierarchy. </para>
        /// <para>15 = Members Property</para>
        /// <para></para>
        /// <para> The dynamic expansion 'Dynamic Filter on member property value' is represented by the value 12. To specify the name of the property use the following syntax 'dimName:hierarchyName:memberUniqueName:propertyName', where hierarchyName is optional.</para>
        /// <para></para>
        /// <para> The dynamic expansion 'Members Property' is represented by the value 15. To specify the name of the property use the following syntax 'dimName:hierarchyName:propertyName:comparaisonOperator:propertyValueLow:propertyValueHigh', where hierarchyName and propertyValueHigh are optional.</para>
        /// 
        /// <para>Comparison operators can be </para>
        /// <para> <![CDATA[> : greater than]]>     </para>
        /// <para> <![CDATA[>=: greater than or equal to]]>    </para>
        /// <para> <![CDATA[<: less than]]>     </para>
        /// <para> <![CDATA[<=: less than or equal to]]>    </para>
        /// <para> <![CDATA[<>]]> : not equal to  </para>
        /// <para> == : equal to  </para>
        /// <para> != : not equal to  </para>
        /// <para> ^= : not equal to  </para>
        /// <para> B : between  </para>
        /// <para> N : not between  </para>
        /// <para> I : in  </para>
        /// </example>
        public void AddMemberToRowAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberUniqueNames, int dynamicRelation)
        {
            try
            {
                PreInitialize();

                IDynamicReport reportSearched = GetReport(sheet, reportId);

                if (!String.IsNullOrEmpty(reportSearched.DownAxisOwner))
                {
                    return;
                }

                // Get new translation type and hierarchy name
                DynamicExpansionType expansionType = (DynamicExpansionType)dynamicRelation;
                Dimension dimension = null;
                Hierarchy hierarchy = null;
                Property property = null;
                Member member = null;

                string comparaisonOperator = string.Empty;
                string propertyValueLow = string.Empty;
                string propertyValueHigh = string.Empty;

                
                bool success = GetMemberFromRawInfos(reportSearched, expansionType, ref memberUniqueNames,
                                                    ref member, ref dimension, ref hierarchy, ref property, 
                                                    ref propertyValueLow, ref comparaisonOperator, ref propertyValueHigh);

                if (!success)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, Resources.Error_Invalid_Args);
                    return;
                }

                // Get sheet and report maneger
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                EPMReportManager rptManager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);

                try
                {
                    DynamicReport reportCopy = reportSearched.Clone() as DynamicReport;

                    if (reportCopy != null)
                    {
                        reportCopy.ReportOptions = reportSearched.ReportOptions;
                        reportCopy.OlapApplication = reportSearched.OlapApplication;
                        AddMemberToAxisReport(reportCopy, reportCopy.DownAxis, member, expansionType, dimension, hierarchy, property, comparaisonOperator, propertyValueLow, propertyValueHigh);
                        reportCopy.DownAxis.ResultMembers = reportSearched.DownAxis.ResultMembers;
                        reportCopy.CheckReportValidity();
                        OfficeApplicationManager.ActiveReportID = reportCopy.ReportIdent;
                        rptManager.UpdateConnectedReport(reportCopy);
                    }
                }
                catch (System.Exception ex)
                {
                    rptManager.UpdateConnectedReport(reportSearched);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);

                    if (ex.GetType() == typeof(InvalidArgException))
                    {
                        throw new InvalidArgException(ex.Message);
                    }
                    else
                    {
                        throw new FPMXLClientException(ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                else
                {
                    throw new FPMXLClientException(ex.Message);
                }
            }
        }

        private static void AddMemberToAxisReport(DynamicReport report, Axis axis, Member member, DynamicExpansionType expansionType, Dimension dimension, Hierarchy hierarchy, Property property, string propertyValueLow, string comparaisonOperator, string propertyValueHigh)
        {
            List<List<CellInfo>> memberByHierarchy = axis.GetMembersByHierarchy();
            bool isHierarchyInAxis = IsHierarchyUsedInAxis(axis, dimension, hierarchy, report.OlapApplication);

            if (isHierarchyInAxis)
            {
                AddMemberToExistingHierarchy(report, member, expansionType, memberByHierarchy, dimension, hierarchy, property, propertyValueLow, comparaisonOperator, propertyValueHigh);
            }
            else
            {
                if (expansionType == DynamicExpansionType.MemberProperty || expansionType == DynamicExpansionType.PropertyValues)
                {
                    memberByHierarchy.Add(new List<CellInfo>() { GetCellInfo(dimension, hierarchy, property, expansionType, member, propertyValueLow, comparaisonOperator, propertyValueHigh) });
                }
                else
                {
                    memberByHierarchy.Add(new List<CellInfo>() { new CellInfo(member, expansionType) });
                }

                if (axis.IsDownAxis)
                {
                    if (report.OffsetRow > 0)
                    {
                        if (report.DownAxis.TopLeft.GetCol() <= 1)
                        {
                            report.AcrossAxis.TopLeft = report.AcrossAxis.TopLeft.Right();
                        }
                        else
                        {
                            report.DownAxis.TopLeft = report.DownAxis.TopLeft.Left();
                        }
                    }
                }
                else
                {
                    if (report.AcrossAxis.TopLeft.GetRow() <= 1)
                    {
                        report.DownAxis.TopLeft = report.DownAxis.TopLeft.Down();
                    }
                    else
                    {
                        report.AcrossAxis.TopLeft = report.AcrossAxis.TopLeft.Up();
                    }
                }
            }

            axis.Clear();
            axis.InitFromDimSelection(memberByHierarchy);
        }

        private static void AddMemberToExistingHierarchy(DynamicReport reportCopy, Member member, DynamicExpansionType expansionType, List<List<CellInfo>> memberByHierarchy, Dimension dimension, Hierarchy hierarchy, Property property, string propertyValueLow, string comparaisonOperator, string propertyValueHigh)
        {
            List<CellInfo> hierarchyCellInfo = GetHierarchyCellInfo(reportCopy, memberByHierarchy, dimension, hierarchy);
            if (hierarchyCellInfo != null)
            {
                if (expansionType == DynamicExpansionType.MemberProperty || expansionType == DynamicExpansionType.PropertyValues)
                {
                    hierarchyCellInfo.Add(GetCellInfo(dimension, hierarchy, property, expansionType, member, propertyValueLow, comparaisonOperator, propertyValueHigh));
                }
                else
                {
                    hierarchyCellInfo.Add(new CellInfo(member, expansionType));
                }
            }
        }

        private static CellInfo GetCellInfo(Dimension dimension, Hierarchy hierarchy, Property property, DynamicExpansionType expansionType, Member member, string propertyValueLow, string comparaisonOperator, string propertyValueHigh)
        {
            CellInfo cellInfo = null;
            if (expansionType == DynamicExpansionType.MemberProperty)
            {
                cellInfo = new CellInfo(member, expansionType);
                cellInfo.PropertyParameters = new MemberPropertyParameters(property);
            }
            else if (expansionType == DynamicExpansionType.PropertyValues)
            {
                var filteringRule = new Utilities.FilteringRule()
                {
                    Property = property,
                    Dimension = dimension,
                    PropertyId = property.Name,
                    LowValue = propertyValueLow,
                    Operator = comparaisonOperator,
                    HighValue = propertyValueHigh,
                    DimName = dimension.ID,
                    HierarchyName = hierarchy.ID
                };
                cellInfo = new PropertyCellInfo(new List<Utilities.FilteringRule>() { filteringRule }, dimension, hierarchy);
            }
            return cellInfo;
        }

        private static List<CellInfo> GetHierarchyCellInfo(DynamicReport reportCopy, List<List<CellInfo>> memberByHierarchy, Dimension dimension, Hierarchy hierarchy)
        {
            List<CellInfo> hierarchyCellInfo = null;
            foreach (var memberByHierarchyInfos in memberByHierarchy)
            {
                // Vérifie que la hierarchy du membre fait partie des hierarchy déjà traité dans la précédente expansion
                bool isHierarchyUsed = IsCellInfoContainingMemberHierarchy(reportCopy.OlapApplication, dimension, hierarchy, memberByHierarchyInfos);

                // Si la hierarchie fait partie sélectionné précédement, la cellinfo en cours
                // concernera cet hierarchy
                if (isHierarchyUsed)
                {
                    hierarchyCellInfo = memberByHierarchyInfos;
                    break;
                }
            }
            return hierarchyCellInfo;
        }

        internal static bool IsCellInfoContainingMemberHierarchy(IOlapApplication olapApplication, Member member, List<CellInfo> hierarchyCellInfos)
        {
            int index = -1;

            if (olapApplication.CanMixHierarchyMembers)
            {
                index = hierarchyCellInfos.FindIndex(p => ReferenceEquals(p.Dimension, member.Dimension));
            }
            else
            {
                index = hierarchyCellInfos.FindIndex(p => ReferenceEquals(p.GetHierarchy(olapApplication), member.Hierarchy));
            }

            return index >= 0;
        }

        internal static bool IsCellInfoContainingMemberHierarchy(IOlapApplication olapApplication, Dimension dimension, Hierarchy hierarchy, List<CellInfo> hierarchyCellInfos)
        {
            int index = -1;

            if (olapApplication.CanMixHierarchyMembers)
            {
                index = hierarchyCellInfos.FindIndex(p => ReferenceEquals(p.Dimension, dimension));
            }
            else
            {
                index = hierarchyCellInfos.FindIndex(p => ReferenceEquals(p.GetHierarchy(olapApplication), hierarchy));
            }

            return index >= 0;
        }


        internal static bool IsHierarchyUsedInAxis(Axis axisCopy, Dimension dimension, Hierarchy hierarchy, IOlapApplication olapApplication)
        {
            if (olapApplication.CanMixHierarchyMembers)
            {
                return axisCopy.GetDimensionsUsed(true).Contains(dimension);
            }

            return axisCopy.GetHierarchiesUsed(true).Contains(hierarchy);
        }

        internal static bool IsHierarchyUsedInAxis(IReport reportCopy, Member member, IOlapApplication olapApplication)
        {
            if (olapApplication.CanMixHierarchyMembers)
            {
                return reportCopy.IDownAxis.GetDimensionsUsed(true).Contains(member.Dimension);
            }
            else
            {
                return reportCopy.IDownAxis.GetHierarchiesUsed(true).Contains(member.Hierarchy);
            }
        }

        /// <summary>
        /// Removing a member to the row axis (down axis) of a report (identified by the reportId in the worksheet passed as parameter)
        /// </summary>
        /// <param name="sheet">Worksheet where is defined the report</param>
        /// <param name="reportId">Unique identifier of the report in the worksheet</param>
        /// <param name="memberUniqueName">The unique name calculated with ICE dimension, memberpath and present hierarchy
        /// (the hierarchy on the dimension '[Year]' will be '[Year].[Year]') in the worksheet</param>
        /// <param name="dynamicRelation">Specifies the dynamic expansion relative to the passed member</param>
        /// <example>
        /// <para><code>RemoveMemberToRowAxis("Sheet1", "2", "[\ActualData]", 0)</code></para>
        /// <para>Will remove the Actual member to the down axis of the report with an id equal to 2.</para>
        /// <para></para>
        /// <para><code>RemoveMemberToRowAxis("Sheet1", "2", "[Account].[Amortization]:[Amortization01]", -1)</code></para>
        /// <para>Will remove the Amortization member of the Account dimension to the down axis of the report with an id equal to 2 and remove the 'Parents' dynamic expansion from this member.</para>
        /// <para></para>
        /// <para> Dimension relations :</para>
        /// <para>0 = none</para>
        /// <para>1 = children (axis continues to include direct children only)</para>
        /// <para>2 = descendants (axis continues to include descendants at any level below)</para>
        /// <para>3 = parents (axis continues as well at any upper level)</para>
        /// <para>4 = ancestors (axis continues to include its ascendants in the dimension)</para>
        /// <para>5 = siblings (axis continues to include its siblings in the dimension)</para>
        /// <para>6 = descendants leaves</para>
        /// <para>7 = ancestors leaves</para>
        /// <para>8 = descendants Udas</para>
        /// <para>9 = 8</para>
        /// <para>10 = Uda Parent Relation Ancestors </para>
        /// <para>11 = Uda Parent Relation Descendants </para>
        /// <para>12 = Dynamic Filter on member property value</para>
        /// <para>13 = Translation</para>
        /// <para>14 = The expansion specified by the dynamicHierarchyName : users can specify its own dynamic expansion or use an existing one already defined in the uds hierarchy. </para>
        /// <para>15 = Members Property</para>
        /// <para></para>
        /// <para> The dynamic expansion 'Dynamic Filter on member property value' is represented by the value 12. To specify the name of the property use the following syntax 'dimName:hierarchyName:memberUniqueName:propertyName', where hierarchyName is optional.</para>
        /// </example>

        public void RemoveMemberFromRowAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberUniqueNames, int dynamicRelation)
        {
            try
            {
                PreInitialize();

                IDynamicReport reportSearched = GetReport(sheet, reportId);

                if (!String.IsNullOrEmpty(reportSearched.DownAxisOwner))
                {
                    return;
                }

                // Get new translation type and hierarchy name
                DynamicExpansionType expansionType = (DynamicExpansionType)dynamicRelation;
                Dimension dimension = null;
                Hierarchy hierarchy = null;
                Property property = null;
                Member member = null;
                string comparaisonOperator = string.Empty;
                string propertyValueLow = string.Empty;
                string propertyValueHigh = string.Empty;

                bool success = GetMemberFromRawInfos(reportSearched, expansionType, ref memberUniqueNames,
                                                    ref member, ref dimension, ref hierarchy, ref property,
                                                    ref propertyValueLow, ref comparaisonOperator, ref propertyValueHigh);

                if (!success)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, Resources.Error_Invalid_Args);
                    return;
                }

                // Get sheet and report maneger
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                EPMReportManager rptManager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);

                try
                {
                    DynamicReport reportCopy = reportSearched.Clone() as DynamicReport;

                    if (reportCopy != null)
                    {
                        reportCopy.ReportOptions = reportSearched.ReportOptions;
                        List<List<CellInfo>> memberByHierarchy = reportCopy.DownAxis.GetMembersByHierarchy();
                        int hierarchyPositionToRemove = -1;
                        int currentHierarchyPosition = 0;

                        foreach (List<CellInfo> memberByHierarchyInfos in memberByHierarchy)
                        {
                            int memberPositionInAxis = GetCellInfoIndex(expansionType, memberByHierarchyInfos, member, reportSearched, property, dimension, propertyValueLow, comparaisonOperator, propertyValueHigh, hierarchy);

                            if (memberPositionInAxis >= 0)
                            {
                                hierarchyPositionToRemove = currentHierarchyPosition;
                                memberByHierarchyInfos.RemoveAt(memberPositionInAxis);
                                break;
                            }

                            currentHierarchyPosition++;
                        }

                        if (hierarchyPositionToRemove >= 0 && memberByHierarchy[hierarchyPositionToRemove].Count == 0)
                        {
                            memberByHierarchy.RemoveAt(hierarchyPositionToRemove);

                            if (reportCopy.OffsetRow > 0)
                            {
                                reportCopy.DownAxis.TopLeft = reportCopy.DownAxis.TopLeft.Right();
                            }
                        }

                        if (memberByHierarchy.Count == 0)
                        {
                            throw new System.Exception("Can not remove all members of a row axis");
                        }

                        reportCopy.DownAxis.Clear();
                        reportCopy.DownAxis.InitFromDimSelection(memberByHierarchy);
                        reportCopy.DownAxis.ResultMembers = reportSearched.DownAxis.ResultMembers;
                        reportCopy.CheckReportValidity();
                        OfficeApplicationManager.ActiveReportID = reportCopy.ReportIdent;
                        rptManager.UpdateConnectedReport(reportCopy);
                    }
                }
                catch (System.Exception ex)
                {
                    rptManager.UpdateConnectedReport(reportSearched);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);

                    if (ex.GetType() == typeof(InvalidArgException))
                    {
                        throw new InvalidArgException(ex.Message);
                    }
                    else
                    {
                        throw new FPMXLClientException(ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                else
                {
                    throw new FPMXLClientException(ex.Message);
                }
            }
        }

        #region COLUMN AXIS
        [Obsolete("this api is deprecated, you must use AddMemberToColumnAxis instead.")]
        public void AddMemberToColumAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberUniqueNames, int dynamicRelation)
        {
            AddMemberToColumnAxis(sheet, reportId, memberUniqueNames, dynamicRelation);
        }

        /// <summary>
        /// Adding a member to the column axis (up axis) of a report (identified by the reportId in the worksheet passed as parameter)
        /// </summary>
        /// <param name="sheet">Worksheet where is defined the report</param>
        /// <param name="reportId">Unique identifier of the report in the worksheet</param>
        /// <param name="memberUniqueName">The unique name calculated with ICE dimension, memberpath and present hierarchy
        /// (the hierarchy on the dimension '[Year]' will be '[Year].[Year]') in the worksheet</param>
        /// <param name="dynamicRelation">Specifies the dynamic expansion relative to the passed member</param>
        /// <example>
        /// <para><code>AddMemberToColumnAxis("Sheet1", "2", "[\ActualData]", 0)</code></para>
        /// <para>Will add the Actual member to the across axis of the report with an id equal to 2.</para>
        /// <para></para>
        /// <para><code>AddMemberToColumnAxis("Sheet1", "2", "[Account].[Amortization01]", -1)</code></para>
        /// <para>Will add the Amortization01 member of the Account dimension to the across axis of the report with an id equal to 2 and add the 'Parents' dynamic expansion to this member.</para>
        /// <para></para>
        /// <para> Dimension relations :</para>
        /// <para>0 = none</para>
        /// <para>1 = children (axis continues to include direct children only)</para>
        /// <para>2 = descendants (axis continues to include descendants at any level below)</para>
        /// <para>3 = parents (axis continues as well at any upper level)</para>
        /// <para>4 = ancestors (axis continues to include its ascendants in the dimension)</para>
        /// <para>5 = siblings (axis continues to include its siblings in the dimension)</para>
        /// <para>6 = descendants leaves</para>
        /// <para>7 = ancestors leaves</para>
        /// <para>8 = descendants Udas</para>
        /// <para>9 = 8</para>
        /// <para>10 = Uda Parent Relation Ancestors </para>
        /// <para>11 = Uda Parent Relation Descendants </para>
        /// <para>12 = Dynamic Filter on member property value</para>
        /// <para>13 = Translation</para>
        /// <para>14 = The expansion specified by the dynamicHierarchyName : users can specify its own dynamic expansion or use an existing one already defined in the uds hierarchy. </para>
        /// <para>15 = Members Property</para>
        /// <para></para>
        /// <para> The dynamic expansion 'Dynamic Filter on member property value' is represented by the value 12. To specify the name of the property use the following syntax 'dimName:hierarchyName:memberUniqueName:propertyName', where hierarchyName is optional.</para>
        /// <para></para>
        /// <para> The dynamic expansion 'Members Property' is represented by the value 15. To specify the name of the property use the following syntax 'dimName:hierarchyName:propertyName:comparaisonOperator:propertyValueLow:propertyValueHigh', where hierarchyName and propertyValueHigh are optional.</para>
        /// 
        /// <para>Comparison operators can be </para>
        /// <para> <![CDATA[> : greater than]]>     </para>
        /// <para> <![CDATA[>=: greater than or equal to]]>    </para>
        /// <para> <![CDATA[<: less than]]>     </para>
        /// <para> <![CDATA[<=: less than or equal to]]>    </para>
        /// <para> <![CDATA[<>]]> : not equal to  </para>
        /// <para> == : equal to  </para>
        /// <para> != : not equal to  </para>
        /// <para> ^= : not equal to  </para>
        /// <para> B : between  </para>
        /// <para> N : not between  </para>
        /// <para> I : in  </para>
        /// </example>
        public void AddMemberToColumnAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberUniqueNames, int dynamicRelation)
        {
            try
            {
                PreInitialize();

                IDynamicReport reportSearched = GetReport(sheet, reportId);

                if (!String.IsNullOrEmpty(reportSearched.AcrossAxisOwner))
                {
                    return;
                }

                // Get new translation type and hierarchy name
                DynamicExpansionType expansionType = (DynamicExpansionType)dynamicRelation;
                Dimension dimension = null;
                Hierarchy hierarchy = null;
                Property property = null;
                Member member = null;
                string comparaisonOperator = string.Empty;
                string propertyValueLow = string.Empty;
                string propertyValueHigh = string.Empty;

                bool success = GetMemberFromRawInfos(reportSearched, expansionType, ref memberUniqueNames,
                                                    ref member, ref dimension, ref hierarchy, ref property,
                                                    ref propertyValueLow, ref comparaisonOperator, ref propertyValueHigh);

                if (!success)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, Resources.Error_Invalid_Args);
                    return;
                }

                // Get sheet and report maneger
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                EPMReportManager rptManager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);

                try
                {
                    DynamicReport reportCopy = reportSearched.Clone() as DynamicReport;

                    if (reportCopy != null)
                    {
                        reportCopy.ReportOptions = reportSearched.ReportOptions;
                        AddMemberToAxisReport(reportCopy, reportCopy.AcrossAxis, member, expansionType, dimension, hierarchy, property, comparaisonOperator, propertyValueLow, propertyValueHigh);
                        reportCopy.AcrossAxis.ResultMembers = reportSearched.AcrossAxis.ResultMembers;
                        reportCopy.CheckReportValidity();
                        OfficeApplicationManager.ActiveReportID = reportCopy.ReportIdent;
                        rptManager.UpdateConnectedReport(reportCopy);
                    }
                }
                catch (System.Exception ex)
                {
                    rptManager.UpdateConnectedReport(reportSearched);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);

                    if (ex.GetType() == typeof(InvalidArgException))
                    {
                        throw new InvalidArgException(ex.Message);
                    }
                    else
                    {
                        throw new FPMXLClientException(ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                else
                {
                    throw new FPMXLClientException(ex.Message);
                }
            }
        }
        #endregion
        
        #endregion
    }
}
