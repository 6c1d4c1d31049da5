/*
 * Entreprise BOE logon state built for EntrepriseBOEForFC75. It differs from its base only in how
 * the SSO token is turned into custom data.
 */
using Gartero.InformationDelivery.CustomData;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationForFC75LocalLogonState : EntrepriseBOEAuthenticationBaseLocalLogonState
    {

        public EntrepriseBOEAuthenticationForFC75LocalLogonState(LocalLogon context) : 
            base(context)
        {
            
        }

        /// <summary>
        /// Passes true as the extra argument to the token serializer; what that flag changes is
        /// decided inside CustomDataBuilder.
        /// </summary>
        public override string BuildCustomData(securityToken securityToken)
        {
            var customData = CustomDataBuilder.GetSecurityTokenStringRepresentation(securityToken, true);
            return customData;
        }
    }
}
