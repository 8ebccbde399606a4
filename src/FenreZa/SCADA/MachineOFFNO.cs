/*
 * Stores one machine fault event as a new row in BD_MachineOFFNOLine and reports the result
 * through ref flag and message strings. The state flag is the only required field. Machine code,
 * fault text and time are inserted as given, with quotes doubled, and each call adds a row rather
 * than updating an earlier one.
 */
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System.Collections.Generic;

namespace FenreZa.SCADA
{
    public class MachineOFFNO
    {
        /// <summary>
        /// Doubles single quotes. A null value comes back null and is concatenated as the empty
        /// literal ''.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A null argument returns with OFLOG and MASSG unchanged. There is no try/catch here, so
        /// an exception from the helper reaches the caller.
        /// </summary>
        public void MachineErrOFFNO(MachineOFFNOClass _MachineOFFNOClass, ref string OFLOG, ref string MASSG)
        {
            SqlMESHelper sql = new SqlMESHelper();
            string ssql = "";
            List<string> lssql = new List<string>();//MES

            if (_MachineOFFNOClass != null)
            {
                //获取设备代号
                string sbdh = _MachineOFFNOClass.CMacCode; //设备CODE
                //获取故障描述
                string gzms = _MachineOFFNOClass.CNGText;//故障描述
                //获取开始时间
                string kssj = _MachineOFFNOClass.CNGDateTime; //时间格式 YYYY-MM-DD HH:mm:ss
                //获取状态标识
                string NGLOG = _MachineOFFNOClass.CNGLogo;// 故障标识符：S-报警开始  E-报警结束
                // Only the state flag is checked. A null machine code or fault text is stored as
                // an empty string.
                if (NGLOG == "" || NGLOG == null)
                {
                    OFLOG = "E";
                    MASSG = "设备代号：" + sbdh + "没有状态标识！";
                    return;

                }
                else
                {

                    #region "故障尾拷贝"

                    ssql = @"INSERT INTO BD_MachineOFFNOLine
(GUID, MacCode, MacState, cMacText, dStateDateTime, CreateTime, cCmpCode)
VALUES (NEWID(),'" + SqlEscape(sbdh) + "','" + SqlEscape(NGLOG) + "','" + SqlEscape(gzms) + "','" + SqlEscape(kssj) + "',GETDATE(),'EIPAS')";
                    lssql.Add(ssql);
                    // The statement list always holds exactly this one INSERT. Success is
                    // recognised only by the helper's exact success text.
                    string result = sql.ExecComplexSQL(lssql, true);
                    if (result != "操作成功!")
                    {
                        OFLOG = "E";
                        MASSG = result;
                        return;
                    }
                    else
                    {
                        // On success only OFLOG is set, and MASSG keeps the value the caller
                        // passed in.
                        OFLOG = "S";
                        return;
                    }
                    #endregion
                }
            }
        }
    }
}
