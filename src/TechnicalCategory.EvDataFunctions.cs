/*
 * These methods are the worksheet functions that read, scale, send and describe OLAP data. Most
 * resolve a connection and an OlapApplication through GetConnection, turn a member-list parameter
 * into members, build a tuple with EpmTupleManager and read the matching DataValue from the
 * application's DataCache. They share state through FPMXlGlobals: they raise calculation flags,
 * and during parse evaluation the first tuple seen is cached under "TupleInfo". Cell writes are
 * queued on AfterCalculateWrittings instead of being made during calculation. Exceptions inside
 * the try blocks become the returned cell value through GetResult.
 */
namespace FPMXLClient
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Windows.Forms;

	using Connection;
	using Common;
	using OlapUtilities;
	using OlapUtilities.Interface;
	using OlapUtilities.CurrentViewUtilities;
	using Office;
	using ReportManagement;

using Microsoft.Office.Interop.Excel;
using _Excel = Microsoft.Office.Interop.Excel;
using _Application = Microsoft.Office.Interop.Excel._Application;

	using log4net;
	using System.Runtime.InteropServices;
    public partial class TechnicalCategory : IEPMUserDefinedFunctions
	{
		#region EVGET

		/// <summary>
		/// Reads one value from the data cache for the tuple that memberList describes. It returns
		/// Connection_null when there is no active connection or the connection cannot be resolved,
		/// "#NODATA" when the members cannot be resolved, and "#RFR" when nothing is loaded yet.
		/// </summary>
		private object EVGETAddIn(string connectionName, string memberList)
		{
			object result = Common.Properties.Resources.UDFUnexpected;

			try
			{
				// The flags are raised before any early return, so a call that ends in
				// Connection_null still counts as calculated.
				FPMXlGlobals.EVFunctionCalculated = true;
				FPMXlGlobals.CacheFunctionCalculated = true;

				if (!ConnectionManager.HasActiveConnection())
				{
					return Common.Properties.Resources.Connection_null;
				}

                _Worksheet localWorksheet = null;

				OlapApplication olapApp = null;
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				// A null member set means the parameters could not be turned into members. That
				// case is reported as "#NODATA" rather than thrown.
				List<Member> memberSet = FunctionUtils.GetMembersFromParameters(olapApp, memberList, ref localWorksheet, false, false, false);
                if (memberSet == null)
                {
                    return "#NODATA";
                }
				// Only the first call during a parse evaluation stores its tuple and connection
				// under "TupleInfo". Later calls see a non-null entry and leave it unchanged, so
				// the first formula wins.
				if (FPMXlGlobals.IsParcingEvaluation && FPMXlGlobals.GetCachedFunctionResult("TupleInfo") == null)
				{
					var evdreTuple = EpmTupleManager.BuildTuple(olapApp, memberSet.AsReadOnly());
					EPMFunctionResult functionResult = new EPMFunctionResult();
					functionResult.Value = new TupleInfo()
					{
						Connection = connection,
						EpmTuple = evdreTuple
					};
					functionResult.IsError = false;
					FPMXlGlobals.CacheResultForFunction("TupleInfo", functionResult);
				}

				// "#RFR" is returned only when all three hold: there is no current formula value,
				// no refresh is running and the cache is empty. During a refresh the lookup goes
				// ahead even on an empty cache.
				if (FPMXlGlobals.CurrentFormulaValue == null && !FPMXlGlobals.IsOnRefresh && olapApp.DataCache.IsEmpty())
				{
					return "#RFR";
				}

				var tuple = EpmTupleManager.BuildTuple(olapApp, memberSet.AsReadOnly());

				// Runs before the indexer read on the next line, so any entry it adds to the cache
				// for this tuple is visible to that read.
				AddCurrentFormulaValueInCache(olapApp.DataCache, tuple);

				DataValue value = olapApp.DataCache[tuple];
				result = GetValueFromDataValue(value, ref localWorksheet, true);
			}
			catch (Exception ex)
			{
				// Any failure becomes the function's return value, so the cell shows an error text
				// instead of the exception reaching Excel.
				result = GetResult(ex);
			}

			return result;
		}

		#endregion

		#region EVGTS

		/// <summary>
		/// EVGTS UDF (Gets Data In Scaled View).
		/// </summary>
		/// <param name="connectionName">Name of the OLAP connection</param>
		/// <param name="scale">Scale to apply</param>
		/// <param name="members">List of members</param>
		private object EVGTSAddIn(string connectionName, string scale, string members)
		{
			// The flow is the same as EVGET, except that numeric values are divided by the scale
			// unless the account involved cannot be scaled.
			object result = Common.Properties.Resources.UDFUnexpected;

			try
			{
				FPMXlGlobals.EVFunctionCalculated = true;
				FPMXlGlobals.CacheFunctionCalculated = true;

				if (!ConnectionManager.HasActiveConnection())
				{
					return Common.Properties.Resources.Connection_null;
				}

                _Worksheet localWorksheet = null;

				OlapApplication olapApp = null;
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				// A scale that fails to parse, such as "abc" or a number outside the int range,
				// leaves the divisor at 1. A null scale string converts to 0, and a later decimal
				// division by 0 throws, which GetResult turns into the result.
				int divisor = 1;
				try
				{
					divisor = Convert.ToInt32(scale);
				}
				catch
				{
					// Do nothing
				}

				// get the Account dimension
				Dimension accountDim = olapApp.GetAccountDimension();

				// retrieve members list from parameters
				List<Member> memberSet = FunctionUtils.GetMembersFromParameters(olapApp, members, ref localWorksheet, false, false, false);

                if (memberSet == null)
                {
                    return "#NODATA";
                }

				bool foundAccountMember = false;

				// Only the first member of the account dimension decides scaling, because of the
				// break. If that account cannot be scaled, the divisor is reset to 1 whatever
				// scale was passed.
				foreach (Member m in memberSet)
				{
					if (m.Dimension == accountDim)
					{
						// account found in members ...
						// get account element to see if we need to scale
						Element e = m;                        

						if (!olapApp.CanBeScaled(e.ID))
						{
							// we set divisor to 1
							divisor = 1;
						}

						foundAccountMember = true;

						break;
					}
				}

				if (FPMXlGlobals.IsParcingEvaluation && FPMXlGlobals.GetCachedFunctionResult("TupleInfo") == null)
				{
					var evdreTuple = EpmTupleManager.BuildTuple(olapApp, memberSet.AsReadOnly());
					EPMFunctionResult functionResult = new EPMFunctionResult();
					functionResult.Value = new TupleInfo()
					{
						Connection = connection,
						EpmTuple = evdreTuple
					};
					functionResult.IsError = false;
					FPMXlGlobals.CacheResultForFunction("TupleInfo", functionResult);
				}

				// This return comes before the fallback scaling check below, so an empty cache
				// never reaches the current-view lookup.
				if (FPMXlGlobals.CurrentFormulaValue == null && !FPMXlGlobals.IsOnRefresh && olapApp.DataCache.IsEmpty())
				{
					return "#RFR";
				}

				// no account member found, we must check the dimension current view
				if ((accountDim != null) && (!foundAccountMember))
				{
					Member currentViewMember = accountDim.GetCurrentViewMember(CurrentViewLevel.Complete, olapApp);
					if (!olapApp.CanBeScaled(currentViewMember.ID))
					{
						// we set divisor to 1
						divisor = 1;
					}
				}

				var tuple = EpmTupleManager.BuildTuple(olapApp, memberSet.AsReadOnly());

				AddCurrentFormulaValueInCache(olapApp.DataCache, tuple);

				DataValue value = olapApp.DataCache[tuple];
				// Non-numeric results, such as empty values, go through GetValueFromDataValue
				// unscaled. Only DataValueType.Value is divided. For example, 2500000 with scale
				// "1000" returns the decimal 2500.
				if (value.Type != DataValueType.Value)
				{
					result = GetValueFromDataValue(value, ref localWorksheet, true);
				}
				else
				{
					decimal valueDecimal = value.Value.Value;
					result = (valueDecimal / divisor);
				}
			}
			catch (Exception ex)
			{
				result = GetResult(ex);
			}

			return result;
		}

		#endregion

		#region EVPRP

		/// <summary>
		/// Writes the dimension's property IDs or captions into the cells of targetRange, one
		/// property per cell in the order the cells are enumerated. Surplus cells are cleared. The
		/// function itself returns the True resource. It does not check for an active connection
		/// first.
		/// </summary>
		private object EVPRPAddIn(string connectionName, string dimName, object targetRange, string idOrDesc)
		{
			object result = Common.Properties.Resources.UDFUnexpected;

			try
			{
				FPMXlGlobals.EVFunctionCalculated = true;

				_Worksheet localWorksheet = null;
				OlapApplication olapApp = null;
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				// Only the exact, case-sensitive string "TRUE" selects property names. Any other
				// text, including "true", selects captions.
				bool useIdForValue = !string.IsNullOrEmpty(idOrDesc) && idOrDesc == "TRUE";

				result = Common.Properties.Resources.True;

				Dimension dim = olapApp.GetDimensionInfo(dimName);

				List<Property> props = olapApp.GetPropertyList(dim);

                // If the range cannot be resolved, GetRange returns null and reading Cells throws.
                // The catch block then turns that into the result.
                _Excel.Range currentRange = GetRange(targetRange);
				int i = 0;
				foreach (_Excel.Range currentTmpRange in currentRange.Cells)
				{
					// With an empty property list every cell takes this branch. So the else branch
					// only runs when props.Count is positive and i is below it, which keeps the
					// modulo safe and makes it equal to i.
					if (i >= props.Count)
					{
						AfterCalculateWrittings.AddValueToWrite(currentTmpRange, string.Empty);
					}
					else
					{
						// Non-string cell contents, such as numbers, give null here, so those
						// cells are always rewritten.
						string cellValue = currentTmpRange.Value2 as string;

						string propValue = props[i % props.Count].NameWithoutBrackets;
						if (!useIdForValue)
						{
							propValue = props[i % props.Count].Caption;
						}

						// Cells that already hold the wanted text are not queued, which avoids
						// writes that would not change anything.
						if (string.IsNullOrEmpty(cellValue) || cellValue != propValue)
						{
							AfterCalculateWrittings.AddValueToWrite(currentTmpRange, propValue);
						}
					}

					i++;
				}
			}
			catch (Exception ex)
			{
				result = GetResult(ex);
			}

			return result;
		}

		#endregion

		#region EVBET

		/// <summary>
		/// Executes the EVBET UDF.
		/// </summary>
		/// <param name="connectionName">Name of the connection.</param>
		/// <param name="account">The account.</param>
		/// <param name="cell1">The cell1.</param>
		/// <param name="cell2">The cell2.</param>
		private object EVBETAddIn(string connectionName, string account, object cell1, object cell2)
		{
			// Returns cell1 minus cell2 as a double, with the sign flipped for a negative account.
			// For example, 100 and 40 give 60, or -60 for a negative account. A null cell converts
			// to 0, and non-numeric text throws into GetResult.
			object result = Common.Properties.Resources.UDFUnexpected;

			try
			{
				FPMXlGlobals.EVFunctionCalculated = true;

                _Worksheet localWorksheet = null;

				OlapApplication olapApp = null;
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				double value = Convert.ToDouble(cell1) - Convert.ToDouble(cell2);

				bool isNegativeAccount = olapApp.IsNegativeAccount(account);
				// The zero test keeps a zero difference from turning into negative zero.
				if (isNegativeAccount && value != 0)
				{
					value = -value;
				}

				return value;
			}
			catch (Exception ex)
			{
				result = GetResult(ex);
			}

			return result;
		}

		#endregion

		#region EVSND

		/// <summary>
		/// This variant passes forceWrite as true, so a differing cache value may be written back
		/// into the send cell on final refresh.
		/// </summary>
		private object EVSNDAddIn(object cellReference, string connectionName, string memberList, bool amountIsValid, decimal cellReferenceValueDecimal, object cellCaller)
		{
			return EVSNDAddIn(cellReference, connectionName, memberList, amountIsValid, cellReferenceValueDecimal, true, cellCaller);
		}

		/// <summary>
		/// This variant passes forceWrite as false. It never writes back and always returns the
		/// cache value.
		/// </summary>
		private object EVSNDAddInOnly(object cellReference, string connectionName, string memberList, bool amountIsValid, decimal cellReferenceValueDecimal, object cellCaller)
		{
			return EVSNDAddIn(cellReference, connectionName, memberList, amountIsValid, cellReferenceValueDecimal, false, cellCaller);
		}

		/// <summary>
		/// During submit, it sends the referenced cell's amount to the tuple's members when the
		/// caller sheet is active and the amount differs from the last one recorded for the
		/// caller's location. On final refresh, it can queue the cache value back into the
		/// referenced cell. It always returns the value for the tuple unless it returns early.
		/// </summary>
		private object EVSNDAddIn(object cellReference, string connectionName, string memberList, bool amountIsValid, decimal cellReferenceValueDecimal, bool forceWrite, object cellCaller)
		{
			object result = Common.Properties.Resources.UDFUnexpected;

			try
			{
				FPMXlGlobals.EVFunctionCalculated = true;
				FPMXlGlobals.CacheFunctionCalculated = true;
				FPMXlGlobals.DataSendFunctionCalculated = true;

				if (!ConnectionManager.HasActiveConnection())
				{
					return Common.Properties.Resources.Connection_null;
				}

				OlapApplication olapApp = null;
				_Worksheet localWorksheet = null;
				_Excel.Range cell = null;
                
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet, ref cell);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				// This is null for connection types other than REST. In that case the previous
				// value is never asked for on send.
				RESTConnection restConnection = connection as RESTConnection;

				// retrieve members list from parameters
				List<Member> memberSet = FunctionUtils.GetMembersFromParameters(olapApp, memberList, ref localWorksheet, false, false, false);
				if (memberSet == null)
				{
					return "#NODATA";
				}

				if (FPMXlGlobals.IsParcingEvaluation && FPMXlGlobals.GetCachedFunctionResult("TupleInfo") == null)
				{
					var evdreTuple = EpmTupleManager.BuildTuple(olapApp, memberSet.AsReadOnly());
					EPMFunctionResult functionResult = new EPMFunctionResult();
					functionResult.Value = new TupleInfo()
					{
						Connection = connection,
						EpmTuple = evdreTuple
					};
					functionResult.IsError = false;
					FPMXlGlobals.CacheResultForFunction("TupleInfo", functionResult);
				}

				// Unlike EVGET, the "#RFR" exit is skipped during submit, so sending still happens
				// while the cache is empty.
				if (FPMXlGlobals.CurrentFormulaValue == null && !FPMXlGlobals.IsOnRefresh && !FPMXlGlobals.IsOnSubmit && olapApp.DataCache.IsEmpty())
				{
					return "#RFR";
				}

				var tuple = EpmTupleManager.BuildTuple(olapApp, memberSet.AsReadOnly());

				// This stays null unless the submit branch computes it. The write-back test below
				// reuses it instead of comparing sheets again.
				bool? isCallerInActiveSheet = null;

				_Excel.Range currentSendCell = GetRange(cellReference);

				if (FPMXlGlobals.IsOnSubmit)
				{
					if (amountIsValid)
					{
						if (localWorksheet == null)
						{
							localWorksheet = FunctionUtils.GetWorksheetCaller();
						}

                        // Amounts are sent only when the calling worksheet is the active sheet of
                        // the active workbook. Calls from other sheets send nothing.
                        bool sendingInCallerSheetValue = localWorksheet == (OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet);
                        isCallerInActiveSheet = sendingInCallerSheetValue;
						if (sendingInCallerSheetValue)
						{
							StringComposition callerLocation = null;

							ExcelApplication excelApplication = (ExcelApplication)OfficeApplicationManager.OfficeApplication;

							// The caller's location key comes from the cell that GetConnection
							// returned. Failing that, it comes from the cellCaller text qualified
							// with the workbook's full name, or else from Application.Caller.
							if (cell == null)
							{
								string name = (localWorksheet.Parent as Workbook).FullName;
								string cellCallerStrComplete = cellCaller as string;
								if (string.IsNullOrEmpty(cellCallerStrComplete))
								{
									cell = OfficeApplicationManager.GetExcelApplication().Caller as _Excel.Range;
                                    callerLocation = excelApplication.GetUniqueCellLocation(cell);
								}
                                else
                                {
                                    callerLocation = excelApplication.GetCellUniqueLocation(cellCallerStrComplete, name);
                                }
							}
							else
							{
                                callerLocation = excelApplication.GetUniqueCellLocation(cell);
							}

							decimal previousSendedValue;
                            // The lookup keeps a missing entry distinct from a recorded 0, which
                            // previousSendedValue alone cannot show. For example, with a recorded
                            // 50, an amount of 50 sends nothing, while 75 calls SetValue with 75
                            // and the previous 50.
                            bool containsValue = excelApplication.EvsndValuesDictionary.TryGetValue(callerLocation, out previousSendedValue);
							if (!containsValue || !previousSendedValue.Equals(cellReferenceValueDecimal))
							{
								// The last argument is true only for REST connections whose
								// SendPreviousCellValue is set.
								olapApp.SetValue(memberSet, cellReferenceValueDecimal, previousSendedValue, restConnection != null && restConnection.SendPreviousCellValue);
							}
						}
					}
				}

				AddCurrentFormulaValueInCache(olapApp.DataCache, tuple);

				// gets the cell value
				DataValue value = olapApp.DataCache[tuple];

				// Write-back needs all of these: final refresh, a resolved send cell without an
				// EPM formula, and not a full calculation. The cache must disagree with the input:
				// a numeric value that differs or an invalid amount, or an empty cache against a
				// nonzero valid amount. The caller sheet must also be active, computed here
				// through ?? when submit did not decide it. For example, cache 120 and cell 100
				// qualify, while cache empty and cell 0 do not.
				if (FPMXlGlobals.IsOnFinalRefresh && currentSendCell != null && !Convert.ToBoolean(currentSendCell.HasFormulaEpm()) 
					&& (value.Type == DataValueType.Value
						? (!amountIsValid || cellReferenceValueDecimal != value.Value)
						: (value.Type == DataValueType.Empty && amountIsValid && cellReferenceValueDecimal != 0))
					&& !FPMXlGlobals.IsOnCalculateFull
					&& ((isCallerInActiveSheet.HasValue && isCallerInActiveSheet.Value) ||
						(!isCallerInActiveSheet.HasValue && (localWorksheet ?? (localWorksheet = FunctionUtils.GetWorksheetCaller())) == OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet)))
				{
					if (forceWrite)
					{
						AfterCalculateWrittings.AddValueToWrite(currentSendCell, value);
						// After queuing the write, the function returns 0 instead of the cache
						// value.
						return 0;
					}
				}

				result = GetValueFromDataValue(value, ref localWorksheet, true);
			}
			catch (Exception ex)
			{
				result = GetResult(ex);
			}

			return result;
		}

		#endregion

		#region EPMREPORTID

		/// <summary>
		/// A non-empty string is resolved on the calling cell's worksheet, so an unqualified
		/// address refers to the caller's sheet. Without a Range caller it is resolved through
		/// Application.Range. Other inputs are cast to Range, which gives null for anything else.
		/// Any COM failure also yields null.
		/// </summary>
		private static _Excel.Range GetRangeUsingCaller(object cellReference)
		{
			try
			{
				string reference = cellReference as string;

				if (!string.IsNullOrEmpty(reference))
				{
					_Application excelApp = OfficeApplicationManager.GetExcelApplication();
					_Excel.Range caller = excelApp.Caller as _Excel.Range;
					if (caller != null)
					{
						return (caller.Parent as Worksheet).Range[reference];
					}
					else
					{
						return excelApp.Range[reference];
					}
				}
				else
				{
					return cellReference as _Excel.Range;
				}
			}
			catch
			{
				return null;
			}
		}

        /// <summary>
        /// Same as GetRangeUsingCaller, except that strings are always resolved through
        /// Application.Range and not the caller's sheet.
        /// </summary>
        public static _Excel.Range GetRange(object cellReference)
        {
            try
            {
                string reference = cellReference as string;

                if (!string.IsNullOrEmpty(reference))
                {
                    _Application excelApp = OfficeApplicationManager.GetExcelApplication();                    
                    return excelApp.Range[reference];                    
                }
                else
                {
                    return cellReference as _Excel.Range;
                }
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// Executes the EPM report ID.
		/// </summary>
		/// <param name="reportRange">The report range.</param>
		internal object EPMReportIDAddIn(object reportRange)
		{
			try
			{
				_Excel.Range cell = GetRangeUsingCaller(reportRange);

				// The reference must be exactly one cell that holds an EPM formula before its
				// formula text is parsed.
				if (cell != null && cell.Count == 1 && Convert.ToBoolean(cell.HasFormulaEpm()))
				{
					bool containsSendingReference = false, isDrilledZeroMemberExcluded = false;
					FormulaParams fp = FormulaParams.ParseAnalyzerFunction((Worksheet)cell.Worksheet, null, cell.Formula as string, null, out containsSendingReference, false, out isDrilledZeroMemberExcluded);
					if (fp != null && !string.IsNullOrEmpty(fp.ReportList))
					{
						return fp.ReportList.Split(';')[0];
					}
				}
			}
            catch (Exception)
            {

            }

			return Common.Properties.Resources.NotAnEPMOlapMemberFormula;
		}

		#endregion

		#region EPMFullContext

		/// <summary>
		/// Executes the EPM full context.
		/// </summary>
		/// <param name="connectionName">Name of the connection.</param>
		/// <param name="separator">The separator.</param>
		/// <param name="reportIdent">The report ident.</param>
		private object EPMFullContextAddIn(string connectionName, string separator, string reportIdent)
		{
			try
			{
				FPMXlGlobals.EVFunctionCalculated = true;

                _Worksheet localWorksheet = null;

				OlapApplication olapApp = null;
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				if (string.IsNullOrEmpty(separator))
				{
					separator = OfficeApplicationManager.GetExcelApplication().get_International(XlApplicationInternational.xlListSeparator) as string;
				}
				if (string.IsNullOrEmpty(reportIdent))
				{
					reportIdent = "000";
				}

				if (localWorksheet == null)
				{
					localWorksheet = FunctionUtils.GetWorksheetCaller();
				}

				EPMExcelReportManager reportManager = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(localWorksheet);
				IDictionary<Dimension, Member> reportFilters = new Dictionary<Dimension, Member>();

				// An unknown report leaves reportFilters empty, so every dimension uses its
				// current view member.
				if (reportManager.HasReport(reportIdent))
				{
					IDynamicReport currentReport = reportManager.GetDynamicReport(reportIdent);
					if (currentReport.FilterAxis != null)
					{
						foreach (Header header in currentReport.FilterAxis)
						{
							// When a dimension appears in several filter headers, its first header
							// with a member is the one kept.
							if (header.Member != null && !reportFilters.ContainsKey(header.Dimension))
							{
								reportFilters.Add(header.Dimension, header.Member);
							}
						}
					}
				}           

				string retVal = string.Empty;
				foreach (Dimension dim in olapApp.GetDimensionList())
				{
					Member currentViewMember;
					if (!reportFilters.ContainsKey(dim))
					{
						currentViewMember = dim.GetCurrentViewMember(CurrentViewLevel.Complete, olapApp);
					}
					else
					{
						currentViewMember = reportFilters[dim];
					}

					if (currentViewMember != null)
					{
						// The separator goes only between entries. Dimensions without a member are
						// skipped, leaving no empty slot.
						if (!string.IsNullOrEmpty(retVal))
						{
							retVal += separator;
						}

						// For BPC we must use preferences to identify value to provide
						if (ConnectionManager.IsBPC(connection))
						{
							// BPC connections show the preferred display property, or the ID
							// property when no preference is set. If that value is null or empty,
							// the unique caption is used, as for other connections.
							CurrentViewDimensionPreferences pref = olapApp.GetDimensionPreferences(dim);

							object value = null;
							if (pref.DisplayProperty != null)
							{
								value = currentViewMember.GetDisplayPropertyValue(pref.DisplayProperty, olapApp);
							}
							else
							{
								value = currentViewMember.GetDisplayPropertyValue(currentViewMember.Dimension.FindDisplayProperty(Property.IdPropertyName), olapApp);
							}

							if (value != null && !string.IsNullOrEmpty(value.ToString()))
							{
								retVal += value.ToString();
							}
							else
							{
								retVal += olapApp.GetUniqueCaption(currentViewMember, new OfficeDocumentBasicImpl(localWorksheet), connection.HideHierarchies());
							}
						}
						else
						{
							retVal += olapApp.GetUniqueCaption(currentViewMember, new OfficeDocumentBasicImpl(localWorksheet), connection.HideHierarchies());
						}
					}
				}

				if (!string.IsNullOrEmpty(retVal))
				{
					return retVal;
				}
				else
				{
					return Common.Properties.Resources.UDFNOCVMemberSet;
				}
			}
			catch (Exception ex)
			{
				return GetResult(ex);
			}
		}

		#endregion

		#region EPMVariableList

		/// <summary>
		/// Execute the EPMVariableList function, which gets a prompt variable list.
		/// </summary>
		/// <param name="connectionName">Name of the connection.</param>
		/// <param name="cell">The cell.</param>
		/// <param name="separator">The separator.</param>
		/// <param name="rangeSourceRef">The range source ref.</param>
		private object EPMVariableListAddIn(string connectionName, object cell, string separator, [Optional] object rangeSourceRef)
		{
			try
			{
                _Worksheet localWorksheet = null;

				OlapApplication olapApp = null;
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				if (string.IsNullOrEmpty(separator))
				{
					separator = RangeUtil.GetListSeparator();
				}

				List<string> lstVars = new List<string>();

				// Build the list...
				lstVars = olapApp.VariableContainer.Variables.Select(x => { return olapApp.VariableContainer.Variables.Count(y => y.Text == x.Text) <= 1 ? x.Text : x.Name + "." + x.Text; }).ToList();

				string strVarList = string.Empty;
				strVarList = string.Join(separator, lstVars.ToArray());

                _Excel.Range currentCell = GetRange(cell);
                _Excel.Range rangeRef = GetRange(rangeSourceRef);

				if (currentCell != null && !string.IsNullOrEmpty(strVarList) && !AddInConfiguration.IsEditingUDF)
				{
                    string strVarListStripped = strVarList;
					// Only the string handed to the validation builder is capped at 255
					// characters. rangeRef still receives the full list.
					if (strVarListStripped.Length > 255)
					{
						strVarListStripped = strVarListStripped.Substring(0, 255);
					}
					if (rangeRef != null)
					{
						// Here && binds tighter than ||. The range must be a single area that is
						// one row or one column.
						if (rangeRef.Areas.Count > 1 || rangeRef.Columns.Count > 1 && rangeRef.Rows.Count > 1)
						{
							throw new FPMXLClientException(Common.Properties.Resources.SelectColumnOrRowError);
						}
						else if (rangeRef.Rows.Count < lstVars.Count() && rangeRef.Columns.Count < lstVars.Count())
						{							
							throw new FPMXLClientException(Common.Properties.Resources.SmallRangeError);
						}

						AfterCalculateWrittings.AddValueToWrite(rangeRef, lstVars.ToArray<string>());
					}

					RangeUtil.BuildRangeValidationList(currentCell, strVarListStripped, rangeRef);
				}
				// A caller with no target cell gets the joined list itself. Otherwise it gets a
				// fixed confirmation text. An empty list gives UDFErrorNoValue.
				if (!string.IsNullOrEmpty(strVarList))
				{
					if (currentCell == null)
					{
						return strVarList;
					}
					else
					{
						return Common.Properties.Resources.EPMVariableListReturn;
					}
				}
				else
				{
					return Common.Properties.Resources.UDFErrorNoValue;
				}
			}
			catch (Exception ex)
			{
				return GetResult(ex);
			}
		}

		#endregion

		#region EPMVariableValue

		/// <summary>
		/// Executes the EPM variable value UDF.
		/// </summary>
		/// <param name="connectionName">Name of the connection.</param>
		/// <param name="varName">Name of the variable.</param>
		private object EPMVariableValueAddIn(string connectionName, string varName)
		{
			object result = Common.Properties.Resources.UDFUnexpected;

			try
			{
				FPMXlGlobals.EVFunctionCalculated = true;

				_Worksheet localWorksheet = null;

				OlapApplication olapApp = null;
				IConnection connection = this.GetConnection(connectionName, ref olapApp, ref localWorksheet);
				if (connection == null)
				{
					return Common.Properties.Resources.Connection_null;
				}

				// we build the list...
                result = FunctionUtils.GetVariableInfo(connection, olapApp, ref localWorksheet, varName);
			}
			catch (Exception ex)
			{
				result = GetResult(ex);
			}

			// The text from GetVariableInfo or from GetResult is used as a format string, so a {0}
			// in it becomes varName. The early Connection_null return skips this formatting.
			return string.Format((string)result, varName);
		}

		#endregion

	}
}
