/*
 * Holds one routing operation record. Every property is a string wrapping a private field, with no
 * validation, conversion or change notification. Hours, quantities and ratios therefore stay as
 * text, and any caller doing arithmetic must parse them and handle null or empty values.
 */
using System.ServiceModel;

namespace FenreZa
{
    public class RouteClass
    {
        #region 接收参数
        private string _AUFNR;
        public string AUFNR   //生产订单编号
        {
            get { return _AUFNR; }
            set { _AUFNR = value; }
        }
        private string _VORNR;
        public string VORNR   //工序
        {
            get { return _VORNR; }
            set { _VORNR = value; }
        }
        private string _ARBPL;
        public string ARBPL  //工作中心
        {
            get { return _ARBPL; }
            set { _ARBPL = value; }
        }
        private string _ENAME;
        public string ENAME  //工序名称
        {
            get { return _ENAME; }
            set { _ENAME = value; }
        }
        private string _DWERK;
        public string DWERK  //工厂
        {
            get { return _DWERK; }
            set { _DWERK = value; }
        }
        private string _STEUS;
        public string STEUS  //控制码
        {
            get { return _STEUS; }
            set { _STEUS = value; }
        }
        private string _KTSCH;
        public string KTSCH  //参考工序编号
        {
            get { return _KTSCH; }
            set { _KTSCH = value; }
        }
        private string _LTXA1;
        public string LTXA1  //工序描述
        {
            get { return _LTXA1; }
            set { _LTXA1 = value; }
        }
        private string _LTEXT;
        public string LTEXT  //长文本
        {
            get { return _LTEXT; }
            set { _LTEXT = value; }
        }
        private string _TMODE;
        public string TMODE  //并行工艺路线排序
        {
            get { return _TMODE; }
            set { _TMODE = value; }
        }
        /// <summary>
        /// Machine and labour hours are both text, and MEINH gives their unit, so comparing or
        /// summing them needs a parse and a matching unit.
        /// </summary>
        private string _VGW02;
        public string VGW02  //机器工时
        {
            get { return _VGW02; }
            set { _VGW02 = value; }
        }
        private string _VGW01;
        public string VGW01  //人工工时
        {
            get { return _VGW01; }
            set { _VGW01 = value; }
        }
        private string _MEINH;
        public string MEINH  //工时单位
        {
            get { return _MEINH; }
            set { _MEINH = value; }
        }
        /// <summary>
        /// UMREN and UMREZ are separate strings, and nothing checks that either is nonzero, so a
        /// caller forming a ratio must guard against 0 or empty values.
        /// </summary>
        private string _UMREN;
        public string UMREN  //分子
        {
            get { return _UMREN; }
            set { _UMREN = value; }
        }
        private string _UMREZ;
        public string UMREZ  //分母
        {
            get { return _UMREZ; }
            set { _UMREZ = value; }
        }
        /// <summary>
        /// The base quantity is also text, and nothing ties it to the three quantity fields that
        /// follow.
        /// </summary>
        private string _MGVRG;
        public string MGVRG  //基准数量
        {
            get { return _MGVRG; }
            set { _MGVRG = value; }
        }
        /// <summary>
        /// The good, defective and scrap quantities are independent fields, and no total is kept or
        /// checked.
        /// </summary>
        private string _LMNGA;
        public string LMNGA  //良品数量
        {
            get { return _LMNGA; }
            set { _LMNGA = value; }
        }
        private string _XMNGA;
        public string XMNGA  //不良品数量
        {
            get { return _XMNGA; }
            set { _XMNGA = value; }
        }
        private string _RMNGA;
        public string RMNGA  //工废数量
        {
            get { return _RMNGA; }
            set { _RMNGA = value; }
        }
        private string _USR00;
        public string USR00  //父路由
        {
            get { return _USR00; }
            set { _USR00 = value; }
        }
        /// <summary>
        /// The value is stored as given; the class neither interprets this flag nor filters out
        /// records that carry it.
        /// </summary>
        private string _LOEKZ;
        public string LOEKZ  //删除标识
        {
            get { return _LOEKZ; }
            set { _LOEKZ = value; }
        }
        private string _LIFNR;
        public string LIFNR  //供应商编号
        {
            get { return _LIFNR; }
            set { _LIFNR = value; }
        }
        private string _NAME1;
        public string NAME1  //供应商名称
        {
            get { return _NAME1; }
            set { _NAME1 = value; }
        }
        /// <summary>
        /// BANFN and BNFPO share their names with the request number and line tags that
        /// PuRequestToPo writes into its XML.
        /// </summary>
        private string _BANFN;
        public string BANFN  //采购申请号
        {
            get { return _BANFN; }
            set { _BANFN = value; }
        }
        private string _BNFPO;
        public string BNFPO  //采购申请行项目
        {
            get { return _BNFPO; }
            set { _BNFPO = value; }
        }
        /// <summary>
        /// Nothing keeps USR03 equal to USR01 minus USR02, so callers must fill all three
        /// consistently themselves.
        /// </summary>
        private string _USR01;
        public string USR01  //订单数量
        {
            get { return _USR01; }
            set { _USR01 = value; }
        }
        private string _USR02;
        public string USR02  //已下达的采购订单数量
        {
            get { return _USR02; }
            set { _USR02 = value; }
        }
        private string _USR03;
        public string USR03  //剩余订单数量
        {
            get { return _USR03; }
            set { _USR03 = value; }
        }
        /// <summary>
        /// This is the last field; adding another means one more backing field and property pair in
        /// the same form as those above.
        /// </summary>
        private string _VGW00;
        public string VGW00  //作业工时
        {
            get { return _VGW00; }
            set { _VGW00 = value; }
        }
        #endregion
    }
}
