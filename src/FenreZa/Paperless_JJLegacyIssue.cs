/*
 * Takes delivery-note lines pushed from SAP and upserts each into the DeliveryNote table by
 * delivery number plus line number, and separately forwards one finished-goods receipt to an MII
 * Xacute web service. Both methods report through out parameters: OFLAG is "S" on success or "E"
 * on failure, and FINAL_WAREHOUSE can also pass "W" from the service. The two login fields are
 * filled from app settings when an instance is created and are sent with the Xacute call.
 * Otherwise the methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using FenreZa.Entity;

namespace FenreZa
{
    /// <summary>
    /// 无纸化（金加）遗留接口：发货通知单、入库信息
    /// </summary>
    public class Paperless_JJLegacyIssue
    {
        /// <summary>
        /// ConfigurationManager.AppSettings gives null for a missing key, and that null is sent as
        /// is to the service by FINAL_WAREHOUSE.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 195 SAP_MES 获取发货通知单：按交货单号+行号保存
        /// </summary>
        public void GetDeliveryNote(DeliveryNoteClass[] DeliveryNoteClass, out string OFLAG, out string MESSG)
        {
            SqlMESHelper sqlHelper = new SqlMESHelper();
            List<string> listSql = new List<string>();
            // Kept outside the loop so the catch block can name the delivery number being handled;
            // when the failure comes from executing the batch, that is the last line's number.
            string vbeln = string.Empty;

            try
            {
                if (DeliveryNoteClass == null || DeliveryNoteClass.Length == 0)
                {
                    OFLAG = "E";
                    MESSG = "未获取到信息!";
                    return;
                }
                for (int i = 0; i < DeliveryNoteClass.Length; i++)
                {
                    DeliveryNoteClass note = DeliveryNoteClass[i];
                    vbeln = note.vbeln;
                    // A blank delivery number rejects the whole array, because statements are only
                    // collected here, so earlier valid lines are not saved either.
                    if (string.IsNullOrWhiteSpace(vbeln))
                    {
                        OFLAG = "E";
                        MESSG = "交货单号不能为空!";
                        return;
                    }
                    // Only the delivery number is checked for blank; the line number goes into the
                    // key unchecked.
                    string key = "VBELN=" + SqlHelper.SqlQ(vbeln) + " AND POSNR=" + SqlHelper.SqlQ(note.posnr);
                    // One IF EXISTS / UPDATE / ELSE INSERT per line. Existing rows keep their GUID
                    // and creation fields and get ModifyDate refreshed. New rows get NEWID(),
                    // CreateUser 'SAP' and cCmpCode 'EIPAS'. The SqlQ(value, true) calls are
                    // joined to NEWID() and to each other with no separator between them, so the
                    // value list depends on that overload supplying the commas.
                    listSql.Add(@"
IF EXISTS(SELECT 1 FROM DeliveryNote WITH (NOLOCK) WHERE " + key + @")
BEGIN
	UPDATE DeliveryNote SET VGBEL=" + SqlHelper.SqlQ(note.vgbel) + ",VGPOS=" + SqlHelper.SqlQ(note.vgpos) + ",MATNR=" + SqlHelper.SqlQ(note.matnr) + ",ARKTX=" + SqlHelper.SqlQ(note.arktx)
    + ",LFIMG=" + SqlHelper.SqlQ(note.lfimg) + ",VRKME=" + SqlHelper.SqlQ(note.vrkme) + ",WERKS=" + SqlHelper.SqlQ(note.werks) + ",LGORT=" + SqlHelper.SqlQ(note.lgort)
    + ",NAME1=" + SqlHelper.SqlQ(note.name1) + ",LFDAT=" + SqlHelper.SqlQ(note.lfdat) + ",ModifyDate=GETDATE() WHERE " + key + @"
END
ELSE
BEGIN
	INSERT INTO DeliveryNote (GUID,VBELN,POSNR,VGBEL,VGPOS,MATNR,ARKTX,LFIMG,VRKME,WERKS,LGORT,NAME1,LFDAT,CreateUser,CreateDate,cCmpCode)
	VALUES (NEWID()" + SqlHelper.SqlQ(vbeln, true) + SqlHelper.SqlQ(note.posnr, true) + SqlHelper.SqlQ(note.vgbel, true) + SqlHelper.SqlQ(note.vgpos, true)
    + SqlHelper.SqlQ(note.matnr, true) + SqlHelper.SqlQ(note.arktx, true) + SqlHelper.SqlQ(note.lfimg, true) + SqlHelper.SqlQ(note.vrkme, true) + SqlHelper.SqlQ(note.werks, true)
    + SqlHelper.SqlQ(note.lgort, true) + SqlHelper.SqlQ(note.name1, true) + SqlHelper.SqlQ(note.lfdat, true) + @",'SAP',GETDATE(),'EIPAS')
END");
                }

                string result = sqlHelper.ExecComplexSQL(listSql, true);
                // Success is recognised only by this exact text; any other returned text is passed
                // back as the error message and logged.
                if (result == "操作成功!")
                {
                    OFLAG = "S";
                    MESSG = "操作成功!";
                }
                else
                {
                    OFLAG = "E";
                    MESSG = result;
                    LogHelper.WriteLog("GetDeliveryNote", result);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = ex.Message;
                LogHelper.WriteLog("GetDeliveryNote", "交货单：" + vbeln + "异常!" + ex.Message);
            }
        }

        /// <summary>
        /// 191 MES_SAP 发送入库信息（带序列号的生产订单收货）
        /// </summary>
        public void FINAL_WAREHOUSE(string RKCode, string MoCode, string MaterialCode, string SerialCode, out string OFLAG, out string MESSG)
        {
            try
            {
                MIIFinalWarehouse.InputParams xInput = new MIIFinalWarehouse.InputParams();
                xInput.RKCode = RKCode;
                xInput.MoCode = MoCode;
                xInput.MaterialCode = MaterialCode;
                xInput.SerialCode = SerialCode;
                MIIFinalWarehouse.XacuteWSSoapClient client = new MIIFinalWarehouse.XacuteWSSoapClient();
                MIIFinalWarehouse.Rowset result = client.Xacute(loginname, loginpwd, xInput);

                // If the service returns no Row array, Count() throws and the catch reports "E".
                if (result.Row.Count() > 0)
                {
                    string oflag = result.Row[0].OFLAG;
                    // Any flag other than "S" or "W", including null, becomes "E", for example "X"
                    // gives "E", but the row's message is still passed back.
                    OFLAG = oflag == "S" || oflag == "W" ? oflag : "E";
                    MESSG = result.Row[0].MESSG;
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未获取到入库信息SAP回传信息。";
                }
            }
            catch (Exception ex)
            {
                // The log gets the full exception text, while the caller's message carries only
                // ex.Message.
                LogHelper.WriteLog("FINAL_WAREHOUSE", "执行时发生异常，异常原因：" + ex);
                OFLAG = "E";
                MESSG = "执行过程发生错误，错误原因：" + ex.Message;
            }
        }
    }
}
