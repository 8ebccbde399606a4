namespace FenreZa.GetBom
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://service.middleware.tordator.cc", ConfigurationName="GetBom.MiddleWareService")]
    public interface MiddleWareService {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBom.getBomResponse getBom(FenreZa.GetBom.getBom request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBom.getBomResponse> getBomAsync(FenreZa.GetBom.getBom request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBom.getMaterialLabelResponse getMaterialLabel(FenreZa.GetBom.getMaterialLabel request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBom.getMaterialLabelResponse> getMaterialLabelAsync(FenreZa.GetBom.getMaterialLabel request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBom.getDetailOfNoTokenResponse getDetailOfNoToken(FenreZa.GetBom.getDetailOfNoToken request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBom.getDetailOfNoTokenResponse> getDetailOfNoTokenAsync(FenreZa.GetBom.getDetailOfNoToken request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        FenreZa.GetBom.getBomsResponse getBoms(FenreZa.GetBom.getBoms request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<FenreZa.GetBom.getBomsResponse> getBomsAsync(FenreZa.GetBom.getBoms request);
    }
}
