/*
 * Computes a bit-flag integer that classifies the active sheet and target range as a kind of
 * report item. A formatting sheet returns a single flag. A sheet with EVDRE functions gets
 * DataRegion plus flags from its EVDRE manager. Any other sheet gets flags from the add-in state,
 * the active connection and the provider's capabilities, all combined with bitwise OR.
 */
using System;
using FPMXLClient.AddInState;
using FPMXLClient.Connection;
using FPMXLClient.EvdreManagement;
using FPMXLClient.ReportManagement;
using FPMXLClient.XLServices;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
    public class ContextualState
    {
        public static int GetContextualState(Worksheet activeSheet, Range targetRange)
        {
            //This is a special case, where checks based on sheet functions will respond as not available.
            if (FormattingSheet.IsAFormattingSheet(activeSheet))
            {
                // This is returned on its own, so no other flag is ever combined with
                // FormattingSheet.
                return (int)EReportItemType.FormattingSheet;
            }
            if (EvdreManagerRepository.HasEvdreFunctions(activeSheet))
            {
                int state = (int)EReportItemType.DataRegion;
                var evdreManager = EvdreManagerRepository.GetEvdreManager(activeSheet);
                if (evdreManager.GetExpansionElementForFilter() != null)
                {
                    // For example, a sheet whose manager has a filter expansion element yields
                    // DataRegion | SelectedMember.
                    state = state | (int)EReportItemType.SelectedMember;
                }

                if (evdreManager.IsInsertMemberEnabled())
                {
                    state = state | (int)EReportItemType.InsertMemberEnabled;
                }

                return state;
            }
            if (!AddInStateManager.CurrentStateCompliesTo(AddInState.AddInState.NoContextualInformationAvailable))
            {
                int result = (int)(EReportItemType.Other | EReportItemType.Report);
                // A null range or a missing connection returns Other | Report before any provider
                // capability or insert-member check.
                if (targetRange == null || !ConnectionManager.HasActiveConnection())
                {
                    return result;
                }
                bool providerName =
                    ProviderSupport.HasCapability(ConnectionManager.GetActiveConnection().GetProviderName(),
                                                         Common.ProviderCapability.CalculationSupport);
                if (providerName)
                {
                    // The dependent view is tested first, so if both states hold, only
                    // CalculationsDependency is added.
                    if (AddInStateManager.CurrentStateCompliesTo(AddInState.AddInState.AtCalculationDependentView))
                    {
                        result |= (int)EReportItemType.CalculationsDependency;
                    }
                    else if (AddInStateManager.CurrentStateCompliesTo(AddInState.AddInState.AtCalculationView))
                    {
                        result |= (int)EReportItemType.CalculationsModel;
                    }
                }

                UpdateNonEvdreInsertMemberEnabledState(ref result);
                return (result);
            }
            // This is reached only when the add-in state complies with
            // NoContextualInformationAvailable.
            int defaultState = (int)EReportItemType.Other;
            UpdateNonEvdreInsertMemberEnabledState(ref defaultState);
            return defaultState;
        }

        /// <summary>
        /// Sets InsertMemberEnabled when the active connection's provider supports MDX query
        /// execution and leaves every other bit unchanged. The caller's value is updated in place
        /// through ref.
        /// </summary>
        private static void UpdateNonEvdreInsertMemberEnabledState(ref int state)
        {
            if (ProviderSupport.HasCapability(ConnectionManager.GetActiveConnection().GetProviderName(),
                                            Common.ProviderCapability.ExecuteMDXQuerySupport))
            {
                state = state | (int) EReportItemType.InsertMemberEnabled;
            }
        }
    }
}
