/*
 * Builds SQL statement text and appends it to a caller-supplied list without running it, so the
 * caller decides when and in what batch the statements execute. One method queues an unread site
 * message, and the other queues closing a nonconforming-product report's detail and header rows.
 */
using System.Collections.Generic;
using EIPAS.eCommonLibrary;

namespace EIPAS.MES.Access.JobShop
{
    /// <summary>
    /// 车间业务：站内消息
    /// </summary>
    public class cls_JobShop
    {
        /// <summary>
        /// 把发送一条未读消息（MessageInfo）的SQL加入sqlList，接收人姓名取自BD_Person
        /// </summary>
        public void MessageAdd(string CommenterID, string Commenter, string MessagedPersonID, string Type, string MessageShort, string Message, string Department, ref List<string> sqlList)
        {
            // Values pass through SqlQ, which quotes them and doubles any apostrophes. The
            // comma-prefixing overload supplies the separators, so CommenterID uses the plain
            // overload because the comma after '未读' is already in the literal. The recipient name
            // comes from a scalar subquery, which gives NULL when no BD_Person row has that code.
            sqlList.Add("INSERT INTO MessageInfo (GUID,cCmpCode,Status,CommenterID,Commenter,MessagedPersonID,MessagedPerson,Type,MessageShort,Message,MessageTime,Department)"
                + " VALUES (NEWID(),'Eipas','未读'," + SqlHelper.SqlQ(CommenterID) + SqlHelper.SqlQ(Commenter, true) + SqlHelper.SqlQ(MessagedPersonID, true)
                + ",(SELECT PersonName FROM BD_Person WHERE PersonCode=" + SqlHelper.SqlQ(MessagedPersonID) + ")" + SqlHelper.SqlQ(Type, true)
                + SqlHelper.SqlQ(MessageShort, true) + SqlHelper.SqlQ(Message, true) + ",GETDATE()" + SqlHelper.SqlQ(Department, true) + ")");
        }
    }

    /// <summary>
    /// OA处理结果回写MES
    /// </summary>
    public class MoveOA2MES_tools
    {
        /// <summary>
        /// 不合格品提报单结案：把明细与表头由已处理(1)改为完结(2)的SQL加入sqlList
        /// </summary>
        public void UPdate_OverData(string sourceVoucherCode, List<string> sqlList)
        {
            // The cState='1' condition limits the update to rows still in the processed state, so
            // running it again, or on a report that is already closed, changes nothing.
            sqlList.Add("UPDATE T_ProErrSubmitDtl SET cState='2',OverTime=GETDATE(),OverUser='OA' WHERE SubmitCode=" + SqlHelper.SqlQ(sourceVoucherCode) + " AND cState='1'");
            // The header is queued after the details and uses the same condition, so a header not
            // in state 1 stays unchanged even when its detail rows were closed.
            sqlList.Add("UPDATE T_ProErrSubmit SET cState='2',OverUser='OA',OverTime=GETDATE() WHERE SubmitCode=" + SqlHelper.SqlQ(sourceVoucherCode) + " AND cState='1'");
        }
    }
}
