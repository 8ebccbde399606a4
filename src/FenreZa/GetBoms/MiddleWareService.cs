namespace FenreZa.GetBoms
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://service.middleware.tordator.cc", ConfigurationName="GetBoms.MiddleWareService")]
    public interface MiddleWareService {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBoms.getBomResponse getBom(FenreZa.GetBoms.getBom request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getBomResponse> getBomAsync(FenreZa.GetBoms.getBom request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBoms.getMaterialLabelResponse getMaterialLabel(FenreZa.GetBoms.getMaterialLabel request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getMaterialLabelResponse> getMaterialLabelAsync(FenreZa.GetBoms.getMaterialLabel request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBoms.getDetailOfNoTokenResponse getDetailOfNoToken(FenreZa.GetBoms.getDetailOfNoToken request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getDetailOfNoTokenResponse> getDetailOfNoTokenAsync(FenreZa.GetBoms.getDetailOfNoToken request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBoms.getBomsResponse getBoms(FenreZa.GetBoms.getBoms request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getBomsResponse> getBomsAsync(FenreZa.GetBoms.getBoms request);
    }
}
