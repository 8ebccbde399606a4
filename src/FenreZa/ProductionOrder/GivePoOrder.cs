/*
 * Looks up a product label barcode in the MES database and returns its production order's
 * warehouse-receipt data through ref parameters. OFLAG is S on success, or E with MESSAGE set when
 * the barcode has no order or anything throws. Every outcome is written to the daily log under the
 * same module name.
 */
using System;
using System.Data;
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;

namespace FenreZa.ProductionOrder
{
    /// <summary>
    /// 123 EWMS-MES / 202 WMS-MES 获取生产订单入库信息
    /// </summary>
    public class GivePoOrder
    {
        /// <summary>
        /// 由产品标签条码（T_LabPrint）返回其生产订单的入库信息（MO_HEAD）
        /// </summary>
        public void GivePoOrderTOEWMS(string Barcode, string SourceSystem, ref string ProductionOrderNo, ref string OFLAG, ref string MESSAGE,
                                      ref string SalesOrderNo, ref string SalesItemNo, ref string Location, ref string Plant, ref string MaterialCode,
                                      ref string Unit, ref string Quantity, ref string reBarcode)
        {
            try
            {
                SqlMESHelper sqlHelper = new SqlMESHelper();
                // The inner join makes a barcode whose MoCode has no MO_HEAD row look the same as
                // an unknown barcode. The NOLOCK hints let the read see uncommitted rows.
                string strSql = "SELECT mh.MoCode,mh.SoCode,mh.SoSortSeq,mh.InWhCode,mh.PWERK,mh.cInvCode,mh.cUnit,mh.Qty FROM T_LabPrint AS tlp WITH(NOLOCK)"
                    + " INNER JOIN MO_HEAD AS mh WITH(NOLOCK) ON mh.MoCode=tlp.MoCode WHERE tlp.cBarCode=" + SqlHelper.SqlQ(Barcode);
                DataRow dr = sqlHelper.GetDataRow(strSql, "MO_HEAD");
                // On this path, every output except OFLAG and MESSAGE keeps whatever value the
                // caller passed in.
                if (dr == null)
                {
                    OFLAG = "E";
                    MESSAGE = "mes中不存在条码【" + Barcode + "】的生产订单!";
                    LogHelper.WriteLog("123 EWMS-MES 获取生产订单入库信息", SourceSystem + "-" + Barcode + "-" + MESSAGE);
                    return;
                }
                // Each column is converted with ToString, so a database NULL becomes an empty
                // string and Qty arrives as its default numeric text.
                ProductionOrderNo = dr["MoCode"].ToString();
                SalesOrderNo = dr["SoCode"].ToString();
                SalesItemNo = dr["SoSortSeq"].ToString();
                Location = dr["InWhCode"].ToString();
                Plant = dr["PWERK"].ToString();
                MaterialCode = dr["cInvCode"].ToString();
                Unit = dr["cUnit"].ToString();
                Quantity = dr["Qty"].ToString();
                // The input barcode is echoed back unchanged in reBarcode.
                reBarcode = Barcode;
                OFLAG = "S";
                MESSAGE = "";
                LogHelper.WriteLog("123 EWMS-MES 获取生产订单入库信息", SourceSystem + "-" + Barcode + "-" + ProductionOrderNo);
            }
            catch (Exception ex)
            {
                // Any exception, such as a connection failure or a missing column, ends here.
                // Outputs assigned before the failure keep their new values while OFLAG becomes E.
                OFLAG = "E";
                MESSAGE = "MES执行失败，失败原因：" + ex.Message;
                LogHelper.WriteLog("123 EWMS-MES 获取生产订单入库信息", SourceSystem + "-" + Barcode + "-" + ex.Message);
            }
        }
    }
}
