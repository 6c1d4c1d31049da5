// Stand-in for FPMXLClient.BPCProxy.Session.SessionServiceHelper, part of a library of the product that the repository does not hold.
// Reads the single sign-on text that a web page hands over with an action-link set:
//   <SSO Class="BPC10MS" ServerUrl="local" AppSet="SAMPLE" User="admin" Password="..." Language="en" />
// and builds from it the descriptor of the server connection and the credentials of the user; null when there is no text.
using System;
using System.Xml.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.BPCProxy.Session
{
    public partial class SessionServiceHelper
    {
        public static dynamic TryBuildConnectionDescriptorFromSSO(string ssoInfoXml, out BPCCredentials bpcCredentials)
        {
            bpcCredentials = null;
            if (string.IsNullOrWhiteSpace(ssoInfoXml))
                return null;
            var sso = XElement.Parse(ssoInfoXml);
            var name = "Class=" + ((string)sso.Attribute("Class") ?? "BPC10MS") + ";ServerUrl=" + (string)sso.Attribute("ServerUrl");
            if (sso.Attribute("AppSet") != null)
                name += ";AppSetName=" + (string)sso.Attribute("AppSet");
            bpcCredentials = new BPCCredentials(global::FPMXLClient.Common.Connection.HttpCustomClientCredentialType.UserNameAndPassword,
                new Credentials((string)sso.Attribute("User"), (string)sso.Attribute("Password"), (string)sso.Attribute("Language")));
            return ConnectionDescriptor.BuildFromName(name);
        }
    }
}
