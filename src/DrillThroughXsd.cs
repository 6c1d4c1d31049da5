using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace FPMXLClient
{
    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://xml.sap.com/2010/02/bpc")]
    public class DrillThroughToApplicationRedirection
    {
        public string File { get; set; }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://xml.sap.com/2010/02/bpc")]
    public class DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfoQuery
    {
        public string Table { get; set; }

        public string MaxRows { get; set; }

        [XmlArrayItemAttribute("Field", IsNullable = false)]
        public string[] Fields { get; set; }

        [XmlArrayItemAttribute("Filter", IsNullable = false)]
        public string[] Filters { get; set; }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://xml.sap.com/2010/02/bpc")]
    public class ServerConnectionInfo
    {
        public string Connection { get; set; }

        public string CommandText { get; set; }

        public string EPMProviderAuthenticationMethod { get; set; }

        public string UseNavigationAttribute { get; set; }

        public string XMLATargetApplication { get; set; }

        public string BigVolume { get; set; }
    }
}
