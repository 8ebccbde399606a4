namespace FenreZa.Entity
{
    /// <summary>
    /// 发货通知单（SAP交货单行）
    /// </summary>
    public class DeliveryNoteClass
    {
        /// <summary>交货单号</summary>
        private string _vbeln;
        /// <summary>交货单号</summary>
        public string vbeln { get { return _vbeln; } set { _vbeln = value; } }
        /// <summary>交货单行号</summary>
        private string _posnr;
        /// <summary>交货单行号</summary>
        public string posnr { get { return _posnr; } set { _posnr = value; } }
        /// <summary>销售订单号</summary>
        private string _vgbel;
        /// <summary>销售订单号</summary>
        public string vgbel { get { return _vgbel; } set { _vgbel = value; } }
        /// <summary>销售订单行号</summary>
        private string _vgpos;
        /// <summary>销售订单行号</summary>
        public string vgpos { get { return _vgpos; } set { _vgpos = value; } }
        /// <summary>物料号</summary>
        private string _matnr;
        /// <summary>物料号</summary>
        public string matnr { get { return _matnr; } set { _matnr = value; } }
        /// <summary>物料描述</summary>
        private string _arktx;
        /// <summary>物料描述</summary>
        public string arktx { get { return _arktx; } set { _arktx = value; } }
        /// <summary>交货数量</summary>
        private string _lfimg;
        /// <summary>交货数量</summary>
        public string lfimg { get { return _lfimg; } set { _lfimg = value; } }
        /// <summary>单位</summary>
        private string _vrkme;
        /// <summary>单位</summary>
        public string vrkme { get { return _vrkme; } set { _vrkme = value; } }
        /// <summary>工厂</summary>
        private string _werks;
        /// <summary>工厂</summary>
        public string werks { get { return _werks; } set { _werks = value; } }
        /// <summary>库存地点</summary>
        private string _lgort;
        /// <summary>库存地点</summary>
        public string lgort { get { return _lgort; } set { _lgort = value; } }
        /// <summary>客户</summary>
        private string _name1;
        /// <summary>客户</summary>
        public string name1 { get { return _name1; } set { _name1 = value; } }
        /// <summary>交货日期</summary>
        private string _lfdat;
        /// <summary>交货日期</summary>
        public string lfdat { get { return _lfdat; } set { _lfdat = value; } }
    }
}
