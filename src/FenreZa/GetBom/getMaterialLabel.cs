using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

[assembly: System.Runtime.Serialization.ContractNamespace("http://schemas.microsoft.com/2003/10/Serialization/", ClrNamespace = "FenreZa.GetBom")]

namespace FenreZa.GetBom
{
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="T_BomWeb", Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class T_BomWeb : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AENNRField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CAIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string COMPONENTField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DEDTField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ITEM_TEXT1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HM_INFOREC_UIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ITEM_TEXT2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JISXField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MATERIALField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MAX_QTYField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MENGEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MENGE_SignField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MIN_QTYField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MRP_CTRLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string POTX1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string POTXTField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VMEINField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VORNRField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string AENNR {
            get {
                return this.AENNRField;
            }
            set {
                if ((object.ReferenceEquals(this.AENNRField, value) != true)) {
                    this.AENNRField = value;
                    this.RaisePropertyChanged("AENNR");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string CAID {
            get {
                return this.CAIDField;
            }
            set {
                if ((object.ReferenceEquals(this.CAIDField, value) != true)) {
                    this.CAIDField = value;
                    this.RaisePropertyChanged("CAID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string COMPONENT {
            get {
                return this.COMPONENTField;
            }
            set {
                if ((object.ReferenceEquals(this.COMPONENTField, value) != true)) {
                    this.COMPONENTField = value;
                    this.RaisePropertyChanged("COMPONENT");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string DEDT {
            get {
                return this.DEDTField;
            }
            set {
                if ((object.ReferenceEquals(this.DEDTField, value) != true)) {
                    this.DEDTField = value;
                    this.RaisePropertyChanged("DEDT");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string ITEM_TEXT1 {
            get {
                return this.ITEM_TEXT1Field;
            }
            set {
                if ((object.ReferenceEquals(this.ITEM_TEXT1Field, value) != true)) {
                    this.ITEM_TEXT1Field = value;
                    this.RaisePropertyChanged("ITEM_TEXT1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5, EmitDefaultValue=false)]
        public string HM_INFOREC_UID {
            get {
                return this.HM_INFOREC_UIDField;
            }
            set {
                if ((object.ReferenceEquals(this.HM_INFOREC_UIDField, value) != true)) {
                    this.HM_INFOREC_UIDField = value;
                    this.RaisePropertyChanged("HM_INFOREC_UID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6, EmitDefaultValue=false)]
        public string ITEM_TEXT2 {
            get {
                return this.ITEM_TEXT2Field;
            }
            set {
                if ((object.ReferenceEquals(this.ITEM_TEXT2Field, value) != true)) {
                    this.ITEM_TEXT2Field = value;
                    this.RaisePropertyChanged("ITEM_TEXT2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7, EmitDefaultValue=false)]
        public string JISX {
            get {
                return this.JISXField;
            }
            set {
                if ((object.ReferenceEquals(this.JISXField, value) != true)) {
                    this.JISXField = value;
                    this.RaisePropertyChanged("JISX");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8, EmitDefaultValue=false)]
        public string MATERIAL {
            get {
                return this.MATERIALField;
            }
            set {
                if ((object.ReferenceEquals(this.MATERIALField, value) != true)) {
                    this.MATERIALField = value;
                    this.RaisePropertyChanged("MATERIAL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9, EmitDefaultValue=false)]
        public string MAX_QTY {
            get {
                return this.MAX_QTYField;
            }
            set {
                if ((object.ReferenceEquals(this.MAX_QTYField, value) != true)) {
                    this.MAX_QTYField = value;
                    this.RaisePropertyChanged("MAX_QTY");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10, EmitDefaultValue=false)]
        public string MENGE {
            get {
                return this.MENGEField;
            }
            set {
                if ((object.ReferenceEquals(this.MENGEField, value) != true)) {
                    this.MENGEField = value;
                    this.RaisePropertyChanged("MENGE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11, EmitDefaultValue=false)]
        public string MENGE_Sign {
            get {
                return this.MENGE_SignField;
            }
            set {
                if ((object.ReferenceEquals(this.MENGE_SignField, value) != true)) {
                    this.MENGE_SignField = value;
                    this.RaisePropertyChanged("MENGE_Sign");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12, EmitDefaultValue=false)]
        public string MIN_QTY {
            get {
                return this.MIN_QTYField;
            }
            set {
                if ((object.ReferenceEquals(this.MIN_QTYField, value) != true)) {
                    this.MIN_QTYField = value;
                    this.RaisePropertyChanged("MIN_QTY");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13, EmitDefaultValue=false)]
        public string MRP_CTRL {
            get {
                return this.MRP_CTRLField;
            }
            set {
                if ((object.ReferenceEquals(this.MRP_CTRLField, value) != true)) {
                    this.MRP_CTRLField = value;
                    this.RaisePropertyChanged("MRP_CTRL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14, EmitDefaultValue=false)]
        public string POTX1 {
            get {
                return this.POTX1Field;
            }
            set {
                if ((object.ReferenceEquals(this.POTX1Field, value) != true)) {
                    this.POTX1Field = value;
                    this.RaisePropertyChanged("POTX1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15, EmitDefaultValue=false)]
        public string POTXT {
            get {
                return this.POTXTField;
            }
            set {
                if ((object.ReferenceEquals(this.POTXTField, value) != true)) {
                    this.POTXTField = value;
                    this.RaisePropertyChanged("POTXT");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16, EmitDefaultValue=false)]
        public string VMEIN {
            get {
                return this.VMEINField;
            }
            set {
                if ((object.ReferenceEquals(this.VMEINField, value) != true)) {
                    this.VMEINField = value;
                    this.RaisePropertyChanged("VMEIN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17, EmitDefaultValue=false)]
        public string VORNR {
            get {
                return this.VORNRField;
            }
            set {
                if ((object.ReferenceEquals(this.VORNRField, value) != true)) {
                    this.VORNRField = value;
                    this.RaisePropertyChanged("VORNR");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="getBomResponse", Namespace="http://service.middleware.tordator.cc")]
    public partial class getBomResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FenreZa.GetBom.T_BomWeb[] tableBomField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string statusCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string statusMessageField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public FenreZa.GetBom.T_BomWeb[] tableBom {
            get {
                return this.tableBomField;
            }
            set {
                if ((object.ReferenceEquals(this.tableBomField, value) != true)) {
                    this.tableBomField = value;
                    this.RaisePropertyChanged("tableBom");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.statusCodeField, value) != true)) {
                    this.statusCodeField = value;
                    this.RaisePropertyChanged("statusCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string statusMessage {
            get {
                return this.statusMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.statusMessageField, value) != true)) {
                    this.statusMessageField = value;
                    this.RaisePropertyChanged("statusMessage");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="T_Material_Package", Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class T_Material_Package : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BWTARField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MATERIAL_EXTERNALField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MATERIAL_GUIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MATERIAL_VERSIONField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PACKAGE_NUMBERField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PACK_QUANTITYField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PRINTER_TYPEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LABELField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string BWTAR {
            get {
                return this.BWTARField;
            }
            set {
                if ((object.ReferenceEquals(this.BWTARField, value) != true)) {
                    this.BWTARField = value;
                    this.RaisePropertyChanged("BWTAR");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string MATERIAL_EXTERNAL {
            get {
                return this.MATERIAL_EXTERNALField;
            }
            set {
                if ((object.ReferenceEquals(this.MATERIAL_EXTERNALField, value) != true)) {
                    this.MATERIAL_EXTERNALField = value;
                    this.RaisePropertyChanged("MATERIAL_EXTERNAL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string MATERIAL_GUID {
            get {
                return this.MATERIAL_GUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MATERIAL_GUIDField, value) != true)) {
                    this.MATERIAL_GUIDField = value;
                    this.RaisePropertyChanged("MATERIAL_GUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string MATERIAL_VERSION {
            get {
                return this.MATERIAL_VERSIONField;
            }
            set {
                if ((object.ReferenceEquals(this.MATERIAL_VERSIONField, value) != true)) {
                    this.MATERIAL_VERSIONField = value;
                    this.RaisePropertyChanged("MATERIAL_VERSION");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string PACKAGE_NUMBER {
            get {
                return this.PACKAGE_NUMBERField;
            }
            set {
                if ((object.ReferenceEquals(this.PACKAGE_NUMBERField, value) != true)) {
                    this.PACKAGE_NUMBERField = value;
                    this.RaisePropertyChanged("PACKAGE_NUMBER");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5, EmitDefaultValue=false)]
        public string PACK_QUANTITY {
            get {
                return this.PACK_QUANTITYField;
            }
            set {
                if ((object.ReferenceEquals(this.PACK_QUANTITYField, value) != true)) {
                    this.PACK_QUANTITYField = value;
                    this.RaisePropertyChanged("PACK_QUANTITY");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6, EmitDefaultValue=false)]
        public string PRINTER_TYPE {
            get {
                return this.PRINTER_TYPEField;
            }
            set {
                if ((object.ReferenceEquals(this.PRINTER_TYPEField, value) != true)) {
                    this.PRINTER_TYPEField = value;
                    this.RaisePropertyChanged("PRINTER_TYPE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7, EmitDefaultValue=false)]
        public string LABEL {
            get {
                return this.LABELField;
            }
            set {
                if ((object.ReferenceEquals(this.LABELField, value) != true)) {
                    this.LABELField = value;
                    this.RaisePropertyChanged("LABEL");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="getMaterialLabelResponse", Namespace="http://service.middleware.tordator.cc")]
    public partial class getMaterialLabelResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FenreZa.GetBom.T_Material_Package[] tableMaterialLabelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string statusCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string statusMessageField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public FenreZa.GetBom.T_Material_Package[] tableMaterialLabel {
            get {
                return this.tableMaterialLabelField;
            }
            set {
                if ((object.ReferenceEquals(this.tableMaterialLabelField, value) != true)) {
                    this.tableMaterialLabelField = value;
                    this.RaisePropertyChanged("tableMaterialLabel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.statusCodeField, value) != true)) {
                    this.statusCodeField = value;
                    this.RaisePropertyChanged("statusCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string statusMessage {
            get {
                return this.statusMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.statusMessageField, value) != true)) {
                    this.statusMessageField = value;
                    this.RaisePropertyChanged("statusMessage");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="arrayOfString", Namespace="http://service.middleware.tordator.cc")]
    public partial class arrayOfString : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string deviceCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string qualityRecordOperatorField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string deviceCode {
            get {
                return this.deviceCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.deviceCodeField, value) != true)) {
                    this.deviceCodeField = value;
                    this.RaisePropertyChanged("deviceCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string qualityRecordOperator {
            get {
                return this.qualityRecordOperatorField;
            }
            set {
                if ((object.ReferenceEquals(this.qualityRecordOperatorField, value) != true)) {
                    this.qualityRecordOperatorField = value;
                    this.RaisePropertyChanged("qualityRecordOperator");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="T_Process_pacakge", Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class T_Process_pacakge : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PROCESS_PACKAGE_ACTIVITYField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PROCESS_PACKAGE_GUIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PROCESS_PACKAGE_VERSIONField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PRODUCTION_LINE_GROUPField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PRODUCTION_VERSION_CODEField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PRODUCT_SEGMENTField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ROUTING_GUIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ROUTING_NODE_GUIDField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string PROCESS_PACKAGE_ACTIVITY {
            get {
                return this.PROCESS_PACKAGE_ACTIVITYField;
            }
            set {
                if ((object.ReferenceEquals(this.PROCESS_PACKAGE_ACTIVITYField, value) != true)) {
                    this.PROCESS_PACKAGE_ACTIVITYField = value;
                    this.RaisePropertyChanged("PROCESS_PACKAGE_ACTIVITY");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string PROCESS_PACKAGE_GUID {
            get {
                return this.PROCESS_PACKAGE_GUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.PROCESS_PACKAGE_GUIDField, value) != true)) {
                    this.PROCESS_PACKAGE_GUIDField = value;
                    this.RaisePropertyChanged("PROCESS_PACKAGE_GUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string PROCESS_PACKAGE_VERSION {
            get {
                return this.PROCESS_PACKAGE_VERSIONField;
            }
            set {
                if ((object.ReferenceEquals(this.PROCESS_PACKAGE_VERSIONField, value) != true)) {
                    this.PROCESS_PACKAGE_VERSIONField = value;
                    this.RaisePropertyChanged("PROCESS_PACKAGE_VERSION");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string PRODUCTION_LINE_GROUP {
            get {
                return this.PRODUCTION_LINE_GROUPField;
            }
            set {
                if ((object.ReferenceEquals(this.PRODUCTION_LINE_GROUPField, value) != true)) {
                    this.PRODUCTION_LINE_GROUPField = value;
                    this.RaisePropertyChanged("PRODUCTION_LINE_GROUP");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string PRODUCTION_VERSION_CODE {
            get {
                return this.PRODUCTION_VERSION_CODEField;
            }
            set {
                if ((object.ReferenceEquals(this.PRODUCTION_VERSION_CODEField, value) != true)) {
                    this.PRODUCTION_VERSION_CODEField = value;
                    this.RaisePropertyChanged("PRODUCTION_VERSION_CODE");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5, EmitDefaultValue=false)]
        public string PRODUCT_SEGMENT {
            get {
                return this.PRODUCT_SEGMENTField;
            }
            set {
                if ((object.ReferenceEquals(this.PRODUCT_SEGMENTField, value) != true)) {
                    this.PRODUCT_SEGMENTField = value;
                    this.RaisePropertyChanged("PRODUCT_SEGMENT");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6, EmitDefaultValue=false)]
        public string ROUTING_GUID {
            get {
                return this.ROUTING_GUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ROUTING_GUIDField, value) != true)) {
                    this.ROUTING_GUIDField = value;
                    this.RaisePropertyChanged("ROUTING_GUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7, EmitDefaultValue=false)]
        public string ROUTING_NODE_GUID {
            get {
                return this.ROUTING_NODE_GUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ROUTING_NODE_GUIDField, value) != true)) {
                    this.ROUTING_NODE_GUIDField = value;
                    this.RaisePropertyChanged("ROUTING_NODE_GUID");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="getDetailOfNoTokenResponse", Namespace="http://service.middleware.tordator.cc")]
    public partial class getDetailOfNoTokenResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FenreZa.GetBom.T_Process_pacakge[] tableProcessPackageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string statusCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string statusMessageField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public FenreZa.GetBom.T_Process_pacakge[] tableProcessPackage {
            get {
                return this.tableProcessPackageField;
            }
            set {
                if ((object.ReferenceEquals(this.tableProcessPackageField, value) != true)) {
                    this.tableProcessPackageField = value;
                    this.RaisePropertyChanged("tableProcessPackage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.statusCodeField, value) != true)) {
                    this.statusCodeField = value;
                    this.RaisePropertyChanged("statusCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string statusMessage {
            get {
                return this.statusMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.statusMessageField, value) != true)) {
                    this.statusMessageField = value;
                    this.RaisePropertyChanged("statusMessage");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.middleware.tordator.cc")]
    [System.Xml.Serialization.XmlRootAttribute("getMaterialLabel", Namespace="http://service.middleware.tordator.cc", IsNullable=false)]
    public partial class getMaterialLabel
    {

        private string strMaterialField;

        private string strPlantField;

        /// <remarks/>
        public string strMaterial
        {
            get
            {
                return this.strMaterialField;
            }
            set
            {
                this.strMaterialField = value;
            }
        }

        /// <remarks/>
        public string strPlant
        {
            get
            {
                return this.strPlantField;
            }
            set
            {
                this.strPlantField = value;
            }
        }
    }
}
