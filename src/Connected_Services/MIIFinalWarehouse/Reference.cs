#pragma warning disable 1591

namespace FenreZa.MIIFinalWarehouse {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class InputParams {

        public string RKCode { get; set; }

        public string MoCode { get; set; }

        public string MaterialCode { get; set; }

        public string SerialCode { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Row {

        public string OFLAG { get; set; }

        public string MESSG { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Rowset {

        [System.Xml.Serialization.XmlElementAttribute("Row")]
        public Row[] Row { get; set; }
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
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.sap.com/xMII", ConfigurationName="MIIFinalWarehouse.XacuteWSSoap")]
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

#pragma warning restore 1591
