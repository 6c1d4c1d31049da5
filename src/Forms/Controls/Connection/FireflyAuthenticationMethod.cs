/*
 * Models each authentication method as one shared instance per enum value, each with a localized
 * description. Every constructor call registers its instance in a static map. GetFromEnumName uses
 * that map to turn an enum name string back into the shared instance, or into null when the name
 * is unknown.
 */
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Logging;
using System;
using System.Collections.Generic;

namespace FPMXLClient.Forms.Controls.Connection
{
    internal class FireflyAuthenticationMethod
    {
        /// <summary>
        /// Must stay declared before the four static instances. Static fields initialize in textual
        /// order, and each instance's constructor writes into this map, which would otherwise still
        /// be null.
        /// </summary>
        public static Dictionary<FireflyAuthenticationMethodEnum, FireflyAuthenticationMethod> _authMethodMap = new Dictionary<FireflyAuthenticationMethodEnum, FireflyAuthenticationMethod>();
        public static FireflyAuthenticationMethod BASIC = new FireflyAuthenticationMethod(FireflyAuthenticationMethodEnum.BASIC);
        public static FireflyAuthenticationMethod CERTIFICATES = new FireflyAuthenticationMethod(FireflyAuthenticationMethodEnum.CERTIFICATES);
        public static FireflyAuthenticationMethod KERBEROS = new FireflyAuthenticationMethod(FireflyAuthenticationMethodEnum.KERBEROS);
        public static FireflyAuthenticationMethod SAP_ENTEPRISE = new FireflyAuthenticationMethod(FireflyAuthenticationMethodEnum.SAP_ENTEPRISE);
        protected FireflyAuthenticationMethodEnum _authMethod;
        public string Description
        {
            get
            {
                switch (this._authMethod)
                {
                    case FireflyAuthenticationMethodEnum.BASIC:
                        return Resources.FireflyAuthenticationMethodBasic;
                    case FireflyAuthenticationMethodEnum.CERTIFICATES:
                        return Resources.FireflyAuthenticationMethodCertificates;
                    case FireflyAuthenticationMethodEnum.KERBEROS:
                        return Resources.FireflyAuthenticationMethodKerberos;
                    case FireflyAuthenticationMethodEnum.SAP_ENTEPRISE:
                        return Resources.FireflyAuthenticationMethodSapLogonTicket;
                    default:
                        // Reached only for enum values outside the four named cases.
                        throw new InvalidArgException(string.Format("Invalid Firefly Authentication method '{0}'", this._authMethod));
                }

            }
        }
        public FireflyAuthenticationMethodEnum AuthenticationMethod
        {
            get
            {
                return this._authMethod;
            }
        }
        protected FireflyAuthenticationMethod(FireflyAuthenticationMethodEnum authMethod)
        {
            this._authMethod = authMethod;
            // Uses indexer assignment, not Add, so a second instance for the same value replaces
            // the first in the map instead of throwing.
            FireflyAuthenticationMethod._authMethodMap[this._authMethod] = this;
        }
        public static FireflyAuthenticationMethod GetFromEnumName(string authMethodName)
        {
            FireflyAuthenticationMethod result;
            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric strings. "BASIC" maps
                // to the shared instance, while "basic", null or an undefined number such as "99"
                // throws; the undefined number fails at the map lookup. Each failure is caught and
                // logged, and the method then returns null.
                FireflyAuthenticationMethodEnum fireflyAuthenticationMethodEnum = (FireflyAuthenticationMethodEnum)Enum.Parse(typeof(FireflyAuthenticationMethodEnum), authMethodName);
                result = FireflyAuthenticationMethod._authMethodMap[fireflyAuthenticationMethodEnum];
                return result;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, ex, "Unknown authentication method '{0}'", new object[]
                {
                    authMethodName
                });
            }
            result = null;
            return result;
        }
    }
}
