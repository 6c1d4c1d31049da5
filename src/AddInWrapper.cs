/*
 * Exposes the static AddIn operations through the IAddIn interface, forwarding each call with the
 * same arguments, except that ExecuteDefaultReport adds a fixed second argument.
 */
using System;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Interface;
using FPMXLClient.OlapUtilities;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
    /// <summary>
    /// Holds no fields, so any instance behaves the same; each method only delegates to AddIn and
    /// returns nothing of its own.
    /// </summary>
    public class AddInWrapper : IAddIn
    {
        public void ExecuteDefaultReport(Boolean isLogon)
        {
            // Callers of this wrapper cannot set the second argument of
            // AddIn.ExecuteDefaultReport; it is always false here.
            AddIn.ExecuteDefaultReport(isLogon, false);
        }

        public void ApplyVariablesChanges(IOlapApplication application)
        {
            AddIn.ApplyVariablesChanges(application);
        }

        public void ConnectQueries(_Workbook workbook, IConnection connection, IConnectionDescriptor connectionDescriptor)
        {
            AddIn.ConnectQueries(workbook, connection, connectionDescriptor);
        }

        public void ApplyVariablesWorkbook(_Workbook workbook, bool isOpening)
        {
            AddIn.ApplyVariablesWorkbook(workbook, isOpening);
        }

        public void ChangeAccessModeForQuery(string queryAlias, bool readOnly)
        {
            AddIn.ChangeAccessModeForQuery(queryAlias, readOnly);
        }

    }
}
