/*
 * Carries one stock transfer line, with its transfer number, line number, material, GUID and
 * quantity, as string properties that store and return their private fields without checks or
 * conversion.
 */
using System.Web;

namespace FenreZa.Models
{
    public class StockTransferClass
    {
        /// <summary>
        /// Each backing field starts as null and stays so until its property is set.
        /// </summary>
        private string _DumpNo;
        private string _DumpItem;
        private string _MaterialCode;
        private string _GUID;
        private string _Quantity;
        /// <summary>
        /// 转储单号
        /// </summary>
        public string DumpNo
        {
            set
            {
                _DumpNo = value;
            }

            get
            {
                return _DumpNo;
            }
        }
        /// <summary>
        /// 转储单行号
        /// </summary>
        public string DumpItem
        {
            set
            {
                _DumpItem = value;
            }

            get
            {
                return _DumpItem;
            }
        }
        /// <summary>
        /// 物料
        /// </summary>
        public string MaterialCode
        {
            set
            {
                _MaterialCode = value;
            }

            get
            {
                return _MaterialCode;
            }
        }
        /// <summary>
        /// The GUID is stored as given; nothing here generates or validates it.
        /// </summary>
        public string GUID
        {
            get
            {
                return _GUID;
            }

            set
            {
                _GUID = value;
            }
        }
        /// <summary>
        /// 转储单数量
        /// </summary>
        public string Quantity
        {
            set
            {
                _Quantity = value;
            }

            get
            {
                return _Quantity;
            }
        }
    }
}
