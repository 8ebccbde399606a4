namespace FenreZa.GetBom
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.middleware.tordator.cc")]
    [System.Xml.Serialization.XmlRootAttribute("getDetailOfNoToken", Namespace="http://service.middleware.tordator.cc", IsNullable=false)]
    public partial class getDetailOfNoToken
    {

        private string stratEntityNameField;

        private string noField;

        /// <remarks/>
        public string stratEntityName
        {
            get
            {
                return this.stratEntityNameField;
            }
            set
            {
                this.stratEntityNameField = value;
            }
        }

        /// <remarks/>
        public string no
        {
            get
            {
                return this.noField;
            }
            set
            {
                this.noField = value;
            }
        }
    }
}
