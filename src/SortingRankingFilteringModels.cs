/*
 * COM automation classes for a report's sorting, filtering and ranking settings, each paired with
 * static converters to the internal business models. ToBusinessModel resolves member names through
 * the OLAP application. It returns null when the input or application is missing or the
 * application lacks the capability. FromBusinessModel maps back and writes member IDs. Filtering
 * splits its criteria into column and row lists using the internal IsRowElement flag, and joins
 * them again on the way back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;

namespace FPMXLClient
{
    #region ISortingCriteria Implementation
    /// <summary>
    /// Exposed to COM with no class interface, so clients reach it only through ISortingCriteria.
    /// </summary>
    [Guid("576F99EB-F68F-4eea-A442-4598FE752949")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [AutomationProxy(true)]
    public class SortingCriteria : ISortingCriteria
    {
        #region ISortingCriteria Members

        /// <summary>
        /// Holds a SORTING_MODE value as an int; the converter casts any int to SORTING_MODE as it
        /// is.
        /// </summary>
        public int Mode
        {
            get;
            set;
        }

        public string[] MemberNames
        {
            get;
            set;
        }

        #endregion
    }
    #endregion

    #region Sorting implementation
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("15B63069-72C4-476b-81E5-0E8C44F1A58C")]
    [AutomationProxy(true)]
    public class Sorting : ISorting
    {
        #region ISorting Members

        public bool Use
        {
            get;
            set;
        }

        public ISortingCriteria[] Criterias
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Hidden from COM, so automation clients see only the properties, while .NET code uses the
        /// converters.
        /// </summary>
        [ComVisible(false)]
        public static SortingInfo ToBusinessModel(Sorting automationModel, IOlapApplication application, IOfficeDocument officeDocument)
        {
            SortingInfo sorting = null;

            // A null argument, or an application that cannot sort, yields null rather than an
            // exception.
            if (automationModel != null && application != null)
            {
                if (application.CanSorting)
                {
                    sorting = new SortingInfo(application, officeDocument);
                    sorting.UseSortingInfo = automationModel.Use;

                    // ISorting.Sortings Criterias
                    if (automationModel.Criterias != null)
                    {
                        // The lists are created only when criteria are supplied; with null
                        // Criterias they stay as the SortingInfo constructor leaves them.
                        sorting.SortingModes = new List<SORTING_MODE>();
                        sorting.MembersByLevel = new List<List<Member>>();
                        // SortingModes and MembersByLevel grow in step, so index i of each
                        // describes the same criterion; for example, two criteria give two modes
                        // and two member lists.
                        foreach (ISortingCriteria criteria in automationModel.Criterias)
                        {
                            var sortCriteria = new SortingCriteria
                            {
                                MemberNames = criteria.MemberNames,
                                Mode = criteria.Mode
                            };

                            sorting.SortingModes.Add((SORTING_MODE)(sortCriteria.Mode));
                            string[] memberNamesCollection = sortCriteria.MemberNames;
                            // Each name is resolved through the application in this document's
                            // context; a null MemberNames array makes Select throw
                            // ArgumentNullException.
                            List<Member> membersByLevel = memberNamesCollection.Select(p => application.GetMemberInfo(p, officeDocument)).ToList();
                            sorting.MembersByLevel.Add(membersByLevel);
                        }
                    }
                }
            }
            return sorting;
        }

        [ComVisible(false)]
        public static Sorting FromBusinessModel(SortingInfo model)
        {
            Sorting sorting = null;
            if (model != null && model.Application != null)
            {
                if (model.Application.CanSorting)
                {
                    sorting = new Sorting();
                    sorting.Use = model.UseSortingInfo;

                    // The parallel lists must be the same length; for example, two modes with one
                    // member list throw FPMXLClientException before any criterion is built.
                    if (model.SortingModes.Count != model.MembersByLevel.Count)
                    {
                        throw new FPMXLClientException();
                    }

                    // With no modes, Criterias stays null rather than becoming an empty array.
                    if (model.SortingModes.Count > 0)
                    {
                        SortingCriteria[] sCriterias = new SortingCriteria[0];
                        for (int i = 0; i < model.SortingModes.Count; i++)
                        {
                            // Criterion i pairs mode i with the IDs of member list i, so this
                            // direction writes member IDs, not the names first passed in.
                            ArrayHelper.AddValue(ref sCriterias, new SortingCriteria
                            {
                                Mode = (int)model.SortingModes[i],
                                MemberNames = model.MembersByLevel[i].Select(p => p.ID).ToArray()
                            });
                        }
                        sorting.Criterias = sCriterias;
                    }
                }
            }
            return sorting;
        }
    }
    #endregion

    #region IFilteringCriteria implementation
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("95A9AE97-7519-4ad2-8A4B-82BF71E7C3F0")]
    [AutomationProxy(true)]
    public class FilteringCriteria : IFilteringCriteria
    {
        #region IFilteringCriteria Members

        /// <summary>
        /// Holds a CONDITION_OP value, and LogicalOperator holds a LOGICAL_OP value; each is cast
        /// as it is in both directions.
        /// </summary>
        public int ConditionnalOperator
        {
            get;
            set;
        }

        public int LogicalOperator
        {
            get;
            set;
        }

        public string[] MemberNames
        {
            get;
            set;
        }

        public object Value
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Internal and hidden from COM, so automation clients cannot set it; it marks a criterion
        /// as part of the row expression rather than the column expression.
        /// </summary>
        [ComVisible(false)]
        internal bool IsRowElement
        {
            get;
            set;
        }

        [ComVisible(false)]
        public static FilteringElementInfo ToBusinessModel(IFilteringCriteria automationModel, IOlapApplication application, IOfficeDocument officeDocument)
        {
            FilteringElementInfo filteringElementInfo = null;
            if (automationModel != null && application != null)
            {
                // Members are resolved only when the application supports filtering; otherwise
                // null is returned.
                if (application.CanFiltering)
                {

                    filteringElementInfo = new FilteringElementInfo();

                    filteringElementInfo.ConditionalOperator = (CONDITION_OP)(automationModel.ConditionnalOperator);
                    filteringElementInfo.LogicalOperator = (LOGICAL_OP)(automationModel.LogicalOperator);
                    // string[] to List<Member>;
                    filteringElementInfo.Members = automationModel.MemberNames.Select(p => application.GetMemberInfo(p, officeDocument)).ToList();
                    filteringElementInfo.Value = automationModel.Value;
                }
            }
            return filteringElementInfo;
        }

        [ComVisible(false)]
        public static FilteringCriteria FromBusinessModel(FilteringElementInfo model)
        {
            FilteringCriteria filtering = null;
            // Unlike the other converters here, this one checks neither the application nor
            // CanFiltering, so any non-null model is converted; a null Members list makes Select
            // throw.
            if (model != null)
            {
                filtering = new FilteringCriteria();
                filtering.ConditionnalOperator = (int)(model.ConditionalOperator);
                filtering.LogicalOperator = (int)(model.LogicalOperator);
                // List<Member> to string[]
                filtering.MemberNames = model.Members.Select(p => p.ID).ToArray();
                filtering.Value = model.Value;
            }
            return filtering;
        }
    }
    #endregion

    #region IFiltering implementation
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("0C44E1B2-D0F7-4985-B971-3D4D79755C69")]
    [AutomationProxy(true)]
    public class Filtering : IFiltering
    {
        #region IFiltering Members

        public bool Use
        {
            get;
            set;
        }

        public bool PerformBeforeRanking
        {
            get;
            set;
        }

        public IFilteringCriteria[] Criterias
        {
            get;
            set;
        }
        #endregion

        [ComVisible(false)]
        public static FilteringInfo ToBusinessModel(Filtering automationModel, IOlapApplication application, IOfficeDocument officeDocument)
        {
            FilteringInfo filteringInfo = null;

            if (automationModel != null && application != null)
            {
                if (application.CanFiltering)
                {
                    filteringInfo = new FilteringInfo(officeDocument);
                    // The application is set as a property here, while SortingInfo and RankingInfo
                    // receive it through their constructors; FromBusinessModel returns null when
                    // it is missing.
                    filteringInfo.Application = application;
                    filteringInfo.UseFilteringInfo = automationModel.Use;
                    filteringInfo.PerformFilteringBeforeRanking = automationModel.PerformBeforeRanking;
                    var rootOlapApp = application.Parent;
                    // IFiltering.Filterings Criterias
                    if (automationModel.Criterias != null)
                    {
                        filteringInfo.ColumnExpressionElements = new List<FilteringElementInfo>();
                        // Column criteria are all entries not flagged as row elements, including
                        // entries from other IFilteringCriteria implementations, which can't carry
                        // the flag. Row criteria are only FilteringCriteria instances with
                        // IsRowElement set. Each list keeps the input order.
                        filteringInfo.ColumnExpressionElements.AddRange(automationModel.Criterias.Where(p => !(p is FilteringCriteria && ((FilteringCriteria)p).IsRowElement)).Select(p => FilteringCriteria.ToBusinessModel(p, application, officeDocument)));
                        filteringInfo.RowExpressionElements = new List<FilteringElementInfo>();
                        filteringInfo.RowExpressionElements.AddRange(automationModel.Criterias.Where(p => p is FilteringCriteria && ((FilteringCriteria)p).IsRowElement).Select(p => FilteringCriteria.ToBusinessModel(p, application, officeDocument)));
                    }
                }
            }
            return filteringInfo;
        }

        [ComVisible(false)]
        public static Filtering FromBusinessModel(FilteringInfo model)
        {
            Filtering filtering = null;
            if (model != null && model.Application != null)
            {
                if (model.Application.CanFiltering)
                {
                    filtering = new Filtering();
                    filtering.Use = model.UseFilteringInfo;
                    filtering.PerformBeforeRanking = model.PerformFilteringBeforeRanking;

                    var criterias = new List<FilteringCriteria>();
                    // Column criteria come first and row criteria after them, each flagged, so
                    // passing the result back to ToBusinessModel splits it the same way. For
                    // example, two column elements and one row element give a three-entry array
                    // whose last entry has IsRowElement set.
                    criterias.AddRange(model.ColumnExpressionElements.Select(p => FilteringCriteria.FromBusinessModel(p)));
                    criterias.AddRange(model.RowExpressionElements.Select(p =>
                    {
                        var rowCriteria = FilteringCriteria.FromBusinessModel(p);
                        // Null only when the source element is null; such entries stay in the
                        // array unflagged.
                        if (rowCriteria != null)
                        {
                            rowCriteria.IsRowElement = true;
                        }
                        return rowCriteria;
                    }));

                    filtering.Criterias = criterias.ToArray();
                }
            }
            return filtering;
        }
    }
    #endregion

    #region IRanking
    [AutomationProxy(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("26525A20-A7DC-47de-AAEC-78B71CFEF5A8")]

    public class Ranking : IRanking
    {
        #region IRanking Members

        public bool Use
        {
            get;
            set;
        }

        public int ItemsCount
        {
            get;
            set;
        }

        public bool PerformBeforeFiltering
        {
            get;
            set;
        }

        /// <summary>
        /// When converted, true selects top ranking and false selects bottom ranking.
        /// </summary>
        public bool Top
        {
            get;
            set;
        }

        public string[] MemberNames
        {
            get;
            set;
        }
        #endregion

        [ComVisible(false)]
        public static RankingInfo ToBusinessModel(Ranking automationModel, IOlapApplication application, IOfficeDocument officeDocument)
        {
            RankingInfo ranking = null;

            if (automationModel != null && application != null)
            {
                if (application.CanRanking)
                {
                    ranking = new RankingInfo(application, officeDocument);
                    ranking.UseRankingInfo = automationModel.Use;
                    ranking.RankingMode = automationModel.Top == false ? RANKING_MODE.RANKING_MODE_BOTTOM : RANKING_MODE.RANKING_MODE_TOP;
                    ranking.Count = automationModel.ItemsCount;
                    // Names are resolved as in sorting; a null MemberNames array makes Select
                    // throw.
                    ranking.Members = automationModel.MemberNames.Select(p => application.GetMemberInfo(p, officeDocument)).ToList();
                    ranking.PerformRankingBeforeFiltering = automationModel.PerformBeforeFiltering;
                }
            }
            return ranking;
        }

        [ComVisible(false)]
        public static Ranking FromBusinessModel(RankingInfo model)
        {
            Ranking ranking = null;
            if (model != null && model.Application != null)
            {
                if (model.Application.CanRanking)
                {
                    ranking = new Ranking();
                    ranking.Use = model.UseRankingInfo;
                    ranking.PerformBeforeFiltering = model.PerformRankingBeforeFiltering;
                    // Only RANKING_MODE_TOP gives Top true; any other mode gives false.
                    ranking.Top = model.RankingMode == RANKING_MODE.RANKING_MODE_TOP ? true : false;
                    ranking.MemberNames = model.Members.Select(p => p.ID).ToArray();
                    ranking.ItemsCount = model.Count;
                }
            }
            return ranking;
        }
    }
    #endregion

}
