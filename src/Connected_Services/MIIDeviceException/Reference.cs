namespace FenreZa.MIIDeviceException {
    using System.Data;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class InputParams {
        private string cMacCodeField;
        
        private string cMacNGCodeField;
        
        private string cNGDateTimeField;
        
        private string cNGLogoField;
        
        private string cNGTextField;
        
        private string cyqbhjsbhField;
        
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
        public string cyqbhjsbh {
            get {
                return this.cyqbhjsbhField;
            }
            set {
                this.cyqbhjsbhField = value;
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="XacuteRequest", WrapperNamespace="http://www.sap.com/xMII", IsWrapped=true)]
    public partial class XacuteRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=0)]
        public string LoginName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=1)]
        public string LoginPassword;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=2)]
        public InputParams InputParams;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="XacuteResponse", WrapperNamespace="http://www.sap.com/xMII", IsWrapped=true)]
    public partial class XacuteResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=0)]
        public Rowset Rowset;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.sap.com/xMII", ConfigurationName="MIIDeviceException.XacuteWSSoap")]
    public interface XacuteWSSoap {

        [System.ServiceModel.OperationContractAttribute(Action="http://www.sap.com/xMII", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        XacuteResponse Xacute(XacuteRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.sap.com/xMII", ReplyAction="*")]
        System.Threading.Tasks.Task<XacuteResponse> XacuteAsync(XacuteRequest request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class XacuteWSSoapClient : System.ServiceModel.ClientBase<XacuteWSSoap>, XacuteWSSoap {

        public XacuteWSSoapClient() {
        }

        XacuteResponse XacuteWSSoap.Xacute(XacuteRequest request) {
            return base.Channel.Xacute(request);
        }

        System.Threading.Tasks.Task<XacuteResponse> XacuteWSSoap.XacuteAsync(XacuteRequest request) {
            return base.Channel.XacuteAsync(request);
        }

        public Rowset Xacute(string LoginName, string LoginPassword, InputParams InputParams) {
            XacuteRequest inValue = new XacuteRequest();
            inValue.LoginName = LoginName;
            inValue.LoginPassword = LoginPassword;
            inValue.InputParams = InputParams;
            return ((XacuteWSSoap)(this)).Xacute(inValue).Rowset;
        }
    }
}
