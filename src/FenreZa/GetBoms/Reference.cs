namespace FenreZa.GetBoms {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getBomBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string Code;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string SteelSealNo;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Describe;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string Fcode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string FsteelSealNo;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string Fdescribe;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int type;
        
        public getBomBody() {
        }
        
        public getBomBody(string Code, string SteelSealNo, string Describe, string Fcode, string FsteelSealNo, string Fdescribe, int type) {
            this.Code = Code;
            this.SteelSealNo = SteelSealNo;
            this.Describe = Describe;
            this.Fcode = Fcode;
            this.FsteelSealNo = FsteelSealNo;
            this.Fdescribe = Fdescribe;
            this.type = type;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getBomResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
        
        public getBomResponseBody() {
        }
        
        public getBomResponseBody(string @return) {
            this.@return = @return;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getMaterialLabelBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string Label;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string Code;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Number;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string Describe;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string Supplier;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string PurchaseOrder;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string DeliveryDate;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string PurchaseOrderNumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int type;
        
        public getMaterialLabelBody() {
        }
        
        public getMaterialLabelBody(string Label, string Code, string Number, string Describe, string Supplier, string PurchaseOrder, string DeliveryDate, string PurchaseOrderNumber, int type) {
            this.Label = Label;
            this.Code = Code;
            this.Number = Number;
            this.Describe = Describe;
            this.Supplier = Supplier;
            this.PurchaseOrder = PurchaseOrder;
            this.DeliveryDate = DeliveryDate;
            this.PurchaseOrderNumber = PurchaseOrderNumber;
            this.type = type;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getMaterialLabelResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
        
        public getMaterialLabelResponseBody() {
        }
        
        public getMaterialLabelResponseBody(string @return) {
            this.@return = @return;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getDetailOfNoTokenBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string handle;
        
        public getDetailOfNoTokenBody() {
        }
        
        public getDetailOfNoTokenBody(string handle) {
            this.handle = handle;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getDetailOfNoTokenResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
        
        public getDetailOfNoTokenResponseBody() {
        }
        
        public getDetailOfNoTokenResponseBody(string @return) {
            this.@return = @return;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getBomsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getBomsResponse", Namespace="http://service.middleware.plant.example", Order=0)]
        public FenreZa.GetBoms.getBomsResponseBody Body;
        
        public getBomsResponse() {
        }
        
        public getBomsResponse(FenreZa.GetBoms.getBomsResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MiddleWareServiceClient : System.ServiceModel.ClientBase<FenreZa.GetBoms.MiddleWareService>, FenreZa.GetBoms.MiddleWareService {

        public MiddleWareServiceClient() {
        }
        
        public MiddleWareServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MiddleWareServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MiddleWareServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MiddleWareServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenreZa.GetBoms.getBomResponse FenreZa.GetBoms.MiddleWareService.getBom(FenreZa.GetBoms.getBom request) {
            return base.Channel.getBom(request);
        }
        
        public string getBom(string Code, string SteelSealNo, string Describe, string Fcode, string FsteelSealNo, string Fdescribe, int type) {
            FenreZa.GetBoms.getBom inValue = new FenreZa.GetBoms.getBom();
            inValue.Body = new FenreZa.GetBoms.getBomBody();
            inValue.Body.Code = Code;
            inValue.Body.SteelSealNo = SteelSealNo;
            inValue.Body.Describe = Describe;
            inValue.Body.Fcode = Fcode;
            inValue.Body.FsteelSealNo = FsteelSealNo;
            inValue.Body.Fdescribe = Fdescribe;
            inValue.Body.type = type;
            FenreZa.GetBoms.getBomResponse retVal = ((FenreZa.GetBoms.MiddleWareService)(this)).getBom(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getBomResponse> FenreZa.GetBoms.MiddleWareService.getBomAsync(FenreZa.GetBoms.getBom request) {
            return base.Channel.getBomAsync(request);
        }
        
        public System.Threading.Tasks.Task<FenreZa.GetBoms.getBomResponse> getBomAsync(string Code, string SteelSealNo, string Describe, string Fcode, string FsteelSealNo, string Fdescribe, int type) {
            FenreZa.GetBoms.getBom inValue = new FenreZa.GetBoms.getBom();
            inValue.Body = new FenreZa.GetBoms.getBomBody();
            inValue.Body.Code = Code;
            inValue.Body.SteelSealNo = SteelSealNo;
            inValue.Body.Describe = Describe;
            inValue.Body.Fcode = Fcode;
            inValue.Body.FsteelSealNo = FsteelSealNo;
            inValue.Body.Fdescribe = Fdescribe;
            inValue.Body.type = type;
            return ((FenreZa.GetBoms.MiddleWareService)(this)).getBomAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenreZa.GetBoms.getMaterialLabelResponse FenreZa.GetBoms.MiddleWareService.getMaterialLabel(FenreZa.GetBoms.getMaterialLabel request) {
            return base.Channel.getMaterialLabel(request);
        }
        
        public string getMaterialLabel(string Label, string Code, string Number, string Describe, string Supplier, string PurchaseOrder, string DeliveryDate, string PurchaseOrderNumber, int type) {
            FenreZa.GetBoms.getMaterialLabel inValue = new FenreZa.GetBoms.getMaterialLabel();
            inValue.Body = new FenreZa.GetBoms.getMaterialLabelBody();
            inValue.Body.Label = Label;
            inValue.Body.Code = Code;
            inValue.Body.Number = Number;
            inValue.Body.Describe = Describe;
            inValue.Body.Supplier = Supplier;
            inValue.Body.PurchaseOrder = PurchaseOrder;
            inValue.Body.DeliveryDate = DeliveryDate;
            inValue.Body.PurchaseOrderNumber = PurchaseOrderNumber;
            inValue.Body.type = type;
            FenreZa.GetBoms.getMaterialLabelResponse retVal = ((FenreZa.GetBoms.MiddleWareService)(this)).getMaterialLabel(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getMaterialLabelResponse> FenreZa.GetBoms.MiddleWareService.getMaterialLabelAsync(FenreZa.GetBoms.getMaterialLabel request) {
            return base.Channel.getMaterialLabelAsync(request);
        }
        
        public System.Threading.Tasks.Task<FenreZa.GetBoms.getMaterialLabelResponse> getMaterialLabelAsync(string Label, string Code, string Number, string Describe, string Supplier, string PurchaseOrder, string DeliveryDate, string PurchaseOrderNumber, int type) {
            FenreZa.GetBoms.getMaterialLabel inValue = new FenreZa.GetBoms.getMaterialLabel();
            inValue.Body = new FenreZa.GetBoms.getMaterialLabelBody();
            inValue.Body.Label = Label;
            inValue.Body.Code = Code;
            inValue.Body.Number = Number;
            inValue.Body.Describe = Describe;
            inValue.Body.Supplier = Supplier;
            inValue.Body.PurchaseOrder = PurchaseOrder;
            inValue.Body.DeliveryDate = DeliveryDate;
            inValue.Body.PurchaseOrderNumber = PurchaseOrderNumber;
            inValue.Body.type = type;
            return ((FenreZa.GetBoms.MiddleWareService)(this)).getMaterialLabelAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenreZa.GetBoms.getDetailOfNoTokenResponse FenreZa.GetBoms.MiddleWareService.getDetailOfNoToken(FenreZa.GetBoms.getDetailOfNoToken request) {
            return base.Channel.getDetailOfNoToken(request);
        }
        
        public string getDetailOfNoToken(string handle) {
            FenreZa.GetBoms.getDetailOfNoToken inValue = new FenreZa.GetBoms.getDetailOfNoToken();
            inValue.Body = new FenreZa.GetBoms.getDetailOfNoTokenBody();
            inValue.Body.handle = handle;
            FenreZa.GetBoms.getDetailOfNoTokenResponse retVal = ((FenreZa.GetBoms.MiddleWareService)(this)).getDetailOfNoToken(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getDetailOfNoTokenResponse> FenreZa.GetBoms.MiddleWareService.getDetailOfNoTokenAsync(FenreZa.GetBoms.getDetailOfNoToken request) {
            return base.Channel.getDetailOfNoTokenAsync(request);
        }
        
        public System.Threading.Tasks.Task<FenreZa.GetBoms.getDetailOfNoTokenResponse> getDetailOfNoTokenAsync(string handle) {
            FenreZa.GetBoms.getDetailOfNoToken inValue = new FenreZa.GetBoms.getDetailOfNoToken();
            inValue.Body = new FenreZa.GetBoms.getDetailOfNoTokenBody();
            inValue.Body.handle = handle;
            return ((FenreZa.GetBoms.MiddleWareService)(this)).getDetailOfNoTokenAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FenreZa.GetBoms.getBomsResponse FenreZa.GetBoms.MiddleWareService.getBoms(FenreZa.GetBoms.getBoms request) {
            return base.Channel.getBoms(request);
        }
        
        public string getBoms(string str, string strlist, int type) {
            FenreZa.GetBoms.getBoms inValue = new FenreZa.GetBoms.getBoms();
            inValue.Body = new FenreZa.GetBoms.getBomsBody();
            inValue.Body.str = str;
            inValue.Body.strlist = strlist;
            inValue.Body.type = type;
            FenreZa.GetBoms.getBomsResponse retVal = ((FenreZa.GetBoms.MiddleWareService)(this)).getBoms(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<FenreZa.GetBoms.getBomsResponse> FenreZa.GetBoms.MiddleWareService.getBomsAsync(FenreZa.GetBoms.getBoms request) {
            return base.Channel.getBomsAsync(request);
        }
        
        public System.Threading.Tasks.Task<FenreZa.GetBoms.getBomsResponse> getBomsAsync(string str, string strlist, int type) {
            FenreZa.GetBoms.getBoms inValue = new FenreZa.GetBoms.getBoms();
            inValue.Body = new FenreZa.GetBoms.getBomsBody();
            inValue.Body.str = str;
            inValue.Body.strlist = strlist;
            inValue.Body.type = type;
            return ((FenreZa.GetBoms.MiddleWareService)(this)).getBomsAsync(inValue);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getMaterialLabelResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getMaterialLabelResponse", Namespace="http://service.middleware.plant.example", Order=0)]
        public FenreZa.GetBoms.getMaterialLabelResponseBody Body;
        
        public getMaterialLabelResponse() {
        }
        
        public getMaterialLabelResponse(FenreZa.GetBoms.getMaterialLabelResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getDetailOfNoToken {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getDetailOfNoToken", Namespace="http://service.middleware.plant.example", Order=0)]
        public FenreZa.GetBoms.getDetailOfNoTokenBody Body;
        
        public getDetailOfNoToken() {
        }
        
        public getDetailOfNoToken(FenreZa.GetBoms.getDetailOfNoTokenBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getDetailOfNoTokenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getDetailOfNoTokenResponse", Namespace="http://service.middleware.plant.example", Order=0)]
        public FenreZa.GetBoms.getDetailOfNoTokenResponseBody Body;
        
        public getDetailOfNoTokenResponse() {
        }
        
        public getDetailOfNoTokenResponse(FenreZa.GetBoms.getDetailOfNoTokenResponseBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getBoms {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getBoms", Namespace="http://service.middleware.plant.example", Order=0)]
        public FenreZa.GetBoms.getBomsBody Body;
        
        public getBoms() {
        }
        
        public getBoms(FenreZa.GetBoms.getBomsBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getBomsBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string str;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strlist;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int type;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getBomsResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getBomResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getBomResponse", Namespace="http://service.middleware.plant.example", Order=0)]
        public FenreZa.GetBoms.getBomResponseBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getMaterialLabel {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getMaterialLabel", Namespace="http://service.middleware.plant.example", Order=0)]
        public FenreZa.GetBoms.getMaterialLabelBody Body;
    }
}
