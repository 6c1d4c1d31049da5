/*
 * Copies the filter (page header) selections of a report into the matching report manager
 * elements, and checks that the edited report would not reuse a dimension or hierarchy already
 * placed elsewhere. AddPageHeadersFromReport maps each non-blank filter header to an element and
 * sets its usage and cell. It then rebuilds the element's selected members according to the kind
 * of header and calls UpdateParentAndChilds. AreSameMembers compares two nested member grids entry
 * by entry. CheckIfTheReportCanBeUpdate asks the document's report manager for a conflict and
 * shows an error dialog when one is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Actions;
using FPMXLClient.Common;
using FPMXLClient.Book.ApplicationEvents;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Data.OfficeFormControls.ReportManager;
using FPMXLClient.Migration;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.RibbonExtension;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.BO;
using FPMXLClient.ReportManagement.Enums;
using FPMXLClient.Book.Book;
using FPMXLClient.UILayer;
using FPMXLClient.XLServices;
using Application = Microsoft.Office.Interop.Excel.Application;
using FPMXLClient.XLServices.Data;
using FPMXLClient.Logging;
using DataTable = System.Data.DataTable;
using FPMXLClient.Office.ClientRange;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

namespace FPMXLClient.Forms.Controls.ReportManager
{
	public partial class ReportManagerEngine
	{
		#region Private methods
		
		private void AddPageHeadersFromReport(IDynamicReport report, bool isSharedReport)
		{
			// Leaves every element untouched when there is no report, no filter axis, or the
			// office application has no page header area.
			if (report == null || report.FilterAxis == null || !_officeApplication.IsPageHeaderAvailable())
			{
				return;
			}

			bool hideHierarchies = ConnectionManager.GetConnection(report.ConnectionDescriptor).HideHierarchies();

			// When the connection hides hierarchies, elements are looked up by dimension with
			// Dimension type; otherwise they are looked up by hierarchy with Hierarchy type.
			ElementType defaultLockingType = hideHierarchies ? ElementType.Dimension : ElementType.Hierarchy;

			// Filters taken from an owner report are marked Context, and the report's own filters
			// are marked FilterAxis.
			HierarchyUsage hierarchyUsage = isSharedReport?HierarchyUsage.Context : HierarchyUsage.FilterAxis;
			          
			foreach (Header header in report.FilterAxis)
			{
				if (!(header.CellInfo is BlankCellInfo))
				{
					var currHierarchy = header.Hierarchy;
					var currDimension = header.Dimension;
					bool hierarchyLockedOnLoading = hideHierarchies;
					ElementType typeOfLockingElements = defaultLockingType;

					// A named set header is always matched by dimension with NamedSet type,
					// whatever the hideHierarchies setting is.
					if (header.CellInfo is NamedSetCellInfo)
					{
						hierarchyLockedOnLoading = true;
						typeOfLockingElements = ElementType.NamedSet;
					}

					ReportManagerElement currentReportManagerElement;

					if (!isSharedReport)
					{
						// First throws when no element matches, so the element list must already
						// hold one element per dimension or hierarchy that the filter uses.
						currentReportManagerElement = hierarchyLockedOnLoading
							? _reportManagerElements.First(h => h.RpDimension == currDimension && h.Type == typeOfLockingElements)
							: _reportManagerElements.First(h => h.Hierarchy == currHierarchy && h.Type == typeOfLockingElements);
					}
					else
					{
						// An owner report can carry different Dimension or Hierarchy instances, so
						// the lookup falls back from reference to ID, code and caption matching.
						currentReportManagerElement = hierarchyLockedOnLoading ? GetSharedReportManagerElement(currDimension) : GetSharedReportManagerElement(currHierarchy);
					}

					currentReportManagerElement.Usage = hierarchyUsage;

					currentReportManagerElement.Cell = header.Cell;

					// The previous selection is replaced, not merged.
					currentReportManagerElement.SelectedMembers.Clear();

					// The branches are tried in this order: multi-member, dynamic members, named
					// set, dimension expansion, and otherwise a single member.
					if (header.IsMultiMember)
					{
						foreach (Member member in header.Members)
						{
							currentReportManagerElement.SelectedMembers.Add(new CellInfo(member, DynamicExpansionType.Member));
						}
					}
					else if (header.IsDynamicMembers)
					{
						foreach (CellInfo cellInfo in header.CellInfos)
						{
							currentReportManagerElement.SelectedMembers.Add(cellInfo);
						}
					}
					else if (header.CellInfo is NamedSetCellInfo)
					{
						currentReportManagerElement.SelectedMembers.Add(new NamedSetCellInfo((header.CellInfo as NamedSetCellInfo).NamedSet, DynamicExpansionType.NamedSet));
					}
				    else if (header.CellInfo.DynamicExpansionType == DynamicExpansionType.Dimension)
				    {
                        currentReportManagerElement.SelectedMembers.Add(header.CellInfo);
				    }
					else
					{
						// A single member is wrapped again as a Member expansion, and the header's
						// IsCurrentView flag is kept.
						CellInfo newCellInfo = new CellInfo(header.Member, DynamicExpansionType.Member);
						newCellInfo.IsCurrentView = header.CellInfo.IsCurrentView;
						
						currentReportManagerElement.SelectedMembers.Add(newCellInfo);
					}

					UpdateParentAndChilds(currentReportManagerElement);
				}
			}
		}
		
		private Hierarchy GetParentElement(ReportManagerElement element)
		{
			if (element == null || element.Type != ElementType.Hierarchy)
			{
				return null;
			}

			return element.Hierarchy;
		}

		/// <summary>
		/// Returns true only when both grids are non-null, have the same row count and matching
		/// inner counts, and every pair is non-null and Equals. Example: [[a,b]] against [[a,b]]
		/// gives true, while [[a,b]] against [[a]] gives false. Two null entries in the same place
		/// also give false.
		/// </summary>
		private bool AreSameMembers(List<List<CellInfo>> cells1, List<List<CellInfo>> cells2)
		{
			if (cells1 != null && cells2 != null && cells1.Count == cells2.Count)
			{
				// For each row:
				for (int i = 0; i < cells1.Count; i++)
				{
					if ((cells1[i] != null) && (cells2[i] != null) && (cells1[i].Count == cells2[i].Count))
					{
						// For each column:
						for (int j = 0; j < cells1[i].Count; j++)
						{
							if (cells1[i][j] != null && cells2[i][j] != null)
							{
								if (!cells1[i][j].Equals(cells2[i][j]))
								{
									return false;
								}
							}
							else
							{
								return false;
							}
						}
					}
					else
					{
						return false;
					}
				}
				
				return true;
			}
			
			return false;
		}

		private bool CheckIfTheReportCanBeUpdate(IDynamicReport dynamicReport)
		{
			EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());

			// BPC reports are checked for clashes by dimension, and all other reports by
			// hierarchy.
			if (dynamicReport.IsBpcReport())
			{
				string dimensionOwnerName;
				Dimension dimensionUsedTwice = reportManager.CheckIfTheReportCanBeUpdateWithDimension(dynamicReport,
					PageHeaderHierarchies.Select(t => t.RpDimension),
					RowHeaderHierarchies.Select(t => t.RpDimension),
					ColumnHeaderHierarchies.Select(t => t.RpDimension), out dimensionOwnerName);
				if (dimensionUsedTwice != null)
				{
					// The message names the clashing caption and the owner name returned through
					// the out parameter.
					ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.ImpossibleReportUpdateTitle,
						string.Format(Resources.ImpossibleReportUpdateDimensionAlreadyUsed, dimensionUsedTwice.Caption, dimensionOwnerName));
					return false;
				}

				return true;
			}

			string hierarchyOwnerName;
			Hierarchy hierarchyUsedTwice = reportManager.CheckIfTheReportCanBeUpdateWithHierarchy(dynamicReport,
					PageHeaderHierarchies.Select(t => t.Hierarchy),
					RowHeaderHierarchies.Select(t => t.Hierarchy),
					ColumnHeaderHierarchies.Select(t => t.Hierarchy), out hierarchyOwnerName);
			if (hierarchyUsedTwice != null)
			{
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.ImpossibleReportUpdateTitle,
					string.Format(Resources.ImpossibleReportUpdateHierarchyAlreadyUsed, hierarchyUsedTwice.Caption, hierarchyOwnerName));
				return false;
			}

			return true;
		}
		
		#endregion
	}
}
