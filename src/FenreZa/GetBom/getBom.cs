using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace FenreZa.GetBom
{
    using System;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.middleware.tordator.cc")]
    [System.Xml.Serialization.XmlRootAttribute("getBom", Namespace="http://service.middleware.tordator.cc", IsNullable=false)]
    public partial class getBom
    {
        private string materialField;

        private string plantField;

        /// <remarks/>
        public string material
        {
            get
            {
                return this.materialField;
            }
            set
            {
                this.materialField = value;
            }
        }

        /// <remarks/>
        public string plant
        {
            get
            {
                return this.plantField;
            }
            set
            {
                this.plantField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.middleware.tordator.cc")]
    [System.Xml.Serialization.XmlRootAttribute("getBoms", Namespace="http://service.middleware.tordator.cc", IsNullable=false)]
    public partial class getBoms
    {
        /// <remarks/>
        public string str { get; set; }

        /// <remarks/>
        public string strlist { get; set; }

        /// <remarks/>
        public int type { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.middleware.tordator.cc")]
    [System.Xml.Serialization.XmlRootAttribute("getBomsResponse", Namespace="http://service.middleware.tordator.cc", IsNullable=false)]
    public partial class getBomsResponse
    {
        /// <remarks/>
        public string @return { get; set; }
    }
}
