namespace FenreZa.MIISCADAequipmentrepair {
    using System.Data;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class InputParams {
        private string inputXMLField;
        
        private DataSet xmldataField;
        
        /// <remarks/>
        public string inputXML {
            get {
                return this.inputXMLField;
            }
            set {
                this.inputXMLField = value;
            }
        }
        
        /// <remarks/>
        public DataSet xmldata {
            get {
                return this.xmldataField;
            }
            set {
                this.xmldataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Rowset {
        private Row[] rowField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Row")]
        public Row[] Row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Row {
        private string oFLAGField;
        
        private string mESSGField;

        private string fORCEFLAGField;

        private string sITEField;

        /// <remarks/>
        public string OFLAG {
            get {
                return this.oFLAGField;
            }
            set {
                this.oFLAGField = value;
            }
        }
        
        /// <remarks/>
        public string MESSG {
            get {
                return this.mESSGField;
            }
            set {
                this.mESSGField = value;
            }
        }

        /// <remarks/>
        public string FORCEFLAG {
            get {
                return this.fORCEFLAGField;
            }
            set {
                this.fORCEFLAGField = value;
            }
        }

        /// <remarks/>
        public string SITE {
            get {
                return this.sITEField;
            }
            set {
                this.sITEField = value;
            }
        }
    }
}
