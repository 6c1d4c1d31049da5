/*
 * Automation methods that read a report axis as XML, rebuild an axis from such XML, remove one
 * tuple from a report's column axis and read a dimension's current-view member. GetAxisDefinition
 * and InitAxis find the report the same way: a missing or unknown reportId falls back to the
 * sheet's active report, and a sheet with no reports makes them return early. InitAxis turns the
 * XML into a list of CellInfo lists, one inner list per dimension or per tuple, through
 * GetAxisDefFromXml and GetAxisDefFromReportAxis. InitReportAxisFromDef then applies that list and
 * shifts an axis when the number of used dimensions changes. The public methods log failures and
 * rethrow them, most of them wrapped in InvalidArgException or FPMXLClientException.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.ReportDefinition;
using FPMXLClient.OlapUtilities;
using Microsoft.Win32;
using System.Collections.Generic;
using ReportCalc = FPMXLClient.ReportManagement;
using ReportDefinition = FPMXLClient.ReportManagement.ReportDefinition;
using Axis = FPMXLClient.ReportManagement.Axis;
using Dimension = FPMXLClient.OlapUtilities.Dimension;
using Member = FPMXLClient.OlapUtilities.Member;
using Tuple = FPMXLClient.ReportManagement.ReportDefinition.Tuple;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;


namespace FPMXLClient
{
   public partial class EPMAddInAutomation : IEPMAutomation, IEPMActiveX
	{

        #region IEPMAutomation Members     
        /// <summary>
        /// Returns the down axis (isRow) or the across axis of the report as serialized ReportAxis
        /// XML, in tuple form or dimension-selection form. It returns an empty string when Excel or
        /// an active workbook is missing, or when the sheet holds no report.
        /// </summary>
        public string GetAxisDefinition(Worksheet sheet, string reportId, bool isRow, bool tupleMode)
        {
            try
            {
                if (OfficeApplicationManager.GetExcelApplication() == null || OfficeApplicationManager.GetExcelActiveWorkbook() == null)
                {
                    return string.Empty;
                }

                // A null sheet falls back to the active sheet of the active workbook, and only
                // that sheet is used to find the report manager.
                _Worksheet activeSheet = sheet ?? OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                string reportIdActiveAlias = reportId;
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(activeSheet);

                // An empty id, or one the manager does not know, is replaced by the active
                // report's identifier. If the sheet has no reports there is nothing to serialize.
                if (string.IsNullOrEmpty(reportId) || !reportManager.HasReport(reportId))
                {
                    if (reportManager.GetReportList().Count <= 0)
                    {
                        return string.Empty;
                    }
                    reportIdActiveAlias = reportManager.GetActiveReportIdentifier();

                }
                // Reads the axis in the form asked for by tupleMode before it is serialized.
                var report = GetReport(sheet, reportIdActiveAlias);
                ReportDefinition.ReportAxis repAxis = report.GetAxisDefinition(isRow, tupleMode);
                XmlSerializer serializer = new XmlSerializer(typeof(ReportDefinition.ReportAxis));
                StringBuilder sb = new StringBuilder();

                // The writer is disposed in the finally block before sb is read, so its buffered
                // XML is flushed into sb. Without that, the returned string could lack the end of
                // the document.
                XmlWriter writer = XmlWriter.Create(sb);
                try { 
                serializer.Serialize(writer, repAxis);
                }
                finally { 
                 if(writer!=null) 
                  ((IDisposable)writer).Dispose(); 
                }

                return sb.ToString();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // The exception is logged and rethrown unchanged, while the other public methods
                // here wrap it in a new exception.
                throw;
            }
        }

        /// <summary>
        /// Replaces the down or across axis of the report with the one described by
        /// axisDefinitionXML, which uses the same ReportAxis format that GetAxisDefinition writes.
        /// Empty XML, no Excel or workbook, or a sheet without reports makes it return with no
        /// change.
        /// </summary>
        public void InitAxis(Worksheet sheet, string reportId, string axisDefinitionXML)
        {
            try
            {
                if (OfficeApplicationManager.GetExcelApplication() == null || OfficeApplicationManager.GetExcelActiveWorkbook() == null)
                {
                    return;
                }

                if (String.IsNullOrEmpty(axisDefinitionXML)) return;

                _Worksheet activeSheet = sheet ?? OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                string reportIdActiveAlias = reportId;
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(activeSheet);

                if (string.IsNullOrEmpty(reportId) || !reportManager.HasReport(reportId))
                {
                    if (reportManager.GetReportList().Count <= 0)
                    {
                        return;
                    }                    
                    reportIdActiveAlias = reportManager.GetActiveReportIdentifier();
                }
                IDynamicReport report = GetReport(sheet, reportIdActiveAlias);

                // Read the axis Definition and parse it into the report
                uint axisOrdinal = 0;
                bool isTuple=false;

                // Besides the cell lists, the parse returns which axis the XML describes and
                // whether it is in tuple form.
                List<List<CellInfo>> axisDef= GetAxisDefFromXml(axisDefinitionXML, report, sheet, out axisOrdinal,out isTuple);

                // Ordinal 0 selects the down axis and 1 the across axis. Any other ordinal is
                // parsed but changes nothing, and then the report is not marked as changed either.
                if (axisOrdinal == 0 || axisOrdinal == 1)
                {
                    InitReportAxisFromDef(report, axisDef, axisOrdinal == 0,isTuple);
                    EPMExcelReportManagerRepository.ActiveReportChanged(sheet, reportId, true);
                }                
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // The test is for the exact type. An InvalidArgException keeps its type, and every
                // other exception, subclasses included, becomes an FPMXLClientException; only the
                // message carries over.
                if (e.GetType() == typeof(InvalidArgException))
                    throw new InvalidArgException(e.Message);
                 throw new FPMXLClientException(e.Message);               
            }
        }
        
        /// <summary>
        /// Rebuilds one axis from axisDef and, when its count of used dimensions changes, moves the
        /// top-left cell of one axis by that difference.
        /// </summary>
        private void InitReportAxisFromDef(IDynamicReport report, List<List<CellInfo>> axisDef, bool downAxis, bool isTuple)
        {
            Axis reportAxis = (downAxis) ? report.DownAxis : report.AcrossAxis;
            // Counted before the rebuild so the change can be measured afterwards. A positive
            // difference means the axis grew and a negative one means it shrank.
            int dimensionsNumber=reportAxis.GetDimensionsUsedCount(true);
            
            if (isTuple)
            {
                // Tuple mode reads each inner list as one tuple; otherwise each inner list holds
                // the members selected for one dimension.
                reportAxis.InitFromTupleList(axisDef);
            }
            else
            {
                reportAxis.InitFromDimSelection(axisDef);
            }
           
            // Move the report if necessary
           
            int newDimensionsNumber=reportAxis.GetDimensionsUsedCount(true);
          
            if(dimensionsNumber != newDimensionsNumber)
            {
                // Example: the down axis is not on the right, Left is 5 and the axis grows from 2
                // to 3 dimensions. The difference is 1 and 5 - 1 = 4 >= 1, so the down axis moves
                // to column 4. With Left = 1 the check 0 >= 1 fails, so the across axis moves one
                // column right instead.
                int difference=newDimensionsNumber-dimensionsNumber;
                if (downAxis)
                {
                    // When the down axis is on the right of the report, nothing is moved for a
                    // change on the down axis.
                    if (!report.IsDownAxisOnTheRight())
                    {
                        if (report.DownAxis.Left-difference>=1)
                        {
                            report.DownAxis.TopLeft = new Cell(report.DownAxis.Top, (report.DownAxis.Left - difference));
                        }
                        else
                        {
                            report.AcrossAxis.TopLeft = new Cell(report.AcrossAxis.Top,(report.AcrossAxis.Left + difference));
                        }
                        
                    }                   
                }
                else
                {
                    // Across axis
                    // We keep up minimum one space for filter axis
                    int minAcrossTop=1;
                    // minAcrossTop ends one row below the lowest filter header, or stays at 1 when
                    // there are no filter headers.
                    foreach (Header ch in report.FilterAxis)
                    {
                        if (ch.Cell.m_row >= minAcrossTop)
                        {                           
                            minAcrossTop=ch.Cell.m_row + 1 ;
                        }
                    }
                    
                    // The test is strict. Example: Top 6, the lowest filter header on row 3 so
                    // minAcrossTop is 4, and a difference of 2. Since 6 - 2 = 4 is not greater
                    // than 4, the down axis moves down 2 rows instead of the across axis moving
                    // up.
                    if (report.AcrossAxis.Top-difference > minAcrossTop)
                    {
                        report.AcrossAxis.TopLeft = new Cell(report.AcrossAxis.Top - difference, report.AcrossAxis.Left);
                    }
                    else
                    {
                        report.DownAxis.TopLeft = new Cell(report.DownAxis.Top + difference, report.DownAxis.Left);
                    }
                }
            }
            
        }

        /// <summary>
        /// Sets the base, local and display current-view member of each listed dimension to its
        /// selection. Dimensions whose ID is not found in the application are skipped, and a null
        /// or empty list does nothing.
        /// </summary>
        private void InitCurrentViewFromDef(DynamicReport report, ReportDefinition.ReportDefinition reportDef, OlapApplication application)
        {
            if (reportDef.currentViews != null && reportDef.currentViews.Count > 0)
            {
                reportDef.currentViews.ForEach(cv =>
                {
                    Dimension d = application.GetDimensionList().FirstOrDefault(d1 => d1.ID == cv.dimensionName);
                    if (d != null)
                    {
                        d.SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel.Base, cv.selection, application);
                        d.SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel.Local, cv.selection, application);
                        d.SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel.Display, cv.selection, application);
                    }

                });
            }
        }

        /// <summary>
        /// Deserializes a ReportAxis with DTD processing prohibited and no XML resolver. It takes
        /// the axis ordinal from the result and builds the cell lists through
        /// GetAxisDefFromReportAxis. Malformed XML throws, and InitAxis wraps that error.
        /// </summary>
        private List<List<CellInfo>> GetAxisDefFromXml(string axisDefinitionXml, IDynamicReport report, Worksheet sheet, out uint axisOrdinal, out bool isTuple)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ReportDefinition.ReportAxis));
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            ReportDefinition.ReportAxis reportAxis;
            using (XmlReader reader = XmlReader.Create(new StringReader(axisDefinitionXml), readerSettings))
            {
                reportAxis = (ReportDefinition.ReportAxis)serializer.Deserialize(reader);
            }
            axisOrdinal = reportAxis.axisOrdinal;
            return GetAxisDefFromReportAxis(reportAxis,report.OlapApplication,sheet, out isTuple);
        }

        /// <summary>
        /// Fuller version of GetAxisDefFromReportAxis: it also builds all-member cells,
        /// property-filter cells, expand and offset parameters and logical operators from the
        /// definition, and it looks up members without a sheet.
        /// </summary>
        private List<List<CellInfo>> GetAxisDefFromReportAxis2(ReportDefinition.ReportAxis reportAxis, OlapApplication olapApplication, out bool isTuple)
        {
            List<List<CellInfo>> axisDefinition = new List<List<CellInfo>>();

            // A non-empty dimension list selects dimension-selection mode. Otherwise the tuple
            // definition is read, so that branch needs tupleDefinition to be present.
            if (reportAxis.dimensions != null && reportAxis.dimensions.Count > 0)
            {
                isTuple = false;
                // Dimension selection
                foreach (ReportDefinition.Dimension defDimension in reportAxis.dimensions)
                {
                    List<CellInfo> memberList = new List<CellInfo>();
                    // Hierarchy outdated : do not check validity
                    Dimension currDimension = olapApplication.GetDimensionInfo(defDimension.name);
                    Hierarchy currHierarchy = null;
                    // The hierarchy is looked up only when a hierarchy name is given, so
                    // currHierarchy stays null otherwise.
                    if (!string.IsNullOrEmpty(defDimension.hierarchyName))
                    {
                        currHierarchy = olapApplication.GetHierarchyInfo(defDimension.hierarchyName, currDimension.ID);
                    }
                    // Get relationship and generations
                    foreach (ReportDefinition.Member defMember in defDimension.members)
                    {
                        Member currMember = null;
                        CellInfo currCellInfo = null;

                        // Each member becomes exactly one of three cells: an AllCellInfo on the
                        // dimension or on the hierarchy, a PropertyCellInfo built from property
                        // filters, or a CellInfo for a named member.
                        if (defMember.allMember != null)
                        {                            
                            if (defMember.allMember.expandsOnDimension)
                                currCellInfo = new AllCellInfo(currDimension, defMember.allMember.allExpansionChoice);
                            else
                                currCellInfo = new AllCellInfo(currHierarchy, defMember.allMember.allExpansionChoice);
                        }
                        else
                        {
                            // Every property parameter becomes one FilteringRule. Each rule reads
                            // currHierarchy.ID, so this path needs a hierarchy name in the
                            // definition.
                            if (defMember.propertyParams!=null && defMember.propertyParams.Count > 0)
                            {
                                
                                List<OlapUtilities.Utilities.FilteringRule> listRules = new List<OlapUtilities.Utilities.FilteringRule>();
                                
                                defMember.propertyParams.ForEach(param =>
                                {                                    
                                    listRules.Add(   
                                        new OlapUtilities.Utilities.FilteringRule
                                        { 
                                        Operator=param.@operator,
                                        LowValue=param.value,
                                        HighValue=param.highValue,
                                        PropertyId = param.propertyName,
                                        DimName = defDimension.name,
                                        HierarchyName=currHierarchy.ID,
                                        Property = olapApplication.GetProperty(currDimension,param.propertyName)                                            
                                        }
                                        );
                                });
                               
                                currCellInfo = new PropertyCellInfo(listRules,currDimension, currHierarchy);
                            }
                            else
                            {
                                // When the application can mix hierarchy members, the member is
                                // looked up across the whole dimension; otherwise only in the
                                // chosen hierarchy.
                                if (olapApplication.CanMixHierarchyMembers)
                                {
                                    currMember = olapApplication.GetMemberInfo(defMember.name, currDimension);
                                }
                                else
                                {
                                    currMember = olapApplication.GetMemberInfo(defMember.name, currHierarchy);
                                }


                                DynamicExpansionType relationship = DynamicExpansionType.MEMBER_ONLY;
                                // If the helper throws on the relationship text, the empty catch
                                // leaves MEMBER_ONLY as the relationship.
                                try
                                {
                                    relationship = DynamicExpansionTypeHelper.ExpansionFromString(defMember.relationship.ToString());
                                }
                                catch
                                {
                                }
                                currCellInfo = new CellInfo(currMember, relationship);

                                // Expand parameters take precedence: offset parameters are used
                                // only when no expand parameters exist, so a cell never gets both.
                                if (defMember.expandParams != null)
                                {
                                    currCellInfo.ExpandParameters = new MemberExpandParameters
                                    {
                                        FromLevel = defMember.expandParams.fromLevel,
                                        ToLevel = defMember.expandParams.toLevel,
                                        TotalBefore = defMember.expandParams.totalBefore
                                    };
                                }
                                else if (defMember.offsetParams != null)
                                {
                                    currCellInfo.OffsetParameters = new MemberOffsetParameters(defMember.offsetParams.offset, defMember.offsetParams.level);
                                }
                            }

                        }
                        // We got the member info and the dynamic relationship : put it in the axis
                       

                        CellInfo.LogicalOperator currOperatorValue;
                        // An operator string that does not parse as a LogicalOperator leaves the
                        // cell's operator unchanged.
                        if (Enum.TryParse<CellInfo.LogicalOperator>(defMember.@operator, out currOperatorValue))
                        {
                            currCellInfo.Operator = currOperatorValue;
                        }

                        memberList.Add(currCellInfo);
                    }

                    // The list have been initialized with dimension's members, put it in the tuples list
                    axisDefinition.Add(memberList);
                }
            }
            else
            {
                // Tuple mode: each tuple in the definition becomes one inner list of MEMBER_ONLY
                // cells.
                isTuple = true;
                
                // Tuple initialization
                List<Hierarchy> tupleDescriptor = new List<Hierarchy>();
                List<Dimension> dimensionDescriptor = new List<Dimension>();
                // Builds the dimension and hierarchy descriptors that tuple members are matched
                // against by position. A hierarchy is added only when a hierarchy name is present.
                foreach (TupleDimension tupleDim in reportAxis.tupleDefinition.tupleDimensions)
                {
                    Hierarchy currHierarchy = null;
                    Dimension currDimension = olapApplication.GetDimensionInfo(tupleDim.name);
                    if (tupleDim.hierarchyName != null)
                    {
                        // Hierarchy outdated : do not check validity
                        currHierarchy = olapApplication.GetHierarchyInfo(tupleDim.hierarchyName, currDimension.ID);
                        tupleDescriptor.Add(currHierarchy);
                    }
                    dimensionDescriptor.Add(currDimension);
                }

                // And fill tuples
                foreach (Tuple currTuple in reportAxis.tupleDefinition.tuples)
                {
                    List<CellInfo> memberList = new List<CellInfo>();
                    int tupleIdx = 0;
                    // tupleIdx pairs the n-th member of a tuple with the n-th tuple dimension. For
                    // a two-dimension tuple, the second member is looked up in the second
                    // dimension or hierarchy.
                    foreach (TupleMember currTupleMember in currTuple.tupleMembers)
                    {
                        // Get the member from his name
                        Member currMember = null;
                        if (olapApplication.CanMixHierarchyMembers)
                        {
                            currMember = olapApplication.GetMemberInfo(currTupleMember.name, dimensionDescriptor[tupleIdx]);
                        }
                        else
                        {
                            currMember = olapApplication.GetMemberInfo(currTupleMember.name, tupleDescriptor[tupleIdx]);
                        }
                        tupleIdx++;
                        memberList.Add(new CellInfo(currMember, DynamicExpansionType.MEMBER_ONLY));
                    }

                    axisDefinition.Add(memberList);
                }

            }
            return axisDefinition;
        }

        /// <summary>
        /// Builds the cell lists that InitAxis uses. In dimension mode it makes one list of named
        /// members with their relationship per dimension; in tuple mode it makes one list of
        /// MEMBER_ONLY cells per tuple. isTuple tells the caller which form was built.
        /// </summary>
        private List<List<CellInfo>> GetAxisDefFromReportAxis(ReportDefinition.ReportAxis reportAxis, IOlapApplication olapApplication, Worksheet sheet, out bool isTuple)
        {
            List<List<CellInfo>> axisDefinition = new List<List<CellInfo>>();

            if (reportAxis.dimensions != null && reportAxis.dimensions.Count > 0)
            {
                isTuple = false;
                // Dimension selection
                foreach (ReportDefinition.Dimension defDimension in reportAxis.dimensions)
                {
                    List<CellInfo> memberList = new List<CellInfo>();
                    // Hierarchy outdated : do not check validity
                    
                    Dimension currDimension = olapApplication.GetDimensionInfo(defDimension.name);
                    Hierarchy currHierarchy = null;

                    // Unlike the fuller version, the hierarchy is always looked up, even when the
                    // definition gives no hierarchy name.
                    currHierarchy = olapApplication.GetHierarchyInfo(defDimension.hierarchyName, currDimension.ID);
                   
                    // Get relationship and generations
                    foreach (ReportDefinition.Member defMember in defDimension.members)
                    {
                        Member currMember = null;
                        if (olapApplication.CanMixHierarchyMembers)
                        {
                            currMember = olapApplication.GetMemberInfo(defMember.name, currDimension);
                        }
                        else
                        {
                            currMember = olapApplication.GetMemberInfo(defMember.name, currHierarchy);
                        }


                        DynamicExpansionType relationship = DynamicExpansionType.MEMBER_ONLY;
                        try
                        {
                            // A relationship that the helper rejects by throwing stays
                            // MEMBER_ONLY.
                            relationship = DynamicExpansionTypeHelper.ExpansionFromString(defMember.relationship.ToString());
                        }
                        catch
                        {
                        }
                        var cell = new CellInfo(currMember, relationship); 

                        // We got the member info and the dynamic relationship : put it in the axis
                        memberList.Add(cell);

                    }

                    // The list have been initialized with dimension's members, put it in the tuples list
                    axisDefinition.Add(memberList);
                }
            }
            else
            {
                isTuple = true;
                // Tuple initialization
                List<Hierarchy> tupleDescriptor = new List<Hierarchy>();
                List<Dimension> dimensionDescriptor = new List<Dimension>();
                // Every tuple dimension adds one hierarchy and one dimension, so both descriptors
                // line up with tuple member positions.
                foreach (TupleDimension tupleDim in reportAxis.tupleDefinition.tupleDimensions)
                {
                    Hierarchy currHierarchy = null;
                    Dimension currDimension = olapApplication.GetDimensionInfo(tupleDim.name);
               
                        // Hierarchy outdated : do not check validity
                        currHierarchy = olapApplication.GetHierarchyInfo(tupleDim.hierarchyName, currDimension.ID);
                        tupleDescriptor.Add(currHierarchy);
                    
                    dimensionDescriptor.Add(currDimension);
                }

                // When a sheet is given, it is passed to every tuple member lookup; with no sheet
                // the lookups receive null.
                EPMExcelSheet excelSheet = null;
                if (sheet != null)
                {
                    excelSheet = new EPMExcelSheet(sheet);
                }

                // And fill tuples
                foreach (Tuple currTuple in reportAxis.tupleDefinition.tuples)
                {
                    List<CellInfo> memberList = new List<CellInfo>();
                    int tupleIdx = 0;
                    foreach (TupleMember currTupleMember in currTuple.tupleMembers)
                    {
                        // Get the member from his name
                        Member currMember = null;
                        if (olapApplication.CanMixHierarchyMembers)
                        {
                            currMember = olapApplication.GetMemberInfo(currTupleMember.name, dimensionDescriptor[tupleIdx], excelSheet);
                        }
                        else
                        {
                            currMember = olapApplication.GetMemberInfo(currTupleMember.name, tupleDescriptor[tupleIdx], excelSheet);
                        }
                        tupleIdx++;
                        memberList.Add(new CellInfo(currMember, DynamicExpansionType.MEMBER_ONLY));
                    }

                    axisDefinition.Add(memberList);
                }

            }
            return axisDefinition;
        }

        /// <summary>
        /// Saves the reports of the active container with the undo manager, then removes from the
        /// column axis the tuple whose members match MemberName.
        /// </summary>
        public void RemoveColumnTuple(Worksheet sheet, string ReportID, object MemberName)
        {
            try
            {
                var container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                var undoManager = new EPMOfficeUndoManager(container);
                undoManager.SaveReportsByOfficeDocument();

                PreInitialize();

                // false selects the across axis, the column axis.
                RemoveTuple(sheet, ReportID, MemberName, false);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                    throw new InvalidArgException(e.Message);
                throw new FPMXLClientException(e.Message);
            }
        }
        
        /// <summary>
        /// Errors are logged and not rethrown, so the caller never sees a failure from here.
        /// </summary>
        [ComVisible(false)]
        static private void RemoveTuple(Worksheet sheet, string ReportID, object memberUniqueNames, bool isRowAxis)
        {
            try
            {
                // MemberName is turned into a list of member unique names, one per dimension of
                // the tuple. A null or empty list ends the call.
                List<string> mbrNames = LoadComObjectIntoStringList(memberUniqueNames);
                if (mbrNames == null || mbrNames.Count == 0) return;

                
                IDynamicReport reportOrigin =GetReport(sheet,ReportID);

                // An owned axis is left alone: the call returns when the down axis has a
                // DownAxisOwner, or when the across axis has an AcrossAxisOwner.
                if ((!string.IsNullOrEmpty(reportOrigin.DownAxisOwner) && isRowAxis!=false) || (!string.IsNullOrEmpty(reportOrigin.AcrossAxisOwner) && !isRowAxis))
                    return;

                EPMExcelSheet xlSheet = new EPMExcelSheet(sheet);
                EPMReportManager reportManager= EPMExcelReportManagerRepository.GetReportManager(xlSheet);
                    try
                    {
                        // The clone is edited rather than the report itself, so reportOrigin is
                        // still intact if the report has to be restored in the catch below.
                        DynamicReport reportTarget = reportOrigin.BasicClone(true, true, true);
                        reportTarget.ReportOptions = reportOrigin.ReportOptions;

                        Axis reportTargetAxis = (isRowAxis) ? reportTarget.DownAxis : reportTarget.AcrossAxis;
                        
                        // The number of names must equal the dimension count of the axis tuples;
                        // for example, a two-dimension axis needs two names, or nothing is
                        // removed. An axis with no tuples throws here and ends in the inner catch.
                        if (mbrNames.Count() != reportTargetAxis.ResultMembers[0].NbDims)
                            return; 

                        List<Member> membersToRemove = new List<Member>();
                        foreach (string name in mbrNames)
                        {
                            membersToRemove.Add(reportOrigin.OlapApplication.GetMemberInfo(name, reportOrigin.OfficeDocument));
                        }

                       
                        {

                            int index=0;
                            int tupleToRemove=-1;

                            foreach (AxisTuple t in reportTargetAxis.ResultMembers)
                            {
                                
                                // A tuple matches when the distinct members it shares with
                                // membersToRemove number as many as the names given. Only the
                                // first matching tuple is removed.
                                if (t.AxisTupleMembers.Intersect(membersToRemove).Count()==mbrNames.Count())
                                {
                                    tupleToRemove=index;
                                    break;
                                }
                                index++;
                            }

                            if (tupleToRemove!= -1)
                            {

                                reportTargetAxis.ResultMembers.RemoveAt(tupleToRemove);
                                // The members definition is rebuilt from the tuples that remain,
                                // and the added-members definition is dropped, so the definition
                                // matches the new result members.
                                reportTargetAxis.MembersDefinition.Clear();
                                reportTargetAxis.AddedMembersDefinition = null;
                                foreach (AxisTuple r in reportTargetAxis.ResultMembers)
                                {
                                    reportTargetAxis.MembersDefinition.Add(new AxisTupleInfo(r));
                                }

                                reportTarget.CheckReportValidity();
                                // The clone is made the active report before the sheet's report
                                // manager takes it as the connected report.
                                OfficeApplicationManager.ActiveReportID = reportTarget.ReportIdent;
                                reportManager.UpdateConnectedReport(reportTarget);
                            }

                        }
                    }
                    catch (Exception e2)
                    {
                        // After a failure the original report is pushed back to the manager,
                        // before the error is logged.
                        reportManager.UpdateConnectedReport(reportOrigin); // To avoid desynchronisation with data
                                                                           // Write trace
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e2);
                        LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", new object[] {
                        "Error",
                        Environment.NewLine,Common.Properties.Resources.UnknownError,
                        e2.Message });
                    }
                
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", new object[] {
                    "Error",
                    Environment.NewLine,Common.Properties.Resources.UnknownError,
                    e.Message });
            }
        }


        /// <summary>
        /// Returns the ID of the display-level current-view member of the named dimension for the
        /// given connection. Failures are logged and wrapped the same way as in InitAxis.
        /// </summary>
        public string GetContextMember(string connectionString, string DimensionName)
        {

            string currentMemberName = string.Empty;
            try
            {
                PreInitialize();

                ConnectionDescriptor connDesc_ = GetConnectionDescriptor(connectionString);

                OlapApplication application = EPMExcelClientHelper.GetApplication(connDesc_);
                Dimension scenarioDim = application.GetDimensionInfo(DimensionName);
                Member currScenario = scenarioDim.GetCurrentViewMember(CurrentViewUtilities.CurrentViewLevel.Display, application);
                currentMemberName = currScenario.ID;

            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                    throw new InvalidArgException(e.Message);
                throw new FPMXLClientException(e.Message);
            }
            return currentMemberName;
        }
       #endregion


      
    }
}
