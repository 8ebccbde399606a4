/*
 * Records a finish flag reported for one picking-list line. The inputs are logged, and the row is
 * looked up in DepotPickingItem by picking code, line number and LogGroup 'LK'. If it exists, its
 * BurdenFinishLogo is updated. The outcome goes back through the ref parameters: OFLAG "S" or "E",
 * with MESSG holding the error text. Each value spliced into SQL first passes through EscapeSql,
 * and both the query and the update run through one SqlMESHelper instance.
 */
using System;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;
using System.Data;

namespace FenreZa.BurdeningFinish
{
    public class BurdeningFinishInfo
    {
        //MES线材发货给硅厂，发出备料时候将反馈信息
        public void ReceiveBurdeningFinishInfo(string ReserveOrderNo, //MES 备料单号
                                                 string ReserveItemNo,  //MES 备料单行号
                                                 string OrderNo, //供应商 生产订单号
                                                 string MaterialCode, //物料料号
                                                 string DepotPickingCode, //MES 领料单号
                                                 string DepotPickingItem, //MES 领料单行号
                                                 string BurdenFinishLogo, //反馈标志：Y完成  N未完成
                                                 ref string OFLAG,
                                                 ref string MESSG)
        {

            string functionname = "ReceiveBurdeningFinishInfo";
          
            // This runs before the try block, so it is not covered by the catch below; null inputs
            // appear as empty pieces in the logged line.
            LogHelper.WriteLog(functionname, ReserveOrderNo + " " + ReserveItemNo + " " + OrderNo + " " + MaterialCode + " " + DepotPickingCode + " " + DepotPickingItem + " " + BurdenFinishLogo);

            try
            {
                SqlMESHelper op = new SqlMESHelper();

                string result = "";
                string sql = "";
                
                //根据MES领料单号加行项目号查询是否存在
                 sql = "SELECT 1 FROM DepotPickingItem AS dpi WHERE dpi.DepotPickingCode='" + EscapeSql(DepotPickingCode) + "' AND dpi.DepotPickingItem='" + EscapeSql(DepotPickingItem) + "' and LogGroup='LK'";
               
                 // A null row means no line matches all three conditions, which sends control to
                 // the "not found" branch.
                 DataRow dr = op.GetDataRow(sql, "DepotPicking");

                if (dr != null)
                {
                   
                        // The WHERE clause repeats the lookup's conditions, so the update touches
                        // the same rows the existence check found.
                        sql = "UPDATE DepotPickingItem SET BurdenFinishLogo = '" + EscapeSql(BurdenFinishLogo) +  "' WHERE DepotPickingCode='" + EscapeSql(DepotPickingCode) + "' AND DepotPickingItem='" + EscapeSql(DepotPickingItem) + "' and LogGroup='LK'";
                        result = op.ExecuteSql(sql);

                        // Success is recognised only by this exact text coming back from
                        // ExecuteSql; any other returned string is treated as the error message.
                        if (result == "操作成功!")
                        {
                            // MESSG is left as the caller passed it, so the success log line shows
                            // that incoming value.
                            OFLAG = "S";
                            LogHelper.WriteLog(functionname, DepotPickingCode + "-" + OFLAG+ "-"+MESSG);
                        }
                        else
                        {
                            OFLAG = "E";
                            MESSG = result;
                            LogHelper.WriteLog(functionname, DepotPickingCode + "-" + OFLAG+"-"+MESSG);
                        }
                    
                

                }
                else
                {
                    OFLAG = "E";
                    MESSG = "mes中不存在领料单：【" + DepotPickingCode + "】," + "行号：【" + DepotPickingItem + "】！";
                    LogHelper.WriteLog(functionname, DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception er)
            {
                // Any exception raised inside the try, from the query, the update or the helper's
                // construction, ends here as "E" with the exception message.
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + er.Message;
                LogHelper.WriteLog(functionname, DepotPickingCode + "-" + OFLAG + "-" + MESSG);
            }
        }

        /// <summary>
        /// Null becomes empty text and each single quote is doubled, so ab'c becomes ab''c and
        /// stays inside the quoted SQL literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

    }
}
