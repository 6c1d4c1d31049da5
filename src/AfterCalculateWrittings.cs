/*
 * Queues cell work and applies it to the active workbook in one batch: values to write, comments
 * to add or clear, and validation lists. Each queued item is keyed by sheet name, cell address and
 * workbook full name. The Add methods only record work, and a later entry for the same cell
 * replaces an earlier one. Write suspends events, calculation and screen updates, then writes
 * values, clears old comments, adds new comments and adds validations. Afterwards it empties every
 * queue and restores the application state, so entries for any other workbook are dropped
 * unapplied. A per-sheet cache of whether a sheet holds comments lets AddCommentToRemove skip
 * sheets that have none; Write resets that cache.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.ReportManagement;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using ExcelApp = Microsoft.Office.Interop.Excel.Application;
using FPMXLClient.Logging;
using System.Linq;

namespace FPMXLClient
{
    public class AfterCalculateWrittings
    {
        /// <summary>
        /// string : sheet, range!cell, path : value
        /// </summary>
        Dictionary<StringComposition, DataValue> m_commentsToWrite;
        /// <summary>
        /// Cells whose existing comment must be cleared. AddCommentToRemove fills this set, and
        /// Write adds cells whose value is of error type.
        /// </summary>
        HashSet<StringComposition> m_commentsToRemove;

        /// <summary>
        /// string : sheetName, range!cell, path
        /// value, offsetValue, Comment, Validation, HasValue
        /// </summary>
        Dictionary<StringComposition, DataValue> m_valuesToWrite;
        /// <summary>
        /// Validation list text per cell; a later call for the same cell replaces the earlier text.
        /// </summary>
        Dictionary<StringComposition, string> m_validationToAdd;
        /// <summary>
        /// Remembers whether a sheet held comments when AddCommentToRemove first met it. Write
        /// clears it so the next batch reads each sheet again.
        /// </summary>
        Dictionary<Worksheet, bool> m_sheetWithComments;

        public AfterCalculateWrittings()
        {
            m_valuesToWrite = new Dictionary<StringComposition, DataValue>();
            m_commentsToWrite = new Dictionary<StringComposition, DataValue>();
            m_commentsToRemove = new HashSet<StringComposition>();
            m_validationToAdd = new Dictionary<StringComposition, string>();
            m_sheetWithComments = new Dictionary<Worksheet, bool>();
        }

        /// <summary>
        /// Like the other Add methods, this builds the key from rgDest's Row and Column, which is
        /// its top-left cell. A multi-cell range therefore queues only its first cell.
        /// </summary>
        public void AddValidation(Range rgDest, string validationContent)
        {
            var key = new StringComposition(rgDest.Worksheet.Name, RangeUtil.GetRangeDesc(rgDest.Row, rgDest.Column, false, false), (rgDest.Worksheet.Parent as Workbook).FullName);
            m_validationToAdd[key] = validationContent;
        }

        public void AddCommentToWrite(Range rgDest, DataValue comment)
        {
            var key = new StringComposition(rgDest.Worksheet.Name, RangeUtil.GetRangeDesc(rgDest.Row, rgDest.Column, false, false), (rgDest.Worksheet.Parent as Workbook).FullName);
            m_commentsToWrite[key] = comment;
        }

        /// <summary>
        /// On the first call for a sheet, TryGetValue leaves hasComments false. It becomes true
        /// when the sheet's Comments collection is null or non-empty, and the result is cached.
        /// Until Write resets the cache, a sheet that had zero comments queues no removals, even if
        /// comments are added to it later.
        /// </summary>
        public void AddCommentToRemove(Range rgDest)
        {
            bool hasComments = true;
            if (!m_sheetWithComments.TryGetValue(rgDest.Worksheet, out hasComments))
            {
                if (rgDest.Worksheet.Comments == null || rgDest.Worksheet.Comments.Count > 0)
                {
                    hasComments = true;
                }
                m_sheetWithComments[rgDest.Worksheet] = hasComments;
            }


            if (hasComments)
            {
                var key = new StringComposition(rgDest.Worksheet.Name, RangeUtil.GetRangeDesc(rgDest.Row, rgDest.Column, false, false),
                                         (rgDest.Worksheet.Parent as Workbook).FullName);
                m_commentsToRemove.Add(key);
            }
        }

        /// <summary>
        /// Throws InvalidArgException for a null range; otherwise stores the DataValue as given.
        /// </summary>
        public void AddValueToWrite(Range rgDest, DataValue dataValue)
        {
            if (rgDest == null)
            {
                throw new InvalidArgException("rgDest == null ");
            }
            var key = new StringComposition(rgDest.Worksheet.Name, RangeUtil.GetRangeDesc(rgDest.Row, rgDest.Column, false, false),
                                         (rgDest.Worksheet.Parent as Workbook).FullName);
            m_valuesToWrite[key] = dataValue;
        }

        public void AddValueToWrite(Range rgDest, string strVal)
        {
            if (rgDest == null)
            {
                throw new InvalidArgException("rgDest == null");
            }

            var key = new StringComposition(rgDest.Worksheet.Name, RangeUtil.GetRangeDesc(rgDest.Row, rgDest.Column, false, false),
                                         (rgDest.Worksheet.Parent as Workbook).FullName);
            m_valuesToWrite[key] = new DataValue(strVal);
        }

        /// <summary>
        /// Lays out values from the range's top-left cell. They run down the column when rgDest
        /// spans more than one row, and along the row otherwise. For B2:B4 (row 2, column 2) and
        /// {"a","b","c"}, the keys get rows 2, 3 and 4 in column 2; for B2:D2 they get columns 2, 3
        /// and 4 in row 2. Only the array length sets how many cells are queued: extra values run
        /// past the range, and an empty array queues nothing.
        /// </summary>
        public void AddValueToWrite(Range rgDest, string[] values)
        {
            if (rgDest == null)
            {
                throw new InvalidArgException("rgDest == null");
            }

            string sheetName = rgDest.Worksheet.Name;
            string workbookFullname = (rgDest.Worksheet.Parent as Workbook).FullName;
            int initialRow = rgDest.Row;
            int initialColumn = rgDest.Column;

            if (rgDest.Rows.Count > 1)
            {
                SetValuesToRows(values, workbookFullname, sheetName, initialRow, initialColumn);
            }
            else
            {
                SetValuesToColumns(values, workbookFullname, sheetName, initialRow, initialColumn);
            }
        }

        private void SetValuesToColumns(string[] values, string workbookFullname, string sheetName, int row, int column)
        {
            for (int i = 0; i < values.Count(); i++)
            {
                var key = new StringComposition(sheetName, RangeUtil.GetRangeDesc(row, column + i, false, false), workbookFullname);
                m_valuesToWrite[key] = new DataValue(values[i]);
            }
        }

        private void SetValuesToRows(string[] values, string workbookFullname, string sheetName, int row, int column)
        {
            for (int i = 0; i < values.Count(); i++)
            {
                var key = new StringComposition(sheetName, RangeUtil.GetRangeDesc(row + i, column, false, false), workbookFullname);
                m_valuesToWrite[key] = new DataValue(values[i]);
            }
        }

        public void AddValueToWrite(Range rgDest, double value)
        {
            if (rgDest == null)
            {
                throw new InvalidArgException("rgDest == null ");
            }
            var key = new StringComposition(rgDest.Worksheet.Name, RangeUtil.GetRangeDesc(rgDest.Row, rgDest.Column, false, false),
                                         (rgDest.Worksheet.Parent as Workbook).FullName);
            m_valuesToWrite[key] = new DataValue(value);
        }

        public void Write()
        {
            // The cache is reset even when nothing is queued, so later AddCommentToRemove calls
            // inspect each sheet afresh.
            m_sheetWithComments.Clear();

            // Returns early when all four queues are empty, which skips the suspend-and-restore of
            // application state below.
            if ((m_valuesToWrite == null || m_valuesToWrite.Count == 0) && (m_commentsToWrite == null || m_commentsToWrite.Count == 0) && (m_validationToAdd == null || m_validationToAdd.Count == 0) && (m_commentsToRemove == null || m_commentsToRemove.Count == 0))
            {
                return;
            }

            using (PerformanceTrace perfomanceTrace = PerformanceTrace.StartMethodTrace("AfterCalculateWrittings.Write"))
            {
                // Events, calculation and screen updating are suspended for the whole batch, so
                // individual cell writes do not fire handlers, recalculate or repaint. The finally
                // block restores all three.
                DisableCalculation disableCalculation = new DisableCalculation();
                BlockEvents blockEvents = new BlockEvents();
                BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());

                try
                {
                    blockEvents.Block();
                    disableCalculation.Disable();
                    blockScreenUpdate.Block();
                    _Workbook workbook = OfficeApplicationManager.GetExcelActiveWorkbook();
                    Sheets sheets = workbook.Worksheets;

                    // Only entries whose workbook part matches the active workbook's full name are
                    // applied here.
                    var activeWorkbookFullname = workbook.FullName;
                    foreach (KeyValuePair<StringComposition, DataValue> valueDataKey in m_valuesToWrite.Where(x => x.Key.extendedValue == activeWorkbookFullname))
                    {
                        try
                        {
                            Range rg = null;
                            // The key part is the sheet name and the value part is the cell
                            // address. A failed lookup or write for one entry is logged, and the
                            // loop moves on to the next entry.
                            _Worksheet sh = sheets[valueDataKey.Key.key] as _Worksheet;
                            if (sh != null)
                            {
                                rg = sh.Range[valueDataKey.Key.value];

                                DataValue dataValue = valueDataKey.Value;
                                // The DataValue is converted to the object to store. A null or
                                // empty result leaves the cell untouched, and so does a cell where
                                // HasFormulaEpm is true.
                                object obj = TechnicalCategory.GetValueFromDataValue(dataValue, ref sh);
                                if (obj != null && obj != string.Empty)
                                {
                                  if (!Convert.ToBoolean(rg.HasFormulaEpm()))
                                  {
                          	        rg.Value2 = obj;
                                  }
                                }

                                // Error-type values also queue their cell for comment removal.
                                // This must happen before the sheet list below is built, so that
                                // their sheets are included.
                                if (dataValue.Type == DataValueType.DataValueErrorCell)
                                {
                                    m_commentsToRemove.Add(valueDataKey.Key);
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            LogTraceHelper.Error(LoggingCategory.Temp, ex);
                        }
                    }

                    // Collects the active-workbook sheets touched by comment additions or
                    // removals. Only sheets that already hold comments are kept, so clearing is
                    // skipped on sheets with none.
                    HashSet<string> sheetNames = new HashSet<string>();
                    foreach (KeyValuePair<StringComposition, DataValue> valueDataKey in m_commentsToWrite.Where(x => x.Key.extendedValue == activeWorkbookFullname))
                    {
                        sheetNames.Add(valueDataKey.Key.key);
                    }

                    foreach (var stringComposition in m_commentsToRemove)
                    {
                        if (stringComposition.extendedValue != activeWorkbookFullname)
                        { continue; }

                        sheetNames.Add(stringComposition.key);
                    }

                    HashSet<Worksheet> sheetWithComment = new HashSet<Worksheet>();
                    Worksheet sheet;



                    foreach (string sheetName in sheetNames)
                    {
						sheet = sheets[sheetName] as Worksheet;
                        if (sheet.Comments != null && sheet.Comments.Count > 0)
                        {
                            sheetWithComment.Add(sheet);
                        }
                    }

                    // Cells about to receive a new comment are cleared too, not just those queued
                    // for removal, because Excel's AddComment fails on a cell that already has a
                    // comment.
                    if (sheetWithComment.Count > 0)
                    {
                        RemoveComments(m_commentsToWrite.Keys.Where(x => x.extendedValue == activeWorkbookFullname), sheetWithComment, sheets);
                        RemoveComments(m_commentsToRemove.Where(x => x.extendedValue == activeWorkbookFullname), sheetWithComment, sheets);
                    }


                    foreach (KeyValuePair<StringComposition, DataValue> valueDataKey in m_commentsToWrite.Where(x => x.Key.extendedValue == activeWorkbookFullname))
                    {
                        try
                        {
                            // A non-empty ValueString becomes the comment text, with a non-empty
                            // error description as the fallback. With neither, the cell gets no
                            // comment.
                            if (!string.IsNullOrEmpty(valueDataKey.Value.ValueString))
                            {
                                _Worksheet sht = sheets[valueDataKey.Key.key] as _Worksheet;
                                if (sht != null)
                                {
                                    Range rg = sht.Range[valueDataKey.Key.value];
                                    rg.AddComment(valueDataKey.Value.ValueString);

                                    // After the comment is added, formula text that is non-empty
                                    // and does not start with '=' is emptied, leaving the comment
                                    // on a blank cell. A constant such as "12" is cleared, while
                                    // "=SUM(A1:A3)" stays.
                                    string strFormula = rg.Formula as string;
                                    if (!string.IsNullOrEmpty(strFormula) && strFormula[0] != '=')
                                    {
                                        rg.Formula = string.Empty;
                                    }
                                }
                            }
                            else if (!string.IsNullOrEmpty(valueDataKey.Value.DataValueErrorDescription))
                            {
                                _Worksheet sht = sheets[valueDataKey.Key.key] as _Worksheet;
                                if (sht != null)
                                {
                                    Range rg = sht.Range[valueDataKey.Key.value];
                                    rg.AddComment(valueDataKey.Value.DataValueErrorDescription);
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            LogTraceHelper.Error(LoggingCategory.Temp, ex);
                        }
                    }

                    // Unlike the loops above, this loop has no per-entry catch. A failure here
                    // ends the batch in the outer catch, which logs and rethrows.
                    foreach (KeyValuePair<StringComposition, string> validationKey in m_validationToAdd.Where(x => x.Key.extendedValue == activeWorkbookFullname))
                    {
                        Range rg = null;
                        Worksheet sh = sheets[validationKey.Key.key] as Worksheet;
                        if (sh != null)
                        {
                            rg = sh.Range[validationKey.Key.value];
                            string content = validationKey.Value;
                            // Keeps only the first 255 characters, Excel's limit for a literal
                            // validation list. A 300-character list keeps characters 0 to 254.
                            if (content.Length > 255)
                            {
                                content = content.Substring(0, 255);
                            }
                            RangeUtil.BuildRangeValidationList(rg, content);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, ex);
                    throw;
                }
                finally
                {
                    // The queues are emptied whether Write succeeds or throws, so a failed batch
                    // is not retried on the next call.
                    m_valuesToWrite.Clear();
                    m_commentsToWrite.Clear();
                    m_commentsToRemove.Clear();
                    m_validationToAdd.Clear();
                    // Restoring calculation may recalculate the workbook while events are still
                    // blocked. The global flag is forced to true for that step, and the inner
                    // finally puts back its prior value even if Restore throws.
                    bool backInitValue = FPMXlGlobals.IgnoreCommentsAfterCalculate;
                    try
                    {
                        FPMXlGlobals.IgnoreCommentsAfterCalculate = true;
                        disableCalculation.Restore();
                    }
                    finally
                    {
                        FPMXlGlobals.IgnoreCommentsAfterCalculate = backInitValue;
                    }
                    blockEvents.Unblock();
                    blockScreenUpdate.Unblock();
                }
            }
        }

        /// <summary>
        /// Groups the given cells per sheet in a RangeBuilder, skipping sheets not in
        /// sheetsWithComment. Whenever the builder reports a raw range after an addition, that
        /// range's comments are cleared and its raw part emptied. After the loop, each builder's
        /// remaining range is cleared in one call, so comments go in batches rather than cell by
        /// cell.
        /// </summary>
        void RemoveComments(IEnumerable<StringComposition> commentsToRemove, HashSet<Worksheet> sheetsWithComment, Sheets sheets)
        {
            var commentRanges = new Dictionary<Worksheet, RangeBuilder>();

            foreach (var stringComposition in commentsToRemove)
            {
                RangeBuilder commentRangeBuilder = null;
                var sheet = sheets[stringComposition.key] as Worksheet;
                if (sheetsWithComment.Contains(sheet))
                {
                    if (!commentRanges.ContainsKey(sheet))
                    {
                        commentRanges.Add(sheet, new RangeBuilder(sheet));
                    }
                    commentRangeBuilder = commentRanges[sheet];
                    commentRangeBuilder.AddRange(stringComposition.value);

                    if (commentRangeBuilder.HasRawRange())
                    {
                        var commentRange = commentRangeBuilder.GetRawRange();
                        commentRangeBuilder.ClearRawRange();
                        commentRange.ClearComments();
                    }
                }

            }

            foreach (var commentRangeBuilder in commentRanges.Values)
            {
                if (commentRangeBuilder.HasRange())
                {
                    var range = commentRangeBuilder.GetRange();
                    range.ClearComments();
                }
            }
        }
    }
}
