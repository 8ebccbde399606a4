/*
 * Writes NC program run records and per-material postprocess lists into MES tables through
 * SqlMESHelper. SetNCSYSRUN appends one NCSYSRUN row per call. GetNcNameTransmit replaces a
 * material's NCSYSRUNNc rows by queuing a DELETE and then one INSERT per element, all run as one
 * batch. Both methods report S or E through ref strings and build their SQL text with single
 * quotes doubled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;
using System.ServiceModel;

namespace FenreZa.SCADA
{
    public class NCSYSRUN
    {
        /// <summary>
        /// Doubles single quotes. Null stays null and is concatenated as the empty literal ''.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 作用:NC文件下载记录表
        /// 参数:MacCode(设备编码) 设备编码
        /// 参数:NCSYSRUNClass
        /// 描述:更新NC文件下载记录表
        /// </summary>
        /// <param name="_NCSYSRUNClass"></param>
        /// <returns></returns>
        public void SetNCSYSRUN(NCSYSRUNClass _NCSYSRUNClass, ref string OFLOG, ref string MASSG)
        {

            // A null argument returns without setting OFLOG or MASSG. Every call inserts a new
            // row, so sending the same run twice stores it twice.
            try
            {
                SqlMESHelper sql = new SqlMESHelper();
                string strSql = "";
                List<string> MES_Sql = new List<string>();

                if (_NCSYSRUNClass != null)
                {
                    string cMacCode = _NCSYSRUNClass.CMacCode;
                    string cNCName = _NCSYSRUNClass.CNCName;
                    string cWoCode = _NCSYSRUNClass.CWoCode;
                    string dStartDateTime = _NCSYSRUNClass.DStartDateTime;
                    string dEndDateTime = _NCSYSRUNClass.DEndDateTime;


                    //更新总表数据

                    strSql = @"INSERT INTO NCSYSRUN (GUID, cMacCode, cNCName, cWoCode, dStartDateTime, dEndDateTime, CreateDate, cCmpCode)
                        VALUES(NEWID(),'" + SqlEscape(cMacCode) + "','" + SqlEscape(cNCName) + "','" + SqlEscape(cWoCode) + "','" + SqlEscape(dStartDateTime) + "','" + SqlEscape(dEndDateTime) + "',GETDATE(),'EIPAS')";
                    MES_Sql.Add(strSql);
                    strSql = sql.ExecComplexSQL(MES_Sql, true);
                    // MASSG is written only on failure; on S it keeps the caller's value.
                    if (strSql == "操作成功!")
                    {
                        OFLOG = "S";
                    }
                    else
                    {
                        OFLOG = "E";
                        MASSG = strSql;
                        LogHelper.WriteLog("SetNCSYSRUN", "执行失败！失败原因：" + strSql);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is turned into E with its message but, unlike the failure branch
                // above, is not written to the log.
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;

            }
        }

        /// <summary>
        /// 传递静态工艺
        /// </summary>
        /// <param name="_NCSYSRUNNcClass"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void GetNcNameTransmit(NCSYSRUNNcClass[] _NCSYSRUNNcClass, ref string OFLAG, ref string MESSG)
        {
            // The material code is taken from the first element only. Old rows for that code are
            // deleted, and then every element is inserted with its own code, so an element
            // carrying a different code adds rows without clearing that code's earlier ones.
            string strString = "";
            string ErrorMES = "";
            string ErrorCode = "";
            List<string> MES_Sql = new List<string>();
            List<string> MES_Sql2 = new List<string>();
            SqlMESHelper sql = new SqlMESHelper();    //MES数据连接

            try
            {
                // An empty array passes this check and throws at index 0, which the catch reports
                // as E.
                if (_NCSYSRUNNcClass != null)
                {
                    string CPostprocessCode = _NCSYSRUNNcClass[0].CPostprocessCode;//后处理物料代码

                    strString = "SELECT *  FROM NCSYSRUNNc WITH(NOLOCK) WHERE MaterialCode='" + SqlEscape(CPostprocessCode) + "'";
                    DataTable dt = sql.GetDataTable(strString, "");
                    // The DELETE is queued only when rows exist, and it precedes the inserts in
                    // the same batch.
                    if (dt.Rows.Count > 0)
                    {
                        strString = " DELETE FROM NCSYSRUNNc WHERE MaterialCode='" + SqlEscape(CPostprocessCode) + "'";
                        MES_Sql.Add(strString);
                    }

                    for (int i = 0; i < _NCSYSRUNNcClass.Length; i++)
                    {
                        strString = "INSERT INTO NCSYSRUNNc (GUID, MaterialCode, cMacCode, cMacName, cPostprocess, CreateDate) VALUES(NEWID(),'" + SqlEscape(_NCSYSRUNNcClass[i].CPostprocessCode) + "','" + SqlEscape(_NCSYSRUNNcClass[i].CMacCode) + "','" + SqlEscape(_NCSYSRUNNcClass[i].CMacName) + "','" + SqlEscape(_NCSYSRUNNcClass[i].CPostprocess) + "',GETDATE())";
                        MES_Sql.Add(strString);
                    }

                    if (ErrorMES != "")
                    {
                        ErrorCode = sql.ExecMSTCComplexSQL(MES_Sql2);
                        if (ErrorCode != "操作成功!")
                        {
                            LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行异常时发生异常，异常原因：" + ErrorCode);
                        }
                        OFLAG = "E";
                        MESSG = ErrorMES;
                        return;
                    }

                    // On failure, the caller's message names the material code, while the helper's
                    // own text goes only to the log.
                    ErrorCode = sql.ExecMSTCComplexSQL(MES_Sql);
                    if (ErrorCode != "操作成功!")
                    {
                        LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行添加时发生异常，异常原因：" + ErrorCode);
                        OFLAG = "E";
                        MESSG = "物料号：" + CPostprocessCode + "，MES执行传递时错误!";
                        return;
                    }
                    // Success leaves OFLAG as S and clears MESSG.
                    OFLAG = "S";
                    MESSG = "";
                    return;
                }
                else
                {
                    LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行时发生异常，异常原因：" + ErrorCode);
                    OFLAG = "E";
                    MESSG = "未获取到静态工艺数据";
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行时发生异常，异常原因：" + ErrorCode);
                OFLAG = "E";
                MESSG = "执行过程发生错误，错误原因：" + ex.Message;
            }
        }


    }
}
