/*
 * Carries a getBomBody as the unwrapped SOAP message for getBom, so the body object becomes the
 * single body element, named getBom, in the service namespace.
 */
namespace FenreZa.GetBoms {
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getBom {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getBom", Namespace="http://service.middleware.tordator.cc", Order=0)]
        public FenreZa.GetBoms.getBomBody Body;

        public getBom() {
        }
        
        public getBom(FenreZa.GetBoms.getBomBody Body) {
            this.Body = Body;
        }
    }
}
