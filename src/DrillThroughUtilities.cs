/*
 * Drill-through support that moves a user from a cell of a source OLAP report either to a target
 * cube or to a table-style result, and writes the answer into Excel. The connect methods open (or
 * reuse) a target connection. The parameter methods parse "##name##" placeholders out of the
 * drill-through query and resolve them against the target or source dimensions. The mapping
 * methods fill each parameter's SourceMember from the active cell's tuple. The replace methods
 * substitute member IDs, captions, descriptions or property values into the query. The write
 * methods place a flat table or an OLAP grid on a sheet, and the finalize method flags the sheet
 * and runs an optional macro.
 */
using System;
using System.Linq;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using System.Collections.Generic;
using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.UILayer.UI;
using FPMXLClient.Common.Properties;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.ReportManagement;
using FPMXLClient.Office;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient
{
    /// <summary>
    /// The methods share no state and are meant to be called in order: connect, get parameters, map
    /// them on the source tuple, replace them in the query, write inside WriteResult, then
    /// finalize.
    /// </summary>
    public static class DrillThroughUtilities
    {
        #region Connection
        /// <summary>
        /// Connect to TargetConnection.
        /// </summary>
        /// <param name="connection">The act on connection use to drilltrough.</param>
        /// <param name="dtLink">Information of action.</param>
        /// <param name="sourceAppli">Source application.</param>
        /// <param name="odboCon">The instance of new ODBOConnection.</param>
        /// <param name="targetAppli">The instance of new Application.</param>
        public static void DrillThroughConnect<T>(IConnection connection, T dtLink, IOlapApplication sourceAppli, out ODBOConnection odboCon, out IOlapApplication targetAppli) where T : class, IDrillThrough
        {
            // The trace scope wraps the whole method, so its stop is recorded even when the
            // connection throws.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "DrillThroughConnect"))
            {
                // Shows the loading message before any connection work starts; nothing in this
                // method hides it again.
                LoadBox.Show(Resources.Action_Connection_Application);

                // Starts as null so the out parameter is always assigned; it stays null in the
                // multi-server branch when no ODBO connection comes back.
                targetAppli = null;

                // On a single server the drill-through target lives where the source lives, so no
                // second connection is opened.
                if (dtLink.IsMonoServer)
                {
                    // Reuses the caller's connection; odboCon is null if that connection is not an
                    // ODBOConnection.
                    odboCon = connection as ODBOConnection;
                    targetAppli = sourceAppli;
                }
                else
                {
                    // Passes true so the new connection is bound to the cube named by COMMANDTEXT
                    // and its metadata is loaded before GetApplication runs.
                    odboCon = ConnectionForDrillThrough(connection, dtLink.ConnectionInfo, true) as ODBOConnection;
                    if (odboCon != null)
                    {
                        // The COMMANDTEXT entry names the target cube, so the same value opened in
                        // ConnectionForDrillThrough picks the application here.
                        targetAppli = odboCon.GetApplication(dtLink.ConnectionInfo["COMMANDTEXT"]);
                    }
                }
            }
        }

        /// <summary>
        /// Connect to TargetConnection.
        /// </summary>
        /// <param name="connection">The act on connection use to drilltrough.</param>
        /// <param name="dtLink">Information of action.</param>
        /// <param name="sourceAppli">Source application.</param>
        /// <param name="targetConnection">The instance of new ODBOConnection.</param>
        public static void DrillThroughConnectToTable<T>(IConnection connection, T dtLink, IOlapApplication sourceAppli, out ODBOConnection targetConnection) where T : class, IDrillThrough
        {
            // Unlike DrillThroughConnect, this always opens a new connection, even for a
            // single-server link, because the table route needs no target cube or application.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "DrillThroughConnectToTable"))
            {
                LoadBox.Show(Resources.Action_Connection_Application);
                // Passes false, so no Cube property is set and no metadata is loaded;
                // targetConnection is null when the created connection is not an ODBOConnection.
                targetConnection = ConnectionForDrillThrough(connection, dtLink.ConnectionInfo, false) as ODBOConnection;  
            }
        }

        /// <summary>
        /// Builds a local connection descriptor from the drill-through connection info, chooses
        /// credentials, connects, and returns the open connection. It throws when the
        /// authentication method entry is missing or the connection fails. With useCubeInformation
        /// set, the connection is bound to the COMMANDTEXT cube and its metadata is loaded;
        /// otherwise it only connects to the server.
        /// </summary>
        public static IConnection ConnectionForDrillThrough(IConnection connection, DrillThroughConnectionInfo connectionInfo, bool useCubeInformation)
        {
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "ConnectionForDrillThroughToCube"))
            {
                // The descriptor is built from a fixed identifier string and name each time, so
                // every drill-through connection starts from a fresh, unshared descriptor.
                LocalConnectionDescriptor LocalConnectionDescriptor = new LocalConnectionDescriptor("{3D9D8629-4D7B-44e6-9FE1-25810B12C03D}", "_FPM_LOCAL_");
                // The CONNECTION entry is also used in the failure message below, so the same
                // value identifies the server in both places.
                LocalConnectionDescriptor.SetProperty(ConnectionProperty.Connection, connectionInfo["CONNECTION"]);
                if (useCubeInformation)
                {
                // Only the cube route sets the Cube property; the table route connects without a
                // cube.
                LocalConnectionDescriptor.SetProperty(ConnectionProperty.Cube, connectionInfo["COMMANDTEXT"]);
                }
                LocalConnectionDescriptor.SetProperty(ConnectionProperty.BigVolume, connectionInfo["BigVolume"]);
                // IsDataSourceConnection is set to an empty string rather than left unset.
                LocalConnectionDescriptor.SetProperty(ConnectionProperty.IsDataSourceConnection, string.Empty);

                string connectionType;
                // The authentication method is required: without it there is no way to choose
                // between reusing a logon ticket and copying the source credentials, so the method
                // stops before connecting.
                if (!connectionInfo.TryGetValue("EPMProviderAuthenticationMethod", out connectionType))
                {
                    throw new ApplicationException("Error on DrillThrough: EPMProviderAuthenticationMethod must be precised.");
                }
                // Compares against the enum member's name as text, so the match is exact and
                // case-sensitive.
                var isSapAuthentication = connectionType == EPMProviderAuthenticationMethod.__BPCNW_10__.ToString();

                Credentials credentials = null;
                // Reusing a logon ticket is only attempted when the source is a BPCNW10Connection
                // and the target uses SAP authentication; every other case builds credentials from
                // the source connection below.
                if (connection is BPCNW10Connection) // TK-10844:  Adding condition use konw SAPLogonTicket only for  BPC10
                {                 
                    if (isSapAuthentication)
                    {
                        // In this case, we reuse the SAPLogonTicket:
                        var sapLogOnTicketConnection = connection as BPCNW10Connection;
                        string sapLogOnTicket;
                        // If no ticket can be read, credentials stays null and the
                        // copied-credentials path below takes over.
                        if (sapLogOnTicketConnection.TryGetSapLogonTicket(out sapLogOnTicket))
                        {
                            credentials = new Credentials();
                            credentials.SAPLogonTicket = sapLogOnTicket;
                        }
                    }
				}
                // Reached either without a ticket or for non-SAP sources; the source connection's
                // credentials are copied into a new Credentials object.
                if (credentials == null)
                {
                    credentials = new Credentials(connection.GetCredentials());

                    // Connection types whose text contains BOE get the descriptor updated with the
                    // cube info and these credentials before the connect call.
                    if (connectionType.Contains("BOE"))
                    {
                        LocalConnectionDescriptor.UpdateBeforeConnect(LocalConnectionDescriptor.GetCubeInfo(connectionInfo), credentials);
                    }

                    // A copied ticket is cleared for non-SAP targets, so only the copied
                    // credentials are sent to that server.
                    if (!isSapAuthentication)
                    {
                        credentials.SAPLogonTicket = null;
                    }
                }

                // The connection object's type is chosen by ConnectionManager from the descriptor
                // and the info.
                var targetConnection = ConnectionManager.CreateConnection(LocalConnectionDescriptor, connectionInfo);

                // Connect reports failure by returning false, which is turned into a
                // ConnectionException that names the CONNECTION entry.
                var succeeded = targetConnection.Connect(LocalConnectionDescriptor, credentials);
                if (!succeeded)
                {
                    throw new ConnectionException(string.Format(Resources.Failed_Connection_Message, connectionInfo["CONNECTION"]), null);
                }

                // Metadata is loaded only for cube targets, where GetApplication later needs the
                // cube's dimensions and hierarchies.
                if (useCubeInformation)
                {
                    ConnectionManager.LoadMetaData(targetConnection, LocalConnectionDescriptor, false);
                }

                return targetConnection;
            }                        
        }

        /// <summary>
        /// treat the drillthough query and construct the dictionary
        /// </summary>
        /// <param name="query">The drillthrough query</param>
        /// <returns></returns>
        public static Dictionary<string, DrillThroughCubeMappingInfo> GetDrillThroughParameters(string query, IOlapApplication targetApplication)
        {
            // Collects each distinct placeholder name in the query and resolves it to a hierarchy
            // of the target application and that hierarchy's parent dimension. It throws when
            // either cannot be found.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "GetDrillThroughParameters"))
            {
                var result = new Dictionary<string, DrillThroughCubeMappingInfo>();

                // Placeholders are written as ##name##, so splitting on "##" leaves names at odd
                // indexes: "WHERE ##Entity## AND ##Time##" gives ["WHERE ", "Entity", " AND ",
                // "Time", ""], and the loop reads indexes 1 and 3.
                var elements = query.Split("##");

                for (int i = 1; i < elements.Count; i += 2)
                {
                    var parameterName = elements[i];

                    // A name used twice in the query is resolved once; the later Replace call
                    // substitutes every occurrence.
                    if (!result.ContainsKey(parameterName))
                    {
                        // The placeholder text is looked up as a hierarchy, not a dimension, in
                        // the target application.
                        var dimension = targetApplication.GetHierarchyInfo(parameterName);
                        if (dimension == null)
                        {
                            throw new Exception(string.Format(Resources.Drill_Through_Parameter_Not_Found, parameterName));
                        }

                        // The owning Dimension is found by walking up from the hierarchy; a
                        // hierarchy with no Dimension ancestor cannot be mapped to the source and
                        // is rejected.
                        var parentDimension = Element.FindParent<Dimension>(dimension);
                        if (parentDimension == null)
                        {
                            throw new Exception(string.Format(Resources.Drill_Through_Parameter_Error, parameterName));
                        }

                        var drillThroughParameter = new DrillThroughCubeMappingInfo(parentDimension, dimension);

                        result.Add(parameterName, drillThroughParameter);
                    }
                }

                return result;
            }
        }

        public static Dictionary<string, DrillThroughSAPMappingInfo> GetDrillThroughToTableParameters(string filter, IOlapApplication sourceApplication)
        {
            // Parses a table filter in which each placeholder has two parts, a dimension name and
            // the information to show, and resolves the dimension in the source application. Each
            // dimension and display pair becomes one mapping entry.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "GetDrillThroughSAPParameters"))
            {
                var result = new Dictionary<string, DrillThroughSAPMappingInfo>();

                // With triples of text, name and info, "A ##ENTITY##ID## B ##TIME##CAPTION##"
                // splits into ["A ", "ENTITY", "ID", " B ", "TIME", "CAPTION", ""], so the loop
                // reads name and info at indexes 1 and 2, then 4 and 5.
                var elements = filter.Split("##");

                for (int i = 1; i < elements.Count; i += 3)
                {
                    var dimensionName = elements[i];
                    var infoToDisplay = elements[i + 1];
                    // The key is rebuilt as "ENTITY##ID", so wrapping it in "##" later yields
                    // exactly "##ENTITY##ID##", the placeholder text in the filter.
                    var parameterName = string.Format("{0}##{1}", dimensionName, infoToDisplay);

                    if (!result.ContainsKey(parameterName))
                    {
                        // Unlike the cube route, the dimension comes from the source application,
                        // because the table route fills values from the source member itself.
                        var dimension = sourceApplication.GetDimensionInfo(dimensionName, false, true);
                        if (dimension == null)
                        {
                            throw new Exception(string.Format(Resources.Drill_Through_Parameter_Error, parameterName));
                        }

                        DisplayInfo displayInfo;
						string propertyToDisplay = string.Empty;
                        // The info part is matched case-insensitively, so "id", "Caption" and
                        // "DESCRIPTION" are all accepted.
                        switch (infoToDisplay.ToUpper())
                        {
                            case "ID":
                                displayInfo = DisplayInfo.ID;
                                break;
                            case "CAPTION":
                                displayInfo = DisplayInfo.Caption;
                                break;
                            case "DESCRIPTION":
                                displayInfo = DisplayInfo.Description;
                                break;
                            default:
                                // The prefix check ignores case but the closing parenthesis must
                                // be literal; any other text is rejected by the exception below.
                                if (infoToDisplay.ToUpper().StartsWith("PROPERTY(") && infoToDisplay.EndsWith(")"))
                                {
                                    displayInfo = DisplayInfo.Property;
                                    // Skips the nine characters of "PROPERTY(" and trims trailing
                                    // parentheses: "Property(CURRENCY)" gives "CURRENCY".
                                    propertyToDisplay = infoToDisplay.Substring(9).TrimEnd(')');
                                }
								else
								{
									throw new ApplicationException(string.Format("Error in paramaeter ##{0}##: information {1} not managed.", parameterName, infoToDisplay));
								}
                                break;
                        }

                        // The second argument is passed as null; the source member is filled in
                        // later by MapParametersOnSourceToTable.
                        var drillThroughParameter = new DrillThroughSAPMappingInfo(dimension, null, displayInfo);
                        // The Property name is only set for property display, since
                        // propertyToDisplay stays empty for ID, caption and description.
                        if (!string.IsNullOrEmpty(propertyToDisplay))
                        {
							drillThroughParameter.Property = propertyToDisplay;
                        }


                        result.Add(parameterName, drillThroughParameter);
                    }
                }

                return result;
            }
        }
        
        #endregion

        #region Replace Parameters

        /// <summary>
        /// Map all parameter to source from active cell
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="applicationSource"></param>
        /// <param name="activetuple"></param>
        public static void MapParametersOnSource<T>(Dictionary<string, T> parameters, IOlapApplication applicationSource, EpmTuple activetuple) where T : IDrillThroughMappingInfo
        {
            // For each parameter, finds the source dimension whose name equals the target
            // dimension's caption and takes that dimension's member from the active cell's tuple.
            // It throws when the dimension is missing from the source or the tuple has no member
            // for it.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "MapParametersOnSource"))
            {
                foreach (var parameterName in parameters.Keys)
                {
                    var mappingInfo = parameters[parameterName];

                    // Source and target dimensions are matched by text only: the target's caption
                    // must equal a source dimension name.
                    var targetDimensionName = mappingInfo.TargetDimension.Caption;

                    var sourceDimension = applicationSource.GetDimensionFromName(targetDimensionName);

                    if (sourceDimension == null)
                    {
                        throw new Exception(string.Format(Resources.Drill_Through_Dimension_Not_Found, targetDimensionName, applicationSource.Caption));
                    }

                    // The tuple is indexed by the source dimension; a null member means the active
                    // cell does not fix that dimension.
                    var sourceMember = activetuple[sourceDimension];
                    if (sourceMember == null)
                    {
                        throw new Exception(string.Format(Resources.Drill_Through_Issue_Parameter, parameterName));
                    }

                    var parameter = parameters[parameterName];
                    // The member found is stored on the mapping entry so that the replace methods
                    // read it later.
                    parameter.SourceMember = sourceMember;
                }
            }
        }

        /// <summary>
        /// Map all parameter to source from active cell
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="activetuple"></param>
        public static void MapParametersOnSourceToTable<T>(Dictionary<string, T> parameters, EpmTuple activetuple) where T : IDrillThroughMappingInfo
        {
            // The table-route version of MapParametersOnSource; the mapping's dimension already
            // comes from the source application, so it indexes the active tuple directly with no
            // name lookup.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "MapParametersOnSourceToTable"))
            {
                foreach (var parameterName in parameters.Keys)
                {
                    var mappingInfo = parameters[parameterName];

                    var dimension = mappingInfo.TargetDimension;

                    var sourceMember = activetuple[dimension];
                    if (sourceMember == null)
                    {
                        throw new Exception(string.Format(Resources.Drill_Through_Issue_Parameter, parameterName));
                    }

                    var parameter = parameters[parameterName];
                    parameter.SourceMember = sourceMember;
                }
            }
        }

        /// <summary>
        /// Replace the parameters in the query with the corresponding target member caption
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="initialQuery"></param>
        /// <param name="targetApplication"></param>
        /// <returns></returns>
        public static string ReplaceDrillThroughParameters<T>(Dictionary<string, T> parameters, string initialQuery, IOlapApplication targetApplication, ODBOConnection targetConnection,
                                                                bool isMonoServer, IOlapApplication sourceApplication, ODBOConnection sourceConnection) where T : IDrillThroughMappingInfo
        {
            // Replaces every ##name## placeholder in the query with the ID of a target member. On
            // a single server the source member's ID is used as is. Across servers the target
            // member is searched for, in order: by matching KEY property values on the same
            // server, then by a KEY property search, and finally by caption. If all of these fail,
            // the method throws.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "ReplaceDrillThroughParameters"))
            {
                string query = initialQuery;

                foreach (var parameterName in parameters.Keys)
                {
                    var mappingInfo = (IDrillThroughMappingInfo)parameters[parameterName];

                    Member member;
                    // On a single server the source and target share members, so the source
                    // member's ID can be placed in the query unchanged.
                    if (isMonoServer)
                    {
                        member = mappingInfo.SourceMember;
                    }
                    else
                    {
                        using (PerformanceTrace.StartTrace(LevelLog.Verbose, string.Format("Mapping of the sourceMember {0}", mappingInfo.SourceMember.ID))
                            )
                        {
                            // membersToLoad is only filled for the caption search; the KEY-based
                            // searches pass the key text directly.
                            var membersToLoad = new List<string>();
                            var membersDictionary = new Dictionary<string, Member>();
                            string stringToIdentifyMember = string.Empty;

                            // The KEY property routes are only tried for BAPI ODBO targets; any
                            // other target goes straight to the caption search.
                            if (targetConnection is BAPIODBOConnection)
                            {
                                // get MemberProperty::KEY from source dimension by extracting all properties and get the key property
                                //     for instance In BPC:
                                //         * ID_OBJ=Legal Ent 1
                                //         * Caption_TXT=Legal Entity 1
                                //         * Descr_TXT=Legal Entity 1
                                //         * H1=[H1].[EPM0302LEGALENTITYELIM01]
                                //         * hierarchy_naming_0=EPM_ONLY
                                //         * master hierarchy naming_0=Operational Org
                                //         * spelling=EPM0302LEGALENTITYELIM01
                                //         * E10K_CLASS_NUMBER_0=EPM0302LEGALENTITYELIM01
                                 //        * cur_key_0=USD
                                 //        * curr_0=USD

                                var sourceKeyProperty = mappingInfo.SourceMember.Dimension.FindProperty("KEY");

                                Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 1) The sourceKeyProperty is '{0}'", sourceKeyProperty != null ? sourceKeyProperty.Name : "null"));

                                // Reads the KEY value of the source member; a missing property or
                                // value leaves stringToIdentifyMember empty.
                                object tempString = mappingInfo.SourceMember.GetPropertyValue(sourceKeyProperty, sourceApplication);

                                stringToIdentifyMember = tempString != null ? tempString.ToString() : string.Empty;

                                Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 2) The sourceKeyValue is '{0}'", stringToIdentifyMember));

                                // An empty key with an existing KEY property may only mean the
                                // member's properties were not loaded yet, so they are reloaded
                                // once and read again.
                                if (string.IsNullOrEmpty(stringToIdentifyMember) && sourceKeyProperty != null)
                                {
                                    sourceConnection.LoadMemberProperties(sourceApplication, mappingInfo.SourceMember); // Try to reload completly the member

                                    tempString = mappingInfo.SourceMember.GetPropertyValue(sourceKeyProperty, sourceApplication);

                                    stringToIdentifyMember = tempString != null ? tempString.ToString() : string.Empty;
                                }

                                // Without a source key value, both KEY routes are skipped and only
                                // the caption search remains.
                                if (!string.IsNullOrEmpty(stringToIdentifyMember))
                                {
                                    var targetKeyProperty = mappingInfo.TargetDimension.FindProperty("KEY");

                                    // Server names are compared ignoring case, and only identical
                                    // servers try building the target member from the source
                                    // member's ID.
                                    var serverAreTheSame = string.Compare(sourceConnection.GetServerName(), targetConnection.GetServerName(), StringComparison.InvariantCultureIgnoreCase) == 0;
                                    Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 3) serverAreTheSame='{0}', Source Server='{1}', Target Server='{2}'", serverAreTheSame, sourceConnection.GetServerName(), targetConnection.GetServerName()));

                                    if (targetKeyProperty != null)
                                    {
                                        if (serverAreTheSame) // TK 11751 VSTS 35991 VSE  -- new technic to retrieve the Model in a VSE
                                        {
                                            try
                                            {
                                                // composition of full ID
                                                // target member is considered as identified only if the key is identical to the source key (define before) 
                                                var targetFullId = targetApplication.CreateMemberFromMDXQueryIfNotExist(mappingInfo.SourceMember.ID, mappingInfo.SourceMember.Caption, string.Empty, null, null, mappingInfo.TargetHierarchy, false, true);
                                                Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 3.1)Try to identify member using full ID, full ID ='{0}'", mappingInfo.SourceMember.ID));

                                                // load information in the member
                                                targetFullId = ((BAPIODBOConnection) targetConnection).LoadMemberProperties(targetApplication, targetFullId, true);

                                                if (targetFullId != null)
                                                {
                                                    var targetKey = targetFullId.GetPropertyValue(targetKeyProperty, targetApplication);
                                                    string targetKeyValue = targetKey != null ? targetKey.ToString() : string.Empty;
                                                    Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 3.2) SourceKey ='{0}', TargetKey='{1}'", stringToIdentifyMember, targetKeyValue));
                                                    
                                                    // An empty target key never matches, even when the
                                                    // source key is also empty.
                                                    if (!string.IsNullOrEmpty(targetKeyValue) && targetKeyValue == stringToIdentifyMember)
                                                    {
                                                        Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 3.3) the target member has been identified by ID and is associated with '{0}'", stringToIdentifyMember));
                                                        // The dictionary is keyed by the source key value,
                                                        // so the lookup after the searches finds this member
                                                        // under stringToIdentifyMember.
                                                        membersDictionary.Add(stringToIdentifyMember, targetFullId);
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                                                // Any failure of the same-server route is logged and
                                                // swallowed; clearing the dictionary sends the flow
                                                // to the KEY property search below.
                                                membersDictionary.Clear();
                                                // nothing to do because if the target member not found with this technic we use the KEY property
                                            }
                                        }
                                    }
                                    // Runs when the same-server route was skipped or found
                                    // nothing, and only when the target dimension has a KEY
                                    // property.
                                    if (membersDictionary.Count == 0  && targetKeyProperty != null)  
                                    {
                                        Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 4) Try to identify member on KEY property, stringToIdentifyMember='{0}', TargetKeyProperty='{1}'", stringToIdentifyMember, targetKeyProperty.Name));

                                        // tricks on a Compatible environment, but we can notice that too this code works in a VSE with an ODBORConnection
                                        membersDictionary = ((BAPIODBOConnection) targetConnection).SearchMemberOnProperty(stringToIdentifyMember,
                                            SearchOption.ExtactMatchString,
                                            targetKeyProperty.Name,
                                            mappingInfo.TargetDimension,
                                            mappingInfo.TargetHierarchy,
                                            targetApplication);
                                    }
                                }
                            }
                            // When every KEY route failed, the search text becomes the source
                            // member's caption, so the error message and the final lookup both use
                            // it.
                            if (membersDictionary.Count == 0)
                            {
                                // the target member is not idetified, and we use the default technic for unknown application 
                                stringToIdentifyMember = mappingInfo.SourceMember.Caption;
                                membersToLoad.Add(stringToIdentifyMember);
                                Logging.LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough 5) Try to identify member on CAPTION property, stringToIdentifyMember='{0}'", stringToIdentifyMember));
                                // Searches the target hierarchy for an exact caption match of the
                                // single caption in membersToLoad.
                                membersDictionary = targetConnection.QueryMembers(membersToLoad,
                                                                               SearchOption.ExtactMatchString,
                                                                               "Caption",
                                                                               mappingInfo.TargetDimension,
                                                                               mappingInfo.TargetHierarchy,
                                                                               null,
                                                                               false,
                                                                               null,
                                                                               null,
                                                                               targetApplication,
                                                                               null,
                                                                               false);
                            }

                            // No member found by any route ends the whole replacement with an
                            // error that names the parameter and the last text searched.
                            if (membersDictionary.Count < 1)
                            {
                                throw new ApplicationException(string.Format(Resources.Error_Replace_Parameters, parameterName, stringToIdentifyMember));
                            }

                            // The lookup uses the text of the route that produced the dictionary,
                            // key value or caption.
                            member = membersDictionary[stringToIdentifyMember];
                        } // End of trace
                    }

                    // string.Replace changes every occurrence, so a parameter used several times
                    // in the query gets the same member ID throughout.
                    query = query.Replace(string.Format("##{0}##", parameterName), member.ID);

                }
                return query;
            }
        }

        /// <summary>
        /// Replace the parameters in the query with the corresponding target member caption
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="initialQuery"></param>
        /// <param name="sourceApplication"></param>
        /// <returns></returns>
        public static string ReplaceDrillThroughParametersToTable<T>(Dictionary<string, T> parameters, string initialQuery, IOlapApplication sourceApplication, ODBOConnection sourceConnection)
            where T : IDrillThroughMappingInfo
        {
            // Replaces each ##dimension##info## placeholder with the source member's ID, caption,
            // description or a property value, as chosen by the table parameter parsing.
            using (PerformanceTrace.StartMethodTrace(LevelLog.StartStop, "ReplaceDrillThroughParametersToTable"))
            {
                string query = initialQuery;

                foreach (var parameterName in parameters.Keys)
                {
                    var mappingInfo = (IDrillThroughMappingInfo) parameters[parameterName];

                    var member = mappingInfo.SourceMember;

                    // The cast assumes the entries were built by GetDrillThroughToTableParameters,
                    // which only creates DrillThroughSAPMappingInfo.
                    DrillThroughSAPMappingInfo saporimanInfo = mappingInfo as DrillThroughSAPMappingInfo;
                    switch (saporimanInfo.InfoToDisplay)
                    {
                        case DisplayInfo.ID:
                            query = query.Replace(string.Format("##{0}##", parameterName), member.ID);
                            break;
                        case DisplayInfo.Caption:
                            query = query.Replace(string.Format("##{0}##", parameterName), member.Caption);
                            break;
                        case DisplayInfo.Description:
                            query = query.Replace(string.Format("##{0}##", parameterName), member.Description);
                            break;
                        case DisplayInfo.Property:
                            // The property is resolved by name on the member's own dimension in
                            // the source application.
                            var property = sourceApplication.GetProperty(member.Dimension, saporimanInfo.Property);
                            var membersSource = new List<Member> { member };
                            var propertiesSource = new List<Property> { property };
                            // A value that is not a string reads as null here and is treated like
                            // a missing value.
                            var propertyValue = member.GetPropertyValue(property, sourceApplication) as string;
                            // An empty value may only mean the property was not loaded for this
                            // member, so it is loaded for this one member and property and read
                            // once more.
                            if (string.IsNullOrEmpty(propertyValue))
                            {
                                sourceConnection.LoadPropertyForMembers(membersSource, propertiesSource, membersSource[0].Hierarchy, sourceApplication);
                                propertyValue = member.GetPropertyValue(property, sourceApplication) as string; ;
                            }
                            // Unlike the cube route there is no fallback: a property that is still
                            // empty stops the drill-through.
                            if (string.IsNullOrEmpty(propertyValue))
                            {
                                throw new FPMXLClientException(string.Format("The property value is empty for the member {0} and the property {1}", member.ID, saporimanInfo.Property));
                            }
                            query = query.Replace(string.Format("##{0}##", parameterName), propertyValue);
                            break;
                        default:
                            // Any other display kind leaves the placeholder in the query
                            // unchanged.
                            break;
                    }
                }
                return query;
            }
        }

        #endregion

        #region Write Process

        /// <summary>
        /// Fill Excel sheet with TableResult information
        /// </summary>
        /// <param name="tableResult">Table result of requests</param>
        /// <param name="cell">first cell where to write data</param>
        /// <param name="workSheet">Excel worksheet where manage table result</param>
        public static void WriteTableOnSheet(string[,] tableResult, Cell cell, Worksheet workSheet)
        {
            // Rejects a null table and one with zero rows or zero columns before any cell is
            // touched.
            if (tableResult == null || tableResult.GetLength(0) == 0 || tableResult.GetLength(1) == 0)
            {
                throw new ApplicationException("The table is null or does not contain any data.");
            }
            int topRow = cell.GetRow();
            int leftCol = cell.GetCol();
            var nbRows = tableResult.GetLength(0);
            var nbCols = tableResult.GetLength(1);


            // The table is copied into a SmartArray so the whole block can be written to the range
            // in one FillRange call.
            var sArray = new SmartArray(nbRows, nbCols, false);

            for (int i = 0; i < nbRows; i++)
            {
                for (int j = 0; j < nbCols; j++)
                {
                    sArray.SetValue(tableResult[i, j], i, j);
                }
            }

            // The range is sized to the table from the given cell: a 3 x 4 table at row 5, column
            // 2 fills rows 5 to 7 and columns 2 to 5.
            var range = workSheet.get_Range(RangeUtil.GetRangeDesc(topRow, leftCol, topRow + nbRows - 1, leftCol + nbCols - 1));
            sArray.FillRange(range);
        }

        /// <summary>
        /// Fills the OLAP grid.
        /// Example of reportResult
        ///                   COL HEADERS
        ///                   CA          GA          GC
        ///R O             
        ///W  B    
        ///S EP
        ///   US   AC
        ///R     PL  23,456      34,875      7,746
        ///O     PL  344,668     123,432     9,987
        ///W
        ///
        /// Here : 
        /// reportResult.Data = [23,456      34,875      7,746 / 344,668     123,432     9,987]
        /// reportResult.ColAxisTuples contains a list of 3 Axis Tuple, each axis Tuple corresponds respectively to the Tuple "CA" then "GA" then " GC"
        /// reportResult.RowAxisTuples contains only 1 Axis Tuple corresponding to Tuple "AC" "PL"
        /// </summary>
        /// <param name="reportResult">The Report results</param>
        /// <param name="cell">The cell where to write the data</param>
        public static void WriteResultOnSheet(ReportResult reportResult, Cell cell, Worksheet workSheet, IOlapApplication targetApplication, DrillThroughToCube dtLink)
        {
            // The column headers go above the data, shifted right by the number of row-header
            // columns; the row headers go below the column headers at the left edge; the data
            // fills the remaining block. With top-left at row 1, column 1, one column-header
            // level, two row-header levels and 2 x 3 data: column headers in row 1, columns 3 to
            // 5; row headers in rows 2 to 3, columns 1 to 2; data in rows 2 to 3, columns 3 to 5.
            int topRow = cell.GetRow();
            int leftCol = cell.GetCol();


            // Write datagrid on Worksheet
            var rangeGrid = workSheet.get_Range(RangeUtil.GetRangeDesc(3, 2));
            // Selects the fixed cell at row 3, column 2 before writing; the selection does not
            // depend on the cell passed in.
            rangeGrid.Select();

            int nbCols = reportResult.Data.NbCols;
            int nbHeaderCols = 0;
            if (reportResult.ColAxisTuples.Count > 0)
            {
                // The number of header levels comes from the first tuple, so every tuple on an
                // axis is expected to have the same number of members.
                nbHeaderCols = reportResult.ColAxisTuples.First().AxisTupleMembers.Count;
            }
            int nbRows = reportResult.Data.NbRows;
            int nbHeaderRows = 0;
            if (reportResult.RowAxisTuples.Count > 0)
            {
                nbHeaderRows = reportResult.RowAxisTuples.First().AxisTupleMembers.Count;
            }

            // Column headers are stored with one row per header level and one column per data
            // column; row headers are stored as their transpose.
            var sArrayHeaderCols = new SmartArray(nbHeaderCols, nbCols, reportResult.IsLargeKeyFigure);
            var sArrayHeaderRows = new SmartArray(nbRows, nbHeaderRows, reportResult.IsLargeKeyFigure);

            string value;
            string key = string.Empty;
            string description;


            if (nbHeaderCols > 0)
            {
                for (int hcol = 0; hcol < nbHeaderCols; hcol++)
                {
                    Dimension dim = null;
                    Property keyProp = null;

                    // The KEY property is only looked up when keys are to be shown and the axis
                    // has a dimension at this header level; otherwise key stays empty.
                    if (dtLink.DisplayProperty)
                    {
                        if (reportResult.ColumnDimensions != null && reportResult.ColumnDimensions.Count > hcol)
                        {
                            dim = reportResult.ColumnDimensions[hcol];
                        }
                        if (dim != null)
                        {
                            keyProp = dim.FindProperty("KEY");
                        }
                    }                    

                    for (int idx = 0; idx < nbCols; idx++)
                    {
                        var member = reportResult.ColAxisTuples[idx].AxisTupleMembers[hcol];
                        // A KEY value that is not a string is read as null and shows as empty.
                        key = (dtLink.DisplayProperty && keyProp != null) ? member.GetPropertyValue(keyProp, targetApplication) as string : string.Empty;
                        description = dtLink.DisplayDescription ? member.Caption : string.Empty;
                        // Key and caption are joined with " - " only when both exist: key "1000"
                        // with caption "Sales" gives "1000 - Sales", and either one alone is shown
                        // without the separator.
                        value = string.Format("{0}{1}{2}",
                                              key,
                                              string.IsNullOrEmpty(key) || string.IsNullOrEmpty(description) ? string.Empty : " - ",
                                              description);
                        // With neither key nor caption to show, the member ID is used, so no
                        // header cell is left blank.
                        if (string.IsNullOrEmpty(value))
                        {
                            value = member.ID;
                        }
                        sArrayHeaderCols.SetValue(value, hcol, idx);
                    }
                }
                // The column-header block starts at the top row and is shifted right past the
                // row-header columns.
                var rangeFromColHeaderTuples = workSheet.get_Range(RangeUtil.GetRangeDesc(
                    topRow,
                    nbHeaderRows + leftCol,
                    sArrayHeaderCols.NbRows + topRow - 1,
                    sArrayHeaderCols.NbCols + nbHeaderRows + leftCol - 1));
                sArrayHeaderCols.FillRange(rangeFromColHeaderTuples);
            }

            if (nbHeaderRows > 0)
            {
                for (int hrow = 0; hrow < nbHeaderRows; hrow++)
                {
                    Dimension dim = null;
                    Property keyProp = null;

                    // Same key lookup as for the column headers, using the row axis dimensions.
                    if (dtLink.DisplayProperty)
                    {
                        if (reportResult.RowDimensions != null && reportResult.RowDimensions.Count > hrow)
                        {
                            dim = reportResult.RowDimensions[hrow];
                        }
                        if (dim != null)
                        {
                            keyProp = dim.FindProperty("KEY");
                        }
                    }

                    for (int idx = 0; idx < nbRows; idx++)
                    {
                        var member = reportResult.RowAxisTuples[idx].AxisTupleMembers[hrow];
                        key = (dtLink.DisplayProperty && keyProp != null) ? member.GetPropertyValue(keyProp, targetApplication) as string : string.Empty;
                        description = dtLink.DisplayDescription ? member.Caption : string.Empty;
                        value = string.Format("{0}{1}{2}",
                                              key,
                                              string.IsNullOrEmpty(key) || string.IsNullOrEmpty(description) ? string.Empty : " - ",
                                              description);
                        if (string.IsNullOrEmpty(value))
                        {
                            value = member.ID;
                        }
                        sArrayHeaderRows.SetValue(value, idx, hrow);
                    }
                }
                // The row-header block starts below the column-header rows at the left column.
                var rangeFromRowHeaderTuples = workSheet.get_Range(RangeUtil.GetRangeDesc(
                    topRow + nbHeaderCols,
                    leftCol,
                    sArrayHeaderRows.NbRows + nbHeaderCols + topRow - 1,
                    sArrayHeaderRows.NbCols + leftCol - 1));
                sArrayHeaderRows.FillRange(rangeFromRowHeaderTuples);
            }

            // The data block starts below the column headers and right of the row headers; when an
            // axis has no headers the block starts at the given cell on that side.
            var rangeFromTopLeft = workSheet.get_Range(RangeUtil.GetRangeDesc(topRow + nbHeaderCols, nbHeaderRows + leftCol, reportResult.Data.NbRows + nbHeaderCols + topRow - 1, reportResult.Data.NbCols + nbHeaderRows + leftCol - 1));

            reportResult.Data.FillRange(rangeFromTopLeft);
        }

        /// <summary>
        /// Calls an action to process the Excel APIs, and prepare the excel worksheet in order to wirte results.
        /// To save performance, block EPMEvents when writting excel APIs.
        /// </summary>
        /// <param name="excelappli">the excel application</param>
        /// <param name="writeAction">the write action to execute</param>
        public static void WriteResult(_Application excelappli, System.Action writeAction)
        {
            // Shows the writing message before events are blocked; nothing in this method hides
            // it.
            LoadBox.Show(Resources.Action_Write_Result);

            var blockEvents = new BlockEvents();
            try
            {
                // Events stay blocked while writeAction runs, and the finally block unblocks them
                // even when the action throws.
                blockEvents.Block();

                writeAction();
            }
            finally
            {
                blockEvents.Unblock();
            }
        }

        /// <summary>
        /// Finalize Drillthrough to cube
        /// </summary>
        /// <param name="isEPMSheet">Target protected Sheet</param>
        /// <param name="macroAfter">Macro to execute</param>
        /// <param name="activeRange">Active range</param>
        /// <param name="activeCell">Active cell</param>
        public static void FinalizeDrillThrough(bool isEPMSheet, string macroAfter, Microsoft.Office.Interop.Excel.Range activeRange, Cell activeCell)
        {
            //set flags and select a non EPM cell to prevent refresh of sheet
            if (!isEPMSheet)
            {
                // The flag goes into the options of the sheet that holds the active range; if no
                // options exist, only the selection change below happens.
                var sheetOptions = DocumentOptionsRepository.GetSheetOptions(new EPMExcelSheet(activeRange.Worksheet));
                if (sheetOptions != null)
                {
                    sheetOptions.IsNotAnEPMSheet = true;
                }
                // Either way the selection ends in the first row, at A1 or, when A1 is the active
                // cell, at B1.
                if (activeCell.GetRow() == 1 && activeCell.GetCol() == 1) // if A1 is the cell active, select one more left for avoid scrolling
                {
                    activeRange.Worksheet.get_Range("B1").Select();
                }
                else
                {
                    activeRange.Worksheet.get_Range("A1").Select();
                }
            }

            // The macro runs last, after any flag and selection change, and only when a name is
            // given; it runs on EPM sheets too.
            if (!string.IsNullOrEmpty(macroAfter))
            {
                VbaEventCaller.ExecuteMacroNamed(macroAfter);
            }
        }

        #endregion
    }
}
