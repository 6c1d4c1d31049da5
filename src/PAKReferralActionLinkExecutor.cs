/*
 * Carries out a run-report action link by referral. It first cleans the executors of existing
 * run-type target links. It then scans the initialized connections for a Firefly connection whose
 * type, web service URL, EqcDlls, BevTask and application set code all match the descriptor, and
 * hands that connection the action to perform. UpdateConnectionDescriptorFromActions writes the
 * link's appset and, when present, the application name into the descriptor.
 */
using System.Linq;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    /// <summary>
    /// Class responsible for implementing Run report links via referral mechanism.
    /// It invokes defined action link on the Actions server with parameters specified in the Action link definition.
    /// </summary>
    public class PAKReferralActionLinkExecutor : ReferralActionLinkExecutor
    {
        /// <summary>
        /// Both arguments go unchanged to the base executor; this class keeps no fields of its own.
        /// </summary>
        public PAKReferralActionLinkExecutor(ActionsManager actionsManager, ReferralActionLink actionLink)
            : base(actionsManager, actionLink)
        {
        }

        protected override void DoExecute()
        {
            
            // Only run-type links are cleaned, and every one of them is cleaned before the
            // referral is sent.
            foreach (IOfficeTargetActionLinkExecutor linkExecutor in
                    ActionsManager.TargetActionLinks
                        .Where(actionLink => actionLink.ActionLinkType == ActionLinkType.Run && actionLink.ActionLinkExecutor is IOfficeTargetActionLinkExecutor)
                        .Select(actionLink => actionLink.ActionLinkExecutor))
            {
                linkExecutor.Clean();
            }

            // Only connections that are already initialized are searched; none is opened here, so
            // with none open the method does nothing.
            var allConnections = ConnectionManager.GetAllInitializedConnections();

            FireflyConnection connectionImpl = null;

            // comparing to cm, wss and shareddimension is not enough, as all applications may share one connection as they
            // are using same db schema.
            var connectionTypeString = ConnectionDescriptor.GetProperty(ConnectionProperty.ConnectionType);
            var wssUrl = ConnectionDescriptor.GetProperty(ConnectionProperty.WebServiceURL);
            var eqcDlls = ConnectionDescriptor.GetProperty(ConnectionProperty.EqcDlls);
            var bevTask = ConnectionDescriptor.GetProperty(ConnectionProperty.BevTask);
            var appSetCode = ConnectionDescriptor.GetProperty(ConnectionProperty.ApplicationSetCode);
            
            foreach (var key in allConnections.Keys)
            {
                if (key.IsFireFly() &&
                        string.Compare(key.GetProperty(ConnectionProperty.ConnectionType), connectionTypeString, true) == 0 &&
                        string.Compare(key.GetProperty(ConnectionProperty.WebServiceURL), wssUrl, true) == 0 &&
                        string.Compare(key.GetProperty(ConnectionProperty.EqcDlls), eqcDlls, true) == 0 &&
                        string.Compare(key.GetProperty(ConnectionProperty.BevTask), bevTask, true) == 0 &&
                        string.Compare(key.GetProperty(ConnectionProperty.ApplicationSetCode), appSetCode, true) == 0)
                {
                    // If the matched value is not a FireflyConnection, the cast gives null and the
                    // loop still stops, so later keys are never tried.
                    connectionImpl = allConnections[key] as FireflyConnection;
                    break;
                }
            }
            // When nothing matched, the link is skipped without any error.
            if (connectionImpl != null)
            {
                connectionImpl.DoReferalAction(ActionLink.ActionUri.AbsoluteUri, ActionLink.UseGetMethod, ActionsManager.ActionLinkSetXml, ConnectionDescriptor);
            }
        }

        
        protected override void UpdateConnectionDescriptorFromActions(ActionsManager actionsManager)
        {
            ConnectionDescriptor.SetProperty(ConnectionProperty.Appset, ActionLink.Appset);
            // An empty or null name leaves the descriptor's existing value in place, while Appset
            // is always overwritten.
            if (!string.IsNullOrEmpty(ApplicationName))
            {
                ConnectionDescriptor.SetProperty(ConnectionProperty.ActionRefSetApplicationName, ApplicationName);
            }
        }

    }
}
