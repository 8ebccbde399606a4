namespace FenreZa.GetBoms {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getBom {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getBom", Namespace="http://service.middleware.tordator.cc", Order=0)]
        public FenreZa.GetBoms.getBomBody Body;

        public getBom() {
        }
        
        public getBom(FenreZa.GetBoms.getBomBody Body) {
            this.Body = Body;
        }
    }
}
