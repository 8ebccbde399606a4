#pragma warning disable 1591

namespace FenreZa.MIISCADAequipmentrepair {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.sap.com/xMII", ConfigurationName="MIISCADAequipmentrepair.XacuteWSSoap")]
    public interface XacuteWSSoap {
        
        // CODEGEN: 正在生成消息协定，因为消息 Xacute 没有 RPC/encoded 使用格式。
        [System.ServiceModel.OperationContractAttribute(Action="http://www.sap.com/xMII", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        XacuteResponse Xacute(XacuteRequest request);

        // CODEGEN: 正在生成消息协定，因为消息 Xacute 没有 RPC/encoded 使用格式。
        [System.ServiceModel.OperationContractAttribute(Action="http://www.sap.com/xMII", ReplyAction="*")]
        System.Threading.Tasks.Task<XacuteResponse> XacuteAsync(XacuteRequest request);
    }
}
#pragma warning restore 1591
