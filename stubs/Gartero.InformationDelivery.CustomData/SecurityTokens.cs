// Stand-in for the security-token classes of Gartero.InformationDelivery.CustomData (a third-party library that
// no registry serves): the token that the BI platform's single sign-on hands to the planning server.
namespace Gartero.InformationDelivery.CustomData
{
    public partial class securityToken
    {
        public string id { get; set; }
        public string uid { get; set; }
    }

    public partial class boeSsoToken : securityToken
    {
        public string usercuid { get; set; }
        public string boesession { get; set; }
        public string sapPassport { get; set; }
    }
}
