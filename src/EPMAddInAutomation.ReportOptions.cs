/*
 * Exposes COM automation entry points that read and change report settings, contextual dimension
 * members and sheet options for an Excel add-in. Each public method here calls PreInitialize
 * first. It then resolves either a dynamic report through GetReport(sheet, id) or an OLAP
 * application from a connection string, and reads or replaces one setting on it. The
 * context-member setters turn captions into member IDs and persist the selected current view
 * through CurrentViewConteners.Save. Sheet options travel as XML, with the password masked on the
 * way out and the password and lock state kept on the way in. Failures are logged through
 * LogTraceHelper and rethrown, either as InvalidArgException or FPMXLClientException carrying only
 * the message, or unchanged in the formatting-sheet methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;
using FPMXLClient.ReportManagement;
using FPMXLClient.Persistence;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
    {
        #region Automation Plugin

        /// <summary>
        /// Sets the member for a contextual dimension
        /// </summary>
        /// <param name="connectionString">The connection string; the active connection is used when empty.</param>
        /// <param name="dimensionName">The dimension name.</param>
        /// <param name="memberName">The member name.</param>
        public bool SetContextMember(string connectionString, string dimensionName, string memberName)
        {
            // Every exception is rethrown by the catch below, so in practice this method either
            // returns true or throws, never false.
            bool result = false;
            try
            {
                // Runs before any connection or application lookup, as in every public entry point
                // of this class section.
                PreInitialize();

                // The descriptor is resolved even when connectionString is empty, because its
                // persist name is still needed for the save step further down.
                ConnectionDescriptor connectionDescriptor = GetConnectionDescriptor(connectionString);
                // A non-empty string picks the application bound to that connection; null or empty
                // falls back to the active application of the active connection.
                OlapApplication application = !string.IsNullOrEmpty(connectionString)
                        ? EPMExcelClientHelper.GetApplication(connectionDescriptor)
                        : ConnectionManager.GetActiveConnection().GetActiveApplication();

                // The dimension is resolved first so the member lookup below is scoped to it; a
                // member name from another dimension is looked up against this one.
                Dimension dimension = application.GetDimensionInfo(dimensionName);
                // The incoming name may be a caption, so it is resolved to a Member object whose
                // ID is then used for the comparison and the write.
                Member analyzerOneMember = application.GetMemberInfo(memberName, dimension);
                
                // Keep the Member ID not the caption
                memberName = analyzerOneMember.ID;

                // Get the dimension member
                Member dimensionMember = dimension.GetCurrentViewMember(CurrentViewUtilities.CurrentViewLevel.Selected, application);
                // Writing and saving happen only when a selected member exists and its ID differs,
                // e.g. current "2023" and request "2023" skips the save, request "2024" sets and
                // saves; a null current member also skips both, yet the call still reports true.
                if (dimensionMember != null && dimensionMember.ID != memberName)
                {
                    // The write targets the Selected level only, and the save right after it uses
                    // the same level so the persisted view matches what was set.
                    dimension.SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel.Selected, memberName, application);
                    // Save
                    CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.Selected, connectionDescriptor.GetPersistNameForCurrentView(), application);
                }

                // Reached only when no lookup or save threw.
                result = true;
            }
            catch (Exception ex)
            {
                // The error is logged before being rewrapped, so the original stack trace survives
                // only in the log.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                // The comparison is on the exact type, so an InvalidArgException passes through as
                // InvalidArgException while any derived or other type becomes
                // FPMXLClientException; only the message carries over.
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Sets the members for contextual dimensions
        /// </summary>
        /// <param name="connectionString">The connection string; the active connection is used when empty.</param>
        public bool SetContextMembers(string connectionString, 
                                          [Optional] string dimensionMember1, [Optional] string dimensionMember2, [Optional] string dimensionMember3, [Optional] string dimensionMember4, [Optional] string dimensionMember5,
                                          [Optional] string dimensionMember6, [Optional] string dimensionMember7, [Optional] string dimensionMember8, [Optional] string dimensionMember9, [Optional] string dimensionMember10,
                                          [Optional] string dimensionMember11, [Optional] string dimensionMember12, [Optional] string dimensionMember13, [Optional] string dimensionMember14, [Optional] string dimensionMember15,
                                          [Optional] string dimensionMember16, [Optional] string dimensionMember17, [Optional] string dimensionMember18, [Optional] string dimensionMember19, [Optional] string dimensionMember20,
                                          [Optional] string dimensionMember21, [Optional] string dimensionMember22, [Optional] string dimensionMember23, [Optional] string dimensionMember24, [Optional] string dimensionMember25,
                                          [Optional] string dimensionMember26, [Optional] string dimensionMember27, [Optional] string dimensionMember28, [Optional] string dimensionMember29)
        {
            // As in SetContextMember, every failure is rethrown, so a completed call returns true.
            bool result = false;
            try
            {
                PreInitialize();
                // Collects the 29 optional "Dimension=Member" arguments into one array so they can
                // be handled in order by a single loop; unused slots are dropped by the filter
                // below.
                string[] members = new string[] { dimensionMember1, dimensionMember2, dimensionMember3, 
                                            dimensionMember4, dimensionMember5,
                                            dimensionMember6, dimensionMember7, dimensionMember8,
                                            dimensionMember9, dimensionMember10,
                                            dimensionMember11, dimensionMember12, dimensionMember13, dimensionMember14, dimensionMember15,
                                            dimensionMember16, dimensionMember17, dimensionMember18, dimensionMember19, dimensionMember20,
                                            dimensionMember21, dimensionMember22, dimensionMember23, dimensionMember24, dimensionMember25,
                                            dimensionMember26, dimensionMember27, dimensionMember28, dimensionMember29, };


                // The descriptor is needed after the loop for the persist name of the saved view,
                // whichever application branch is taken.
                ConnectionDescriptor connectionDescriptor = GetConnectionDescriptor(connectionString);
                OlapApplication application = !string.IsNullOrEmpty(connectionString)
                        ? EPMExcelClientHelper.GetApplication(connectionDescriptor)
                        : ConnectionManager.GetActiveConnection().GetActiveApplication();

                // Entries are applied in argument order with no deduplication, so when one
                // dimension appears twice the later entry is applied last; the view is saved once
                // after the loop, even when no entry passed the filter.
                foreach(string dimensionMember in members)
                {
                    // An entry is used only if it is non-empty, longer than three characters and
                    // contains '='; for example "Time=2024" is used, while "A=B" (three
                    // characters) or "Time2024" is skipped silently.
                    if (!string.IsNullOrEmpty(dimensionMember) && dimensionMember.Length > 3 && dimensionMember.Contains("="))
                    {
                        // Split breaks at every '=', and only the first two pieces are read, so
                        // "Entity=A=B" sets dimension "Entity" to member "A"; "=Abc" passes the
                        // filter with an empty dimension name.
                        string[] parts = dimensionMember.Split('=');
                        Dimension dimension = application.GetDimensionInfo(parts[0]);
                        // The member token may be a caption, and its resolved ID is what gets
                        // written.
                        Member analyzerOneMember = application.GetMemberInfo(parts[1], dimension);
                        // Unlike SetContextMember, no comparison with the current member is made;
                        // each valid entry is written unconditionally.
                        dimension.SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel.Selected, analyzerOneMember.ID, application);
                    }
                }
                // Save
                CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.Selected, connectionDescriptor.GetPersistNameForCurrentView(), application);

                // Set only after the single save of all entries has completed.
                result = true;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                // Same exact-type rewrapping as SetContextMember: only a plain InvalidArgException
                // keeps its type.
                throw new FPMXLClientException(ex.Message);
            }
            return result;
        }

        ///<param name="Sheet"></param>
        ///<param name="ReportID"></param>
        ///<param name="DimensionName"></param>
        ///<param name="PropertyName"></param>
        public void SetDynamicName(Worksheet sheet, string ReportID, string DimensionName, string PropertyName)
        {
            try
            {
                PreInitialize();
                // Locates the dynamic report from the worksheet and the report identifier; a
                // lookup failure lands in the catch below.
                IDynamicReport report = GetReport(sheet, ReportID);
                // The report's own OLAP application is used, not the active connection, so
                // dimension and properties come from the model the report is bound to.
                IOlapApplication application = report.OlapApplication;

                Dimension dimension = application.GetDimensionInfo(DimensionName);
                List<Property> listProperties = application.GetPropertyList(dimension);
                
                // The match on the property name is exact and case-sensitive, and the first
                // matching property wins.
                Property analyzerOneProperty = listProperties.FirstOrDefault(p => p.Name == PropertyName);

                // When no property has that name, nothing changes and no error is raised.
                if (analyzerOneProperty != null)
                {
                    // An existing entry for this dimension is overwritten; otherwise a new entry
                    // is added, which avoids a duplicate-key add on repeated calls.
                    if (report.DisplayPropertiesByDimension.ContainsKey(dimension))
                    {
                        report.DisplayPropertiesByDimension[dimension] = analyzerOneProperty;
                    }
                    else
                    {
                        report.DisplayPropertiesByDimension.Add(dimension, analyzerOneProperty);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
        }

        /// <summary>
        /// Sets the name of the formatting sheet, by name
        /// </summary>
        /// <param name="Sheet"></param>
        /// <param name="ReportID"></param>
        /// <param name="FormattingSheetName"></param>
        public void SetFormattingSheet(Worksheet Sheet, string ReportID, string FormattingSheetName)
        {
            try
            {
                PreInitialize();
                // Work is delegated entirely to AddIn with the sheet and the formatting sheet
                // name.
                AddIn.SetFormattingSheet(Sheet, true, FormattingSheetName);
            }
            catch(Exception ex)
            {
                // Unlike most methods here, the catch rethrows the original exception unchanged
                // after logging, keeping its type and stack trace.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        /// <summary>
        /// Displays the formatting sheets
        /// </summary>
        public void DisplayFormattingSheets()
        {
            try
            {
                PreInitialize();
                // Delegates to the add-in's formatting routine; the catch below rethrows the
                // original exception unchanged.
                AddIn.IntelligentFormatting();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the sorting info.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <returns></returns>
        public ISorting GetSortingInfo(Worksheet sheet, string ReportID)
        {
            // Stays null only if no exception occurs and FromBusinessModel itself yields null; any
            // failure throws instead.
            Sorting result = null;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // Converts the report's stored sorting into the automation-facing Sorting type
                // handed back to the caller.
                result = Sorting.FromBusinessModel(report.SortingInfo);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Sets the sorting info.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="oSorting">The o sorting.</param>
        public void SetSortingInfo(Worksheet sheet, string ReportID, ISorting oSorting)
        {
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // A fresh Sorting is built rather than using the caller's object, so only
                // Criterias and Use are carried from the passed ISorting.
                Sorting analyzerOneSorting = new Sorting();

                analyzerOneSorting.Criterias = oSorting.Criterias;
                analyzerOneSorting.Use = oSorting.Use;

                // The conversion needs the report's OLAP application and Office document, and the
                // result replaces the report's sorting outright.
                report.SortingInfo = Sorting.ToBusinessModel(analyzerOneSorting, report.OlapApplication, report.OfficeDocument);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                // The info line reads "Error", a newline, the generic unknown-error text, a
                // newline and the message, because {1} is used twice for the newline.
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                // Any failure, whatever its cause, is reported to the caller as
                // InvalidArgException carrying only the message.
                throw new InvalidArgException(ex.Message);
            }
        }

        /// <summary>
        /// Gets the ranking info.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <returns></returns>
        public IRanking GetRankingInfo(Worksheet sheet, string ReportID)
        {
            Ranking result = null;
             try
             {
                 PreInitialize();
                 IDynamicReport report = GetReport(sheet, ReportID);

                 // Converts the report's stored ranking into the automation Ranking type; failures
                 // follow the same log-and-InvalidArgException path as sorting.
                 result = Ranking.FromBusinessModel(report.RankingInfo);
             }
             catch (Exception ex)
             {
                 LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                 LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                 throw new InvalidArgException(ex.Message);
             }
             return result;
        }

        /// <summary>
        /// Sets the ranking info.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="oRanking">The o ranking.</param>
        public void SetRankingInfo(Worksheet sheet, string ReportID, IRanking oRanking)
        {
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // The `as` cast yields null when the passed IRanking is not a Ranking instance;
                // unlike sorting and filtering, the caller's object itself is converted rather
                // than copied.
                Ranking analyzerOneRanking = oRanking as Ranking;                

                // The converted ranking replaces the report's ranking outright, using the report's
                // own OLAP application and document.
                report.RankingInfo = Ranking.ToBusinessModel(analyzerOneRanking, report.OlapApplication, report.OfficeDocument);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new InvalidArgException(ex.Message);
            }
        }

        /// <summary>
        /// Gets the filtering info.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <returns></returns>
        public IFiltering GetDataFilteringInfo(Worksheet sheet, string ReportID)
        {
            Filtering result = null;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // Converts the report's stored filtering into the automation Filtering type
                // returned to the caller.
                result = Filtering.FromBusinessModel(report.FilteringInfo);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new InvalidArgException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Sets the filtering info.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="filteringInfo">The filtering info.</param>
        public void SetDataFilteringInfo(Worksheet sheet, string ReportID, IFiltering filteringInfo)
        {
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // Only Criterias, PerformBeforeRanking and Use are copied from the caller's
                // IFiltering into the fresh object converted below.
                Filtering analyzerOneFiltering = new Filtering();
                analyzerOneFiltering.Criterias = filteringInfo.Criterias;
                analyzerOneFiltering.PerformBeforeRanking = filteringInfo.PerformBeforeRanking;
                analyzerOneFiltering.Use = filteringInfo.Use;
                // The result replaces the report's filtering in one assignment, after conversion
                // against the report's application and document.
                report.FilteringInfo = Filtering.ToBusinessModel(analyzerOneFiltering, report.OlapApplication, report.OfficeDocument);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new InvalidArgException(ex.Message);
            }
        }
        
        /// <summary>
        /// Gets the get only members.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <returns></returns>
        public string GetGetOnlyMembers(Worksheet sheet, string ReportID)
        {
            // Failures throw rather than return this empty string, so an empty result is never
            // produced by the catch.
            string result = string.Empty;
            try
	        {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // The helper is built on the application stored with the read-only filtering info,
                // not on the report's main application.
                GetOnlyMembers getOnlyMembers = new GetOnlyMembers(report.ReadOnlyDataFilteringInfo.OlapApplication);
                getOnlyMembers.AnyOrAll = report.ReadOnlyDataFilteringInfo.AnyOrAll;
                // The members per dimension are extracted by the report manager from the stored
                // filtering info before serialization.
                getOnlyMembers.MembersByDimension = EPMExcelReportManager.GetReadOnlyMembersByDimension(report.ReadOnlyDataFilteringInfo);
                // The XML produced here is the format SetGetOnlyMembers parses back, so the two
                // calls can round-trip a report's setting.
                result = getOnlyMembers.ToXml();
	        }
	        catch(Exception ex)
	        {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new InvalidArgException(ex.Message);
	        }
            return result;
        }

        /// <summary>
        /// Sets the get only members.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="getOnlyMembersXML">The get only members XML.</param>
        public void SetGetOnlyMembers(Worksheet sheet, string ReportID, string getOnlyMembersXML)
        {
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // The XML is parsed against the report, and the resulting filtering info replaces
                // the previous one wholesale rather than merging with it.
                report.ReadOnlyDataFilteringInfo = new ReadOnlyMembersFilteringInfo(GetOnlyMembers.FromXml(report, getOnlyMembersXML));
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new InvalidArgException(ex.Message);
            }            
        }

        /// <summary>
        /// Returns the value indicating whether the empty lines or columns is displayed
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="IsRow"></param>
        /// <returns></returns>
        public bool GetEliminateEmpty(Worksheet sheet, string ReportID, bool IsRow)
        {
            bool result = false;
            try
            {
                PreInitialize();
                // IsRow true reads EliminateEmptyRows, and false reads EliminateEmptyColumns.
                IDynamicReport report = GetReport(sheet, ReportID);

			    // Return ReportOptions
                result = IsRow ? report.ReportOptions.EliminateEmptyRows : report.ReportOptions.EliminateEmptyColumns;
            }
            catch(Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Sets the value indicating whether the empty lines or columns is displayed
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="IsRow"></param>
        /// <param name="Value"></param>
        public void SetEliminateEmpty(Worksheet sheet, string ReportID, bool IsRow, bool Value)
        {
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // Uses the same IsRow mapping as GetEliminateEmpty, so only one of the two flags
                // changes per call.
                if (IsRow)
                {
                    report.ReportOptions.EliminateEmptyRows = Value;
                }
                else
                {
                    report.ReportOptions.EliminateEmptyColumns = Value;
                }
            }
            catch(Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
        }

        /// <summary>
        /// Sets whether the report connection works with different environment or application
        /// </summary>
        /// <param name="Sheet">The Sheet</param>
        /// <param name="ReportIdent">The Report Ident.</param>
        /// <param name="ignoreEnvironnement">Indicates whether the report ignores different environment.</param>
        /// <param name="ignoreModel">Indicates whether the report ignores different model.</param>
        public void SetConnectionRules(Worksheet sheet, string ReportIdent, bool ignoreEnvironnement, bool ignoreModel)
        {
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportIdent);

                // Both flags are always written, so a caller wanting to change one must pass the
                // current value of the other.
                report.ReportOptions.IsEnvironmentIndependant = ignoreEnvironnement;
                report.ReportOptions.IsApplicationIndependant = ignoreModel;
            }
            catch(Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
        }

        /// <summary>
        /// Returns if total row or column at the top is displayed
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="IsRow">True = Row else Column</param>
        /// <returns></returns>
        public bool GetTotalAtTheTop(Worksheet sheet, string ReportID, bool IsRow)
        {
            bool result = false;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // IsRow true reads TotalAtTheLeft and false reads TotalsAtTheTop, so the "row"
                // case maps to the left-side totals option.
                result = IsRow ? report.ReportOptions.TotalAtTheLeft : report.ReportOptions.TotalsAtTheTop;

            }
            catch(Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns if total row or column at the top is displayed
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <param name="ReportID">The report ID.</param>
        /// <param name="IsRow">True = Row else Column</param>
        /// <param name="Value"></param>
        public void SetTotalAtTheTop(Worksheet sheet, string ReportID, bool IsRow, bool Value)
        {
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);

                // Mirrors GetTotalAtTheTop: IsRow true writes TotalAtTheLeft, false writes
                // TotalsAtTheTop.
                if (IsRow)
                {
                    report.ReportOptions.TotalAtTheLeft = Value;
                }
                else
                {
                    report.ReportOptions.TotalsAtTheTop = Value;
                }
            }
            catch(Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
        }

        /// <summary>
        /// Gets the sheet options.
        /// </summary>
        /// <param name="Sheet">The sheet.</param>
        /// <returns></returns>
        public string GetSheetOptions(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            // Returned empty only if serialization yields nothing; failures throw instead.
            string result = string.Empty;
            try
            {
                PreInitialize();
                
                // No Report ID due to sheet options being object with sheet
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);

                // The options are read from the sheet itself, without any report identifier.
                SheetOptions sheetOptions = epmSheet.GetSheetOptions();
                // The real password is kept aside so it can be put back after the masked copy is
                // serialized.
                string pwd = sheetOptions.SheetPwd;
                try
                {
                    // A fixed placeholder replaces the password before serialization, so the
                    // returned XML never contains the real value.
                    sheetOptions.SheetPwd = "Password can't be get or set using VBA";
                    string xmlResult = SerializeHelper.GetXmlFromObject(sheetOptions);
                    // Carriage-return/line-feed pairs are removed to return a single-line string;
                    // lone line feeds are left in place.
                    result = xmlResult.Replace("\r\n", "");
                }
                finally
                {
                    // Restoring in finally puts the real password back on the options object even
                    // when serialization throws.
                    sheetOptions.SheetPwd = pwd;
                }
            }
            catch(Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }

            return result;            
        }

        /// <summary>
        /// Sets the sheet options.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="SheetOptionsXml">The sheet options XML.</param>
        public void SetSheetOptions(Microsoft.Office.Interop.Excel.Worksheet sheet, string SheetOptionsXml)
        {
            try
            {
                PreInitialize();
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);

                // The current options are read first so the new values are loaded into this object
                // instead of replacing it.
                SheetOptions sheetOptions = epmSheet.GetSheetOptions();
                // Password and lock state are captured here because the finally block puts them
                // back after loading.
                string pwd = sheetOptions.SheetPwd;
                bool locked = sheetOptions.SheetLocked;
                try
                {
                    // Deserialization or loading errors still run the finally block before
                    // reaching the catch.
                    SheetOptions newSheetOptions = SerializeHelper.GetObjectFromXML<SheetOptions>(SheetOptionsXml);
                    sheetOptions.LoadValues(newSheetOptions);
                }
                finally
                {
                    // Restoring lock state and password means the XML cannot change either; a
                    // round trip of GetSheetOptions output therefore does not overwrite the real
                    // password with the placeholder text.
                    sheetOptions.SheetLocked = locked;
                    sheetOptions.SheetPwd = pwd;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                if (ex.GetType() == typeof(InvalidArgException))
                {
                    throw new InvalidArgException(ex.Message);
                }
                throw new FPMXLClientException(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Explicit implementation for the older interface, forwarding its four arguments to the
        /// five-argument SetSheetOption with Type.Missing for the extra parameter.
        /// </summary>
        void _EPMAddInAutomation_8001_SP10.SetSheetOption(object file, int sheetOption, object sheetOptionValue, [Optional]object password)
        {
            this.SetSheetOption(file, sheetOption, sheetOptionValue, password, Type.Missing);
        }
    }
}
