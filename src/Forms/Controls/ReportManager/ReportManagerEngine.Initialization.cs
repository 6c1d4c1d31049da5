using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Context;
using FPMXLClient.Migration;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Controls;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.Connection;
using FPMXLClient.Office;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

namespace FPMXLClient.Forms.Controls.ReportManager
{
	#region ReportManagerEngine

	public partial class ReportManagerEngine
	{
		/// <summary>
		/// Remove all report manager events.
		/// </summary>
		public void ResetEvents()
		{
			if (_dimensionsTreeView != null)
			{
				_dimensionsTreeView.DragDropReportElement -= DimensionContainer_DragDrop;
				_dimensionsTreeView.DragOver -= _dimensionsTreeView_DragOver;
				_dimensionsTreeView.DraggedElementChanged -= ElementContainer_DraggedElementChanged;
			}
			if (_pageHeaderGridView != null)
			{
				_pageHeaderGridView.DragDrop -= DimensionContainer_DragDrop;
				_pageHeaderGridView.PageHeaderCellChanged -= _pageHeaderGridView_PageHeaderCellChanged;
				_pageHeaderGridView.SelectMembers -= PageHeaderGridView_SelectMembers;
				_pageHeaderGridView.DragOver -= DimensionContainer_DragOver;
				_pageHeaderGridView.DraggedElementChanged -= ElementContainer_DraggedElementChanged;
			}
			if (_rowHeaderGridView != null)
			{
				_rowHeaderGridView.DragDrop -= DimensionContainer_DragDrop;
				_rowHeaderGridView.DragOver -= DimensionContainer_DragOver;
				_rowHeaderGridView.SelectMembers -= PageHeaderGridView_SelectMembers;
				_rowHeaderGridView.DraggedElementChanged -= ElementContainer_DraggedElementChanged;
			}
			if (_columnHeaderGridView != null)
			{
				_columnHeaderGridView.DragDrop -= DimensionContainer_DragDrop;
				_columnHeaderGridView.DragOver -= DimensionContainer_DragOver;
				_columnHeaderGridView.SelectMembers -= PageHeaderGridView_SelectMembers;
				_columnHeaderGridView.DraggedElementChanged -= ElementContainer_DraggedElementChanged;
			}

			SheetOptions.SheetOptionsChanged -= SheetOptionsChanged;
			_sheetOptionsChangedEventRegistered = false;

		}

		/// <summary>
		/// Remove all report manager elements, reset all report manager options to default values.
		/// </summary>
		public void ResetContent()
		{
			if (_reportManagerElements != null)
			{
				_reportManagerElements.ForEach(p =>
				{
					p.Usage = HierarchyUsage.Unused;
				});
			}
			StartMatrixCell = _defaultReportCell;
			ColumnHeaderShift = 1;
			RowHeaderShift = 1;
			PageHeaderOwner = null;
			ColumnHeaderOwner = null;
			RowHeaderOwner = null;
			RefreshAll(null, false, true);
		}

		/// <summary>
		/// Prefills the report manager with values from the given report.
		/// </summary>
		/// <param name="report">Report specifiing values which are display in report manager.</param>
		private bool InitFirstPartReport(IDynamicReport report)
		{
			DynamicReport.ReuseTopLeft = true;

			// first remove all report manager elements and reset parameters
			ResetContent();

			// return cancel if dynamic report is null
			if (report == null)
			{
				return false;
			}

			KeyDate = report.KeyDate;
			_reportIdent = report.ReportIdent;
			ReportName = report.Name;

			// init start matrix cell and default cell
			IEnumerable<int> filterRows = report.FilterAxis.Select(p => p.Cell.GetRow());
			List<int> cols = report.FilterAxis.Select(p => p.Cell.GetCol()).ToList();
			cols.Add(report.AcrossAxis.TopLeft.GetCol());
			if (String.IsNullOrEmpty(report.DownAxisOwner))
			{
				cols.Add(report.DownAxis.TopLeft.GetCol());
			}

			IList<int> rows = filterRows as IList<int> ?? filterRows.ToList();
			// update FPMXL-5791
			// extend the shared report. the callback doesn't have valid info about the filter area
			// we assume that the where only contains the within filter
			int row = rows.Any() ? rows.Min() : report.AcrossAxis.TopLeft.GetRow() - 2;
			if (row <= 0)
			{
				row = 1;
			}
			int col = cols.Min();
			_defaultReportCell = new Cell(row, col);
			StartMatrixCell = new Cell(report.DownAxis.TopLeft.GetRow(), report.AcrossAxis.TopLeft.GetCol());

			// get and set column and row shift
			ColumnHeaderShift = report.OffsetColumn;
			RowHeaderShift = report.OffsetRow;

			return true;
		}

		private void InitSecondPartReport(IDynamicReport report)
		{
			// get and set sorting order information
			InitializeMetaDataSortingInfos(report);

			// get and set display properties for specific dimensions
			if (report.DisplayPropertiesByDimension != null)
			{
				DisplayPropertyByDimensions = new Dictionary<Dimension, Property>(report.DisplayPropertiesByDimension);
			}

			if (report.FilteringInfo != null)
			{
				FilteringInfo = report.FilteringInfo.Clone() as FilteringInfo;
			}

			if (report.RankingInfo != null)
			{
				RankingInfo = report.RankingInfo.Clone() as RankingInfo;
			}

			if (report.SortingInfo != null)
			{
				SortingInfo = report.SortingInfo.Clone() as SortingInfo;
			}

			if (report.ReadOnlyDataFilteringInfo != null)
			{
				readOnlyMembersFilteringInfo = report.ReadOnlyDataFilteringInfo.Clone() as ReadOnlyMembersFilteringInfo;
			}

			if (report.MemberCaptionCustomizationInfo != null)
			{
				MemberCaptionCustomizationInfo = report.MemberCaptionCustomizationInfo.Clone() as MemberCaptionCustomizationInfo;
			}

			if (report.DynamicFilteringInfo != null)
			{
				DynamicFilteringInfo = report.DynamicFilteringInfo.Clone() as DynamicFilteringInfo;
			}

			if (report.InserteableMembersFilteringInfo != null)
			{
				InserteableMembersFilteringInfo = report.InserteableMembersFilteringInfo.Clone() as InserteableMembersFilteringInfo;
			}

			if (report.LocalMembers != null)
			{
				LocalMembers = report.LocalMembers.ToDictionary(p => p.Key, p => p.Value);
			}

			// add missing dimensions with no selected members (report doesn't contains unused hierarchies)
			RefreshAll(null, true);

			// set report options in form
			InitializeReportOptions(report);
		}

		/// <summary>
		/// Initialize report manager options and report parameters from report. 
		/// This method init whole report manager state from normal report. This report can be
		///  - total local report
		///  - local report which contains shared report (is owner)
		///  - local report which uses shared report (is dependent from an other local report)
		/// The differenation between this cases is make in the buttom sub methods (to initialize column, row and page header).
		/// </summary>
		/// <param name="report">Predefinied report which values are setted in report manager.</param>
		public void InitFromReport(IDynamicReport report)
		{
			bool reuseTopLeft = DynamicReport.ReuseTopLeft;
			try
			{
				if (InitFirstPartReport(report))
				{
					// init row, column and filter/page header
					InitializePageHeaderFromReport(report);
					InitializeRowHeadersFromReport(report);
					InitializeColumnHeadersFromReport(report);
					InitSecondPartReport(report);
				}
			}
			finally
			{
				DynamicReport.ReuseTopLeft = reuseTopLeft;
			}
		}

		/// <summary>
		/// Initialize report manager options and report parameters from default report. 
		/// This report is diffrent to normal report. This method is only used by the report manager tasks.
		/// </summary>
		/// <param name="report">Predefinied report which values are setted in report manager.</param>
		public void InitFromDefaultReport(IDynamicReport report)
		{
			bool reuseTopLeft = DynamicReport.ReuseTopLeft;
			try
			{
				if (InitFirstPartReport(report))
				{
					// init row, column and filter/page header
					AddPageHeadersFromReport(report, false);
					AddRowHeadersFromReport(report, false);
					AddColumnHeadersFromReport(report, false);
					InitSecondPartReport(report);
				}
			}
			finally
			{
				DynamicReport.ReuseTopLeft = reuseTopLeft;
			}
		}

		/// <summary>
		/// Initialize report manager elements with sorting order information from a given report.
		/// </summary>
		/// <param name="report">Report for which sorting information shoud be initialized.</param>
		private void InitializeMetaDataSortingInfos(IDynamicReport report)
		{
			InitializeMetaDataSortingInfos(report.AcrossAxis.MetaDataSortingInfos, false);
			InitializeMetaDataSortingInfos(report.DownAxis.MetaDataSortingInfos, true);
		}

		private void InitializeMetaDataSortingInfos(List<MetaDataSortingInfo> infos, bool isRow)
		{
			foreach (var info in infos)
			{
				if (info != null)
				{
					foreach (var hierarchy in info.Dimension.Hierarchies)
					{
						ReportManagerElement element = GetElementByHierarchy(hierarchy, isRow);
						if (element != null)
						{
							element.MetaDataSortingInfo = info;
						}
					}
				}
			}
		}

		private ReportManagerElement GetElementByHierarchy(Hierarchy hierarchy, bool isRow)
		{
			HierarchyUsage usage = (isRow ? HierarchyUsage.Row : HierarchyUsage.Column);
			return _reportManagerElements.FirstOrDefault(p => p.Hierarchy == hierarchy && p.Usage == usage);
		}

		private void InitializeColumnHeadersFromReport(IDynamicReport report)
		{
			var owner = _multipleReportManager.GetReportOwner(HierarchyUsage.Column, report.ReportIdent);
			var reportToInit = String.IsNullOrEmpty(owner) ? report : _multipleReportManager.LoadReport(owner);
			AddColumnHeadersFromReport(reportToInit, !String.IsNullOrEmpty(owner));
			ColumnHeaderOwner = (reportToInit == report) ? null : reportToInit;
		}

		private void InitializeRowHeadersFromReport(IDynamicReport report)
		{
			var owner = _multipleReportManager.GetReportOwner(HierarchyUsage.Row, report.ReportIdent);
			var reportToInit = String.IsNullOrEmpty(owner) ? report : _multipleReportManager.LoadReport(owner);
			AddRowHeadersFromReport(reportToInit, !String.IsNullOrEmpty(owner));
			RowHeaderOwner = (reportToInit == report) ? null : reportToInit;
		}

		private void InitializePageHeaderFromReport(IDynamicReport report)
		{
			var owner = _multipleReportManager.GetReportOwner(HierarchyUsage.Page, report.ReportIdent);
			var reportToInit = String.IsNullOrEmpty(owner) ? report : _multipleReportManager.LoadReport(owner);
			AddPageHeadersFromReport(reportToInit, !String.IsNullOrEmpty(owner));
			PageHeaderOwner = reportToInit != report ? reportToInit : null;
		}

		private void AddColumnOrRowHeadersFromReport(IDynamicReport report, bool isRowHeader, bool isSharedReport)
		{
			if (report == null)
			{
				return;
			}

			if (isRowHeader && !(report as DynamicReport).IsValidRowDefinition)
			{
				return;
			}
			if (!isRowHeader && !(report as DynamicReport).IsValidColumnDefinition)
			{
				return;
			}

			var hideHierarchies = ConnectionManager.GetConnection(report.ConnectionDescriptor).HideHierarchies();

			ElementType typeOfLockingElements = hideHierarchies ? ElementType.Dimension : ElementType.Hierarchy;

			HierarchyUsage usage;
			if (isSharedReport)
			{
				usage = (isRowHeader ? HierarchyUsage.SharedRow : HierarchyUsage.SharedCol);
			}
			else
			{
				usage = (isRowHeader ? HierarchyUsage.Row : HierarchyUsage.Column);
			}

			List<List<CellInfo>> members = isRowHeader ? report.DownAxis.GetMembersByHierarchy() : report.AcrossAxis.GetMembersByHierarchy();
			int headerIndex = 0;
			foreach (var memberList in members)
			{
				Cell topLeft = null;
				if (isRowHeader)
				{
					topLeft = new Cell(report.DownAxis.TopLeft.GetRow(), report.DownAxis.TopLeft.GetCol() + headerIndex);
				}
				else
				{
					topLeft = new Cell(report.AcrossAxis.TopLeft.GetRow() + headerIndex, report.AcrossAxis.TopLeft.GetCol());
				}
				int nameCount = 0;
				CellInfo nameCI;
				do
				{
					nameCI = memberList[nameCount++];
				}
				while (nameCount < memberList.Count && nameCI is BlankCellInfo);
				Hierarchy currHierarchy = nameCI.GetHierarchy(report.OlapApplication);
				Dimension currDimension = nameCI.Dimension;

				if (currHierarchy != null || currDimension != null)
				{
					ReportManagerElement reportMElement;

					if (memberList[0] is NamedSetCellInfo)
					{
						NamedSetCellInfo nsci = memberList[0] as NamedSetCellInfo;
						reportMElement = _reportManagerElements.First(h => h.NamedSet != null && h.NamedSet.ID == nsci.NamedSet.ID);
					}
					else
					{
						if (!isSharedReport)
						{
							if (hideHierarchies || (memberList[0] is DimensionPropertyLinkCellInfo))
							{
								reportMElement = _reportManagerElements.First(h => h.RpDimension == currDimension && h.Type == typeOfLockingElements);
							}
							else
							{
								reportMElement = _reportManagerElements.First(h => h.Hierarchy == currHierarchy && h.Type == typeOfLockingElements);
							}
						}
						else
						{
							// The hierarchy might be hidden by previous action
							bool hideHier = ConnectionManager.GetActiveConnection().HideHierarchies();
							if (hideHier || (memberList[0] is DimensionPropertyLinkCellInfo))
							{
								reportMElement = GetSharedReportManagerElement(currDimension);
							}
							else
							{
								reportMElement = GetSharedReportManagerElement(currHierarchy);
							}
						}
					}

					reportMElement.Usage = usage;
					reportMElement.Cell = topLeft;
					reportMElement.SelectedMembers.Clear();
					reportMElement.SelectedMembers.AddRange(memberList);
					headerIndex++;
					UpdateParentAndChilds(reportMElement);
				}
			}
		}

		/// <summary>
		/// In case of a report with the shared report has not the dimmension or hierarchy the target element search by ID to avoid null
		/// </summary>
		private ReportManagerElement GetSharedReportManagerElement(Element dimensionOrHierarchy)
		{
			ReportManagerElement reportMElement = null;

			if (dimensionOrHierarchy is Hierarchy)
			{
				// check by reference 
				reportMElement = _reportManagerElements.Find(h => h.Hierarchy == dimensionOrHierarchy);

				if (reportMElement != null)
				{
					return reportMElement;
				}

				reportMElement = _reportManagerElements.Find(h => (h.Hierarchy != null && String.Equals(h.Hierarchy.ID, dimensionOrHierarchy.ID, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
				reportMElement = _reportManagerElements.Find(h => (h.Hierarchy != null && String.Equals(h.Hierarchy.Code, dimensionOrHierarchy.Code, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
				reportMElement = _reportManagerElements.Find(h => (h.Hierarchy != null && String.Equals(h.Hierarchy.Caption, dimensionOrHierarchy.Caption, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
				reportMElement = _reportManagerElements.Find(h => (String.Equals(h.RpDimension.ID, ((Hierarchy)dimensionOrHierarchy).Parent.ID, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
				reportMElement = _reportManagerElements.Find(h => (String.Equals(h.RpDimension.Code, ((Hierarchy)dimensionOrHierarchy).Parent.Code, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
				reportMElement = _reportManagerElements.Find(h => (String.Equals(h.RpDimension.Caption, ((Hierarchy)dimensionOrHierarchy).Parent.Caption, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
			}
			else if (dimensionOrHierarchy is Dimension)
			{
				// check by reference 
				reportMElement = _reportManagerElements.Find(h => h.RpDimension == dimensionOrHierarchy);

				if (reportMElement != null)
				{
					return reportMElement;
				}

				reportMElement = _reportManagerElements.Find(h => (String.Equals(h.RpDimension.ID, dimensionOrHierarchy.ID, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
				reportMElement = _reportManagerElements.Find(h => (String.Equals(h.RpDimension.Code, dimensionOrHierarchy.Code, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
				reportMElement = _reportManagerElements.Find(h => (String.Equals(h.RpDimension.Caption, dimensionOrHierarchy.Caption, StringComparison.InvariantCultureIgnoreCase)));

				if (reportMElement != null)
				{
					return reportMElement;
				}
			}

			return reportMElement;
		}

		private void AddColumnHeadersFromReport(IDynamicReport report, bool isSharedReport)
		{
			AddColumnOrRowHeadersFromReport(report, false, isSharedReport);
		}

		private void AddRowHeadersFromReport(IDynamicReport report, bool isSharedReport)
		{
			AddColumnOrRowHeadersFromReport(report, true, isSharedReport);
		}
	}

	#endregion
}
