namespace FenreZa.MIIDeviceHalt {
    using System.Data;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InputParams {
        private string cMacCodeField;
        
        private string cMacNGCodeField;
        
        private string cNGDateTimeField;
        
        private string cNGLogoField;
        
        private string cNGTextField;
        
        private DataSet xmldataField;
        
        /// <remarks/>
        public string cMacCode {
            get {
                return this.cMacCodeField;
            }
            set {
                this.cMacCodeField = value;
            }
        }
        
        /// <remarks/>
        public string cMacNGCode {
            get {
                return this.cMacNGCodeField;
            }
            set {
                this.cMacNGCodeField = value;
            }
        }
        
        /// <remarks/>
        public string cNGDateTime {
            get {
                return this.cNGDateTimeField;
            }
            set {
                this.cNGDateTimeField = value;
            }
        }
        
        /// <remarks/>
        public string cNGLogo {
            get {
                return this.cNGLogoField;
            }
            set {
                this.cNGLogoField = value;
            }
        }
        
        /// <remarks/>
        public string cNGText {
            get {
                return this.cNGTextField;
            }
            set {
                this.cNGTextField = value;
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
