/*
 * Exposes user commands as IEPMUserDefinedFunctions members, most of them thin wrappers that
 * forward to AddIn or ShapesManager and either show a logged error dialog or discard failures.
 * TryInvokeMethod picks a public overload on a type by converting loose cell arguments with
 * TypeDescriptor converters. When ExecuteEVMNU is set, it queues that call for the calling cell in
 * LastMultiEVMNUParameters. MultiEVMNUParameters collects those EVMNUParameters entries for one
 * cell and later runs each on a new instance of its type, then clears itself and resets
 * ExecuteEVMNU. GetResult turns exceptions into the text a worksheet function returns.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using FPMXLClient.Actions.Data;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Books;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.DataManager;
using FPMXLClient.EvdreManagement;
using FPMXLClient.EvdreManagement.Data;
using FPMXLClient.EvdreManagement.Util;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.RibbonReader.Helpers;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.XLServices;
using FPMXLClient.XLServices.Data;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

#endregion

namespace FPMXLClient
{
	public partial class TechnicalCategory : IEPMUserDefinedFunctions
	{
		#region IEPMUserDefinedFunctions Members

		/// <summary>
		/// Delegates to the static ShapesManager.HotLinkAction. A client exception shows only its
		/// message in the dialog, while any other exception is passed whole; the method returns
		/// false in every case.
		/// </summary>
		public bool HotLinkAction()
		{
			try
			{
				ShapesManager.HotLinkAction();
			}
			catch (FPMXLClientException fxex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, fxex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, fxex.Message);
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
			return false;
		}

		/// <summary>
		/// Passes the active cell of the active workbook's active sheet to
		/// EPMExcelReportManagerRepository.ActiveReportCellChanged. Any exception is discarded,
		/// including the one raised when the active sheet is not a Worksheet and the cast yields
		/// null.
		/// </summary>
		public void RefreshHotlinkInTaskPane()
		{
			try
			{
				Microsoft.Office.Interop.Excel.Worksheet activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;

				EPMExcelReportManagerRepository.ActiveReportCellChanged(activeSheet.Application.ActiveCell);
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// Adds a data-cell hot shape, then refreshes the task pane against the new state; the
		/// refresh is skipped when adding throws. The other five add and remove hot link methods
		/// follow this same order with other HotShapeType values, and all return false.
		/// </summary>
		public bool AddCellHotLink()
		{
			try
			{
				ShapesManager shapesManager = new ShapesManager();
				shapesManager.AddHotShape(HotShapeType.EVDataCellHotShape);
				RefreshHotlinkInTaskPane();
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
			return false;
		}

		public bool AddMemberHotLink()
		{
			try
			{
				ShapesManager shapesManager = new ShapesManager();
				shapesManager.AddHotShape(HotShapeType.EVMemberHotShape);
				RefreshHotlinkInTaskPane();
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
			return false;
		}

		public bool AddReportHotLink()
		{
			try
			{
				ShapesManager shapesManager = new ShapesManager();
				shapesManager.AddHotShape(HotShapeType.EVReportHotShape);
				RefreshHotlinkInTaskPane();
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
			return false;
		}

        /// <summary>
        /// Removal keeps the same order as adding: change the shapes first, then refresh the task
        /// pane, so the pane never reads the old shape set.
        /// </summary>
        public bool RemoveReportHotLink()
		{
			try
			{
				ShapesManager shapesManager = new ShapesManager();
				shapesManager.RemoveHotShape(HotShapeType.EVReportHotShape);
				RefreshHotlinkInTaskPane();
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
			return false;
		}

        public bool RemoveCellHotLink()
        {
	        try
	        {
		        ShapesManager shapesManager = new ShapesManager();
				shapesManager.RemoveHotShape(HotShapeType.EVDataCellHotShape);
		        RefreshHotlinkInTaskPane();
	        }
	        catch (Exception ex)
	        {
		        LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
		        ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex);
	        }
	        return false;
        }

        public bool RemoveMemberHotLink()
        {
	        try
            {
				ShapesManager shapesManager = new ShapesManager();
				shapesManager.RemoveHotShape(HotShapeType.EVMemberHotShape);
                RefreshHotlinkInTaskPane();
            }
            catch (Exception ex)
            {
	            LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
	            ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex);
            }
            return false;
        }

		/// <summary>
		/// These six wrappers return whatever the AddIn call returns and let its exceptions
		/// propagate, unlike the guarded commands below.
		/// </summary>
		public bool SetSelectedCellsAsHidden()
		{
			return AddIn.SetSelectedCellsAsHidden();
		}

		public bool UnsetSelectedCellsAsHidden()
		{
			return AddIn.UnsetSelectedCellsAsHidden();
		}

		public bool EditDataValidation()
		{
			return AddIn.EditDataValidation();
		}

		public bool LockSelectedCells()
		{
			return AddIn.LockSelectedCells();
		}

		public bool UnlockSelectedCells()
		{
			return AddIn.UnlockSelectedCells();
		}

		public bool SwitchAxes()
		{
			return AddIn.SwitchAxes();
		}

		/// <summary>
		/// Guarded commands like this one discard any exception from AddIn and return a fixed
		/// false, so the return value says nothing about success.
		/// </summary>
		public bool CopyActiveReport()
		{
			try
			{
				AddIn.SpecialCopy();
			}
			catch (Exception)
			{}

			return false;
		}

		public bool PasteReport()
		{
			try
			{
				AddIn.SpecialPaste();
			}
			catch (Exception)
			{}

			return false;
		}

		public bool LogonLogoff()
		{
			try
			{
				AddIn.LogonLogoff();
			}
			catch (Exception)
			{}

			// Unlike the other guarded commands, logon/logoff returns true even when
			// AddIn.LogonLogoff throws.
			return true;
		}

		public bool ConvertToCustomMember()
		{
		    return AddIn.ConvertToCustomMember();
		}

		public bool RefreshSelected()
		{
			try
			{
				AddIn.ResfreshSelectedData();
			}
			catch (Exception)
			{}

			return false;
		}

		public bool InsertMembers()
		{
			try
			{
				AddIn.InsertMembers();
			}
			catch (Exception)
			{}
			return false;
		}

		public bool ExpandOnActiveCell()
		{
			try
			{
				// ExpandOrCollapse takes true to expand; CollapseOnActiveCell passes false to the
				// same call.
				AddIn.ExpandOrCollapse(true);
			}
			catch (Exception)
			{}

			return false;
		}
		
		public bool CollapseOnActiveCell()
		{
			try
			{
				AddIn.ExpandOrCollapse(false);
			}
			catch (Exception)
			{}
			return false;
		}

		public bool Undo()
		{
			try
			{
				AddIn.UndoOneAction();
			}
			catch (Exception)
			{}

			return false;
		}

		public bool CreateMember()
		{
			throw new NotImplementedException("CreateMember is not implemented");
		}

		public bool EvdreExpandRefreshActiveSheet()
		{
			try
			{
				AddIn.EvdreExpandRefreshActiveSheet();
			}
			catch (Exception)
			{}

			return false;
		}

		public bool EvdreExpandRefreshActiveWorkbook()
		{
			try
			{
				AddIn.ExpandEvdreCurrentWorkbook();
			}
			catch (Exception)
			{}
			return false;
		}

        public bool EvdreExpandAll()
        {
            return AddIn.EvdreExpandAll();
        }
        
		public bool EvdreExpandRefreshActiveSelectedSheet()
		{
			try
			{
				AddIn.EvdreExpandRefreshActiveSelectedSheet();
			}
			catch (Exception)
			{
			}

			return false;
		}

		public bool EvdreExpandCurrentWorkbook()
		{
			try
			{
				// Same call as EvdreExpandRefreshActiveWorkbook; both commands map to
				// AddIn.ExpandEvdreCurrentWorkbook.
				AddIn.ExpandEvdreCurrentWorkbook();
			}
			catch (Exception)
			{}
			return false;
		}

		/// <summary>
		/// Worksheet function returning the report definition text for reportName. An omitted or
		/// non-string argument becomes null through the as cast, and any failure is logged and
		/// replaced by a fixed failure message instead of an Excel error.
		/// </summary>
		public object GetReportDefinition([Optional] object reportName)
		{
			string result = String.Empty;
			try
			{
				// The global flag is raised before the definition is built, so it stays set even
				// when building fails.
				FPMXlGlobals.HasReportDefinitionFunction = true;

				string name = (reportName as string);
				result = AddIn.CreateReportDefinition(name);
				// 32767 is the most characters an Excel cell can hold; a longer definition, say
				// 40000 characters, is replaced by a short explanatory text rather than cut.
				if (result.Length > 32767)
				{
					result = Properties.Resources.TooBigReportDefinitionResult;
				}
			}
			catch (Exception globalEx)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, globalEx);
				result = Properties.Resources.FailedToGetReportDefinition;
			}

			return result;
		}

		public bool LoadDrillThroughMenu()
		{
			try
			{
				// The drill-through menu is built only for the Office 2003 classic menu; on other
				// versions the command does nothing.
				if (FPMXlGlobals.Office2003)
				{
					ClassicalMenu.CreateDrillThroughMenu();
				}
			}
			catch (Exception)
			{}
			return false;
		}

		#endregion

		#region Functions

		/// <summary>
		/// ComVisible(false) keeps these three overrides off the COM interface; each simply defers
		/// to Object.
		/// </summary>
		[ComVisible(false)]
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		[ComVisible(false)]
		public override string ToString()
		{
			return base.ToString();
		}

		[ComVisible(false)]
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		/// <summary>
		/// Maps an exception from a worksheet function to the text the cell shows. It tests
		/// connection, application, dimension, member, property, duplicated description and
		/// duplicated ID types in that order and returns on the first match; every path logs the
		/// exception.
		/// </summary>
		private string GetResult(Exception ex)
		{ 
			#region V7.x ERRORS

			InvalidConnectionException icex = ex as InvalidConnectionException;
			if (icex != null)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, icex);
				return Properties.Resources.UDFConnectionNeeded;
			}

			InvalidApplicationException iaex = ex as InvalidApplicationException;
			if (iaex != null)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, iaex);
				return Properties.Resources.UDFInvalidApplicationName;
			}

			InvalidDimensionException idex = ex as InvalidDimensionException;
			if (idex != null)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, idex);
				return string.Format(Properties.Resources.UDFInvalidDimensionName, idex.DimensionName);
			}

			InvalidMemberException imex = ex as InvalidMemberException;
			if (imex != null)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, imex);
				return string.Format(Properties.Resources.UDFInvalidMemberName, imex.MemberName);
			}

			InvalidPropertyException ipex = ex as InvalidPropertyException;
			if (ipex != null)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ipex);
				return string.Format(Properties.Resources.UDFInvalidPropertyName, ipex.PropertyName);
			}

			DuplicatedDecriptionMemberException ddmd = ex as DuplicatedDecriptionMemberException;
			if (ddmd != null)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ddmd);
				return string.Format(Properties.InvariantResources.DuplicatedDescriptionErrorMessage, ddmd.DuplicatedDescription);
			}

			DuplicatedIdMemberException dimd = ex as DuplicatedIdMemberException;
			if (dimd != null)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, dimd);
				return string.Format(Properties.InvariantResources.DuplicatedIdErrorMessage, dimd.DuplicatedId);
			}

			// An FPMXLClientException shows its own message, but one with a null or empty message
			// falls through to the generic unexpected-error text, as does any other exception
			// type.
			FPMXLClientException fpmx = ex as FPMXLClientException;
			if (fpmx != null)
			{
				if (!string.IsNullOrEmpty(ex.Message))
				{
					LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
					return ex.Message;
				}
			}

			#endregion

			LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
			return Properties.Resources.UDFUnexpected;
		}

		/// <summary>
		/// Appends arg unless it is null or Type.Missing, the value COM interop passes for an
		/// omitted optional argument.
		/// </summary>
		private static void ConditionnalAddObject(object arg, ref object[] array)
		{
			if (null != arg && Type.Missing != arg)
				FPMXLClient.Common.ArrayHelper.AddValue(ref array, arg);
		}

		/// <summary>
		/// Returns a new array with only the supplied arguments, in their order; a null args yields
		/// an empty array. Example: { "A", Type.Missing, null, 5 } becomes { "A", 5 }.
		/// </summary>
		private static object[] GetDefinedArgs(object[] args)
		{
			object[] definedArgs = new object[0];

			if (args != null)
			{
				foreach (object o in args)
				{
					ConditionnalAddObject(o, ref definedArgs);
				}
			}


			return definedArgs;
		}

		/// <summary>
		/// Checks whether a public method of T named apiName can take the given cell arguments and,
		/// when ExecuteEVMNU is set, queues that call for range. Returns true as soon as one
		/// overload matches, queued or not, and false for a null range or when no overload matches.
		/// </summary>
		public bool TryInvokeMethod<T>(Microsoft.Office.Interop.Excel.Range range, string apiName, params object[] args) where T : class, new()
		{
			if (range == null)
				return false;

			// GetMethods includes inherited public methods, and overloads are tried in the order
			// reflection returns them.
			var infos = typeof (T).GetMethods();
			List<MethodInfo> apiInfos = infos.Where(p => p.Name == apiName).ToList();

			foreach (MethodInfo info in apiInfos)
			{
				bool isParameterValid = true;
				ParameterInfo[] parametersInfo = info.GetParameters();
				// Filtering repeats on each pass but changes nothing after the first, since the
				// defined args no longer hold null or Missing values.
				args = GetDefinedArgs(args); 

				// Extra arguments are allowed and ignored, but too few rule the overload out.
				// Example: two defined args match a one-parameter overload using only args[0], but
				// not a three-parameter one.
				if (parametersInfo.Count() <= args.Count())
				{
					List<object> convertedArgs = new List<object>();
					for (int i = 0; i < parametersInfo.Count(); i++)
					{
						// Each argument is checked with the TypeConverter of its parameter type;
						// once one fails, the &= keeps the flag false and no further values are
						// converted.
						TypeConverter converter = TypeDescriptor.GetConverter(parametersInfo[i].ParameterType);
						isParameterValid &= converter.IsValid(args[i]);

						if (isParameterValid)
							convertedArgs.Add(converter.ConvertTo(args[i], parametersInfo[i].ParameterType));
					}

					if (isParameterValid)
					{
						// Only the queued path keeps the converted arguments; without ExecuteEVMNU
						// the match is reported but nothing is stored.
						if (ExecuteEVMNU)
						{
							LastMultiEVMNUParameters.AddParameter(new EVMNUParameters(typeof (T), info, convertedArgs.ToArray()), range);
						}
						return true;
					}
				}
			}
			return false;
		}

		public bool EvdreDrillDown()
		{
			try
			{
				AddIn.EvdreDrillDown();
			}
			catch (Exception)
			{ }

			return false;
		}

		public bool EvdreDrillGoBack()
		{
			try
			{
				AddIn.DrillDownGoBack();
			}
			catch (Exception)
			{ }

			return false;
		}

		public bool EvdreDrillGoForward()
		{
			try
			{
				AddIn.DrillDownGoForward();
			}
			catch (Exception)
			{ }

			return false;
		}

		public bool EvdreDrillThrough()
		{
			try
			{
				AddIn.DrillThroughToTable(true);
			}
			catch (Exception)
			{ }

			return false;
		}

		public bool EvdreRefreshWorkbook()
		{
			try
			{
				AddIn.RefreshBookEvdreWithScan();
			}
			catch (Exception)
			{ }

			return false;
		}

		public bool EvdreRefreshRange()
		{
            return AddIn.EvdreRefreshRange();
		}

		public bool EvdreInsertMembers()
		{
            return AddIn.EvdreInsertMembers();
		}

		public bool EvdreBuildFilter()
		{
			try
			{
				AddIn.EvdreBuildFilter();
			}
			catch (Exception)
			{ }

			return false;
		}

		public bool EvdreSendAndRefresh()
		{
			try
			{
				AddIn.SubmitAndRefreshSheet();
			}
			catch (Exception)
			{ }

			return false;
		}

		public bool EPMSortAscending()
		{
			return AddIn.EPMSort(true);
		}

		public bool EPMSortDescending()
		{
			return AddIn.EPMSort(false);
		}

		public bool EPMRewriteDocument()
		{
			try
			{				
				AddIn.RewriteReports(false);
				return true;
			}
			catch
			{}
			return false;
		}

		#endregion
		#region "MNU Parameter for EVMNU"

		/// <summary>
		/// Moves a pending FPMXlGlobals.CurrentFormulaValue into the cache under tuple and clears
		/// it, so only the first call that reaches here with a tuple uses it. It is cleared on
		/// failure too, and nothing happens while either value is null.
		/// </summary>
		private static void AddCurrentFormulaValueInCache(TupleDataValueCache cache, EpmTuple tuple)
		{
			try
			{
				if (null != FPMXlGlobals.CurrentFormulaValue && null != tuple)
				{
					cache[tuple] = new DataValue(FPMXlGlobals.CurrentFormulaValue);
					FPMXlGlobals.CurrentFormulaValue = null;
				}
			}
			catch (Exception ex)
			{
				FPMXlGlobals.CurrentFormulaValue = null;
				LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
			}
		}

		private static bool IsEmpty(string value)
		{
			return String.IsNullOrEmpty(value);
		}
		#endregion
	}

	/// <summary>
	/// Holds the method calls queued by TryInvokeMethod for a single cell. The list is tied to
	/// _range and is emptied whenever a call for another cell arrives, and after Execute.
	/// </summary>
	public class MultiEVMNUParameters
	{
		#region Fields

		private List<EVMNUParameters> _EVMNUParametersList = new List<EVMNUParameters>();

		#endregion
		#region Properties

		private Microsoft.Office.Interop.Excel.Range _range;

		/// <summary>
		/// True only when a cell is set, at least one call is queued and every queued call is
		/// itself valid; an empty list is invalid even when a range is set.
		/// </summary>
		public bool IsValid
		{
			get
			{
				var result = false;
				if (_range != null && _EVMNUParametersList != null && _EVMNUParametersList.Count > 0)
				{
					result = true;
					foreach (var evmnuParameters in _EVMNUParametersList)
					{
						result &= evmnuParameters.IsValid;
					}
				}
				return result;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// A null for either argument clears the list and the stored range. A range whose row or
		/// column differs from the stored one starts a fresh list for that cell; otherwise the
		/// entry is appended. Example: calls for B2, B2, then C5 leave only the C5 entry.
		/// Exceptions here are discarded.
		/// </summary>
		public void AddParameter(EVMNUParameters parameters, Microsoft.Office.Interop.Excel.Range range)
		{
			try
			{
				if (parameters == null || range == null)
				{
					Reset();
					return;
				}

				if (_range == null || (_range != null && (range.Row != _range.Row || range.Column != _range.Column)))
				{
					Reset(range);
				}

				_EVMNUParametersList.Add(parameters);
			}
			catch(Exception)
			{
			}
		}

	    /// <summary>
	    /// Runs the queued calls from last added to first, and only when IsValid. The finally block
	    /// clears the queue and resets TechnicalCategory.ExecuteEVMNU even if a call throws, and
	    /// that exception still propagates.
	    /// </summary>
	    public void Execute()
	    {
	        if (IsValid)
	        {
		        try
		        {
			        for (var index = _EVMNUParametersList.Count - 1; index >= 0; index--)
			        {
				        var evmnuParameter = _EVMNUParametersList[index];
				        evmnuParameter.Execute();
			        }
		        }
		        finally
		        {
			        AddParameter(null, null);
			        TechnicalCategory.ExecuteEVMNU = false;
		        }
	        }
	    }

		private void Reset(Microsoft.Office.Interop.Excel.Range range)
		{
			_range = range;
			_EVMNUParametersList.Clear();
		}

		private void Reset()
		{
			Reset(null);
		}
		#endregion
	}

	/// <summary>
	/// One queued reflective call: the type to instantiate, the method to run and its already
	/// converted arguments.
	/// </summary>
	public class EVMNUParameters
	{
		#region Properties
		public MethodInfo MethodInfo { get; set; }

		public object[] Args { get; set; }

		public Type Type { get; set; }

		public bool IsValid
		{
			get
			{
				return Type != null && MethodInfo != null && Args != null;
			}
		}
		#endregion

		#region Constructor
		public EVMNUParameters(Type type, MethodInfo methodInfo, object[] args)
		{
			MethodInfo = methodInfo;
			Args = args;
			Type = type;
		}

		public EVMNUParameters()
			: this(null, null, null)
		{}
		#endregion
		#region Methods
		/// <summary>
		/// Does nothing unless all three parts are set. Otherwise it creates a fresh instance
		/// through the parameterless constructor, which the new() constraint on TryInvokeMethod
		/// guarantees, and invokes the method on it. An exception from the invoked method reaches
		/// the caller wrapped in TargetInvocationException.
		/// </summary>
		public void Execute()
		{
			if (IsValid)
			{
				object newObject = Activator.CreateInstance(Type);
				MethodInfo.Invoke(newObject, Args);
			}
		}
		#endregion
	}
}
