/*
 * Writes the report manager's edited state back into a report. It copies the names, key date,
 * option and filtering objects. It records which report owns each axis, then either shares the
 * owner's axis or rebuilds the report's own filter, down and across axes from the header elements.
 * When the first header element has moved, the top-left cell is shifted for this report and for
 * the dependent reports listed after it. Clean detaches events and drops references,
 * InitDisplayPropertiesFromDimensionPreferences records a non-caption display property for one
 * dimension, and GetReportOptionsWithSheet picks report options for the current sheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Context;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Controls;
using FPMXLClient.Forms.Controls.ReportManager;
using FPMXLClient.Migration;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.Forms.Controls.ReportManager
{
	public partial class ReportManagerEngine
	{
		/// <summary>
		/// Returns without any change when CheckIfTheReportCanBeUpdate rejects the report; that
		/// check has already shown the error dialog.
		/// </summary>
		public void UpdateReport(IDynamicReport report)
		{
			if (!CheckIfTheReportCanBeUpdate(report))
			{
				return;
			}
			report.Name = ReportName;
			report.KeyDate = KeyDate;
			report.SortingInfo = SortingInfo;
			report.RankingInfo = RankingInfo;
			report.FilteringInfo = FilteringInfo;
			report.ReadOnlyDataFilteringInfo = readOnlyMembersFilteringInfo;
			report.MemberCaptionCustomizationInfo = MemberCaptionCustomizationInfo;
			report.DynamicFilteringInfo = DynamicFilteringInfo;
			report.InserteableMembersFilteringInfo = InserteableMembersFilteringInfo;
			report.ReportOptions = ReportOptions;
			report.LocalMembers = LocalMembers;

			// These flags are read before the owners are overwritten. A true value means the axis
			// had no owner before this update.
			bool pageHeaderOwnerWasReset = string.IsNullOrEmpty(report.PageAxisOwner);
			bool rowHeaderOwnerWasReset = string.IsNullOrEmpty(report.DownAxisOwner);
			bool columnHeaderOwnerWasReset = string.IsNullOrEmpty(report.AcrossAxisOwner);

			report.PageAxisOwner = PageHeaderOwner != null ? PageHeaderOwner.ReportIdent : string.Empty;
			report.DownAxisOwner = RowHeaderOwner != null ? RowHeaderOwner.ReportIdent : string.Empty;
			report.AcrossAxisOwner = ColumnHeaderOwner != null ? ColumnHeaderOwner.ReportIdent : string.Empty;

			// ForceBasicWrite is set when an axis moves between owned and shared in either
			// direction. Example: DownAxisOwner was empty (true), and RowHeaderOwner is now set,
			// so the new value is false; true != false, so the flag is set.
			if (pageHeaderOwnerWasReset != string.IsNullOrEmpty(report.PageAxisOwner)) report.ForceBasicWrite = true;
			if (rowHeaderOwnerWasReset != string.IsNullOrEmpty(report.DownAxisOwner)) report.ForceBasicWrite = true;
			if (columnHeaderOwnerWasReset != string.IsNullOrEmpty(report.AcrossAxisOwner)) report.ForceBasicWrite = true;

			// The sheet report's old filters are kept only to copy back cell references further
			// down.
			List<Header> previousFilters = null;
			if (report.GetSheetReport() != null)
			{
				previousFilters = report.GetSheetReport().FilterAxis;
			}

			if (PageHeaderOwner == null)
			{
				// If the page axis had an owner, FilterAxis still points to the owner's list,
				// which was assigned in the else branch below. A new list is created so the
				// owner's filters are not emptied.
				if (!pageHeaderOwnerWasReset)
				{
					report.FilterAxis = new List<Header>();
				}
				else
				{
					report.FilterAxis.Clear();
				}

				foreach (ReportManagerElement reportManagerElement in PageHeaderHierarchies)
				{
					// A CustomLabel element builds its header from its first selected member as a
					// named set, or from null when the selection is empty.
					if (reportManagerElement.Type == ElementType.CustomLabel)
					{
						NamedSetCellInfo samedSetCellInfo = reportManagerElement.SelectedMembers.FirstOrDefault() as NamedSetCellInfo;
						Header header = new Header(samedSetCellInfo, reportManagerElement.Cell, report);
						report.FilterAxis.Add(header);
					}
					else
					{
						// Total members are dropped before any header is built.
						List<CellInfo> membersList = reportManagerElement.SelectedMembers.Where(ci => !(ci.GetMember(_application) is TotalMember)).ToList();
						// On FireFly connections, a dynamic selection keeps the whole list in one
						// dynamic header.
						if (report.ConnectionDescriptor.IsFireFly() && Header.IsDynamicSelection(membersList))
						{
							Header dynamicHeader = new Header(membersList, reportManagerElement.Cell, report);
							report.FilterAxis.Add(dynamicHeader);
						}
						else
						{
							// An element with no members left adds no filter header.
							if (membersList.Count == 0)
							{
								continue;
							}
							if (membersList.Count <= 1)
							{
								Header header = null;

								// An AllLevels selection is kept as it is. Otherwise the resolved
								// member is rewrapped with NoDynamicExpansion. If the member
								// cannot be resolved, header stays null and nothing is added.
								if (membersList[0].DynamicExpansionType == DynamicExpansionType.AllLevels)
								{
									header = new Header(membersList[0], reportManagerElement.Cell, report);
									report.FilterAxis.Add(header);
								}
								else if (membersList[0].GetMember(_application) != null)
								{
									Member selectedMember = membersList[0].GetMember(_application);
									CellInfo cellInfo = new CellInfo(selectedMember, DynamicExpansionType.NoDynamicExpansion) { IsCurrentView = membersList[0].IsCurrentView };
									header = new Header(cellInfo, reportManagerElement.Cell, report);
									report.FilterAxis.Add(header);
								}
								// The cell reference is copied from the first previous header that
								// has one at the same cell with the same member.
								if (previousFilters != null && header != null)
								{
									foreach (Header previousHeader in previousFilters)
									{
										// Restore the cell reference
										if (!String.IsNullOrEmpty(previousHeader.CellReference) && Equals(previousHeader.Cell, reportManagerElement.Cell) && previousHeader.CellInfo.GetMember(_application) == membersList[0].GetMember(_application))
										{
											header.CellReference = previousHeader.CellReference;
											break;
										}
									}
								}
							}
							else
							{
								// Several members become one MultiMemberCellInfo header; members
								// that cannot be resolved are skipped.
								MultiMemberCellInfo mmci = new MultiMemberCellInfo();
								mmci.IsCurrentView = false;
								for (int i = 0; i < membersList.Count; i++)
								{
									if (membersList[i].GetMember(_application) != null)
									{
										Member member = membersList[i].GetMember(_application);
										mmci.Members.Add(member);
									}
								}
								Header header = new Header(mmci, reportManagerElement.Cell, report);
								report.FilterAxis.Add(header);
							}
						}
					}
				}
			}
			else
			{
				// The owner's filter list is shared by reference, not copied.
				report.FilterAxis = PageHeaderOwner.FilterAxis;
			}

			if (RowHeaderOwner == null)
			{
				// An axis that was owned before is cloned first, so the edits below do not change
				// the owner's axis object.
				if (!rowHeaderOwnerWasReset)
				{
					report.IDownAxis = (IAxis) report.DownAxis.Clone();
				}
				List<MetaDataSortingInfo> metaDataSortingInfos = new List<MetaDataSortingInfo>();
				List<List<CellInfo>> intermediateMemberDefinition = new List<List<CellInfo>>();
				// LINQ OrderBy is stable, so the second sort orders by column with row as
				// tie-breaker. Example: (r5,c2),(r3,c2),(r4,c1) become (r4,c1),(r3,c2),(r5,c2).
				foreach (ReportManagerElement p in RowHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()))
				{
					intermediateMemberDefinition.Add(p.SelectedMembers);
					metaDataSortingInfos.Add(p.MetaDataSortingInfo);
				}
				// A symmetric axis forces a rebuild unless one of its tuple members carries a cell
				// reference.
				bool rebuildAxis = report.DownAxis.IsSymetric;
				if (rebuildAxis)
				{
					if (report.DownAxis.MembersDefinition != null)
					{
						foreach (AxisTupleInfo tupleInfo in report.DownAxis.MembersDefinition)
						{
							foreach (CellInfo cellInfo in tupleInfo.AxisTupleMembers)
							{
								if (!string.IsNullOrEmpty(cellInfo.cellReference))
								{
									rebuildAxis = false;
									break;
								}
							}
							if (!rebuildAxis)
							{
								break;
							}
						}
					}
				}
				// The axis is rebuilt when forced, when its members differ from the elements, or
				// when it has just been detached from an owner.
				if (rebuildAxis || !AreSameMembers(report.DownAxis.GetMembersByHierarchy(), intermediateMemberDefinition) || !rowHeaderOwnerWasReset)
				{
					ulong cartesianProductCellCount = 0;
					// The limit is checked before Clear, so a selection that is too large throws
					// while the old axis is still intact; the count filled by ref appears in the
					// message.
					if (!CartesianProductHelper.RespectsTheCartesianProductLimit(intermediateMemberDefinition, ref cartesianProductCellCount))
					{
						throw (new FPMXLClientException(String.Format(Resources.LimitAmountOfAxisTuples, cartesianProductCellCount, FPMXlGlobals.LimitAmountOfAxisTuples)));
					}
					report.DownAxis.Clear();
                    report.DownAxis.InitFromDimSelection(intermediateMemberDefinition);
				}
                // The first element in the same ordering gives the new top-left cell. Example:
                // element at (10,2) and axis top-left at (8,2) give diffRow 2 and diffCol 0.
                ReportManagerElement diff = RowHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()).FirstOrDefault();
                if (diff != null)
                {
                    int diffRow = diff.Cell.GetRow() - report.DownAxis.TopLeft.GetRow();
                    int diffCol = diff.Cell.GetCol() - report.DownAxis.TopLeft.GetCol();
                    if (diffRow != 0 || diffCol != 0)
                    {
                        Stack<string> reportAndDependentReports = _multipleReportManager.GetReportAndDependenciesSharingColumnHeaders(report);	//shared column header dependent reports
                        // Starting from this report's entry, each listed report that owns its down
                        // axis and has a top-left cell is moved by the same delta.
                        foreach (var rm in reportAndDependentReports.SkipWhile(s => s != report.ReportIdent))
                        {
                            IDynamicReport r = _multipleReportManager.GetDynamicReport(rm);
                            if (string.IsNullOrEmpty(r.DownAxisOwner))
                            {
                                Cell t = r.DownAxis.TopLeft;
                                if (t != null)
                                {
                                    r.DownAxis.TopLeft = new Cell(t.GetRow() + diffRow, t.GetCol() + diffCol);
                                }
                            }
                        }
                    }
                }
				// The sorting infos follow the same order as the member lists built above.
				report.DownAxis.MetaDataSortingInfos = metaDataSortingInfos;
			}
			else
			{
				// The owner's down axis is shared by reference.
				report.IDownAxis = RowHeaderOwner.DownAxis;
			}

			if (ColumnHeaderOwner == null)
			{
				if (!columnHeaderOwnerWasReset)
				{
                    report.IAcrossAxis = (IAxis) report.AcrossAxis.Clone();
				}
				List<MetaDataSortingInfo> metaDataSortingInfos = new List<MetaDataSortingInfo>();
				List<List<CellInfo>> intermediateMemberDefinition = new List<List<CellInfo>>();
				// This mirrors the down-axis steps above for the across axis and its column header
				// elements.
				foreach (ReportManagerElement p in ColumnHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()))
				{
					intermediateMemberDefinition.Add(p.SelectedMembers);
					metaDataSortingInfos.Add(p.MetaDataSortingInfo);
				}
				bool rebuildAxis = report.AcrossAxis.IsSymetric;
				if (rebuildAxis)
				{
					if (report.AcrossAxis.MembersDefinition != null)
					{
						foreach (AxisTupleInfo tupleInfo in report.AcrossAxis.MembersDefinition)
						{
							foreach (CellInfo cellInfo in tupleInfo.AxisTupleMembers)
							{
								if (!string.IsNullOrEmpty(cellInfo.cellReference))
								{
									rebuildAxis = false;
									break;
								}
							}
							if (!rebuildAxis)
							{
								break;
							}
						}
					}
				}
				if (rebuildAxis || !AreSameMembers(report.AcrossAxis.GetMembersByHierarchy(), intermediateMemberDefinition) || !columnHeaderOwnerWasReset)
				{
					ulong cartesianProductCellCount = 0;
					if (!CartesianProductHelper.RespectsTheCartesianProductLimit(intermediateMemberDefinition, ref cartesianProductCellCount))
					{
						throw (new FPMXLClientException(String.Format(Resources.LimitAmountOfAxisTuples, cartesianProductCellCount, FPMXlGlobals.LimitAmountOfAxisTuples)));
					}
					report.AcrossAxis.Clear();
                    report.AcrossAxis.InitFromDimSelection(intermediateMemberDefinition);
				}
                ReportManagerElement diff = ColumnHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()).FirstOrDefault();
                if (diff != null)
                {
                    int diffRow = diff.Cell.GetRow() - report.AcrossAxis.TopLeft.GetRow();
                    int diffCol = diff.Cell.GetCol() - report.AcrossAxis.TopLeft.GetCol();
                    if (diffRow != 0 || diffCol != 0)
                    {
                        // The across-axis shift uses the list of reports sharing row headers and
                        // moves only those that own their across axis.
                        Stack<string> reportAndDependentReports = _multipleReportManager.GetReportAndDependenciesSharingRowHeaders(report);	//shared row header dependent reports
						foreach (var rm in reportAndDependentReports.SkipWhile(s => s != report.ReportIdent))
                        {
                            IDynamicReport r = _multipleReportManager.GetDynamicReport(rm);
                            if (string.IsNullOrEmpty(r.AcrossAxisOwner))
                            {
                                Cell t = r.AcrossAxis.TopLeft;
                                if (t != null)
                                {
                                    r.AcrossAxis.TopLeft = new Cell(t.GetRow() + diffRow, t.GetCol() + diffCol);
                                }
                            }
                        }
                    }
                }
				report.AcrossAxis.MetaDataSortingInfos = metaDataSortingInfos;
			}
			else
			{
				report.IAcrossAxis = ColumnHeaderOwner.AcrossAxis;
			}
			report.OffsetRow = RowHeaderShift;
			report.OffsetColumn = ColumnHeaderShift;
			// This runs only after all three axes and the offsets are set.
			report.ClearDynamicSelectionBackup();

			UpdateDisplayProperties(report);

			CheckAppEnvIndependent(report);

			// The report is saved here only when the global flag asks for persistence before
			// refresh.
			if (FPMXlGlobals.ForceReportPersistencyBeforeRefresh)
			{
				report.Save();
			}
		}

		private void InitDisplayPropertiesFromDimensionPreferences(string dimensionID)
		{
			if (_application != null)
			{
				foreach (Dimension dimension in _application.GetDimensionList())
				{
					// IDs are compared with case-sensitive string equality. A preference is
					// recorded only when a display property exists and is not the caption
					// property.
					if (dimension.ID.Equals(dimensionID))
					{
						CurrentViewDimensionPreferences dimensionPreferences = _application.GetDimensionPreferences(dimension);
						if (dimensionPreferences != null && dimensionPreferences.DisplayProperty != null && dimensionPreferences.DisplayProperty.Name != Property.CaptionPropertyGUID)
						{
							_displayPropertyByDimensions.Add(dimension, dimensionPreferences.DisplayProperty);
						}
					}
				}
			}
		}

		internal void Clean()
		{
			// Events are removed first, so no handler runs on the fields cleared below.
			ResetEvents();

			if (_contextMenuStrip != null)
			{
				_contextMenuStrip.Items.Clear();
				_contextMenuStrip.Opening -= _contextMenuStrip_Opening;
				_contextMenuStrip.Dispose();
				_contextMenuStrip = null;

				// Command click handlers are detached only when the context menu strip existed.
				_cmdselectMembers.Click -= SelectMembers_Click;
				_cmdMoveToPageHeader.Click -= MoveToPageHeader_Click;
				_cmdMoveToRowHeader.Click -= MoveToRowHeader_Click;
				_cmdMoveToColumnHeader.Click -= MoveToColumnHeader_Click;
				_cmdMoveToUnused.Click -= MoveToUnused_Click;
				_cmdMoveTop.Click -= MoveTop_Click;
				_cmdMoveUp.Click -= MoveUp_Click;
				_cmdMoveDown.Click -= MoveDown_Click;
				_cmdMoveBottom.Click -= MoveBottom_Click;
				_cmdchangePageHeaderCell.Click -= ChangePageHeaderCell_Click;
			}

			if (_dimensionsTreeView != null)
			{
				_dimensionsTreeView.Clean();
				_dimensionsTreeView = null;
			}

			DraggedElement = null;
			NudRowShift = null;
			NudColumnShift = null;
			CurrentSelectedElement = null;
			_application = null;
			_connection = null;
			_multipleReportManager = null;
			_pageHeaderOwner = null;
			_rowHeaderOwner = null;
			_columnHeaderOwner = null;
			_reportOptions = null;
			_sortingInfo = null;
			_rankingInfo = null;
			_filteringInfo = null;
			_readOnlyMembersFilteringInfo = null;
			_memberCaptionCustomizationInfo = null;
			_dynamicFilteringInfo = null;
			_displayPropertyByDimensions = null;
			_parentForm = null;
			_officeApplication = null;
			_localMembers = null;
			_reportManagerElements = null;
			_reportManagerElementsNodes = null;

			if (_contextMenuStrip != null)
				_contextMenuStrip.Dispose();
			if (_cmdselectMembers != null)
				_cmdselectMembers.Dispose();
			if (_cmdMoveToPageHeader != null)
				_cmdMoveToPageHeader.Dispose();
			if (_cmdMoveToRowHeader != null)
				_cmdMoveToRowHeader.Dispose();
			if (_cmdMoveToColumnHeader != null)
				_cmdMoveToColumnHeader.Dispose();
			if (_cmdMoveToUnused != null)
				_cmdMoveToUnused.Dispose();
			if (_cmdMoveTop != null)
				_cmdMoveTop.Dispose();
			if (_cmdMoveUp != null)
				_cmdMoveUp.Dispose();
			if (_cmdMoveDown != null)
				_cmdMoveDown.Dispose();
			if (_cmdMoveBottom != null)
				_cmdMoveBottom.Dispose();
			if (_cmdchangePageHeaderCell != null)
				_cmdchangePageHeaderCell.Dispose();

			_pageHeaderGridView = null;
			_rowHeaderGridView = null;
			_columnHeaderGridView = null;
		}

		private ReportOptions GetReportOptionsWithSheet(IPersistHelper persistHelper)
		{
			// A fresh ReportOptions is returned only when the sheet options belong to a different
			// underlying object; otherwise the current instance is kept.
			ReportOptions ret = new ReportOptions(DocumentOptionsRepository.GetSheetOptions(persistHelper));
			if (ReportOptions.SheetOptions._persistHelper.UnderlyingObject != ret.SheetOptions._persistHelper.UnderlyingObject) return ret;
			return ReportOptions;
		}
	}
}
