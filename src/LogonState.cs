using System;
using System.Linq;
using System.Text;
using System.Net;
using FPMXLClient.Common;
using System.IO;
using System.Web;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;

namespace FPMXLClient
{
    /// <summary>
    /// Base class for state pattern implementation of different logons with user credentials or SAPLogonTicket.
    /// 
    /// Used to logon to exposed services like in FPMXL.
    /// </summary>
    public abstract class LogonState<TLogon> : ILogonState where TLogon : Logon
    {
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public TLogon Context { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogonState&lt;TLogon&gt;"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        protected LogonState(TLogon context)
            : base()
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.Context = context;
        }

        public abstract RequiresUserCredentialsResult RequiresUserCredentials();

        public abstract ConnectionFailedResult ConnectionFailed(Exception ex);

        /// <summary>
        /// Gets the SAP logon ticket.
        /// </summary>
        /// <param name="login">The login.</param>
        /// <param name="password">The password.</param>
        /// <param name="sapPortalAddress">The sap portal address.</param>
        /// <param name="userNameParameter">the userName parameter of SSO URL.</param>
        /// <param name="passwordParameter">the password parameter of SSO URL.</param>
        /// <returns>Globally unique identifier for a particular authentication session.</returns>
        public static string GetSAPLogonTicket(string login, string password, string sapPortalAddress, string userNameParameter, string passwordParameter)
        {
            string result = string.Empty;
            Uri sapPortalAddressUri;
            try
            {
                sapPortalAddressUri = new Uri(sapPortalAddress);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex, Common.Properties.Resources.SAPPortalInNotValid, sapPortalAddress);
                throw new InvalidArgException(string.Format(Common.Properties.Resources.SAPPortalInNotValid, sapPortalAddress));
            }
            HttpWebRequest request = WebRequest.Create(sapPortalAddressUri) as HttpWebRequest;
            request.Method = "POST";
            request.Headers.Add(HttpRequestHeader.Pragma, "no-cache");
            request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip, deflate");
            request.AllowAutoRedirect = false;

            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("{0}=", userNameParameter)).Append(HttpUtility.UrlEncode(login));
            sb.Append(string.Format("&{0}=", passwordParameter)).Append(HttpUtility.UrlEncode(password));
            sb.Append("&login_submit=").Append("on");
            sb.Append("&login_do_redirect=1");
            sb.Append("&no_cert_storing=").Append("on");
            string postData = sb.ToString();
            byte[] postBytes = Encoding.UTF8.GetBytes(postData);
            request.ContentLength = postBytes.Length;
            request.ContentType = @"application/x-www-form-urlencoded";
            Stream stream = request.GetRequestStream();
            try
            {
                stream.Write(postBytes, 0, postBytes.Length);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
            HttpWebResponse response = null;
            try
            {
                response = request.GetResponse() as HttpWebResponse;
                if (response == null)
                {
                    LogTraceHelper.Error(LoggingCategory.Connection, "server response(request.GetResponse()) is null");
                    throw new Exception("Logon Failed");
                }
                string cookie = response.Headers[HttpResponseHeader.SetCookie];
                if (cookie == null)
                {
                    throw new Exception("Logon Failed: No cookie in the response");
                }
                CookieContainer cc = new CookieContainer();
                cc.SetCookies(sapPortalAddressUri, cookie);
                CookieCollection cookies = cc.GetCookies(sapPortalAddressUri);
                try
                {
                    Cookie ssoTicket = cookies["MYSAPSSO2"];
                    if (ssoTicket != null)
                    {
                        result = ssoTicket.Value;
                    }
                    else
                    {
                        throw new UnauthorizedException(FPMXLClient.Common.Properties.Resources.Logon_Fail, null);
                    }
                }
                catch (Exception ex)
                {
                    throw new ConnectionException(ex.Message, ex)
                    {
                        Details = ExceptionHelper.FormatFrameworkExceptionAsDetails(ex)
                    };
                }
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the active SAP Login Ticket info back from a active BPC10(BPCNW).
        /// </summary>
        /// <param name="info">The SAP Login Ticket result.</param>
        /// <returns>A value indicating if we have a valder SAP Login Ticket.</returns>
        protected bool GetInfoFromBPCNWActiveConnection(out RequiresUserCredentialsResult info)
        {
            var currentActiveBPC10Connections = ConnectionManager.GetAllInitializedConnections().Values.OfType<BPCNW10Connection>().ToList();
            foreach (var connection in currentActiveBPC10Connections)
            {
                string ssoToken;
                if (connection.TryGetSapLogonTicket(out ssoToken))
                {
                    Credentials credentials = new Credentials();
                    credentials.SAPLogonTicket = ssoToken;
                    info = new RequiresUserCredentialsResult(false, false, credentials);
                    return true;
                }
            }
            info = null;
            return false;
        }

        /// <summary>
        /// Gets the active BAPI user info back from BAPI connection.
        /// </summary>
        /// <param name="info">The BAPI user result.</param>
        /// <returns>A value indicating if we have a valder BAPI user.</returns>
        protected bool GetInfoFromBAPIActiveConnection(out RequiresUserCredentialsResult info)
        {
            //When on NW, the SSO user should be preferred since the user on the OutlookConnection won't be used, otherwise, the user logged in previously should be preferred.
            string portalAddressOnInitialLogonConnection = string.Empty;

            if (Context.UserConnection != null)
            {
                portalAddressOnInitialLogonConnection = Context.UserConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.PortalAddress);
            }

            if (string.IsNullOrEmpty(portalAddressOnInitialLogonConnection))
            {
                portalAddressOnInitialLogonConnection = UserPreferenceHelperBase.PortalAdress;
            }

            var currentActiveBAPIConnections = ConnectionManager.GetAllInitializedConnections().Values.OfType<BAPIODBOConnection>().ToList();
            foreach (var connection in currentActiveBAPIConnections)
            {
                LocalConnectionDescriptor localConnectionDescriptor = connection.GetConnectionDescriptor() as LocalConnectionDescriptor;
                if (localConnectionDescriptor != null)
                {
                    CubeInfo defaultCubeInfo = localConnectionDescriptor.GetCubeInfo();
                    if (defaultCubeInfo != null)
                    {
                        EPMProviderAuthenticationMethod authMehod = defaultCubeInfo.EPMProviderAuthenticationMethod;
                        var portalAddressOnCurrentBAPIConnection = defaultCubeInfo.SapPortalString.Url;
                        if (string.IsNullOrEmpty(portalAddressOnCurrentBAPIConnection))
                        {
                            portalAddressOnCurrentBAPIConnection = UserPreferenceHelperBase.PortalAdress;
                        }

                        if (authMehod == EPMProviderAuthenticationMethod.SPNEGO && portalAddressOnInitialLogonConnection == portalAddressOnCurrentBAPIConnection)
                        {
                            info = new RequiresUserCredentialsResult(false, false, connection.GetCredentials());
                            return true;
                        }
                    }
                }
            }
            info = null;
            return false;
        }

        /// <summary>
        /// Checks the credentials before login.
        /// </summary>
        /// <param name="providedByUser">The provided by user.</param>
        /// <param name="credentials">The provided credentials.</param>
        public virtual void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
        }

        /// <summary>
        /// Process the actions after the usercredentials are valid and connected.
        /// </summary>
        public virtual void ConnectionSucess()
        {
        }
    }
}
