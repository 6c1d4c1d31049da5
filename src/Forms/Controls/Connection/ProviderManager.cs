/*
 * Describes the connection providers that can be offered. The base ProviderInfo holds a provider
 * name and a display description, and small subclasses fix those pairs for the XMLA, BAPI and BICS
 * providers. The load-balanced BAPI variant keeps the BAPI_Generic name, swaps in another
 * description and reports IsLoadBalancing as true.
 */
using FPMXLClient.Common.Properties;


namespace FPMXLClient.Forms.Controls.Connection
{
    public class ProviderInfo
    {
        public string Description { get; set; }

        public string ProviderName { get; set; }

        public ProviderInfo(string providerName, string description)
        {
            ProviderName = providerName;
            Description = description;
        }

        public virtual bool IsLoadBalancing
        {
            get { return false; }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive; every other name, including null, counts as
        /// supported.
        /// </summary>
        public bool IsSupported()
        {
            // We currently discourage the use of the MSOLAP.2 provider
            if (ProviderName == "MSOLAP.2")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returning Description means anything that converts the object to text shows the
        /// description, not the provider name.
        /// </summary>
        public override string ToString()
        {
            return this.Description;
        }
    }

    public class SSAS_XMLAProviderInfo : ProviderInfo
    {
        public SSAS_XMLAProviderInfo() : base("XMLA_SSAS", Resources.SSAS_XMLAProviderDesc)
        {

        }
    }

    public class Generic_XMLAProviderInfo : ProviderInfo
    {
        public Generic_XMLAProviderInfo()
            : base("XMLA_Generic", Resources.Generic_XMLAProviderDesc)
        {
        }
    }

    public class Generic_BAPIProviderInfo : ProviderInfo
    {
        public Generic_BAPIProviderInfo()
            : base("BAPI_Generic", Resources.Generic_BAPIProviderDesc)
        {
        }
    }

    public class Generic_BAPIProviderInfo_LoadBalanced : Generic_BAPIProviderInfo
    {
        public Generic_BAPIProviderInfo_LoadBalanced()
            : base()
        {
            // The base constructor first sets the plain BAPI description, which is replaced here.
            Description = Resources.Generic_BAPIProviderDesc_LoadBalanced;
        }

        public override bool IsLoadBalancing
        {
            get
            {
                return true;
            }
        }
    }


    public class BICSProviderInfo : ProviderInfo
    {
        public BICSProviderInfo()
            : base("TEST_BR", Resources.BICSProviderDesc)
        {
        }
    }
}
