/*
 * Builds an XML document from the rows of a DataTable and sends it to a web service through a SOAP
 * client, using credentials read from the application settings. The status flag and message of the
 * first returned row go back to the caller through the ref parameters, and every returned row is
 * logged under the order number taken from the first input row. If the service returns no rows, or
 * any step throws, OFLAG is set to "E" with an explanatory message, so the caller gets a status
 * instead of an exception.
 */
using System;
using System.Data;

using System.Text;
using FenreZa.MIIPickUpDemand;
using System.Configuration;
using System.Linq;
using System.Security;
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess.MSSql;
namespace FenreZa.PickUpDemand
{
    public class PickUpDemand
    {
        //传输的参数
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
        public void GivePickUpDemandToSRM(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            string strProOrder = "";
            try
            {
                // The first row's order number is used in every log line. An empty table throws
                // here and ends in the catch with OFLAG "E".
                strProOrder = dtSend.Rows[0]["ProOrder"].ToString();

                StringBuilder stbSend = new StringBuilder();
                stbSend.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                stbSend.Append(@"<PickUpDemand>  
                                   <_GetPickUpDemandCls>");
                // Each row becomes one GetPickUpDemandCls element. SecurityElement.Escape turns
                // characters such as < and & into entities, so field values cannot break the
                // markup. A DBNull field becomes an empty element.
                foreach (DataRow dr in dtSend.Rows)
                {
                    stbSend.Append("<GetPickUpDemandCls>");
                    stbSend.Append("   <Material>" + SecurityElement.Escape(dr["Material"].ToString()) + "</Material>");
                    stbSend.Append("   <MaterialName>" + SecurityElement.Escape(dr["MaterialName"].ToString()) + "</MaterialName>");
                    stbSend.Append("   <ProOrder>" + SecurityElement.Escape(dr["ProOrder"].ToString()) + "</ProOrder>");
                    stbSend.Append("   <cForNo>" + SecurityElement.Escape(dr["cForNo"].ToString()) + "</cForNo>");
                    stbSend.Append("   <cForNoLine>" + SecurityElement.Escape(dr["cForNoLine"].ToString()) + "</cForNoLine>");
                    stbSend.Append("   <cDemStatus>" + SecurityElement.Escape(dr["cDemStatus"].ToString()) + "</cDemStatus>");
                    stbSend.Append("   <cDemPlant>" + SecurityElement.Escape(dr["cDemPlant"].ToString()) + "</cDemPlant>");
                    stbSend.Append("   <cDemLocation>" + SecurityElement.Escape(dr["cDemLocation"].ToString()) + "</cDemLocation>");
                    stbSend.Append("   <cDemQty>" + SecurityElement.Escape(dr["cDemQty"].ToString()) + "</cDemQty>");
                    stbSend.Append("   <cDemTime>" + SecurityElement.Escape(dr["cDemTime"].ToString()) + "</cDemTime>");
                    stbSend.Append("</GetPickUpDemandCls>");
                }
                stbSend.Append(@"    </_GetPickUpDemandCls>
                                </PickUpDemand> ");

                // The full outgoing XML is logged before it is sent.
                LogHelper.WriteLog("205 推送提货需求", stbSend.ToString());
                //提交到MII
                InputParams MIIPickUpDemand = new InputParams();
                MIIPickUpDemand.inputXML = stbSend.ToString();
                XacuteWSSoapClient XacuteWSAccount = new XacuteWSSoapClient();
                //获取XacuteWS返回值
                Rowset Rowsets = XacuteWSAccount.Xacute(loginname, loginpwd, MIIPickUpDemand);
                XacuteWSAccount.Close();
                int intRowCount = Rowsets.Row.Count();
                //处理MII返回值，并记录返回值
                if (intRowCount > 0)
                {
                    // Only the first returned row decides the status given back. For example, with
                    // two returned rows, the flag and message of row 0 are returned, while both
                    // rows are logged.
                    OFLAG = Rowsets.Row[0].OFLAG;
                    MESSG = Rowsets.Row[0].MESSG;
                    //写入日志
                    for (int i = 0; i < intRowCount; i++)
                    {
                        LogHelper.WriteLog("205 推送提货需求", strProOrder + "-" + Rowsets.Row[i].OFLAG + "-" + Rowsets.Row[i].MESSG);
                       
                    }
                }
                else
                {
                    // An empty result is reported as an error, not as success.
                    OFLAG = "E";                    
                    MESSG = "未接收到MII返回数据！";
                    LogHelper.WriteLog("205 推送提货需求", strProOrder + "-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";                
                // The exception text is appended, so the caller and the log see the cause.
                MESSG = "MES接口失败，失败原因：" + ex.Message;
                LogHelper.WriteLog("205 推送提货需求", strProOrder + "-" + OFLAG + "-" + MESSG);

                return;
            }
        }
 
    }
}
