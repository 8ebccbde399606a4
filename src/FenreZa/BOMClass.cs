/*
 * A plain holder for one record of 21 text values, each kept in a private field and read or
 * written through a matching property, with no logic, checks or conversions of its own.
 */
namespace FenreZa
{
    /// <summary>
    /// No constructor is declared, so a new instance starts with every value null until a caller
    /// assigns it.
    /// </summary>
    public class BOMClass
    {
        private string _AUFNR; //申请单号
        private string _VORNR; //工序/活动
        private string _RSNUM; //申请单号
        private string _RSPOS; //申请单项目
        private string _MATNR; //物料号
        /// <summary>
        /// Quantities are stored as text like every other value here, so any arithmetic or
        /// comparison needs the caller to parse it first and to handle null or non-numeric content.
        /// </summary>
        private string _BDMNG; //申请数量
        private string _ENMNG; //已处理的数量
        private string _MEINS; //基本计量单位
        private string _WERKS; //工厂
        private string _LGORT; //库存地点
        private string _DUMPS; //投料标志
        private string _SCHGT; //不计划操作步骤
        private string _RGEKZ; //反冲
        private string _BWART; //移动类型（库存管理）
        private string _XLOEK; //删除标识
        private string _KZEAR; //结束
        private string _SOBKZ; //特殊库存
        private string _AUFST; //工单状态
        private string _AUFWG; //生产订单完成
        private string _BAUST; //上下文的RSNUM项下的BAUST
        private string _BAUWG; //RSNUM下的BAUWG

        /// <summary>
        /// Each property passes straight through to its field, so null, empty or untrimmed text is
        /// stored exactly as given and returned unchanged.
        /// </summary>
        public string AUFNR { get => _AUFNR; set => _AUFNR = value; }
        public string VORNR { get => _VORNR; set => _VORNR = value; }
        public string RSNUM { get => _RSNUM; set => _RSNUM = value; }
        public string RSPOS { get => _RSPOS; set => _RSPOS = value; }
        public string MATNR { get => _MATNR; set => _MATNR = value; }
        public string BDMNG { get => _BDMNG; set => _BDMNG = value; }
        public string ENMNG { get => _ENMNG; set => _ENMNG = value; }
        public string MEINS { get => _MEINS; set => _MEINS = value; }
        public string WERKS { get => _WERKS; set => _WERKS = value; }
        public string LGORT { get => _LGORT; set => _LGORT = value; }
        public string DUMPS { get => _DUMPS; set => _DUMPS = value; }
        public string SCHGT { get => _SCHGT; set => _SCHGT = value; }
        public string RGEKZ { get => _RGEKZ; set => _RGEKZ = value; }
        public string BWART { get => _BWART; set => _BWART = value; }
        public string XLOEK { get => _XLOEK; set => _XLOEK = value; }
        public string KZEAR { get => _KZEAR; set => _KZEAR = value; }
        public string SOBKZ { get => _SOBKZ; set => _SOBKZ = value; }
        public string AUFST { get => _AUFST; set => _AUFST = value; }
        public string AUFWG { get => _AUFWG; set => _AUFWG = value; }
        public string BAUST { get => _BAUST; set => _BAUST = value; }
        public string BAUWG { get => _BAUWG; set => _BAUWG = value; }
    }
}
