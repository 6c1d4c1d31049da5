using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using FPMXLClient.Common;

namespace FPMXLClient
{
    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://xml.sap.com/2010/02/bpc")]
    [XmlRootAttribute(Namespace="http://xml.sap.com/2010/02/bpc", IsNullable=false)]
    public class DrillThroughToApplication
    {

        private DrillThroughToApplicationDrillThroughList drillThroughListField;

        private DrillThroughToApplicationRedirection redirectionField;

        public DrillThroughToApplicationDrillThroughList DrillThroughList
        {
            get
            {
                return this.drillThroughListField;
            }
            set
            {
                this.drillThroughListField = value;
            }
        }

        public DrillThroughToApplicationRedirection Redirection
        {
            get
            {
                return this.redirectionField;
            }
            set
            {
                this.redirectionField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://xml.sap.com/2010/02/bpc")]
    public class DrillThroughToApplicationDrillThroughList
    {

        private DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfo[] drillThroughToSAPTableInfoField;

        private DrillThroughToApplicationDrillThroughListDrillThroughToCubeInfo[] drillThroughToCubeInfoField;

        [XmlElementAttribute("DrillThroughToSAPTableInfo")]
        public DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfo[] DrillThroughToSAPTableInfo
        {
            get
            {
                return this.drillThroughToSAPTableInfoField;
            }
            set
            {
                this.drillThroughToSAPTableInfoField = value;
            }
        }

        [XmlElementAttribute("DrillThroughToCubeInfo")]
        public DrillThroughToApplicationDrillThroughListDrillThroughToCubeInfo[] DrillThroughToCubeInfo
        {
            get
            {
                return this.drillThroughToCubeInfoField;
            }
            set
            {
                this.drillThroughToCubeInfoField = value;
            }
        }
    }
}
