using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

[assembly: System.Runtime.Serialization.ContractNamespace("http://schemas.microsoft.com/2003/10/Serialization/", ClrNamespace = "FenreZa.GetBoms")]

namespace FenreZa.GetBoms {
    using System.Runtime.Serialization;
    using System;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.middleware.tordator.cc")]
    [System.Xml.Serialization.XmlRootAttribute("getBom", Namespace="http://service.middleware.tordator.cc", IsNullable=false)]
    public partial class getBom {
        
        private string materialField;
        
        private string plantField;
        
        /// <remarks/>
        public string material {
            get {
                return this.materialField;
            }
            set {
                this.materialField = value;
            }
        }
        
        /// <remarks/>
        public string plant {
            get {
                return this.plantField;
            }
            set {
                this.plantField = value;
            }
        }
    }
}
