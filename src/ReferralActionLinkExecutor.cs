/*
 * Runs a referral action link. It first calls Clean on each Office target action link executor
 * registered with the ActionsManager. Then, if the link's connection descriptor resolves to a
 * BPC10Connection, it runs the security check and asks that connection to perform the referral
 * with the link's URI, its GET flag and the manager's action-link XML. With any other connection
 * nothing is sent.
 */
using System.Linq;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class ReferralActionLinkExecutor : BaseTargetActionLinkExecutor<ReferralActionLink>
    {
        public ReferralActionLinkExecutor(ActionsManager actionsManager, ReferralActionLink actionLink)
            : base(actionsManager, actionLink)
        { }

        protected override void DoExecute()
        {
            foreach (IOfficeTargetActionLinkExecutor executor in ActionsManager.TargetActionLinks
                .Where(actionLink => actionLink.ActionLinkType == Actions.Data.Model.ActionLinkType.OfficeTargetActionLink && actionLink.ActionLinkExecutor is IOfficeTargetActionLinkExecutor)
                .Select(actionLink => actionLink.ActionLinkExecutor))
            {
                // The cleanup runs before the connection lookup, so it happens even when no BPC10
                // connection is found.
                executor.Clean();
            }

            BPC10Connection bpc10Connection = ConnectionManager.GetConnection(ConnectionDescriptor) as BPC10Connection;

            if (bpc10Connection != null)
            {
                // The security check runs before the request, so if it throws the referral is
                // never sent.
                CheckSecurity();
                bpc10Connection.DoReferalAction(ActionLink.ActionUri.AbsoluteUri, ActionLink.UseGetMethod, ActionsManager.ActionLinkSetXml, ConnectionDescriptor);
            }
        }
    }
}
