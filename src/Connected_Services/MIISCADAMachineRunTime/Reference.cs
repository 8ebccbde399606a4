namespace FenreZa.MIISCADAMachineRunTime {
    using System.Data;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class InputParams {
        private string macListField;
        
        private string startDateField;
        
        private string endDateField;
        
        private DataSet xmldataField;
        
        /// <remarks/>
        public string macList {
            get {
                return this.macListField;
            }
            set {
                this.macListField = value;
            }
        }
        
        /// <remarks/>
        public string startDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <remarks/>
        public string endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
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
        private string aSSETNOField;
        
        private string caBUNITField;
        
        private string fEEDTIMEField;
        
        private string oPENTIMEField;
        
        private string sTOPTIMEField;
        
        private string cUTTIMEField;
        
        private string rETRACTTIMEField;
        
        private string mESSGField;
        
        private string oFLAGField;

        private string fORCEFLAGField;

        private string sITEField;

        /// <remarks/>
        public string ASSETNO {
            get {
                return this.aSSETNOField;
            }
            set {
                this.aSSETNOField = value;
            }
        }
        
        /// <remarks/>
        public string CABUNIT {
            get {
                return this.caBUNITField;
            }
            set {
                this.caBUNITField = value;
            }
        }
        
        /// <remarks/>
        public string FEEDTIME {
            get {
                return this.fEEDTIMEField;
            }
            set {
                this.fEEDTIMEField = value;
            }
        }
        
        /// <remarks/>
        public string OPENTIME {
            get {
                return this.oPENTIMEField;
            }
            set {
                this.oPENTIMEField = value;
            }
        }
        
        /// <remarks/>
        public string STOPTIME {
            get {
                return this.sTOPTIMEField;
            }
            set {
                this.sTOPTIMEField = value;
            }
        }
        
        /// <remarks/>
        public string CUTTIME {
            get {
                return this.cUTTIMEField;
            }
            set {
                this.cUTTIMEField = value;
            }
        }
        
        /// <remarks/>
        public string RETRACTTIME {
            get {
                return this.rETRACTTIMEField;
            }
            set {
                this.rETRACTTIMEField = value;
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
        public string OFLAG {
            get {
                return this.oFLAGField;
            }
            set {
                this.oFLAGField = value;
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
