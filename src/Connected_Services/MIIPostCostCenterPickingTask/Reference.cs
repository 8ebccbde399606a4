#pragma warning disable 1591

namespace FenreZa.MIIPostCostCenterPickingTask {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.sap.com/xMII")]
    public partial class InputParams : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string inputXMLField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string inputXML {
            get {
                return this.inputXMLField;
            }
            set {
                this.inputXMLField = value;
                this.RaisePropertyChanged("inputXML");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this.propertyChanged;
                do {
                    propertyChanged = propertyChanged2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChanged);
                }
                while ((object)propertyChanged2 != propertyChanged);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this.propertyChanged;
                do {
                    propertyChanged = propertyChanged2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChanged);
                }
                while ((object)propertyChanged2 != propertyChanged);
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.sap.com/xMII")]
    public partial class Row : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string messageField;
        
        private string oFlagField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
                this.RaisePropertyChanged("Message");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string OFlag {
            get {
                return this.oFlagField;
            }
            set {
                this.oFlagField = value;
                this.RaisePropertyChanged("OFlag");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this.propertyChanged;
                do {
                    propertyChanged = propertyChanged2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChanged);
                }
                while ((object)propertyChanged2 != propertyChanged);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this.propertyChanged;
                do {
                    propertyChanged = propertyChanged2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChanged);
                }
                while ((object)propertyChanged2 != propertyChanged);
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.sap.com/xMII")]
    public partial class Rowset : object, System.ComponentModel.INotifyPropertyChanged {
        
        private Row[] rowField;
        
        private string messageField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        [System.Xml.Serialization.XmlElementAttribute("Row", Order=0)]
        public Row[] Row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
                this.RaisePropertyChanged("Row");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
                this.RaisePropertyChanged("Message");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this.propertyChanged;
                do {
                    propertyChanged = propertyChanged2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChanged);
                }
                while ((object)propertyChanged2 != propertyChanged);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this.propertyChanged;
                do {
                    propertyChanged = propertyChanged2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChanged);
                }
                while ((object)propertyChanged2 != propertyChanged);
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="XacuteRequest", WrapperNamespace="http://www.sap.com/xMII", IsWrapped=true)]
    public partial class XacuteRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=0)]
        public string LoginName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=1)]
        public string LoginPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=2)]
        public FenreZa.MIIPostCostCenterPickingTask.InputParams InputParams;

        public XacuteRequest() {
        }

        public XacuteRequest(string LoginName, string LoginPassword, FenreZa.MIIPostCostCenterPickingTask.InputParams InputParams) {
            this.LoginName = LoginName;
            this.LoginPassword = LoginPassword;
            this.InputParams = InputParams;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="XacuteResponse", WrapperNamespace="http://www.sap.com/xMII", IsWrapped=true)]
    public partial class XacuteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.sap.com/xMII", Order=0)]
        public FenreZa.MIIPostCostCenterPickingTask.Rowset Rowset;

        public XacuteResponse() {
        }

        public XacuteResponse(FenreZa.MIIPostCostCenterPickingTask.Rowset Rowset) {
            this.Rowset = Rowset;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class XacuteWSSoapClient : System.ServiceModel.ClientBase<XacuteWSSoap>, XacuteWSSoap {
        
        public XacuteWSSoapClient() {
        }
        
        public XacuteWSSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public XacuteWSSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public XacuteWSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public XacuteWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenreZa.MIIPostCostCenterPickingTask.XacuteResponse FenreZa.MIIPostCostCenterPickingTask.XacuteWSSoap.Xacute(FenreZa.MIIPostCostCenterPickingTask.XacuteRequest request) {
            return base.Channel.Xacute(request);
        }
        
        public FenreZa.MIIPostCostCenterPickingTask.Rowset Xacute(string LoginName, string LoginPassword, FenreZa.MIIPostCostCenterPickingTask.InputParams InputParams) {
            FenreZa.MIIPostCostCenterPickingTask.XacuteRequest inValue = new FenreZa.MIIPostCostCenterPickingTask.XacuteRequest();
            inValue.LoginName = LoginName;
            inValue.LoginPassword = LoginPassword;
            inValue.InputParams = InputParams;
            FenreZa.MIIPostCostCenterPickingTask.XacuteResponse retVal = ((FenreZa.MIIPostCostCenterPickingTask.XacuteWSSoap)(this)).Xacute(inValue);
            return retVal.Rowset;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<FenreZa.MIIPostCostCenterPickingTask.XacuteResponse> FenreZa.MIIPostCostCenterPickingTask.XacuteWSSoap.XacuteAsync(FenreZa.MIIPostCostCenterPickingTask.XacuteRequest request) {
            return base.Channel.XacuteAsync(request);
        }
        
        public System.Threading.Tasks.Task<FenreZa.MIIPostCostCenterPickingTask.XacuteResponse> XacuteAsync(string LoginName, string LoginPassword, FenreZa.MIIPostCostCenterPickingTask.InputParams InputParams) {
            FenreZa.MIIPostCostCenterPickingTask.XacuteRequest inValue = new FenreZa.MIIPostCostCenterPickingTask.XacuteRequest();
            inValue.LoginName = LoginName;
            inValue.LoginPassword = LoginPassword;
            inValue.InputParams = InputParams;
            return ((FenreZa.MIIPostCostCenterPickingTask.XacuteWSSoap)(this)).XacuteAsync(inValue);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.sap.com/xMII", ConfigurationName="MIIPostCostCenterPickingTask.XacuteWSSoap")]
    public interface XacuteWSSoap {

        [System.ServiceModel.OperationContractAttribute(Action="http://www.sap.com/xMII", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        XacuteResponse Xacute(XacuteRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.sap.com/xMII", ReplyAction="*")]
        System.Threading.Tasks.Task<XacuteResponse> XacuteAsync(XacuteRequest request);
    }
}

#pragma warning restore 1591
