using System;
using System.Data;

using System.Text;
using FenreZa.MIIPickUpDemand;
using System.Configuration;
using System.Linq;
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
            string strProOrder = dtSend.Rows[0]["ProOrder"].ToString();
            try
            {

                StringBuilder stbSend = new StringBuilder();
                stbSend.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                stbSend.Append(@"<PickUpDemand>  
                                   <_GetPickUpDemandCls>");
                foreach (DataRow dr in dtSend.Rows)
                {
                    stbSend.Append("<GetPickUpDemandCls>");
                    stbSend.Append("   <Material>" + dr["Material"].ToString() + "</Material>");
                    stbSend.Append("   <MaterialName>" + dr["MaterialName"].ToString() + "</MaterialName>");
                    stbSend.Append("   <ProOrder>" + dr["ProOrder"].ToString() + "</ProOrder>");
                    stbSend.Append("   <cForNo>" + dr["cForNo"].ToString() + "</cForNo>");
                    stbSend.Append("   <cForNoLine>" + dr["cForNoLine"].ToString() + "</cForNoLine>");
                    stbSend.Append("   <cDemStatus>" + dr["cDemStatus"].ToString() + "</cDemStatus>");
                    stbSend.Append("   <cDemPlant>" + dr["cDemPlant"].ToString() + "</cDemPlant>");
                    stbSend.Append("   <cDemLocation>" + dr["cDemLocation"].ToString() + "</cDemLocation>");
                    stbSend.Append("   <cDemQty>" + dr["cDemQty"].ToString() + "</cDemQty>");
                    stbSend.Append("   <cDemTime>" + dr["cDemTime"].ToString() + "</cDemTime>");
                    stbSend.Append("</GetPickUpDemandCls>");
                }
                stbSend.Append(@"    </_GetPickUpDemandCls>
                                </PickUpDemand> ");

                LogHelper.WriteLog("205 推送提货需求", stbSend.ToString());
                //提交到MII
                InputParams MIIPickUpDemand = new InputParams();
                MIIPickUpDemand.inputXML = stbSend.ToString();
                XacuteWSSoapClient XacuteWSAccount = new XacuteWSSoapClient();
                //获取XacuteWS返回值
                Rowset Rowsets = XacuteWSAccount.Xacute(loginname, loginpwd, MIIPickUpDemand);
                int intRowCount = Rowsets.Row.Count();
                //处理MII返回值，并记录返回值
                if (intRowCount > 0)
                {
                    OFLAG = Rowsets.Row[0].OFLAG;
                    MESSG = Rowsets.Row[0].MESSG;
                    //写入日志
                    for (int i = 0; i < intRowCount; i++)
                    {
                        LogHelper.WriteLog("205 推送提货需求", strProOrder + "-" + OFLAG + "-" + MESSG);
                       
                    }
                }
                else
                {
                    OFLAG = "E";                    
                    MESSG = "未接收到MII返回数据！";
                    LogHelper.WriteLog("205 推送提货需求", strProOrder + "-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";                
                MESSG = "MES接口失败，失败原因：" + ex.Message;
                LogHelper.WriteLog("205 推送提货需求", strProOrder + "-" + OFLAG + "-" + MESSG);

                return;
            }
        }
 
    }
}
