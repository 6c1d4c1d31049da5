/*
 * Declares what an automation manager must offer for queries: opening or connecting one with
 * variable values, reading and setting those variables, running the default report and checking
 * read-only access against an OLAP application.
 */
using System.Collections.Generic;

using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Automation
{
    public interface IEPMFireFlyAutomationManager
    {
        void OpenQuery(string connectionName, string queryTechnicalName, string queryDisplayName, IEnumerable<string> variableNames, IEnumerable<string> variableValues);
        bool SetQueryVariables(string queryAlias, string[] variableNames, string[] variableValues, bool[] variableMerges);
		string GetQueryVariableValue(string queryAlias, string variableName);
		/// <summary>
		/// SilentConnectQuery takes a connection string, while ConnectQuery takes a connection
		/// name; both take credentials and variable arrays.
		/// </summary>
		void SilentConnectQuery(string connectionString, string user, string password, string[] variableNames, string[] variableValues);
        void ConnectQuery(string connectionName, string user, string password, string[] variableNames, string[] variableValues);
        void ExecuteDefaultReport();
		bool IsQueryAccessReadOnly(IOlapApplication application);
    }
}
