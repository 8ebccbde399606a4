#pragma warning disable 1591

namespace FenreZa.webServicePDA {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="webServicePDA.WebServicePDASoap")]
    public interface WebServicePDASoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string HelloWorld();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.Threading.Tasks.Task<string> HelloWorldAsync();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPDAReportInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SetPDAReportInfo(string Guid, string cSealNo, string RptQty, string memo, string CheckPr);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPDAReportInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<string> SetPDAReportInfoAsync(string Guid, string cSealNo, string RptQty, string memo, string CheckPr);

        // CODEGEN: 正在生成消息协定，因为消息 getPDAOutSourceInfo 没有 RPC/encoded 使用格式。
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPDAOutSourceInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        getPDAOutSourceInfoResponse getPDAOutSourceInfo(getPDAOutSourceInfoRequest request);

        // CODEGEN: 正在生成消息协定，因为消息 getPDAOutSourceInfo 没有 RPC/encoded 使用格式。
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPDAOutSourceInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<getPDAOutSourceInfoResponse> getPDAOutSourceInfoAsync(getPDAOutSourceInfoRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PDAWorkCenter_CheckPerson", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataTable PDAWorkCenter_CheckPerson(string MESWcCode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PDAWorkCenter_CheckPerson", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataTable> PDAWorkCenter_CheckPersonAsync(string MESWcCode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ScadaSetMacState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ScadaSetMacState(string MacCode, string StartStateDate, string EndStatrDate, string MacState, string userid, string cCmpCode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ScadaSetMacState", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ScadaSetMacStateAsync(string MacCode, string StartStateDate, string EndStatrDate, string MacState, string userid, string cCmpCode);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPDAOutSourceInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPDAOutSourceInfoRequest {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPDAOutSourceInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPDAOutSourceInfoResponse {
    }
}
#pragma warning restore 1591
