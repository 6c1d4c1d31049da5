#pragma warning disable 1591

namespace FPMXLClient {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://xml.sap.com/2010/02/bpc")]
    public class DrillThroughToApplicationDrillThroughListDrillThroughToCubeInfo : IDrillThroughFromXsd {
        
        private string mDXQueryField;
        
        private string displayNameField;
        
        private ServerConnectionInfo connectionInfoField;
        
        private string isEPMSheetField;
        
        private string vBAFunctionAfterDrillThroughField;
        
        private string vBAFunctionBeforeDrillThroughField;

        private bool displayPropertyField;

        private bool displayDescriptionField;

        
        public DrillThroughToApplicationDrillThroughListDrillThroughToCubeInfo() {
            this.displayPropertyField = true;
            this.displayDescriptionField = true;
        }

        public string MDXQuery {
            get {
                return this.mDXQueryField;
            }
            set {
                this.mDXQueryField = value;
            }
        }
        
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        public ServerConnectionInfo ConnectionInfo {
            get {
                return this.connectionInfoField;
            }
            set {
                this.connectionInfoField = value;
            }
        }
        
        public string IsEPMSheet {
            get {
                return this.isEPMSheetField;
            }
            set {
                this.isEPMSheetField = value;
            }
        }
        
        public string VBAFunctionAfterDrillThrough {
            get {
                return this.vBAFunctionAfterDrillThroughField;
            }
            set {
                this.vBAFunctionAfterDrillThroughField = value;
            }
        }
        
        public string VBAFunctionBeforeDrillThrough {
            get {
                return this.vBAFunctionBeforeDrillThroughField;
            }
            set {
                this.vBAFunctionBeforeDrillThroughField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayProperty {
            get { return this.displayPropertyField; }
            set { this.displayPropertyField = value; }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayDescription {
            get { return this.displayDescriptionField; }
            set { this.displayDescriptionField = value; }
        }
		
        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://xml.sap.com/2010/02/bpc")]
    public class DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfo : IDrillThroughFromXsd {
        
        private string displayNameField;
        
        private DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfoQuery queryField;
        
        private ServerConnectionInfo connectionInfoField;
        
        private string isEPMSheetField;
        
        private string vBAFunctionAfterDrillThroughField;
        
        private string vBAFunctionBeforeDrillThroughField;

        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        public DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfoQuery Query {
            get {
                return this.queryField;
            }
            set {
                this.queryField = value;
            }
        }
        
        public ServerConnectionInfo ConnectionInfo {
            get {
                return this.connectionInfoField;
            }
            set {
                this.connectionInfoField = value;
            }
        }
        
        public string IsEPMSheet {
            get {
                return this.isEPMSheetField;
            }
            set {
                this.isEPMSheetField = value;
            }
        }
        
        public string VBAFunctionAfterDrillThrough {
            get {
                return this.vBAFunctionAfterDrillThroughField;
            }
            set {
                this.vBAFunctionAfterDrillThroughField = value;
            }
        }
        
        public string VBAFunctionBeforeDrillThrough {
            get {
                return this.vBAFunctionBeforeDrillThroughField;
            }
            set {
                this.vBAFunctionBeforeDrillThroughField = value;
            }
        }
    }
}

#pragma warning restore 1591
