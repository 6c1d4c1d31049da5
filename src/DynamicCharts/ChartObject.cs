/*
 * Keeps Excel charts on a worksheet bound to the cell areas of a dynamic report.
 * Init(IDynamicReport) walks the active sheet's chart objects and splits each series formula into
 * name, category and value references. From these it derives down-axis and across-axis rectangles,
 * and it stores a ChartObjectHelper for every chart whose rectangles overlap the report's areas.
 * Update later rebuilds the series of every stored chart from the report's current axis positions.
 * Init(_Worksheet) instead saves the raw series formulas of every eligible chart, so that
 * RestoreSeriesCollection can recreate them. All methods share m_chartCollection and the cached
 * list separator and series header, and on OfficeVersion 11 or lower the series are handled as
 * SERIES formulas while the chart is briefly switched to clustered column.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.AddInState;
using FPMXLClient.Logging;
using FPMXLClient.Common;
using FPMXLClient.Persistence;

namespace FPMXLClient.DynamicCharts
{
    /// <summary>
    /// Holds the charts remembered for one worksheet pass. An Init overload must fill
    /// m_chartCollection before Update, RestoreSeriesCollection or HasCharts have anything to act
    /// on.
    /// </summary>
    public class ChartObject
    {
        // The following constants are used to indicate locked mode:
        private enum LOCKED_MODE : int { LM_NO_CHARTS, LM_LOCKED, LM_UNLOCKED, LM_MIXED };
        /// <summary>
        /// Status values returned by the long-returning methods. S_OK (0) means success and
        /// S_IGNORE (2) means the chart or call was skipped. Some helpers return -1 on failure, and
        /// callers detect that with lStatus &lt; 0.
        /// </summary>
        private const int S_OK = 0;
        private const int S_FALSE = 1;
        private const int S_IGNORE = 2;


        /// <summary>
        /// Inclusive cell bounds: left and right are column numbers and top and bottom are row
        /// numbers, in the order GetDownAxisRect fills them from Cell.GetCol and Cell.GetRow.
        /// Callers pass a zero-filled RECT as the IntersectRect result, and those zero edges are
        /// what signal "no overlap".
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }
        }


        /// <summary>
        /// One helper per remembered chart, appended by either Init overload in sheet order. Update
        /// and RestoreSeriesCollection walk the list in that same order.
        /// </summary>
        protected List<ChartObjectHelper> m_chartCollection;
        /// <summary>
        /// List separator last read from Excel by GetSeparator. Each call overwrites it.
        /// </summary>
        protected string m_separator;
        /// <summary>
        /// Series-formula header cached by the first successful GetSeriesHdr call. It is taken from
        /// whichever chart was first in m_chartCollection at that moment and is reused for every
        /// chart afterwards.
        /// </summary>
        protected string m_seriesHdr;

        /// <summary>
        /// Per-chart record: the parsed name and category references, the original series formulas,
        /// the axis bounding boxes derived from them, and the chart's position on the sheet.
        /// </summary>
        protected class ChartObjectHelper
        {
            public ChartObjectHelper()
            {
                rowCol = XlRowCol.xlRows;
                normalDownAxis = true;
                restore = false;
                chartIndex = 0;
                nameRange = "";
                categoryRange = "";
                formulas = new List<string>();
                downAxisTopLeft = new Cell();
                downAxisBottomRight = new Cell();
                acrossAxisTopLeft = new Cell();
                acrossAxisBottomRight = new Cell();
            }

            /// <summary>
            /// Builds the down-axis box as RECT(col, row, col, row) from the two corner cells that
            /// ProcessAxesAreas stored. Before that runs, it reflects the default Cells set in the
            /// constructor.
            /// </summary>
            public RECT GetDownAxisRect()
            {
                RECT rect = new RECT(downAxisTopLeft.GetCol(), downAxisTopLeft.GetRow(), downAxisBottomRight.GetCol(), downAxisBottomRight.GetRow());
                return rect;
            }

            /// <summary>
            /// Same as GetDownAxisRect, but for the across-axis corners.
            /// </summary>
            public RECT GetAcrossAxisRect()
            {
                RECT rect = new RECT(acrossAxisTopLeft.GetCol(), acrossAxisTopLeft.GetRow(), acrossAxisBottomRight.GetCol(), acrossAxisBottomRight.GetRow());
                return rect;
            }

            /// <summary>
            /// Series name references joined with the list separator, for example "S!$A$2,S!$A$3"
            /// for two series. ProcessSeriesCollection fills it and requires it to be empty when it
            /// starts.
            /// </summary>
            public string nameRange;
            /// <summary>
            /// Category references joined with the list separator. A series whose category matches
            /// the stored text's leading part is not added again, so a shared category range
            /// appears once.
            /// </summary>
            public string categoryRange;
            /// <summary>
            /// The FormulaLocal strings of the chart's series in series order.
            /// RestoreSeriesCollection replays them, and GetSeriesHdr reads the first one of the
            /// first chart.
            /// </summary>
            public List<string> formulas;

            /// <summary>
            /// Set to true by Init(_Worksheet) for saved charts, and set back to false by
            /// RestoreSeriesCollection and UpdateChart_Axes.
            /// </summary>
            public bool restore;

            /// <summary>
            /// Corners of the bounding boxes that ProcessAxesAreas computes from the down-axis and
            /// across-axis ranges. Cell takes (row, col).
            /// </summary>
            public Cell downAxisTopLeft;
            public Cell downAxisBottomRight;
            public Cell acrossAxisTopLeft;
            public Cell acrossAxisBottomRight;
            
            /// <summary>
            /// Position in the worksheet's ChartObjects collection, passed to GetChart as a ushort.
            /// It stays 0 until the chart is stored, so it is only meaningful for helpers in
            /// m_chartCollection.
            /// </summary>
            public uint chartIndex; //1 based index
            /// <summary>
            /// xlRows means one series per down-axis row and xlColumns means one series per
            /// across-axis column. UpdateChart_Axes picks its loop from this value.
            /// </summary>
            public XlRowCol rowCol;
            /// <summary>
            /// Set by ProcessChartObjectHelper. It is true when the name column lies left of the
            /// category column in the xlRows case, or when the category column lies left of the
            /// name column in the xlColumns case.
            /// </summary>
            public bool normalDownAxis;
        };
        /*
        * CSwitch2003ChartType
        * Under Excel 2003 temporarily switches a supported chart to the clustered column type
        * and restores the original type when Restore is called or the object is finalized.
        */
        protected class CSwitch2003ChartType
        {
            /// <summary>
            /// The type the chart had before the switch, written back by Restore or the finalizer.
            /// </summary>
            private XlChartType m_chartType;
            private _Chart m_spChart;
            /// <summary>
            /// True only when the original type is one this class switches. Restore and the
            /// finalizer revert only valid, non-clustered types.
            /// </summary>
            private bool m_bValidType;

            /// <summary>
            /// On OfficeVersion 11 or lower, this records the chart and its type. It accepts the
            /// type if its enum value lies from xlColumnClustered through xlPyramidCol or equals
            /// one of the listed types, then sets accepted types to xlColumnClustered. On later
            /// versions nothing is recorded and the chart is left untouched.
            /// </summary>
            public CSwitch2003ChartType(_Chart spChart)
            {
                if (FPMXlGlobals.OfficeVersion <= 11)
                {
                    m_spChart = spChart;
                    m_chartType = spChart.ChartType;
                    m_bValidType = false;
                    if ((m_chartType >= XlChartType.xlColumnClustered && m_chartType <= XlChartType.xlPyramidCol) ||
                            (m_chartType == XlChartType.xlArea ||
                            m_chartType == XlChartType.xlLine ||
                            m_chartType == XlChartType.xlPie ||
                            m_chartType == XlChartType.xl3DArea ||
                            m_chartType == XlChartType.xl3DColumn ||
                            m_chartType == XlChartType.xl3DLine ||
                            m_chartType == XlChartType.xl3DPie ||
                            m_chartType == XlChartType.xlDoughnut ||
                            m_chartType == XlChartType.xlRadar ||
                            m_chartType == XlChartType.xlXYScatter))
                    {
                        m_bValidType = true;
                    }
                    // A chart that is already clustered column is not written to here, and Restore
                    // skips it too, so its type is never changed.
                    if (m_bValidType == true && m_chartType != XlChartType.xlColumnClustered)
                    {
                        spChart.ChartType = XlChartType.xlColumnClustered;
                    }
                }
            }

            /// <summary>
            /// Writes the recorded type back once the series work on the chart is done. Errors are
            /// swallowed so the caller's loop over other charts can go on. SuppressFinalize then
            /// stops the finalizer from writing the type a second time.
            /// </summary>
            public void Restore()
            {
                if (FPMXlGlobals.OfficeVersion <= 11)
                {
                    try
                    {
                        if (m_bValidType == true && m_chartType != XlChartType.xlColumnClustered)
                        {
                            m_spChart.ChartType = m_chartType;
                        }
                    }
                    catch (Exception)
                    {
                        // don't throw an exception upstream, to allow charts processing for other charts
                        // in the workbook to complete
                    }
                }
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Fallback revert for when Restore was never reached, for example because an exception
            /// in Init skipped it. It runs on the .NET finalizer thread at a time the code does not
            /// control.
            /// </summary>
            ~CSwitch2003ChartType()
            {
                if (FPMXlGlobals.OfficeVersion <= 11)
                {
                    try
                    {
                        if (m_bValidType == true && m_chartType != XlChartType.xlColumnClustered)
                        {
                            m_spChart.ChartType = m_chartType;
                        }
                    }
                    catch (Exception)
                    {
                        // don't throw an exception upstream, to allow charts processing for other charts
                        // in the workbook to complete
                    }
                }
            }
        }

        public ChartObject()
        {
            // Starts with an empty list, so HasCharts is false until an Init overload stores a
            // chart.
            m_chartCollection = new List<ChartObjectHelper>();
        }

        /// <summary>
        /// Drops the stored helpers and the separator, each in its own try block so one failure
        /// does not stop the other.
        /// </summary>
        ~ChartObject()
        {
            try
            {
                m_chartCollection.Clear();
            }
            catch (Exception)
            {
                // don't throw an exception upstream, to allow charts processing for other charts
                // in the workbook to complete
            }
            try
            {
                m_separator = string.Empty;
            }
            catch (Exception)
            {
                // don't throw an exception upstream, to allow charts processing for other charts
                // in the workbook to complete
            }
        }

        /// <summary>
        /// Reads xlListSeparator from the running Excel instance; it depends on regional settings,
        /// for example "," or ";". The value is stored in m_separator and returned. Any failure,
        /// including having no Excel application, is logged and returns null.
        /// </summary>
        protected string GetSeparator()
        {
            try
            {
                _Application spExcel = OfficeApplicationManager.GetExcelApplication();
                if (spExcel == null)
                {
                    throw new Exception("m_separator failure in Excel");
                }

                m_separator = spExcel.get_International(XlApplicationInternational.xlListSeparator) as string;
                return m_separator;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the first stored formula up to and including its first '('; for example,
        /// "=SERIES(S!$A$2,...)" gives "=SERIES(". The result is cached in m_seriesHdr. With no
        /// stored charts, or an empty formulas list where First throws, the error is logged and
        /// null is returned.
        /// </summary>
        protected string GetSeriesHdr()
        {
            try
            {
                if (string.IsNullOrEmpty(m_seriesHdr))
                {
                    if (m_chartCollection.Count == 0 || string.IsNullOrEmpty(m_chartCollection.First<ChartObjectHelper>().formulas.First<string>()))
                    {
                        throw new Exception("Error in GetSeriesHdr");
                    }

                    string sFormula = m_chartCollection.First<ChartObjectHelper>().formulas.First<string>();
                    if (sFormula == string.Empty)
                    {
                        throw new Exception("Error in GetSeriesHdr");
                    }

                    // With no '(' in the formula, IndexOf gives -1, the length becomes 0 and the
                    // header is empty, which the next check rejects.
                    m_seriesHdr = sFormula.Substring(0, sFormula.IndexOf('(') + 1);
                    if (m_seriesHdr == string.Empty)
                    {
                        throw new Exception("Error in GetSeriesHdr");
                    }
                }

                return m_seriesHdr;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return null;
            }
        }

        /// <summary>
        /// Splits the reference text on a literal comma and hands each piece to a RangeBuilder for
        /// wsk, which returns the combined range. Any exception is logged and returns null, and
        /// callers treat null as failure.
        /// </summary>
        protected Range GetRange(Worksheet wsk, string RangeInfo)
        {
            try
            {
                char[] delimiter = { ',' };
                string[] parts = RangeInfo.Split(delimiter);

                List<string> rangeBuilderInput = new List<string>(parts);
                RangeBuilder rBuilder = new RangeBuilder(wsk);

                foreach (string rangeBuilderInputStr in rangeBuilderInput)
                {
                    rBuilder.AddRange(rangeBuilderInputStr);
                }

                return rBuilder.GetRange();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return null;
            }
        }
        
        /// <summary>
        /// Returns the chart at a 1-based position among the sheet's chart objects, or null after
        /// logging when the sheet is missing or the index is 0 or past Count.
        /// </summary>
        protected _Chart GetChart(Worksheet wsk, ushort index)
        {
            try
            {
                if (wsk == null)
                {
                    throw new Exception("Error in GetChart");
                }

                // index is unsigned, so this rejects only 0.
                if (index <= 0)
                {
                    throw new Exception("Error in GetChart");
                }

                //get all the chart objects
                ChartObjects spChartObjects = (ChartObjects)wsk.ChartObjects(Type.Missing);
                if (spChartObjects == null)
                {
                    throw new Exception("Error in GetChart");
                }

                int count = spChartObjects.Count;
                if (index < 1 || index > count)
                {
                    throw new Exception("Error in GetChart");
                }

                Microsoft.Office.Interop.Excel.ChartObject spChartObject = (Microsoft.Office.Interop.Excel.ChartObject)spChartObjects.Item(index);
                if (spChartObject == null)
                {
                    throw new Exception("Error in GetChart");
                }

                _Chart spChart = spChartObject.Chart;
                if (spChart == null)
                {
                    throw new Exception("Error in GetChart");
                }

                return spChart;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return null;
            }
        }

        /// <summary>
        /// Writes the overlap of rect and axisRect into resultRect. Each edge is taken from
        /// whichever rectangle has that edge inside the other's span; an edge with no match keeps
        /// the caller's value. Example: rect (2,3,5,8) and axisRect (4,1,10,6) give left 4, right
        /// 5, top 3, bottom 6, and return true.
        /// </summary>
        protected bool IntersectRect(RECT rect, RECT axisRect, ref RECT resultRect)
        {
            //x-cordinates found greater than zero
            //if corners of rect are in axisrect
            if (rect.left >= axisRect.left && rect.left <= axisRect.right)
            {
                resultRect.left = rect.left;
            }
            if (axisRect.left >= rect.left && axisRect.left <= rect.right)
            {
                resultRect.left = axisRect.left;
            }
            if (rect.right >= axisRect.left && rect.right <= axisRect.right)
            {
                resultRect.right = rect.right;
            }
            if (axisRect.right >= rect.left && axisRect.right <= rect.right)
            {
                resultRect.right = axisRect.right;
            }
            if (rect.top >= axisRect.top && rect.top <= axisRect.bottom)
            {
                resultRect.top = rect.top;
            }
            if (axisRect.top >= rect.top && axisRect.top <= rect.bottom)
            {
                resultRect.top = axisRect.top;
            }
            if (rect.bottom >= axisRect.top && rect.bottom <= axisRect.bottom)
            {
                resultRect.bottom = rect.bottom;
            }
            if (axisRect.bottom >= rect.top && axisRect.bottom <= rect.bottom)
            {
                resultRect.bottom = axisRect.bottom;
            }
            // Reports no overlap. For disjoint rectangles no edge is set, so the caller's zero
            // left or top fails the < 1 test. Inverted edges fail the bottom < top or right < left
            // test.
            if (resultRect.bottom < resultRect.top || resultRect.right < resultRect.left || resultRect.left < 1 || resultRect.top < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds "sheet!topLeft:bottomRight" from the addresses Cell.GetAddress gives for the
        /// (row, col) corners. The sheet name is used exactly as passed; UpdateChart_Axes passes it
        /// already quoted. Bad input is logged and returns an empty string.
        /// </summary>
        protected string CreateRangeInfo(string pSheetName, uint top, uint left, uint bottom, uint right)
        {
            try
            {
                if (String.IsNullOrEmpty(pSheetName))
                {
                    throw new Exception("Error in CreateRangeInfo");
                }

                // Row and column must be at least 1 and the box must not be inverted. A single
                // cell, with top equal to bottom and left equal to right, is allowed.
                if (top <= 0 || bottom < top || left <= 0 || right < left)
                {
                    throw new Exception("Error in CreateRangeInfo");
                }

                string sTopStr = new Cell((int)top, (int)left).GetAddress();
                string sBottomStr = new Cell((int)bottom, (int)right).GetAddress();
                StringBuilder csRange = new StringBuilder(1024);
                //use fill and resize to change capacity
                csRange.Append(pSheetName);
                csRange.Append("!");
                csRange.Append(sTopStr);
                csRange.Append(":");
                csRange.Append(sBottomStr);
                return csRange.ToString();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes every series in the collection. It returns S_OK only if the collection ends up
        /// empty, and -1 otherwise or on a null collection.
        /// </summary>
        public long ClearSeriesCollection(SeriesCollection SeriesColl)
        {
            try
            {
                if (SeriesColl == null)
                {
                    throw new Exception("Error in ClearSeriesCollection");
                }

                long count = SeriesColl.Count;
                // Count is read once and Item(1) is deleted that many times, because each deletion
                // moves the remaining series down one place. With 3 series, three deletions of
                // item 1 empty the collection, whereas deleting items 1, 2, 3 would run past the
                // end.
                for (int i = 1; i <= count; i++)
                {
                    Series spSeries = (Series)SeriesColl.Item(1);
                    if (spSeries == null)
                    {
                        throw new Exception("Error in ClearSeriesCollection");
                    }
                    // A failed Delete is only logged; the count check after the loop decides the
                    // result.
                    try
                    {
                        spSeries.Delete();
                    }
                    catch (Exception ex)
                    {
                        LogTraceHelper.Error(LoggingCategory.Charts, ex);
                    }
                }

                count = SeriesColl.Count;
                if (count != 0)
                {
                    throw new Exception("Error in ClearSeriesCollection");
                }
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return -1;
            }
        }

        /// <summary>
        /// For every stored helper, empties that chart's series on the given worksheet and
        /// recreates one series per saved FormulaLocal, in the saved order. The stored chartIndex
        /// values must still match the chart positions on that sheet. Failures are logged and the
        /// method still returns S_OK.
        /// </summary>
        public long RestoreSeriesCollection(Worksheet Worksheet)
        {
            try
            {
                foreach (ChartObjectHelper chartObjectHelper in m_chartCollection)
                {
                    if (chartObjectHelper != null)
                    {
                        chartObjectHelper.restore = false;
                        //get all the chart objects
                        ChartObjects spChartObjects = (ChartObjects)Worksheet.ChartObjects(Type.Missing);
                        if (spChartObjects == null)
                        {
                            throw new Exception("Error in RestoreSeriesCollection");
                        }

                        // This lookup only confirms that a chart object exists at the stored
                        // position; the chart itself is fetched again through GetChart.
                        Microsoft.Office.Interop.Excel.ChartObject spChartObject = (Microsoft.Office.Interop.Excel.ChartObject)spChartObjects.Item(chartObjectHelper.chartIndex);
                        if (spChartObject == null)
                        {
                            throw new Exception("Error in RestoreSeriesCollection");
                        }

                        Chart spChart = (Chart)GetChart(Worksheet, (ushort)chartObjectHelper.chartIndex);
                        if (spChart == null)
                        {
                            throw new Exception("Error in RestoreSeriesCollection");
                        }

                        SeriesCollection SeriesColl = (SeriesCollection)spChart.SeriesCollection(Type.Missing);
                        if (SeriesColl == null)
                        {
                            throw new Exception("Error in RestoreSeriesCollection");
                        }

                        long lStatus = ClearSeriesCollection(SeriesColl);
                        if (lStatus < 0)
                        {
                            throw new Exception("Error in RestoreSeriesCollection");
                        }
                        //msdn online says to clear it twice
                        lStatus = ClearSeriesCollection(SeriesColl);
                        if (lStatus < 0)
                        {
                            throw new Exception("Error in RestoreSeriesCollection");
                        }

                        foreach (string formula in chartObjectHelper.formulas)
                        {
                            // Series are appended in the order of the formulas list, so the plot
                            // order follows that list.
                            Series spSeries = SeriesColl.NewSeries();
                            if (spSeries == null)
                            {
                                throw new Exception("Error in RestoreSeriesCollection");
                            }
                            spSeries.FormulaLocal = formula;
                        }
                    }
                }
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }

        /// <summary>
        /// Splits every series formula of one chart into name, category and value references and
        /// fills the helper's nameRange, categoryRange and formulas. It returns S_IGNORE for a
        /// chart it cannot map, -1 on error and S_OK otherwise. The helper must be new, with both
        /// ranges empty.
        /// </summary>
        protected long ProcessSeriesCollection(string pSheetName, SeriesCollection pSeriesCollection, ref ChartObjectHelper chartObjectHelper)
        {
            try
            {
                if (string.IsNullOrEmpty(pSheetName) || pSheetName.Length <= 0)
                {
                    throw new Exception("Error in ProcessSeriesCollection");
                }

                SeriesCollection spSeriesColl = pSeriesCollection;
                if (spSeriesColl == null)
                {
                    throw new Exception("Error in ProcessSeriesCollection");
                }

                if (!String.IsNullOrEmpty(chartObjectHelper.nameRange))
                {
                    throw new Exception("Error in ProcessSeriesCollection");
                }

                if (!string.IsNullOrEmpty(chartObjectHelper.categoryRange))
                {
                    throw new Exception("Error in ProcessSeriesCollection");
                }

                // The separator is read fresh from Excel because the formulas are in local syntax
                // and split on it.
                string m_separator = GetSeparator();
                if (m_separator == string.Empty || m_separator.Length < 1)
                {
                    throw new Exception("Error in ProcessSeriesCollection");
                }

                //loop through all series
                long count = spSeriesColl.Count;
                for (int i = 1; i <= count; i++)
                {
                    Series spSeries = spSeriesColl.Item(i);
                    if (spSeries == null)
                    {
                        throw new Exception("Error in ProcessSeriesCollection");
                    }

                    //get the series formula
                    string sFormula = spSeries.FormulaLocal;
                    StringBuilder csDelim = new StringBuilder(")");
                    csDelim.Append(m_separator);

                    //we handle only series with 3 arguments
                    bool bMatch = sFormula.IndexOf(csDelim.ToString()) != -1;
                    if (bMatch)
                    {
                        return S_IGNORE;
                    }

                    //find the 3 components of the formula
                    long firstPos = sFormula.IndexOf("(");
                    long secondPos = sFormula.IndexOf(m_separator);
                    long thirdPos = secondPos + 1;
                    long forthPos = sFormula.IndexOf(m_separator, (int)thirdPos);
                    long fifthPos = forthPos + 1;
                    long sixthPos = sFormula.IndexOf(m_separator, (int)fifthPos);

                    //parse the components
                    string nameFormula = sFormula.Substring((int)firstPos + 1, (int)secondPos - (int)firstPos - 1);
                    string categoryFormula = sFormula.Substring((int)thirdPos, (int)forthPos - (int)thirdPos);
                    string valueFormula = sFormula.Substring((int)fifthPos, (int)sixthPos - (int)fifthPos);

                    // Names from later series are joined with the separator. After two series the
                    // text is, for example, "S!$A$2,S!$A$3".
                    if (chartObjectHelper.nameRange != string.Empty)
                    {
                        chartObjectHelper.nameRange += m_separator;
                    }

                    chartObjectHelper.nameRange += nameFormula;
                    // A category is appended only when none is stored yet, or when the stored
                    // text's leading part, as long as the new category, differs from it
                    // case-insensitively. Two series that share "S!$B$1:$D$1" store it once.
                    if ((chartObjectHelper.categoryRange == string.Empty) ||
                        ((chartObjectHelper.categoryRange != string.Empty) && (string.Compare(chartObjectHelper.categoryRange.Substring(0, categoryFormula.Length).ToUpper(), categoryFormula.Substring(0, categoryFormula.Length).ToUpper()) != 0)))
                    {
                        if (chartObjectHelper.categoryRange != string.Empty)
                        {
                            chartObjectHelper.categoryRange += m_separator;
                        }
                        chartObjectHelper.categoryRange += categoryFormula;
                    }
                    // The formula is recorded before the sheet check, so an ignored chart keeps
                    // the formulas read so far. Init then discards that helper anyway.
                    chartObjectHelper.formulas.Add(sFormula);

                    // indexOf() will return -1 in case of illegal reference
                    int index = valueFormula.IndexOf(pSheetName);
                    // We ignore all non safe charts
                    if (index < 0)
                    {
                        return S_IGNORE;
                    }
                }
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return -1;
            }
        }

        /// <summary>
        /// Computes the bounding box of each range by taking the minimum and maximum row and column
        /// over its cells. The results go into the helper's down-axis and across-axis corners.
        /// </summary>
        protected long ProcessAxesAreas(Range pDownAxis, Range pAcrossAxis, ChartObjectHelper chartObjectHelper)
        {
            try
            {
                //we need to gather information about the leftmost axis
                long lAxisLeftTopRow = int.MaxValue;
                long lAxisLeftTopCol = int.MaxValue;
                long lAxisLeftBottomRow = 0;
                long lAxisLeftBottomCol = 0;
                //loop through the axis left's area
                foreach (Range spAxisLeftCell in pDownAxis.Cells)
                {
                    // get the values from the current cell
                    long lRowIndex = spAxisLeftCell.Row;
                    long lColIndex = spAxisLeftCell.Column;
                    if (lRowIndex < lAxisLeftTopRow)
                    {
                        lAxisLeftTopRow = lRowIndex;
                    }
                    if (lRowIndex > lAxisLeftBottomRow)
                    {
                        lAxisLeftBottomRow = lRowIndex;
                    }
                    if (lColIndex < lAxisLeftTopCol)
                    {
                        lAxisLeftTopCol = lColIndex;
                    }
                    if (lColIndex > lAxisLeftBottomCol)
                    {
                        lAxisLeftBottomCol = lColIndex;
                    }
                }

                // The top-left corner is built from the minimums and the bottom-right from the
                // maximums, each in (row, col) order.
                chartObjectHelper.downAxisTopLeft = new Cell((int)lAxisLeftTopRow, (int)lAxisLeftTopCol);
                chartObjectHelper.downAxisBottomRight  = new Cell((int)lAxisLeftBottomRow, (int)lAxisLeftBottomCol);
                if (chartObjectHelper.downAxisTopLeft.IsValid() == false)
                {
                    throw new Exception("Error in ProcessAxesAreas");
                }
                if (chartObjectHelper.downAxisBottomRight.IsValid() == false)
                {
                    throw new Exception("Error in ProcessAxesAreas");
                }

                //we need to gather information about the left row axis
                long lAxisTopTopRow = int.MaxValue;
                long lAxisTopTopCol = int.MaxValue;
                long lAxisTopBottomRow = 0;
                long lAxisTopBottomCol = 0;
                //loop through the row axis's area
                foreach (Range spAxisTopCell in pAcrossAxis.Cells)
                {
                    // get the values from the current cell
                    long lRowIndex = spAxisTopCell.Row;
                    long lColIndex = spAxisTopCell.Column;
                    if (lRowIndex < lAxisTopTopRow)
                    {
                        lAxisTopTopRow = lRowIndex;
                    }
                    if (lRowIndex > lAxisTopBottomRow)
                    {
                        lAxisTopBottomRow = lRowIndex;
                    }
                    if (lColIndex < lAxisTopTopCol)
                    {
                        lAxisTopTopCol = lColIndex;
                    }
                    if (lColIndex > lAxisTopBottomCol)
                    {
                        lAxisTopBottomCol = lColIndex;
                    }
                }

                chartObjectHelper.acrossAxisTopLeft = new Cell((int)lAxisTopTopRow, (int)lAxisTopTopCol);
                chartObjectHelper.acrossAxisBottomRight = new Cell((int)lAxisTopBottomRow, (int)lAxisTopBottomCol);
                if (chartObjectHelper.acrossAxisTopLeft.IsValid() == false)
                {
                    throw new Exception("Error in ProcessAxesAreas");
                }
                if (chartObjectHelper.acrossAxisBottomRight.IsValid() == false)
                {
                    throw new Exception("Error in ProcessAxesAreas");
                }
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }

        /*
         * To determine down axis (who's left corners correspond to series categories) and
         * across axis, we compare the locations of the series name and series category areas
         * either one who's above the other is the down axis, the other one the across axis
         */
        // Processes the chart object helper.
        protected long ProcessChartObjectHelper(Worksheet pWorksheet, ref ChartObjectHelper chartObjectHelper)
        {
            // Decides which parsed range is the down axis and which is the across axis, records
            // the orientation in rowCol, and passes both ranges to ProcessAxesAreas. The helper
            // must already hold nameRange and categoryRange from ProcessSeriesCollection.
            try
            {
                Worksheet spWorksheet = pWorksheet;
                if (spWorksheet == null)
                {
                    throw new Exception("Error in ProcessChartObjectHelper");
                }

                if (String.IsNullOrEmpty(chartObjectHelper.nameRange))
                {
                    throw new Exception("Error in ProcessChartObjectHelper");
                }

                if (String.IsNullOrEmpty(chartObjectHelper.categoryRange))
                {
                    throw new Exception("Error in ProcessChartObjectHelper");
                }

                // create ranges based on these addresses
                Range upperRange = GetRange(spWorksheet, chartObjectHelper.nameRange);
                Range lowerRange = GetRange(spWorksheet, chartObjectHelper.categoryRange);
                if (upperRange == null || lowerRange == null)
                {
                    throw new Exception("Error in ProcessChartObjectHelper");
                }

                //gather info about the columns associated with the two ranges
                long lRow0 = upperRange.Row;
                long lRow1 = lowerRange.Row;

                //the top range should be the axis ranges, if not swap
                if (lRow0 > lRow1)
                {
                    chartObjectHelper.rowCol = XlRowCol.xlRows;

                    //we now know which is the down axis area, compare its corners with the corners of the
                    //current report down axis area
                    long lCol0 = upperRange.Column;
                    long lCol1 = lowerRange.Column;
                    chartObjectHelper.normalDownAxis = (lCol0 < lCol1);

                    // ProcessAxesAreas takes the down axis first, so the names go first here.
                    long lStatus = ProcessAxesAreas(upperRange, lowerRange, chartObjectHelper);
                    if (lStatus < 0)
                    {
                        throw new Exception("Error in ProcessChartObjectHelper");
                    }
                }
                else //swap the areas
                {
                    // Names on the same row as the categories or above them, such as names B1:D1
                    // and categories A2:A4, give xlColumns. The categories are then the down axis
                    // and go first in the call below.
                    chartObjectHelper.rowCol = XlRowCol.xlColumns;

                    //we now know which is the down axis area, compare its corners with the corners of the
                    //current report down axis area
                    long lCol0 = upperRange.Column;
                    long lCol1 = lowerRange.Column;
                    chartObjectHelper.normalDownAxis = (lCol1 < lCol0);

                    long lStatus = ProcessAxesAreas(lowerRange, upperRange, chartObjectHelper);
                    if (lStatus < 0)
                    {
                        throw new Exception("Error in ProcessChartObjectHelper");
                    }
                }
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }


        // Gets the clear range.
        private long GetClearRange(IDynamicReport pOrigReport, ref Cell topLeft, ref Cell bottomRight)
        {
            // Gives the original report's down-axis area as topLeft and the cell Height-1 rows
            // below and Width-1 columns to the right. Example: TopLeft (5,2), Height 10 and Width
            // 3 give bottom-right (14,4).
            try
            {
                if (pOrigReport.DownAxis.Height > 0 && pOrigReport.DownAxis.Height != pOrigReport.DownAxis.Height)
                {
                    if (pOrigReport.DownAxis.ResultMembers.Count == 0)
                    {
                        uint lRight = (uint)Math.Min(pOrigReport.DownAxis.TopLeft.GetCol() + pOrigReport.DownAxis.Width - 1, Cell.MaxCols256());
                        uint lBottom = (uint)Math.Min(pOrigReport.DownAxis.TopLeft.GetRow() + pOrigReport.DownAxis.Height - 1, Cell.MaxCols256());
                        topLeft = pOrigReport.DownAxis.TopLeft;
                        bottomRight = new Cell((int)lBottom, (int)lRight);
                        return S_OK;
                    }
                    else
                    {
                        topLeft = pOrigReport.DownAxis.TopLeft;
                        bottomRight = new Cell(topLeft.GetRow() + pOrigReport.DownAxis.Height - 1, topLeft.GetCol() + pOrigReport.DownAxis.Width - 1);
                        return S_OK;
                    }
                }
                else
                {
                    topLeft = pOrigReport.DownAxis.TopLeft;
                    bottomRight = new Cell(pOrigReport.DownAxis.TopLeft.GetRow() + pOrigReport.DownAxis.Height - 1,
                                            pOrigReport.DownAxis.TopLeft.GetCol() + pOrigReport.DownAxis.Width - 1);
                    return S_OK;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }


        // Updates the chart axes.
        protected long UpdateChart_Axes(ChartObjectHelper chartObjectHelper, Worksheet pWorksheet, RECT downAxisRect, RECT acrossAxisRect)
        {
            // Replaces all series of one stored chart with series built from the report's current
            // down-axis and across-axis rectangles. Both rectangles must have positive rows and
            // columns and must not be inverted. On success the chart's restore flag is cleared.
            try
            {
                Worksheet spWorksheet = pWorksheet;
                if (spWorksheet == null)
                {
                    throw new Exception("Error in UpdateChart_Axes");
                }

                if (downAxisRect.left <= 0 || downAxisRect.right < downAxisRect.left || downAxisRect.top <= 0 || downAxisRect.bottom < downAxisRect.top)
                {
                    throw new Exception("Error in UpdateChart_Axes");
                }

                if (acrossAxisRect.left <= 0 || acrossAxisRect.right < acrossAxisRect.left || acrossAxisRect.top <= 0 || acrossAxisRect.bottom < acrossAxisRect.top)
                {
                    throw new Exception("Error in UpdateChart_Axes");
                }

                //get interface for slicer chart
                _Chart spChart = GetChart(spWorksheet, (ushort)chartObjectHelper.chartIndex);
                if (spChart == null)
                {
                    throw new Exception("Error in UpdateChart_Axes");
                }

                //get all the series of the chart
                SeriesCollection spSeriesColl = (SeriesCollection)spChart.SeriesCollection(Type.Missing);
                if (spSeriesColl == null)
                {
                    throw new Exception("Error in UpdateChart_Axes");
                }

                //clear the series collection
                long lStatus = ClearSeriesCollection(spSeriesColl);
                if (lStatus < 0)
                {
                    throw new Exception("Error in UpdateChart_Axes");
                }

                //build sheet name portion of address line
                StringBuilder sheetString = new StringBuilder("'");
                sheetString.Append(spWorksheet.Name);
                sheetString.Append("'");
                string bstrSheetName = sheetString.ToString();

                // One series per down-axis row. Example: down rect columns 1..1 and rows 2..4,
                // across rect columns 2..4 and row 1. This gives three series; for row 3 the name
                // is cell (3,1), the values are (3,2):(3,4), the categories are (1,2):(1,4) and
                // the index is 2.
                if (chartObjectHelper.rowCol == XlRowCol.xlRows)
                {
                    //loop through each row of the report
                    for (uint lRowIndex = (uint)downAxisRect.top; lRowIndex <= (uint)downAxisRect.bottom; lRowIndex++ )
                    {
                        //get our new series
                        Series spSeries = spSeriesColl.NewSeries();
                        if (spSeries == null)
                        {
                            throw new Exception("Error in UpdateChart_Axes");
                        }

                        //build the range strings
                        string bstrDown = CreateRangeInfo(bstrSheetName, lRowIndex, (uint)downAxisRect.left, lRowIndex, (uint)downAxisRect.right);
                        string bstrValue = CreateRangeInfo(bstrSheetName, lRowIndex, (uint)acrossAxisRect.left, lRowIndex, (uint)acrossAxisRect.right);
                        string bstrAcross = CreateRangeInfo(bstrSheetName, (uint)acrossAxisRect.top, (uint)acrossAxisRect.left, (uint)acrossAxisRect.bottom, (uint)acrossAxisRect.right);

                        //do the work
                        if (FPMXlGlobals.OfficeVersion <= 11)
                        {
                            StringBuilder bstrFormula = new StringBuilder(GetSeriesHdr());
                            bstrFormula.Append(bstrDown);
                            bstrFormula.Append(GetSeparator());
                            bstrFormula.Append(" ");
                            bstrFormula.Append(bstrAcross);
                            bstrFormula.Append(GetSeparator());
                            bstrFormula.Append(" ");
                            bstrFormula.Append(bstrValue);
                            bstrFormula.Append(GetSeparator());
                            bstrFormula.Append(" ");
                            // 1-based plot order counted from the top of the down axis: row 3 with
                            // top 2 gives 2.
                            int seriesIndex = (int)lRowIndex - downAxisRect.top + 1;
                            bstrFormula.Append(seriesIndex);
                            bstrFormula.Append(")");

                            spSeries.FormulaLocal = bstrFormula.ToString();
                        }
                        else
                        {
                            // On later versions the references are assigned one by one, each with
                            // a leading "=", instead of as a single formula.
                            bstrDown = "=" + bstrDown;
                            bstrValue = "=" + bstrValue;
                            bstrAcross = "=" + bstrAcross;
                            spSeries.Name = bstrDown;
                            spSeries.Values = bstrValue;
                            spSeries.XValues = bstrAcross;
                        }
                    }
                }
                else if (chartObjectHelper.rowCol == XlRowCol.xlColumns)
                {
                    //loop through each column of the report
                    for (uint lColIndex = (uint)acrossAxisRect.left; lColIndex <= (uint)acrossAxisRect.right; lColIndex++)
                    {
                        //get our new series
                        Series spSeries = spSeriesColl.NewSeries();
                        if (spSeries == null)
                        {
                            throw new Exception("Error in UpdateChart_Axes");
                        }

                        //build the range strings
                        string bstrDown = CreateRangeInfo(bstrSheetName, (uint)acrossAxisRect.top, lColIndex, (uint)acrossAxisRect.bottom, lColIndex);
                        string bstrValue = CreateRangeInfo(bstrSheetName, (uint)downAxisRect.top, lColIndex, (uint)downAxisRect.bottom, lColIndex);
                        string bstrAcross = CreateRangeInfo(bstrSheetName, (uint)downAxisRect.top, (uint)downAxisRect.left, (uint)downAxisRect.bottom, (uint)downAxisRect.right);

                        //do the work
                        if (FPMXlGlobals.OfficeVersion <= 11)
                        {
                            string bstrFormula = GetSeriesHdr();
                            bstrFormula += bstrDown;
                            bstrFormula += GetSeparator();
                            bstrFormula += " ";
                            bstrFormula += bstrAcross;
                            bstrFormula += GetSeparator();
                            bstrFormula += " ";
                            bstrFormula += bstrValue;
                            bstrFormula += GetSeparator();
                            bstrFormula += " ";
                            // 1-based plot order counted from the left edge of the across axis.
                            long lSeriesIndex = (int)lColIndex - acrossAxisRect.left + 1;
                            bstrFormula += lSeriesIndex.ToString();
                            bstrFormula += ")";

                            spSeries.FormulaLocal = bstrFormula.ToString();
                        }
                        else
                        {
                            bstrDown = "=" + bstrDown;
                            bstrValue = "=" + bstrValue;
                            bstrAcross = "=" + bstrAcross;
                            spSeries.Name = bstrDown;
                            spSeries.Values = bstrValue;
                            spSeries.XValues = bstrAcross;
                        }
                    }
                }
                else
                {
                    throw new Exception("Error in UpdateChart_Axes");
                }
                chartObjectHelper.restore = false;
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }

        /*
         * Initialize
         * Go through the charts on this worksheet, looking for ones that intersect the given
         * range address. This function is used only when a report is being drawn for the first
         * time.
         */
        public long Init(IDynamicReport pOrigReport)
        {
            // The pass needs the active workbook's active sheet to be a worksheet. Every chart
            // that passes the lock, protection and type filters is parsed; it is kept only if its
            // down-axis box overlaps the report's down area or its across-axis box overlaps the
            // report's across area. Any exception ends the whole pass; it is logged and returns
            // S_OK.
            try
            {
                Worksheet spWorksheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                if (spWorksheet == null)
                {
                    throw new Exception("Error in Init");
                }

                // The worksheet is checked before the report, so with no report the result is
                // S_IGNORE without scanning any chart.
                if (pOrigReport == null)
                {
                    return S_IGNORE;
                }

                // ---
                // Main routine starts here
                //
                // Enumerate all the chart objects
                //
                // get an interface for the spreadsheet ChartObjects collection
                ChartObjects spChartObjects = (ChartObjects)spWorksheet.ChartObjects(Type.Missing);
                if (spChartObjects == null)
                {
                    return S_OK;
                }

                // The sheet name is the text that ProcessSeriesCollection looks for in each value
                // reference.
                string sSheetName = spWorksheet.Name;
                if (String.IsNullOrEmpty(sSheetName))
                {
                    throw new Exception("Error in Init");
                }

                //process all the chart objects
                long lcount = spChartObjects.Count;
                // Chart objects are 1-based, and lIndex is the value later stored as chartIndex.
                for (long lIndex = 1; lIndex <= lcount; lIndex++)
                {
                    //get an interface to the chart object
                    Microsoft.Office.Interop.Excel.ChartObject spChartObject = (Microsoft.Office.Interop.Excel.ChartObject)spChartObjects.Item(lIndex);
                    if (spChartObject == null)
                    {
                        throw new Exception("Error in Init");
                    }

                    //is the chart object locked?
                    bool bLocked = spChartObject.Locked;
                    // Locked charts are skipped unless the AlwaysAutoUpdateCharts preference is
                    // set.
                    if (!bLocked || UserPreferenceHelperBase.AlwaysAutoUpdateCharts)
                    {
                        //get an interface to the chart object's
                        _Chart spChart = spChartObject.Chart;
                        if (spChart == null)
                        {
                            throw new Exception("Error in Init");
                        }

                        // Charts whose data is protected are never read or changed.
                        bool isProtectData = spChart.ProtectData;
                        if (!isProtectData)
                        {
                            //check to see if the chart has axis
                            object HasAxis = spChart.get_HasAxis(1, 2);
                            if (!(HasAxis.Equals("true") || HasAxis.Equals("false")))
                            {
                                // On OfficeVersion 11 or lower, this filter matches the type set
                                // CSwitch2003ChartType accepts. The continue happens before any
                                // switch, so a skipped chart keeps its type.
                                if (FPMXlGlobals.OfficeVersion <= 11)
                                {
                                    //This check is not required for excel < 2007 as
                                    //we are using formula based series. Since the
                                    //series processing is same across all types of charts
                                    //we enable the seriesCollection operation on Pie, Donut,
                                    //Bar, Column charts too
                                    XlChartType chartType = spChart.ChartType;

                                    if (!(chartType >= XlChartType.xlColumnClustered && chartType <= XlChartType.xlPyramidCol))
                                    {
                                        if (!(chartType == XlChartType.xlArea ||
                                            chartType == XlChartType.xlLine ||
                                            chartType == XlChartType.xlPie ||
                                            chartType == XlChartType.xl3DArea ||
                                            chartType == XlChartType.xl3DColumn ||
                                            chartType == XlChartType.xl3DLine ||
                                            chartType == XlChartType.xl3DPie ||
                                            chartType == XlChartType.xlDoughnut ||
                                            chartType == XlChartType.xlRadar ||
                                            chartType == XlChartType.xlXYScatter))
                                        {
                                            continue;
                                        }
                                    }
                                }

                                // Get the Series Collection. 
                                SeriesCollection spSeriesColl = (SeriesCollection)spChart.SeriesCollection(Type.Missing);
                                if (spSeriesColl == null)
                                {
                                    throw new Exception("Error in Init");
                                }

                                // --
                                // Create this local variable just for the sake of doing 
                                // a temporary chart-type switch. At the end of processing, the 
                                // original chart-type is set back.
                                //
                                // This logic is needed because in Excel 2003, the "Series.FormulaLocal" 
                                // property is set to a wrong value, unless the newly created 
                                // series if of certain chart type. Therefore, we temporary change 
                                // the chart type to the one that works (clustered column), then restore it 
                                // back to the original type.
                                //
                                CSwitch2003ChartType chartTypeSwitch = new CSwitch2003ChartType(spChart);

                                //create a new helper object
                                ChartObjectHelper chartObjectHelper = new ChartObjectHelper();

                                //process the series collection
                                long lStatus = ProcessSeriesCollection(sSheetName, spSeriesColl, ref chartObjectHelper);
                                if (lStatus < 0)
                                {
                                    throw new Exception("Error in Init");
                                }

                                //if the chart qualifies for further processing, then initialize it
                                if (lStatus != S_IGNORE)
                                {
                                    lStatus = ProcessChartObjectHelper(spWorksheet, ref chartObjectHelper);
                                    if (lStatus < 0)
                                    {
                                        throw new Exception("Error in Init");
                                    }

                                    if (lStatus != S_IGNORE)
                                    {
                                        //store the chart's curent downaxis & across axis information
                                        Cell topLeft = new Cell();
                                        Cell bottomRight = new Cell();
                                        // The report's original down area becomes axisRect and its
                                        // across axis becomes acrossAxisRect. The chart's own
                                        // boxes are tested against these.
                                        lStatus = GetClearRange(pOrigReport, ref topLeft, ref bottomRight);
                                        if (lStatus < 0)
                                        {
                                            throw new Exception("Error in Init");
                                        }

                                        RECT axisRect = new RECT(0, 0, 0, 0);
                                        axisRect.left = topLeft.GetCol();
                                        axisRect.right = bottomRight.GetCol();
                                        axisRect.top = topLeft.GetRow();
                                        axisRect.bottom = bottomRight.GetRow();

                                        RECT acrossAxisRect = new RECT(0, 0, 0, 0);
                                        acrossAxisRect.left = pOrigReport.AcrossAxis.Left;
                                        acrossAxisRect.right = pOrigReport.AcrossAxis.Right;
                                        acrossAxisRect.top = pOrigReport.AcrossAxis.Top;
                                        acrossAxisRect.bottom = pOrigReport.AcrossAxis.Bottom;

                                        RECT rect1 = chartObjectHelper.GetDownAxisRect();
                                        RECT rect2 = chartObjectHelper.GetAcrossAxisRect();

                                        RECT result1 = new RECT(0, 0, 0, 0);
                                        RECT result2 = new RECT(0, 0, 0, 0);

                                        //if the chart has a down axis angthor  across axis then remember it
                                        if (IntersectRect(rect1, axisRect, ref result1) || IntersectRect(rect2, acrossAxisRect, ref result2))
                                        {
                                            chartObjectHelper.chartIndex = (uint)lIndex;
                                            m_chartCollection.Add(chartObjectHelper);
                                        }
                                    }
                                }
                                // Reverts the type after each processed chart. If an exception is
                                // thrown before this point, the revert is left to the finalizer.
                                chartTypeSwitch.Restore();
                            }
                        }
                    }
                }
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }


        /// <summary>
        /// True when at least one chart was stored by either Init overload.
        /// </summary>
        public bool HasCharts()
        {
            if (m_chartCollection != null && m_chartCollection.Count > 0)
            {
                return true;
            }
            return false;
        }

        /*
         * Update
         * Go through the charts on this worksheet, looking for the ones that we have previously
         * remembered about and update their series information.
         */
        public long Update(IDynamicReport dynReport)
        {
            try
            {
                // Does nothing unless the host application is Excel.
                if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.AppType_Excel)
                {
                    return S_IGNORE;
                }

                Worksheet spWorksheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                if (spWorksheet == null)
                {
                    throw new Exception("Error in Update");
                }

                if (dynReport == null)
                {
                    return S_IGNORE;
                }

                // go through the collection
                foreach (ChartObjectHelper chartObjectHelper in m_chartCollection)
                {
                    // get the current location of the report area
                    RECT downAxisRect = new RECT(0, 0, 0, 0);
                    downAxisRect.top = dynReport.DownAxis.Top;
                    downAxisRect.left = dynReport.DownAxis.Left;
                    downAxisRect.right = dynReport.DownAxis.GlobalRight;
                    downAxisRect.bottom = dynReport.DownAxis.GlobalBottom;

                    RECT acrossAxisRect = new RECT(0, 0, 0, 0);
                    acrossAxisRect.top = dynReport.AcrossAxis.Top;
                    acrossAxisRect.left = dynReport.AcrossAxis.Left;
                    acrossAxisRect.right = dynReport.AcrossAxis.GlobalRight;
                    acrossAxisRect.bottom = dynReport.AcrossAxis.GlobalBottom;

                    //update the chart
                    long lStatus = UpdateChart_Axes(chartObjectHelper, spWorksheet, downAxisRect, acrossAxisRect);
                    if (lStatus < 0)
                    {
                        throw new Exception("Error in Update");
                    }
                }
                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }


        public long Init(_Worksheet pWorksheet)
        {
            // Saves the series formulas of every eligible chart on the given sheet, using the same
            // lock, protection and type filters as the report overload. It does no parsing and no
            // overlap test, and marks each saved helper with restore = true. It is meant to pair
            // with RestoreSeriesCollection.
            try
            {
                _Worksheet spWorksheet = pWorksheet;
                if (spWorksheet == null)
                {
                    throw new Exception("Error in GetChart");
                }

                // get an interface for the spreadsheet ChartObjects collection
                ChartObjects spChartObjects = (ChartObjects)spWorksheet.ChartObjects(Type.Missing);
                if (spChartObjects == null)
                {
                    return S_OK;
                }

                //process all the chart objects
                long lcount = spChartObjects.Count;
                for (long lIndex = 1; lIndex <= lcount; lIndex++)
                {
                    //get an interface to the chart object
                    Microsoft.Office.Interop.Excel.ChartObject chartObject = (Microsoft.Office.Interop.Excel.ChartObject)spChartObjects.Item(lIndex);
                    if (chartObject == null)
                    {
                        throw new Exception("Error in GetChart");
                    }

                    //is the chart object locked?
                    bool bLocked = chartObject.Locked;
                    if (!bLocked || UserPreferenceHelperBase.AlwaysAutoUpdateCharts)
                    {
                        //get an interface to the chart object's 
                        _Chart spChart = chartObject.Chart;
                        if (spChart == null)
                        {
                            throw new Exception("Error in GetChart");
                        }

                        bool isProtectData = spChart.ProtectData;
                        if (!isProtectData)
                        {
                            //check to see if the chart has axis
                            object HasAxis = spChart.get_HasAxis(1, 2);
                            if (!(HasAxis.Equals("true") || HasAxis.Equals("false")))
                            {
                                if (FPMXlGlobals.OfficeVersion <= 11)
                                {
                                    XlChartType chartType = spChart.ChartType;

                                    if (!(chartType >= XlChartType.xlColumnClustered && chartType <= XlChartType.xlPyramidCol))
                                    {
                                        if (!(chartType == XlChartType.xlArea ||
                                            chartType == XlChartType.xlLine ||
                                            chartType == XlChartType.xlPie ||
                                            chartType == XlChartType.xl3DArea ||
                                            chartType == XlChartType.xl3DColumn ||
                                            chartType == XlChartType.xl3DLine ||
                                            chartType == XlChartType.xl3DPie ||
                                            chartType == XlChartType.xlDoughnut ||
                                            chartType == XlChartType.xlRadar ||
                                            chartType == XlChartType.xlXYScatter))
                                        {
                                            continue;
                                        }
                                    }
                                }
                                // Get the Series Collection. 
                                SeriesCollection spSeriesColl = (SeriesCollection)spChart.SeriesCollection(Type.Missing);
                                if (spSeriesColl == null)
                                {
                                    throw new Exception("Error in GetChart");
                                }

                                // --
                                // Create this local variable just for the sake of doing 
                                // a temporary chart-type switch. At the end of processing, the 
                                // original chart-type is set back.
                                //
                                // This logic is needed because in Excel 2003, the "Series.FormulaLocal" 
                                // property is set to a wrong value, unless the newly created 
                                // series if of certain chart type. Therefore, we temporary change 
                                // the chart type to the one that works (clustered column), then restore it 
                                // back to the original type.
                                //
                                CSwitch2003ChartType chartTypeSwitch = new CSwitch2003ChartType(spChart);

                                //create a new helper object
                                ChartObjectHelper chartObjectHelper = new ChartObjectHelper();

                                // Formulas are copied in series order, which is the order
                                // RestoreSeriesCollection recreates them in.
                                long seriesCollectionCount = spSeriesColl.Count;
                                for (int i = 1; i <= seriesCollectionCount; i++)
                                {
                                    Series spSeries = spSeriesColl.Item(i);
                                    if (spSeries == null)
                                    {
                                        throw new Exception("Error in GetChart");
                                    }

                                    string formulaString = spSeries.FormulaLocal;
                                    chartObjectHelper.formulas.Add(formulaString);
                                }
                                chartObjectHelper.chartIndex = (uint)lIndex;//1 based index
                                // Inserting at Count appends the helper, so Last on the next line
                                // returns the helper just added.
                                m_chartCollection.Insert(m_chartCollection.Count, chartObjectHelper);
                                m_chartCollection.Last<ChartObjectHelper>().restore = true;
                                chartTypeSwitch.Restore();
                            }
                        }
                    }
                }
                //update
                if (m_chartCollection != null && m_chartCollection.Count > 0)
                {
                    AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());
                }

                return S_OK;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Charts, ex);
                return S_OK;
            }
        }
    }
}
