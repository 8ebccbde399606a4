/*
 * Carries four string values for one warehousing record: barcode, quantity, document number and a
 * date text, each in a private backing field. Nothing is parsed or checked, so callers convert QTY
 * and Years themselves.
 */
using System.Web;

namespace FenreZa.EntityClass
{
    public class MESWarehousingInfoClass
    {
        #region 类变量定义
        private string _BARCODE;
        private string _QTY;
        private string _VoucherNo;
        private string _Years;
        #endregion
        #region Get/Set 方法
        /// <summary>
        /// 条码号
        /// </summary>
        public string BARCODE { get { return _BARCODE; } set { _BARCODE = value; } }
        /// <summary>
        /// 数量
        /// </summary>
        public string QTY { get { return _QTY; } set { _QTY = value; } }
        /// <summary>
        /// 单号
        /// </summary>
        public string VoucherNo { get { return _VoucherNo; } set { _VoucherNo = value; } }
        /// <summary>
        /// 年月日
        /// </summary>
        public string Years { get { return _Years; } set { _Years = value; } }
        #endregion
    }
}
