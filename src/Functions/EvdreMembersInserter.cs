using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

using FPMXLClient.EvdreManagement;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI.Forms.EvdreInsertMember;
using FPMXLClient.OlapUtilities;
using System.Windows.Forms;
using FPMXLClient.Logging;
using FPMXLClient.Common;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.EvdreManagement.Utilities;
using FPMXLClient.EvdreCommon;

using stdole;

namespace FPMXLClient.Functions
{
    public class EvdreMembersInserter
    {

        #region members

        private bool _bInsertBefore;

        private bool _bInsertAfter { get { return !_bInsertBefore; } }

        private Worksheet _sheet;

        private EvdreReport _evdreReport;

        private EvdreExpansionBaseElement _FormattedRangeBaseElement;

        private Range _TargetRange;

        private Range _Cell;

        private bool _bIsRow = true;

        private bool _bApplyFormatted;

        private int _nFormattedSize;

        private List<Member> _SelectedMembers;

        private Dictionary<string, string> _sourceMembers;

        #endregion members

        #region properties
        /// <summary>
        /// This property gets the Excel workbook .
        /// </summary>
        public _Workbook Workbook
        {
            get
            {
                if (_sheet != null)
                {
                    _Workbook oWorkbook = ((Worksheet)_sheet).Parent as _Workbook;
                    return oWorkbook;
                }
                return null;
            }
        }

        #endregion properties

        #region constructor
        /// <summary>
        /// EvdreMembersInserter constructor
        /// </summary>
        /// <param name="worksheet">the worksheet</param>
        public EvdreMembersInserter(Worksheet worksheet)
        {
            _sheet = worksheet;
        }

        #endregion constructor

        #region public methods
        /// <summary>
        /// This method controls the entire insertion of members of a EVDRE report.
        /// </summary>
        public void DoInsertMembers()
        {
            bool bIsTargetRangeFound = false;
            Range oTargetRangeAux = null;
            Dictionary<string, List<FPMXLClient.OlapUtilities.Member>> dimList = null;
            string oldAddress = "";
            XlCalculation oldAppCalculation = XlCalculation.xlCalculationAutomatic;
            SheetProtectionManager ProtectSheetProtectionManager = null;
            EvdreExpander cellsExpander = null;
            bool bHideEmptyDisabled = false;
            
            // Initialize variables (don't do global in case of multiple selections...)
            _TargetRange = null;
            _SelectedMembers = null;
            _evdreReport = null;
            _sourceMembers = new Dictionary<string, string>();

            // Validate selection
            bIsTargetRangeFound = SearchTargeRange(ref _evdreReport, ref _bIsRow, ref _TargetRange);
            if (!bIsTargetRangeFound)
            {
                MessageBoxControler.Show(Common.Properties.Resources.INSERT_MEMBER_EVDRE_NOT_FOUND, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _Cell = ((_Application)((Worksheet)_sheet).Application).ActiveCell;
            GetMemberListOfExpandOptions(ref dimList, ref oTargetRangeAux);

            // Show the dialog to insert members
            ShowInsertDialog(dimList);

            if (_SelectedMembers == null)
            {
                return;
            }

            // Remove write protection off the sheet
            ProtectSheetProtectionManager = new SheetProtectionManager(_sheet);
            ProtectSheetProtectionManager.UnprotectSheet();

            // Activate custom event handler and block screen update
            BlockEvents oBlockEvents = new BlockEvents();
            BlockScreenUpdate UpdateBlocker = new BlockScreenUpdate(((Worksheet)_sheet).Application);
            try
            {
                oldAddress = _Cell.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                oldAppCalculation = ((_Application)((Worksheet)_sheet).Application).Calculation;

                // Screen updating and global events block
                UpdateBlocker.Block();
                oBlockEvents.Block();

                // Setting to avoid annoying performance issue
                cellsExpander = new EvdreExpander(((Worksheet)_sheet).Application, ((Worksheet)_sheet).Parent as Workbook);
                cellsExpander.CalculateWorkbook(); 
                
                SharedFunctions.HideEmptyResultsForAllReportsOnSheet(_sheet, false);
                bHideEmptyDisabled = true;
                
                // Handling Paste related activities
                if (_bIsRow)
                    ApplyInsertMemberOnRows(oTargetRangeAux);
                else
                    ApplyInsertMemberOnCols(oTargetRangeAux);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.EVDRE, exception);
            }
            finally
            {
                try
                {
                    if (bHideEmptyDisabled)
                    {
                        SharedFunctions.HideEmptyResultsForAllReportsOnSheet(_sheet, true);
                    }
                    if (cellsExpander != null)
                    {
                        //Adds doubles re-calculation on the workbook
                        // Give back Excel the properties as default
                        cellsExpander.CalculateWorkbook();
                    }
                    // auto fit the columns when the report status is not ok
                    string checkExcelStatus = _evdreReport.LocationRange.Value2 as string;
                    if (checkExcelStatus != "Evdre:Ok")
                    {
                        if(_evdreReport.Options.AutoFitCol == true)
                            EvdreFormatter.AutoFitColumns(_evdreReport);
                    }
                    if (oldAppCalculation != ((_Application)((Worksheet)_sheet).Application).Calculation)
                    ((_Application)((Worksheet)_sheet).Application).Calculation = oldAppCalculation;

                    ((Worksheet)_sheet).get_Range(oldAddress, Type.Missing).Select();
                }
                catch
                {
                }

                // Release buffers
                oBlockEvents.Unblock();
                UpdateBlocker.Unblock();
                ((_Application)((Worksheet)_sheet).Application).CutCopyMode = 0;

                //Protect the sheet again
                if (ProtectSheetProtectionManager != null)
                {
                    ProtectSheetProtectionManager.ProtectSheet();
                }
            }
        }

        #endregion public methods
        private void ApplyInsertMemberOnRows(Range oRange)
        {
            bool bExistFormattedRangeBaseElement = false;
            bool bExistInsertOptions = false;
            bool bExistingLine = false;
            int nIndex = 0;
            int rowToWriteAndFormat = 0;
            string strInsert = "";
            Range oRange2 = null;

			//PART 1: Initialization

            //Search for insert member functionality.
            nIndex = _evdreReport.ExpansionDefinition.RowExpandOptions.Count;
            nIndex--;
            strInsert =  _evdreReport.ExpansionDefinition.RowExpandOptions[nIndex].Insert;
            if (strInsert == null)
                strInsert = "";
            if (strInsert.Trim().Length > 0)
                bExistInsertOptions = true;

            // Search the Formatted reference.
            _FormattedRangeBaseElement = _evdreReport.ExpansionDefinition.ExpansionBaseElements.LastOrDefault(e => e.ExpandIn == EvdreExpandIn.ROW);
            if (_FormattedRangeBaseElement != null)
                if (_FormattedRangeBaseElement.MemberSetRange != null)
                    bExistFormattedRangeBaseElement = true;

            // Evaluate boolean variables
            _bApplyFormatted = bExistFormattedRangeBaseElement && !bExistInsertOptions;
			if (_bApplyFormatted)
            {
                _nFormattedSize = _FormattedRangeBaseElement.MemberSetRange.Rows.Count;
                GetActiveCellByApplyFormatted(ref oRange);
            }
            
            //PART 2: Write membres and formatted
            //Check if exist copy destination (row and col)
            bExistingLine = CheckExistingLineOnRows(ref rowToWriteAndFormat, ref oRange);
            if (bExistingLine) 
            {
                //Shift line to the selection direction
                InsertEmptyLineOnRows(ref rowToWriteAndFormat, ref oRange, ref oRange2);
			}
			//Write and copy its formattation
			WriteMembersAndApplyFormatOnRows(rowToWriteAndFormat, oRange, oRange2);
        }

		private void ApplyInsertMemberOnCols(Range oRange)
        {
            bool bExistFormattedRangeBaseElement = false;
            bool bExistInsertOptions = false;
            bool bExistingLine = false;
            int nIndex = 0;
            int colToWriteAndFormat = 0;
            string strInsert = "";
            Range oRange2 = null;
			
			//PART 1: Initialization
			
			//Search for insert member functionality.
            nIndex = _evdreReport.ExpansionDefinition.ColExpandOptions.Count;
            nIndex--;
            strInsert =  _evdreReport.ExpansionDefinition.ColExpandOptions[nIndex].Insert;
            if (strInsert == null)
                strInsert = "";
            if (strInsert.Trim().Length > 0)
                bExistInsertOptions = true;

            // Search the Formatted reference.
            _FormattedRangeBaseElement = _evdreReport.ExpansionDefinition.ExpansionBaseElements.LastOrDefault(e => e.ExpandIn == EvdreExpandIn.COL);
            if (_FormattedRangeBaseElement != null)
                if (_FormattedRangeBaseElement.MemberSetRange != null)
                    bExistFormattedRangeBaseElement = true;

            // Evaluate boolean variables
            _bApplyFormatted = bExistFormattedRangeBaseElement && !bExistInsertOptions;
			if (_bApplyFormatted)
            {
                _nFormattedSize = _FormattedRangeBaseElement.MemberSetRange.Columns.Count;
                GetActiveCellByApplyFormatted(ref oRange);
            }
            
            //PART 2: Write membres and formatted
            //Check if exist copy destination (row and col)
            bExistingLine = CheckExistingLineOnCols(ref colToWriteAndFormat, ref oRange);
            if (bExistingLine) 
            {
                //Shift line to the selection direction
                InsertEmptyLineOnCols(ref colToWriteAndFormat, ref oRange, ref oRange2);	
			}
			//Write and copy its formattation
			WriteMembersAndApplyFormatOnCols(colToWriteAndFormat, oRange, oRange2);
        }
		
        /// <summary>
        /// Insert an empty line for pasting the new member
        /// This case must shift lines
        /// </summary>
        /// <param name="rowToWriteAndFormat">the row to write and apply the format</param>
        /// <param name="oRange">the destination range</param>
		/// <param name="oRange2">the copy range</param>
        private void InsertEmptyLineOnRows(ref int rowToWriteAndFormat, ref Range oRange, ref Range oRange2)
        {
            int numIndexKeyRange = 0;
            int numKeyToLeft = 0;
            int numKeyToRight = 0;
            string strRange = "";
            
            // Get the active cell row 
            rowToWriteAndFormat = _Cell.Row;
            
            // Update to paste-empty based on shifting (move) requirements
            if (_Cell.Row == _TargetRange.Row && _bInsertBefore)
                rowToWriteAndFormat = rowToWriteAndFormat + 1;
            else if (_Cell.Row < _TargetRange.Row + _TargetRange.Rows.Count - 1 && !_bInsertBefore)
                rowToWriteAndFormat = rowToWriteAndFormat + 1;
            
            // Get the column key range, to calculate the max number of columns to Shift
            numIndexKeyRange = _evdreReport.ColKeyRange.Count;
            numIndexKeyRange--;
            oRange = _evdreReport.ColKeyRange[numIndexKeyRange];
            numKeyToRight = oRange.Column + oRange.Columns.Count - 1;
            
            // Set up offset for formatting range
            numKeyToLeft = _bApplyFormatted ? (_nFormattedSize-1) : 0;

            // Read the key range to calculate the max number of columns to Shift
            strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
            strRange += Convert.ToString(rowToWriteAndFormat);
            strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
            strRange += Convert.ToString(rowToWriteAndFormat + numKeyToLeft);
            oRange = _sheet.get_Range(strRange, Type.Missing);
            

            int rowAux = ((_Application)((Worksheet)_sheet).Application).ActiveCell.Row;
            bool IsAtStartRow = rowAux == _TargetRange.Row;
            bool IsAtEndRow = rowAux == _TargetRange.Row + _TargetRange.Rows.Count - 1;

            // Evdre inserts a blank cell and shifts everything down
            SharedFunctions.InsertRange(oRange, XlInsertShiftDirection.xlShiftDown);
            


            if (IsAtStartRow && _bInsertBefore)
            {
                numKeyToLeft = _bApplyFormatted ? _nFormattedSize : 1;
                strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
                strRange += Convert.ToString(_Cell.Row);
                strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
                strRange += Convert.ToString(_Cell.Row);
                oRange = _sheet.get_Range(strRange, Type.Missing);

                strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
                strRange += Convert.ToString(_Cell.Row + 1);
                strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
                strRange += Convert.ToString(_Cell.Row + numKeyToLeft);
                oRange2 = _sheet.get_Range(strRange, Type.Missing);
                rowToWriteAndFormat = rowToWriteAndFormat - 1;
            }
            else if (IsAtEndRow && !_bInsertBefore)
            {
                // start range row was chosen by user and insert is after selection
                numKeyToLeft = _bApplyFormatted ? _nFormattedSize : 1;
                strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
                strRange += Convert.ToString(_Cell.Row);
                strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
                strRange += Convert.ToString(_Cell.Row);
                oRange = _sheet.get_Range(strRange, Type.Missing);

                strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
                strRange += Convert.ToString(_Cell.Row - numKeyToLeft);
                strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
                strRange += Convert.ToString(_Cell.Row - 1);
                oRange2 = _sheet.get_Range(strRange, Type.Missing);
                rowToWriteAndFormat = rowToWriteAndFormat + 1;
            }
            else
            {
                //Normal behaviour: paste line and shift down content
                strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
                strRange += Convert.ToString(rowToWriteAndFormat-1);
                strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
                strRange += Convert.ToString(rowToWriteAndFormat-1);
                oRange = _sheet.get_Range(strRange, Type.Missing);

                strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
                strRange += Convert.ToString(rowToWriteAndFormat);
                strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
                strRange += Convert.ToString(rowToWriteAndFormat + numKeyToLeft);
                oRange2 = _sheet.get_Range(strRange, Type.Missing);
            }

            oRange.Copy(oRange2);
            try
            {
                //clears copied content of offset cell because other wise creates other EVDRE grid after the EVDRE grid
                if (IsAtStartRow && _bInsertBefore)
                {
                    oRange2.get_Offset(-1, 0).SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
                }
                else if (IsAtEndRow && !_bInsertBefore)
                {
                    oRange2.get_Offset(1, 0).SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
                }
                else
                {
                    oRange2.SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Insert an empty line for pasting the new member
        /// This case must shift lines
        /// </summary>
        /// <param name="colToWriteAndFormat">the column to write and apply the format</param>
        /// <param name="oRange">the destination range</param>
		/// <param name="oRange2">the copy range</param>
        private void InsertEmptyLineOnCols(ref int colToWriteAndFormat, ref Range oRange, ref Range oRange2)
        {
            int numIndexKeyRange = 0;
            int numKeyToLeft = 0;
            int numKeyToRight = 0;
            string strRange = "";
            
            // Get the active cell column 
            colToWriteAndFormat = _Cell.Column;
            
            // Update to paste-empty based on shifting (move) requirements
            if (_Cell.Column == _TargetRange.Column && _bInsertBefore)
                colToWriteAndFormat = colToWriteAndFormat + 1;
            else if (_Cell.Column < _TargetRange.Column + _TargetRange.Columns.Count - 1 && !_bInsertBefore)
                colToWriteAndFormat = colToWriteAndFormat + 1;
            
            // Get the Row key range, to calculate the max number of Rows to Shift
            numIndexKeyRange = _evdreReport.RowKeyRange.Count;
            numIndexKeyRange--;
            oRange = _evdreReport.RowKeyRange[numIndexKeyRange];
            numKeyToRight = oRange.Row + oRange.Rows.Count - 1;
            
            // Set up offset for formatting range
            numKeyToLeft = _bApplyFormatted ? (_nFormattedSize-1) : 0;

            // Read the key range to calculate the max number of rows to Shift
            strRange = EvdreHelper.NumToAddress(colToWriteAndFormat);
            strRange += Convert.ToString(_TargetRange.Row);
            strRange += ":" + EvdreHelper.NumToAddress(colToWriteAndFormat + numKeyToLeft);
            strRange += Convert.ToString(numKeyToRight);
            oRange = _sheet.get_Range(strRange, Type.Missing);
            

            int colAux = ((_Application)((Worksheet)_sheet).Application).ActiveCell.Column;
            bool IsAtStartRow = colAux == _TargetRange.Column;
            bool IsAtEndRow = colAux == _TargetRange.Column + _TargetRange.Columns.Count - 1;

            // Evdre inserts a blank cell and shifts everything to the right
            SharedFunctions.InsertRange(oRange, XlInsertShiftDirection.xlShiftToRight);
            


            if (IsAtStartRow && _bInsertBefore)
            {
                numKeyToLeft = _bApplyFormatted ? _nFormattedSize : 1;
                strRange = EvdreHelper.NumToAddress(_Cell.Column);
                strRange += Convert.ToString(_TargetRange.Row);
                strRange += ":" + EvdreHelper.NumToAddress(_Cell.Column);
                strRange += Convert.ToString(numKeyToRight);
                oRange = _sheet.get_Range(strRange, Type.Missing);

                strRange = EvdreHelper.NumToAddress(_Cell.Column + 1);
                strRange += Convert.ToString(_TargetRange.Row);
                strRange += ":" + EvdreHelper.NumToAddress(_Cell.Column + numKeyToLeft);
                strRange += Convert.ToString(numKeyToRight);
                oRange2 = _sheet.get_Range(strRange, Type.Missing);
                colToWriteAndFormat = colToWriteAndFormat - 1;
            }
            else if (IsAtEndRow && !_bInsertBefore)
            {
                // end range column was chosen by user and insert is after selection
                numKeyToLeft = _bApplyFormatted ? _nFormattedSize : 1;
                strRange = EvdreHelper.NumToAddress(_Cell.Column);
                strRange += Convert.ToString(_TargetRange.Row);
                strRange += ":" + EvdreHelper.NumToAddress(_Cell.Column);
                strRange += Convert.ToString(numKeyToRight);
                oRange = _sheet.get_Range(strRange, Type.Missing);

                strRange = EvdreHelper.NumToAddress(_Cell.Column - numKeyToLeft);
                strRange += Convert.ToString(_TargetRange.Row);
                strRange += ":" + EvdreHelper.NumToAddress(_Cell.Column - 1);
                strRange += Convert.ToString(numKeyToRight);
                oRange2 = _sheet.get_Range(strRange, Type.Missing);
                colToWriteAndFormat = colToWriteAndFormat + 1;
            }
            else
            {
                //Normal behaviour: paste line and shift right content
                strRange = EvdreHelper.NumToAddress(colToWriteAndFormat - 1);
                strRange += Convert.ToString(_TargetRange.Row);
                strRange += ":" + EvdreHelper.NumToAddress(colToWriteAndFormat - 1);
                strRange += Convert.ToString(numKeyToRight);
                oRange = _sheet.get_Range(strRange, Type.Missing);

                strRange = EvdreHelper.NumToAddress(colToWriteAndFormat);
                strRange += Convert.ToString(_TargetRange.Row);
                strRange += ":" + EvdreHelper.NumToAddress(colToWriteAndFormat + numKeyToLeft);
                strRange += Convert.ToString(numKeyToRight);
                oRange2 = _sheet.get_Range(strRange, Type.Missing);
            }

            oRange.Copy(oRange2);
            try
            {
                //clears copied content of offset cell because other wise creates other EVDRE grid after the EVDRE grid
                if (IsAtStartRow && _bInsertBefore)
                {
                    oRange2.get_Offset(0, -1).SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
                }
                else if (IsAtEndRow && !_bInsertBefore)
                {
                    oRange2.get_Offset(0, 1).SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
                }
                else
                {
                    oRange2.SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
                }
            }
            catch
            { }
        }
		
        /// <summary>
        /// Obtains the range to insert the member and shift down lines if is necessary
        /// </summary>
        /// <param name="rowToWriteAndFormat">the row to write and apply the format</param>
        /// <param name="oRange">the target range</param>
        /// <returns>return true if exist an existing destination line or false if don't exist</returns>
        private bool CheckExistingLineOnRows(ref int rowToWriteAndFormat, ref Range oRange)
        {
            bool bNotExistingLine = true;
            bool bFirstColKeyRangeIsEmpty = StringValue(_TargetRange[1, 1]).IsNullOrEmpty<char>();
            bool bSecondColKeyRangeIsEmpty = StringValue(_TargetRange[2, 1]).IsNullOrEmpty<char>();
            
			if (bFirstColKeyRangeIsEmpty || bSecondColKeyRangeIsEmpty)
            {
                PrepareExisitingLineOnRows(ref rowToWriteAndFormat, ref oRange);
                bNotExistingLine = false;
            }
            return bNotExistingLine;
        }

        /// <summary>
        /// Obtains the range to insert the member and shift down lines if is necessary
        /// </summary>
        /// <param name="colToWriteAndFormat">the column to write and apply the format</param>
        /// <param name="oRange">the target range</param>
        /// <returns>return true if exist an existing destination line or false if don't exist</returns>
        private bool CheckExistingLineOnCols(ref int colToWriteAndFormat, ref Range oRange)
        {
            bool bNotExistingLine = true;
            bool bFirstColKeyRangeIsEmpty = StringValue(_TargetRange[1, 1]).IsNullOrEmpty<char>();
            bool bSecondColKeyRangeIsEmpty = StringValue(_TargetRange[1, 2]).IsNullOrEmpty<char>();
            
			if (bFirstColKeyRangeIsEmpty || bSecondColKeyRangeIsEmpty)
            {
                PrepareExisitingLineOnCols(ref colToWriteAndFormat, ref oRange);
                bNotExistingLine = false;
            }
            return bNotExistingLine;
        }

        /// <summary>
        /// Preproduces the methods the columns headers
        /// </summary>
        /// <param name="rowToWriteAndFormat">the row to write and apply the format</param>
        /// <param name="oRange">the target range</param>
        private void PrepareExisitingLineOnRows(ref int rowToWriteAndFormat, ref Range oRange)
        {
            if (!SharedFunctions.IsAxisRangeMinimalSize(_TargetRange, true))
            {
                return;
            }

            int numIndexKeyRange = 0;
            int numKeyToRight = 0;
            int numKeyToLeft = 0;
			int selectedRow = _Cell.Row;
			int targetStartRow = _TargetRange.Row;
			int targetEndRow = targetStartRow + 1;

            string strRange = "";

            bool bFirstColKeyRangeIsEmpty = StringValue(_TargetRange[1, 1]).IsNullOrEmpty<char>();
            bool bSecondColKeyRangeIsEmpty = StringValue(_TargetRange[2, 1]).IsNullOrEmpty<char>();

			bool workingRangeIsProcessed = false;

			// PRIORITARY SCENARIOS
			// -------------------
			// Special case when the target range row is 2 (header position)
			if (bFirstColKeyRangeIsEmpty && !bSecondColKeyRangeIsEmpty && _bInsertAfter && selectedRow == targetStartRow)
			{
				rowToWriteAndFormat = targetStartRow;
				workingRangeIsProcessed = true;
			}
			else if (!bFirstColKeyRangeIsEmpty)
			{
				if (bSecondColKeyRangeIsEmpty && _bInsertBefore && selectedRow != targetStartRow)
				{
					rowToWriteAndFormat = targetEndRow;
					workingRangeIsProcessed = true;
				}
			}
			// FALLBACK SCENARIOS
			// -------------------
			if (!workingRangeIsProcessed)
			{
				if (_bInsertBefore && selectedRow > targetStartRow)
				{
					rowToWriteAndFormat = selectedRow - 1;
				}
				else if (_bInsertAfter && selectedRow < targetEndRow)
				{
					rowToWriteAndFormat = selectedRow + 1;
				}
				else
				{
					rowToWriteAndFormat = selectedRow;
				}
			}
			// -------------------

            numIndexKeyRange = _evdreReport.ColKeyRange.Count;
            numIndexKeyRange--;
            oRange = _evdreReport.ColKeyRange[numIndexKeyRange];
            numKeyToRight = oRange.Column + oRange.Columns.Count - 1;
            numKeyToLeft = _bApplyFormatted ? (_nFormattedSize - 1) : 0;

            // Read the key range to calculate the max number of columns to Shift
            strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
            strRange += Convert.ToString(rowToWriteAndFormat);
            strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
            strRange += Convert.ToString(rowToWriteAndFormat + numKeyToLeft);
            oRange = _sheet.get_Range(strRange, Type.Missing);

			// Special case when the target range row is 2 (header position)
			if (bFirstColKeyRangeIsEmpty && !bSecondColKeyRangeIsEmpty && _bInsertAfter && selectedRow != targetStartRow)
            {
                MoveLineOnRows(ref oRange, targetStartRow);
            } 
			else if (!bFirstColKeyRangeIsEmpty)
            {
                if (bSecondColKeyRangeIsEmpty && _bInsertBefore && selectedRow == targetStartRow)
                {
                    MoveLineOnRows(ref oRange, targetEndRow);
                }
            }
        }

		/// <summary>
		/// Preproduces the methods the rows headers
		/// </summary>
		/// <param name="colToWriteAndFormat">the column to write and apply the format</param>
		/// <param name="oRange">the target range</param>
		private void PrepareExisitingLineOnCols(ref int colToWriteAndFormat, ref Range oRange)
		{
			if (!SharedFunctions.IsAxisRangeMinimalSize(_TargetRange, false))
			{
				return;
			}

			int numIndexRowKeyRage = 0;
			int numKeyToRight = 0;
			int numKeyToLeft = 0;
			int selectedCol = _Cell.Column;
			int targetStartCol = _TargetRange.Column;
			int targetEndCol = targetStartCol + 1;

			string strRange = "";

			bool bFirstColKeyRangeIsEmpty = StringValue(_TargetRange[1, 1]).IsNullOrEmpty<char>();
			bool bSecondColKeyRangeIsEmpty = StringValue(_TargetRange[1, 2]).IsNullOrEmpty<char>();

			bool workingRangeIsProcessed = false;

			// PRIORITARY SCENARIOS
			// -------------------
			// Special case when the target range column is 2 (header position)
			if (bFirstColKeyRangeIsEmpty && !bSecondColKeyRangeIsEmpty && _bInsertAfter && selectedCol == targetStartCol)
			{
				colToWriteAndFormat = targetStartCol;
				workingRangeIsProcessed = true;
			}
			else if (!bFirstColKeyRangeIsEmpty)
			{
				if (bSecondColKeyRangeIsEmpty && _bInsertBefore && selectedCol != targetStartCol)
				{
					colToWriteAndFormat = targetEndCol;
					workingRangeIsProcessed = true;
				}
			}
			// FALLBACK SCENARIOS
			// -------------------
			if (!workingRangeIsProcessed)
			{
				if (_bInsertBefore && selectedCol > targetStartCol)
				{
					colToWriteAndFormat = selectedCol - 1;
				}
				else if (_bInsertAfter && selectedCol < targetEndCol)
				{
					colToWriteAndFormat = selectedCol + 1;
				}
				else
				{
					colToWriteAndFormat = selectedCol;
				}
			}
			// -------------------


			numIndexRowKeyRage = _evdreReport.RowKeyRange.Count;
			numIndexRowKeyRage--;
			oRange = _evdreReport.RowKeyRange[numIndexRowKeyRage];
			numKeyToRight = oRange.Row + oRange.Rows.Count - 1;
			numKeyToLeft = _bApplyFormatted ? (_nFormattedSize - 1) : 0;

			// Read the key range to calculate the max number of rows to Shift
			strRange = EvdreHelper.NumToAddress(colToWriteAndFormat);
			strRange += Convert.ToString(_TargetRange.Row);
			strRange += ":" + EvdreHelper.NumToAddress(colToWriteAndFormat + numKeyToLeft);
			strRange += Convert.ToString(numKeyToRight);
			oRange = _sheet.get_Range(strRange, Type.Missing);

			// Special case when the target range column is 2 (header position)
			if (bFirstColKeyRangeIsEmpty && !bSecondColKeyRangeIsEmpty && _bInsertAfter && selectedCol != targetStartCol)
			{
				MoveLineOnCols(ref oRange, targetStartCol);
			}
			else if (!bFirstColKeyRangeIsEmpty)
			{
				if (bSecondColKeyRangeIsEmpty && _bInsertBefore && selectedCol == targetStartCol)
				{
					MoveLineOnCols(ref oRange, targetEndCol);
				}
			}
		}

        /// <summary>
        /// This method move one line base on a source and target position
        /// </summary>
        /// <param name="oRangeSource">the source</param>
        /// <param name="targetPositionToPaste">the row target</param>
        protected void MoveLineOnRows(ref Range oRangeSource, int targetPositionToPaste)
        {
            string strRange = "";
            int numKeyToRight = 0;
            Range oRange = null;

            numKeyToRight = oRangeSource.Column + (oRangeSource.Columns.Count - 1);
            strRange = EvdreHelper.NumToAddress(_TargetRange.Column);
            strRange += Convert.ToString(targetPositionToPaste);
            strRange += ":" + EvdreHelper.NumToAddress(numKeyToRight);
            strRange += Convert.ToString(targetPositionToPaste);
            oRange = _sheet.get_Range(strRange, Type.Missing);

            oRangeSource.Copy(oRange);
			try
            {
                oRangeSource.SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
            }
            catch
            { }
        }

        /// <summary>
        /// This method move one line base on a source and target position
        /// </summary>
        /// <param name="oRangeSource">the source</param>
        /// <param name="targetPositionToPaste">the column target</param>
        protected void MoveLineOnCols(ref Range oRangeSource, int targetPositionToPaste)
        {
            string strRange = "";
            int numKeyToRight = 0;
            Range oRange = null;

            numKeyToRight = oRangeSource.Row + (oRangeSource.Rows.Count - 1);
            strRange = EvdreHelper.NumToAddress(targetPositionToPaste);
            strRange += Convert.ToString(_TargetRange.Row);
            strRange += ":" + EvdreHelper.NumToAddress(targetPositionToPaste);
            strRange += Convert.ToString(numKeyToRight);
            oRange = _sheet.get_Range(strRange, Type.Missing);

            oRangeSource.Copy(oRange);
			try
            {
                oRangeSource.SpecialCells(XlCellType.xlCellTypeConstants, Type.Missing).ClearContents();
            }
            catch
            { }
        }
		
		private void GetActiveCellByApplyFormatted(ref Range oRange)
        {
            Range oCell = null;
            string strMemberSelected = "";
            int nLimit = 0;

            if (_bIsRow)
            {
                oRange = _sheet.Application.Intersect(_TargetRange, _Cell.EntireRow);
            }
            else
            {
                oRange = _sheet.Application.Intersect(_TargetRange, _Cell.EntireColumn);

            }
            oCell = (Range)oRange.Cells[1, 1];
            if (oCell != null)
            {
                object obj = oCell.Text;
                if (obj != null)
                {
                    strMemberSelected = obj as string;
                }
            }
            if (_bIsRow)
            {
                if (_bInsertBefore)
                {
                    for (nLimit = _Cell.Row;
                         nLimit >= _TargetRange.Row;
                         nLimit--)
                    {
                        oCell = (Range)_TargetRange.Cells[nLimit - _TargetRange.Row, 1];
                        if ((string)oCell.Text != strMemberSelected)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    for (nLimit = _Cell.Row;
                         nLimit <= (_TargetRange.Row + _TargetRange.Rows.Count - 1);
                         nLimit++)
                    {
                        oCell = (Range)_TargetRange.Cells[nLimit - _TargetRange.Row + 2, 1];
                        if ((string)oCell.Text != strMemberSelected)
                        {
                            break;
                        }
                    }
                }
                _Cell = (Range)_sheet.Cells[nLimit, _Cell.Column];
            }
            else
            {
                if (_bInsertBefore)
                {
                    for (nLimit = _Cell.Column;
                         nLimit >= _TargetRange.Column;
                         nLimit--)
                    {
                        oCell = (Range)_TargetRange.Cells[1, nLimit - _TargetRange.Column];
                        if ((string)oCell.Text != strMemberSelected)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    for (nLimit = _Cell.Column;
                         nLimit <= (_TargetRange.Column + _TargetRange.Columns.Count - 1);
                         nLimit++)
                    {
                        oCell = (Range)_TargetRange.Cells[1, nLimit - _TargetRange.Column + 2];
                        if ((string)oCell.Text != strMemberSelected)
                        {
                            break;
                        }
                    }

                }
                _Cell = (Range)_sheet.Cells[_Cell.Row, nLimit];
            }
        }

		/// <summary>
        /// Obtains the target range and locate the next available position to write the member and apply style
        /// </summary>
        /// <param name="rowToWriteAndFormat">the row to write and apply the format and style</param>
        /// <param name="oRange">the range where the member is written</param>
        /// <param name="oRange2">the range where the style is applied</param>
        private void WriteMembersAndApplyFormatOnRows(int rowToWriteAndFormat, Range oRange, Range oRange2)
        {
            Range oCell = null;
            Range oMemberSetRange = null;
            Range oRowRange = null;
            string strRange = "";
            bool skipFlag = false;
            int numIndexKeyRange = 0;
            int numTotalColKeyRange = 0;
            int nSize = 0;

            // write Members
            foreach (Member oMember in _SelectedMembers)
            {
                oCell = (Range)_sheet.Cells[rowToWriteAndFormat, _TargetRange.Column + nSize];
                oCell.Value2 = oMember.Code;
                nSize++;
            }
            // apply formatting based on source
            if (_bApplyFormatted)
            {
                strRange = (rowToWriteAndFormat - _TargetRange.Row + 1).ToString();
                strRange += ":" + (rowToWriteAndFormat - _TargetRange.Row + _nFormattedSize).ToString();
                oRange = (Range)_TargetRange.Rows[rowToWriteAndFormat - _TargetRange.Row + 1, Type.Missing];
                oRange2 = (Range)_TargetRange.Rows[strRange, Type.Missing];
                oRange.Copy(oRange2);
                oMemberSetRange = (Range)_sheet.Cells[rowToWriteAndFormat, _TargetRange.Column + _TargetRange.Columns.Count - 1];
                _FormattedRangeBaseElement.MemberSetRange.Copy(oMemberSetRange);
                nSize = _FormattedRangeBaseElement.MemberSetRange.Columns.Count - (ColKeyRangeCol() - (RowKeyRangeCol() + RowKeyRangeCols() - 1));
                oRange2 = SharedFunctions.GetRange(_sheet, _TargetRange.Row, ColKeyRangeCol(), _TargetRange.Row + _TargetRange.Rows.Count - 1, ColKeyRangeCol() + nSize - 1);
                numIndexKeyRange = _evdreReport.ColKeyRange.Count - 1;
                for (numTotalColKeyRange = numIndexKeyRange; numTotalColKeyRange >= 0; numTotalColKeyRange--)
                {
                    skipFlag = _evdreReport.ExpansionDefinition.GetSkipFlag(_bIsRow ? EvdreExpandIn.ROW : EvdreExpandIn.COL, numTotalColKeyRange);
                    if (!skipFlag)
                    {
                        oRowRange = _evdreReport.ColKeyRange.ElementAt(numTotalColKeyRange);
                        oRange2 = SharedFunctions.GetRange(_sheet, _TargetRange.Row, _TargetRange.Column, _TargetRange.Row + _TargetRange.Rows.Count - 1, oRowRange.Column + oRowRange.Columns.Count - 1);
                        oRange2.Copy();
                        oRange.PasteSpecial(XlPasteType.xlPasteFormats, XlPasteSpecialOperation.xlPasteSpecialOperationNone, false, false);
                    }
                }
            }
            else
            {
                if (SharedFunctions.IsAxisRangeMinimalSize(_TargetRange, true))
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange);
                }
                else if (_Cell.Row == _TargetRange.Row && _bInsertBefore)
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange);
                }
                else if (_Cell.Row == (_TargetRange.Row + _TargetRange.Rows.Count - 1) && !_bInsertBefore)
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange);
                }
                else
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange2);
                }
            }
        }

        /// <summary>
        /// Obtains the target range and locate the next available position to write the member and apply style
        /// </summary>
        /// <param name="colToWriteAndFormat">the column to write and apply the format and style</param>
        /// <param name="oRange">the range where the member is written</param>
        /// <param name="oRange2">the range where the style is applied</param>
        private void WriteMembersAndApplyFormatOnCols(int colToWriteAndFormat, Range oRange, Range oRange2)
        {
            Range oCell = null;
            Range oMemberSetRange = null;
            Range oRowRange = null;
            string strRange = "";
            bool skipFlag = false;
            int numIndexKeyRange = 0;
            int numTotalColKeyRange = 0;
            int nSize = 0;

            // write Members
            foreach (Member oMember in _SelectedMembers)
            {
                oCell = (Range)_sheet.Cells[_TargetRange.Row + nSize, colToWriteAndFormat];
                oCell.Value2 = oMember.Code;
                nSize++;
            }
            // apply formatting
            if (_bApplyFormatted)
            {
                strRange = EvdreHelper.NumToAddress(colToWriteAndFormat - _TargetRange.Column + 1);
                oRange = (Range)_TargetRange.Columns[strRange, Type.Missing];
                strRange = EvdreHelper.NumToAddress(colToWriteAndFormat - _TargetRange.Column + 1) + ":" +
                    EvdreHelper.NumToAddress(colToWriteAndFormat - _TargetRange.Column + _nFormattedSize);
                oRange2 = (Range)_TargetRange.Columns[strRange, Type.Missing];
                oRange.Copy(oRange2);
                oMemberSetRange = (Range)_sheet.Cells[_TargetRange.Row + _TargetRange.Rows.Count - 1, colToWriteAndFormat];
                _FormattedRangeBaseElement.MemberSetRange.Copy(oMemberSetRange);
                numIndexKeyRange = _evdreReport.RowKeyRange.Count - 1;
                for (numTotalColKeyRange = numIndexKeyRange; numTotalColKeyRange >= 0; numTotalColKeyRange--)
                {
                    skipFlag = _evdreReport.ExpansionDefinition.GetSkipFlag(_bIsRow ? EvdreExpandIn.ROW : EvdreExpandIn.COL, numTotalColKeyRange);
                    if (!skipFlag)
                    {
                        oRowRange = _evdreReport.RowKeyRange.ElementAt(numTotalColKeyRange);
                        oRange2 = SharedFunctions.GetRange(_sheet, oRowRange.Row, _TargetRange.Column, oRowRange.Row + oRowRange.Rows.Count - 1, _TargetRange.Column + _TargetRange.Columns.Count - 1);
                        oRange2.Copy();
                        oRange.PasteSpecial(XlPasteType.xlPasteFormats, XlPasteSpecialOperation.xlPasteSpecialOperationNone, false, false);
                    }
                }
            }
            else
            {
                if (SharedFunctions.IsAxisRangeMinimalSize(_TargetRange, false))
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange);
                }
                else if (_Cell.Column == _TargetRange.Column && _bInsertBefore)
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange);
                }
                else if (_Cell.Column == _TargetRange.Column + _TargetRange.Columns.Count - 1 && !_bInsertBefore)
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange);
                }
                else
                {
                    _evdreReport.Formatting.ApplyFormat(_evdreReport, oRange2);
                }
            }
        }

        /// <summary>
        /// This method found the target range if exist any evdre object.
        /// </summary>
        /// <param name="evdreReport">the evdre report found where anything was selected</param>
        /// <param name="bIsRow">the direction of the report</param>
        /// <param name="oTargetRange">the target range</param>
        /// <returns></returns>
        private bool SearchTargeRange(ref EvdreReport evdreReport, ref bool bIsRow, ref Range oTargetRange)
        {
            bool bExist = false;
            bool bFound = false;
            EvdreManager evdreManager = null;
            oTargetRange = null;

            bExist = EvdreManagerRepository.HasEvdreReports(_sheet);
            if (bExist)
            {
                evdreManager = EvdreManagerRepository.GetEvdreManager(_sheet);
                if (evdreManager != null)
                {
                    // found evdre object on row range
                    bIsRow = true;
                    bFound = evdreManager.FoundInInsertRange(ref evdreReport, ref oTargetRange, bIsRow);
                    if (!bFound)
                    {
                        // found evdre object on col range
                        bIsRow = false;
                        bFound = evdreManager.FoundInInsertRange(ref evdreReport, ref oTargetRange, bIsRow);
                    }
                }
            }
            return bFound;
        }

        /// <summary>
        /// Obtains the members list base on the expand options.
        /// The members are the member for the user so this method need to read the base cell formulas due to are a valid like ALL MEMBERS.
        /// </summary>
        /// <param name="dimList">the member load</param>
        /// <param name="oRange">the target range</param>
        private void GetMemberListOfExpandOptions(ref Dictionary<string, List<FPMXLClient.OlapUtilities.Member>> dimList, ref Range oRange)
        {
            List<EvdreExpansionBaseElement> oExpansionBaseElements = null;
            List<Member> oMemberList = null;
            Range oTargetCell = null;
            Member oMember = null;
            string sMemberSelection = "", sInsertSort = "";
            string sMember = "";
            int nPos = 0;
            int nIndex = 1;
            
            oRange = null;
            if (_bIsRow)
            {
                // Select the first column
                oRange = _sheet.Application.Intersect(_Cell.EntireRow, _TargetRange);
                oExpansionBaseElements = _evdreReport.ExpansionDefinition.RowExpandOptions;
            }
            else
            {
                // Select the first row
                oRange = _sheet.Application.Intersect(_Cell.EntireColumn, _TargetRange);
                oExpansionBaseElements = _evdreReport.ExpansionDefinition.ColExpandOptions;
            }

            dimList = new Dictionary<string, List<Member>>();
            foreach (EvdreExpansionBaseElement element in oExpansionBaseElements)
            {
                sInsertSort = "";
                sMember = "";
                sMemberSelection = "";

                if (!string.IsNullOrEmpty(element.Insert))
                {
                    // Get the Member form Insert member definition
                    if (!string.IsNullOrEmpty(element.InsertSort))
                    {
                        sInsertSort = element.InsertSort.Trim().ToUpperInvariant();
                    }
                    if (element.Insert.ToUpperInvariant() == "Y")
                    {
                        sMemberSelection = "BASMEMBERS";
                    }
                    else
                    {
                        sMemberSelection = element.Insert;
                    }
                }
                else
                {
                    // Get the Member from painted Excel range
                    oTargetCell = _bIsRow ? (Range)oRange.Cells[1, nIndex] : (Range)oRange.Cells[nIndex, 1];
                    object obj = oTargetCell.Value2;
                    if (obj != null)
                    {
                        sMemberSelection = obj.ToString();
                    }
                }

                if (sMemberSelection.Trim().Length == 0)
                {
                    oMember = element.Dimension.GetCurrentViewMember(OlapUtilities.CurrentViewUtilities.CurrentViewLevel.BoOnly, _evdreReport.OlapApplication);
                    oMemberList = new List<Member>();
                    oMemberList.Add(oMember);
                }
                else
                {
                    oMemberList = element.GetMembersByDimension(element.Dimension, sMemberSelection, true);
                }

                switch (sInsertSort)
                {
                    case "A":
                        oMemberList.Sort(CompareDinosByID);
                        break;

                    case "D":
                        oMemberList.Sort(CompareDinosByID);
                        oMemberList.Reverse();
                        break;
                }
                dimList.Add(element.Dimension.ID, oMemberList);

                // Get the Source Member from painted Excel range
                oTargetCell = _bIsRow ? (Range)oRange.Cells[1, nIndex] : (Range)oRange.Cells[nIndex, 1];
                object objSource = oTargetCell.Value2;
                if (objSource != null)
                {
                    sMember = objSource.ToString();
                }
                try
                {
                    oMember = null;
                    if (sMember.Trim().Length > 0)
                    {
                        nPos = sMember.IndexOf(":");
                        if (nPos > 0)
                        {
                            sMember = sMember.Substring(nPos + 1);
                        }
                        oMember = element.Dimension.GetAllMembers(element.Application).FirstOrDefault(m => string.Compare(m.Code.ToUpperInvariant(), sMember.ToUpperInvariant(), false) == 0);
                    }
                }
                catch
                {
                }
                if (oMember != null)
                {
                    _sourceMembers.Add(element.Dimension.ID, oMember.Code);
                }

                nIndex++;
            }
       }

        /// <summary>
        /// This method show the insert members dialog
        /// </summary>
        /// <param name="dimList">the member load</param>
        private void ShowInsertDialog(Dictionary<string, List<Member>> dimList)
        {
            EvdreInsertMemberForm oForm = new EvdreInsertMemberForm();
            bool bValidForm = true;
            oForm.SourceMembers = _sourceMembers;
            oForm.Initialize(dimList);
            while (bValidForm)
            {
                if (UIHelper.ShowDialog(oForm) == DialogResult.OK)
                {
                    this._bInsertBefore = oForm.InsertBefore;
                    this._SelectedMembers = oForm.SelectedMember;
                    if (this._SelectedMembers == null)
                    {
                        MessageBoxControler.Show(Common.Properties.Resources.INSERT_MEMBER_SELECTION_INCOMPLETE, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        bValidForm = false;
                    }
                }
                else
                {
                    bValidForm = false;
                }
            }
            oForm.Close();
            oForm.Dispose();
            oForm = null;
        }
        /// <summary>
        /// This method compares two members by their code
        /// </summary>
        /// <param name="x">the first member</param>
        /// <param name="y">the second member</param>
        private static int CompareDinosByID(Member x, Member y)
        {
            string xCode = x.Code;
            string yCode = y.Code;
            return xCode.CompareTo(yCode);
        }

        /// <summary>
        /// This method read the first row from the row key range
        /// </summary>
        /// <returns></returns>
        private int RowKeyRangeRow()
        {
            Range oRange = _evdreReport.RowKeyRange.ElementAt(0);
            return oRange.Row;
        }

        /// <summary>
        /// This method read the first column from the row key range
        /// </summary>
        /// <returns></returns>
        private int RowKeyRangeCol()
        {
            Range oRange = _evdreReport.RowKeyRange.ElementAt(0);
            return oRange.Column;
        }

        /// <summary>
        /// This method read the first row from the col key range
        /// </summary>
        /// <returns></returns>
        private int ColKeyRangeRow()
        {
            Range oRange = _evdreReport.ColKeyRange.ElementAt(0);
            return oRange.Row;
        }

        /// <summary>
        /// This method read the first column from the col key range
        /// </summary>
        /// <returns></returns>
        private int ColKeyRangeCol()
        {
            Range oRange = _evdreReport.ColKeyRange.ElementAt(0);
            return oRange.Column;
        }

        /// <summary>
        /// This method read the first columns from the row key range
        /// </summary>
        /// <returns></returns>
        private int RowKeyRangeCols()
        {
            Range oRange = _evdreReport.RowKeyRange.ElementAt(0);
            return oRange.Columns.Count;
        }

        /// <summary>
        /// This method read the first rows from the row key range
        /// </summary>
        /// <returns></returns>
        private int ColKeyRangeRows()
        {
            Range oRange = _evdreReport.RowKeyRange.ElementAt(0);
            return oRange.Rows.Count;
        }
        /// <summary>
        /// Interprets the contents of the cell object as a string and returns the result.
        /// </summary>
        /// <param name="cellObject">The cell object.</param>
        /// <returns>cell object content as string.</returns>
        protected string StringValue(object cellObject)
        {
            string result = "";
            Range oRange = cellObject as Range;
            if (oRange != null)
            {
                object value = oRange.Value2;
                if (value != null)
                {
                    result = value.ToString() ?? string.Empty;
                }
            }
            return result;
        }
    }
}
