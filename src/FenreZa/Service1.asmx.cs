using EIPAS.eCommonLibrary;
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using FenreZa.DepotPickPosting;
using FenreZa.Entity;
using FenreZa.EntityClass;
using FenreZa.Excess;
using FenreZa.InvaliDepotPick;
using FenreZa.Inventory;
using FenreZa.ProductionOrder;
using FenreZa.SCADA;
using FenreZa.Stock;

namespace FenreZa
{
    /// <summary>
    /// MES接口，SAP、OA、鲲鹏MES、EWMS、SRM、3D等
    /// </summary>
    [System.Web.Services.WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    public class MesWebService : System.Web.Services.WebService
    {
        #region  调试
        /// <summary>
        ///  测试
        /// </summary>
        [WebMethod]
        public string HelloWorld()
        {
            // Returns a constant and calls no handler. A successful reply shows only that the
            // endpoint itself is up.
            return "Hello World";
        }
        #endregion

        #region OA

        #region OA-MES   SAP回司MES                            
        /// <summary>
        ///  OA-MES     SAP回传MES 钣金生产部件不合格处理意见 
        /// </summary>
        /// <param name="OACode"></param>
        /// <param name="DisposeOpinion"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "    OA-MES     SAP回传MES 钣金生产部件不合格处理意见")]
        public void GetNG_Dispose(string OACode, string DisposeOpinion, out string OFLAG, out string MESSG)
        {
            NGProductReport NGProductReport = new NGProductReport();
            // No operation in this class catches exceptions. If a handler throws, ASMX returns a
            // SOAP fault and the flag and message outputs are not sent. Because OFLAG and MESSG
            // are passed on as out, C# guarantees the handler has set both whenever it returns
            // normally.
            NGProductReport.GetNG_Dispose(OACode, DisposeOpinion, out OFLAG, out MESSG);
        }

        /// <summary>
        ///193 OA-MES     MES接收人员考勤记录
        /// </summary>
        /// <param name="Attendance"></param>
        /// <param name="oflag"></param>
        /// <param name="messg"></param>
        [WebMethod(Description = "193 OA-MES     MES接收人员考勤记录")]
        public void GetAttendance(Attendance[] Attendance, out string oflag, out string messg)
        {
            BD_MacCalendar BD_MacCalendar = new BD_MacCalendar();
            // The input array's parameter name matches its type name Attendance. The handler is a
            // BD_MacCalendar instance, the same type GETWorkingDay uses.
            BD_MacCalendar.GetAttendance(Attendance, out oflag, out messg);
        }
        #endregion

        #region MES-OA                          

        /// <summary>
        /// 169 MES-OA     MES发送SAP不合格品信息
        /// </summary>
        /// <param name="SenNGReportList"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "169 MES-OA     MES发送SAP不合格品信息")]
        public void SenNGReport(string SenNGReportList, out string OFLAG, out string MESSG)
        {
            NGProductReport NGProductReport = new NGProductReport();
            // The list arrives as a single string, not an array, and is passed on unchanged.
            NGProductReport.SenNGReport(SenNGReportList, out OFLAG, out MESSG);
        }
        #endregion

        #endregion

        #region SAP
        #region MES-SAP                          

        /// <summary>
        /// Del MES-SAP    MES同步静态工艺
        /// </summary>
        /// <param name="PlanOrderMaterial"></param>
        [WebMethod(Description = "Del MES-SAP    MES同步静态工艺")]
        public string SynBD_Route(DataTable PlanOrderMaterial)
        {
            BD_Route BD_Route = new BD_Route();
            // The handler's string becomes the whole SOAP response value. This method neither
            // inspects nor wraps it. A client sending the DataTable must give it a TableName, or
            // it cannot be serialized.
            return BD_Route.SynBD_Route(PlanOrderMaterial);
        }
        #endregion

        #region  SAP-MES                      

        /// <summary>
        /// SAP-MES    SAP推工作日
        /// </summary>
        /// <param name="BD_MacCalendar"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "    SAP-MES    SAP推工作日")]
        public void GETWorkingDay(BD_MacCalendarClass[] BD_MacCalendar, ref string OFLAG, ref string MESSG)
        {
            BD_MacCalendar BD_MacCalendarInterface = new BD_MacCalendar();
            // The parameter BD_MacCalendar hides the type of the same name inside this method, so
            // the handler instance needs a different local name. Used as a value here,
            // BD_MacCalendar always means the incoming array. OFLAG and MESSG are ref, so in ASMX
            // they travel in both the request and the response: a caller may send values in them
            // and gets back whatever the handler leaves there.
            BD_MacCalendarInterface.GETWorkingDay(BD_MacCalendar, ref OFLAG, ref MESSG);
        }
        /// <summary>
        /// 007 SAP-MES    物料主数据
        /// </summary>
        /// <param name="Material_Maindata"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "007 SAP-MES    物料主数据")]
        public void GETMaterial_Maindata(Material_MaindataClass[] Material_Maindata, ref string OFLAG, ref string MESSG)
        {
            Material_Maindata Material_MaindataInterfac= new Material_Maindata();
            // Used as a value inside this method, Material_Maindata names the array parameter;
            // only after new does it name the handler type. Parameter names become SOAP element
            // names, so renaming the parameter to remove the clash changes what callers must send.
            Material_MaindataInterfac.GETMaterial_Maindata(Material_Maindata, ref OFLAG, ref MESSG);
        }
        /// <summary>
        /// 011 SAP-MES    SAP推静态工艺
        /// </summary>
        /// <param name="BD_route"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "011 SAP-MES    SAP推静态工艺")]
        public void GETBD_Route(BD_ROUTEClass[] BD_route, ref string OFLAG, ref string MESSG)
        {
            BD_Route BD_RouteInterfac = new BD_Route();
            // The handler method is spelled GETBD_ROUTE, unlike the operation name GETBD_Route.
            BD_RouteInterfac.GETBD_ROUTE(BD_route, ref OFLAG, ref MESSG);
        }
        /// <summary>
        /// 012 SAP-MES    计划订单
        /// </summary>
        /// <param name="PlanOrder"></param>
        [WebMethod(Description = "012 SAP-MES    计划订单")]
        public string GETPlanOrder(DataTable PlanOrder)
        {
            PlanOrder PlanOrderInterface = new PlanOrder();
            // Same pass-through shape as SynBD_Route: the handler's string is the response.
            return PlanOrderInterface.GetPlanOrderDetail(PlanOrder);
        }
        /// <summary>
        /// 013 SAP-MES    生产订单
        /// </summary>
        /// <param name="mo_head"></param>
        /// <param name="mo_route"></param>
        /// <param name="mo_bom"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "013 SAP-MES    生产订单")]
        public void GetMoOrder(HeadClass mo_head, RouteClass[] mo_route, BOMClass[] mo_bom, ref string OFLAG, ref string MESSG)
        {
            MO_Order MO_OrderInterface = new MO_Order();
            // The head is a single object while route and BOM are arrays. An omitted element may
            // arrive as null, and it is handed to the handler as-is.
            MO_OrderInterface.GetMoOrderDetail(mo_head, mo_route, mo_bom, ref OFLAG, ref MESSG);
        }
        /// <summary>
        /// 150 SAP-MES    推送生产订单BOM修改信息
        /// </summary>
        /// <param name="mo_bom"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "150 SAP-MES    推送生产订单BOM修改信息")]
        public void GetMorderBom(BOMClass[] mo_bom, ref string OFLAG, ref string MESSG)
        {
            MO_Order MO_OrderInterface = new MO_Order();
            // Same MO_Order handler type as GetMoOrder, but a fresh instance per call, so nothing
            // carries over between the two operations through this class.
            MO_OrderInterface.GetMorderBom(mo_bom, ref OFLAG, ref MESSG);
        }
        /// <summary>
        /// 189 SAP-MES    SAP传递生产订单客户信息
        /// </summary>
        /// <param name="TeamDayPlan"></param>
        /// <param name="oflag"></param>
        /// <param name="messg"></param>
        [WebMethod(Description = "189 SAP-MES    SAP传递生产订单客户信息")]
        public void GetTeamDayPlan(TeamDayPlanClass[] TeamDayPlan, out string oflag, out string messg)
        {
            MO_Order MO_OrderInterface = new MO_Order();
            // oflag and messg are out, not ref, so callers send nothing for them and they appear
            // only in the response.
            MO_OrderInterface.GetTeamDayPlan(TeamDayPlan, out oflag, out messg);
        }

        /// <summary>
        /// 195 SAP_MES    获取发货通知单
        /// </summary>
        /// <param name="DeliveryNoteClass"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "195 SAP_MES    获取发货通知单")]
        public void GetDeliveryNote(DeliveryNoteClass[] DeliveryNoteClass, out string OFLAG, out string MESSG)
        {
            Paperless_JJLegacyIssue Paperless_JJLegacyIssue = new Paperless_JJLegacyIssue();
            // Shares the Paperless_JJLegacyIssue handler type with SenFINAL_WAREHOUSE, but builds
            // its own instance.
            Paperless_JJLegacyIssue.GetDeliveryNote(DeliveryNoteClass, out OFLAG, out MESSG);
        }
        #endregion
        #endregion


        #region MES-SCADA                      

        #region MES-SCADA  SCADA接口

        /// <summary>
        /// MES-SCADA  MES查询SCADA维保计划
        /// </summary>
        /// <param name="MacCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        /// <param name="FORCEFLAG"></param>
        /// <param name="SITE"></param>
        [WebMethod(Description = "    MES-SCADA  MES查询SCADA维保计划")]
        public void GetUpkeepPlanSel(string MacCode,string MacNGCode, ref string OFLAG, ref string MASSG, ref string FORCEFLAG, ref string SITE)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            // Four values come back in ref parameters: OFLAG, MASSG, FORCEFLAG and SITE. MacNGCode
            // is missing from the XML doc but is part of the request schema, and it is forwarded
            // second.
            BD_MachineState.GetUpkeepPlanSel(MacCode, MacNGCode, ref OFLAG, ref MASSG, ref FORCEFLAG, ref SITE);
        }

        /// <summary>
        /// MES-SCADA  MES查询SCADA设备负荷
        /// </summary>
        /// <param name="MacCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        /// <param name="DateS">开始日期</param>
        /// <param name="DateE">开始日期</param>
        [WebMethod(Description = "    MES-SCADA  MES查询SCADA设备负荷")]
        public void GetMacLoadSel(string MacCode, string DateS, string DateE, ref string OFLAG, ref string MASSG)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            // DateS and DateE stay strings. No format or order check is made here, so a range with
            // DateS after DateE reaches the handler unchanged.
            BD_MachineState.GetMacLoadSel(MacCode, DateS, DateE, ref OFLAG, ref MASSG);
        }

        /// <summary>
        /// MES-SCADA  MES查询SCADA设备通电时间
        /// </summary>
        /// <param name="MacCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        /// <param name="DateS">开始日期</param>
        /// <param name="DateE">开始日期</param>
        [WebMethod(Description = "    MES-SCADA  MES查询SCADA设备通电时间")]
        public void GetMacElectrifySel(string MacCode, string DateS, string DateE, ref string OFLAG, ref string MASSG)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            BD_MachineState.GetMacElectrifySel(MacCode, DateS, DateE, ref OFLAG, ref MASSG);
        }

        /// <summary>
        /// 192   MES-SCADA  MES推送设备报修信息到OA
        /// </summary>
        /// <param name="MacCode"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        /// <param name="DateRepair">报修时间</param>
        /// <param name="Remark">故障类型</param>
        [WebMethod(Description = "192   MES-SCADA  MES推送设备报修信息到OA")]
        public void SendRepairMacOA(string MacCode, string Userid, string DateDay,string DateTime, string Remark, out string OFLAG, out string MESSG)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            // Inside this method DateTime is the string parameter, not System.DateTime, so any
            // date handling added here must write System.DateTime in full. DateDay and DateTime
            // reach the handler as two separate strings, in that order, with no parsing or
            // validation here.
            BD_MachineState.SendRepairMacOA(MacCode, Userid, DateDay, DateTime, Remark, out OFLAG, out MESSG);
        }

        /// <summary>
        /// 192   MES-SCADA  MES推送设备解除报修信息到OA
        /// </summary>
        /// <param name="MacCode"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        /// <param name="DateRepair">报修时间</param>
        /// <param name="Remark">故障类型</param>
        [WebMethod(Description = "192   MES-SCADA  MES推送设备解除报修信息到OA")]
        public void SendEndRepairMacOA(string RepairCode,  string RepairHour,
                                       string RepairMinutes, string RepairDateEnd, string RepairTimeEnd,
                                       string cDefine2, string cDefine3, string cDefine4, string ProcessPerson,
                                        string ProcessRemark, out string OFLAG, out string MESSG)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            // Every argument is a string and is forwarded by position. The three cDefine fields
            // sit between RepairTimeEnd and ProcessPerson, so reordering them means changing this
            // signature and the handler call together.
            BD_MachineState.SendEndRepairMacOA(RepairCode, RepairHour, RepairMinutes, RepairDateEnd, RepairTimeEnd, cDefine2, cDefine3, cDefine4, ProcessPerson, ProcessRemark, out OFLAG, out MESSG);
        }

        /// <summary>
        /// MES-SCADA  MES推送设备报修、解除报修信息到SCADA
        /// </summary>
        /// <param name="MacCode"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "    MES-SCADA  MES推送设备报修、解除报修信息到SCADA")]
        public void SendRepairMac(string RepairCode, string MacCode, string RepairDate, string ProcessState, ref string OFLOG,ref string MASSG)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            // The output flag is spelled OFLOG here rather than OFLAG. Parameter names are the
            // SOAP element names, so callers of this operation read OFLOG, and renaming it breaks
            // them.
            BD_MachineState.SendRepairMac(RepairCode,MacCode, RepairDate, ProcessState, ref OFLOG,  ref MASSG);
        }

        /// <summary>
        /// MES-SCADA  MES推送设备停机解除停机信息到SCADA
        /// </summary>
        /// <param name="MacCode"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "    MES-SCADA  MES推送设备停机解除停机信息到SCADA")]
        public void SendShutMac(string ShutMacCode,string ShutMacDate,string MacCode, string ShutMacReason, string ShutMacState, ref string OFLOG,  ref string MASSG)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            // Output names follow SendRepairMac: OFLOG and MASSG. All five inputs are strings
            // forwarded in declaration order.
            BD_MachineState.SendShutMac(ShutMacCode,ShutMacDate,MacCode, ShutMacReason, ShutMacState, ref OFLOG,  ref MASSG);
        }

        /// <summary>
        /// MES-SCADA  MES推送NC程序到SCADA
        /// </summary>
        /// <param name="WOCode"></param>
        /// <param name="MacCode"></param>
        /// <param name="NcUrl"></param>
        /// <param name="PostprocessName"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "    MES-SCADA  MES推送NC程序到SCADA")]
        public void SendNCProgram(string WOCode, string MacCode, string NcUrl, string PostprocessName, ref string OFLAG, ref string MESSG)
        {
            MII_WindchillNCProgram WindchillNCProgram = new MII_WindchillNCProgram();
            // Shares its handler type with GetNCProgram, but each call builds its own instance.
            WindchillNCProgram.SendNCProgram(WOCode, MacCode, NcUrl, PostprocessName, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// MES-SCADA  MES推送订单准时交付到SCADA
        /// </summary>
        /// <param name="DispatcherUser"></param>
        /// <param name="MoCode"></param>
        /// <param name="EndDate"></param>
        /// <param name="cInvCode"></param>
        /// <param name="cInvName"></param>
        /// <param name="Qty"></param>
        /// <param name="cUnit"></param>
        /// <param name="Progress"></param>
        /// <param name="MOOpSeqCOUNT"></param>
        /// <param name="WOOpSeqCOUNT"></param>
        /// <param name="DayDate"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "    MES-SCADA  MES推送订单准时交付到SCADA")]
        public void SendOrderDeliverProgram(string DispatcherUser, string MoCode, string EndDate, string cInvCode, string cInvName, string Qty, string cUnit, string Progress, string MOOpSeqCOUNT, string WOOpSeqCOUNT, string DayDate, ref string OFLAG, ref string MESSG)
        {
            SCADA.ProductionPlan ProductionPlan = new SCADA.ProductionPlan();
            // Eleven strings are forwarded in declaration order. Qty, Progress and the two count
            // fields are strings here, so nothing numeric is checked before the handler runs.
            ProductionPlan.SendOrderDeliverProgram(DispatcherUser, MoCode, EndDate, cInvCode, cInvName, Qty, cUnit, Progress, MOOpSeqCOUNT, WOOpSeqCOUNT, DayDate,  ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// MES-SCADA  MESS推送精加工订单进度到CADA
        /// </summary>
        /// <param name="MoCode"></param>
        /// <param name="cInvName"></param>
        /// <param name="Qty"></param>
        /// <param name="Progress"></param>
        /// <param name="DayDate"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
         [WebMethod(Description = "    MES-SCADA  MESS推送精加工订单进度到CADA")]
        public void SendOrderProcess(string DispatcherUser, string MoCode, string cInvName, string Qty, string Progress,  string DayDate, ref string OFLAG, ref string MESSG)
        {
            SCADA.ProductionPlan ProductionPlan = new SCADA.ProductionPlan();
            // Takes a subset of SendOrderDeliverProgram's fields, kept in the same relative order.
            ProductionPlan.SendOrderProcess(DispatcherUser, MoCode, cInvName, Qty, Progress, DayDate,  ref OFLAG, ref MESSG);
        }
        #endregion

        #region SCADA-MES  MES接口

        /// <summary>
        /// 02  SCADA-MES  SCADA推送设备开关机到MES接口
        /// </summary>
        /// <param name="_MachineOFFNOClass"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "02  SCADA-MES  SCADA推送设备开关机到MES接口")]
        public void MachineErrOFFNO(SCADA.MachineOFFNOClass _MachineOFFNOClass, ref string OFLOG, ref string MASSG)
        {
            SCADA.MachineOFFNO MachineOFFNO = new SCADA.MachineOFFNO();
            // Takes a single object rather than an array, so each request carries exactly one
            // machine record.
            MachineOFFNO.MachineErrOFFNO(_MachineOFFNOClass, ref OFLOG, ref MASSG);
        }

        /// <summary>
        /// SCADA-MES  SCADA推送设备维保计划到MES
        /// </summary>
        /// <param name="_BD_UpkeepPlanClass"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "    SCADA-MES  SCADA推送设备维保计划到MES")]
        public void GetUpkeepPlan(SCADA.BD_UpkeepPlanClass[] _BD_UpkeepPlanClass, ref string OFLOG, ref string MASSG)
        {
            SCADA.BD_MachineState BD_MachineState = new SCADA.BD_MachineState();
            // Takes an array, so one request may carry many plans. An empty array is handed on
            // unchanged.
            BD_MachineState.GetUpkeepPlan(_BD_UpkeepPlanClass, ref OFLOG, ref MASSG);
        }

        /// <summary>
        /// SCADA-MES  SCADA推送后处理程序名到MES
        /// </summary>
        /// <param name="_NCSYSRUNNcClass"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "    SCADA-MES  SCADA推送后处理程序名到MES")]
        public void GetNcNameTransmit(SCADA.NCSYSRUNNcClass[] _NCSYSRUNNcClass, ref string OFLOG, ref string MASSG)
        {
            SCADA.NCSYSRUN _NCSYSRUN = new SCADA.NCSYSRUN();
            // Shares the SCADA.NCSYSRUN handler type with SetNCSYSRUN. This operation takes an
            // array; SetNCSYSRUN takes a single object.
            _NCSYSRUN.GetNcNameTransmit(_NCSYSRUNNcClass, ref OFLOG, ref MASSG);
        }

        /// <summary>
        /// SCADA-MES  SCADA获取MES工作中心效率
        /// </summary>
        /// <param name="EfficiencyDate"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        /// <param name="Send"></param>
        [WebMethod(Description = "    SCADA-MES  SCADA获取MES工作中心效率")]
        public void SendWorkCenterEfficiency(string EfficiencyDate, ref string OFLOG, ref string MASSG, ref string Send)
        {
            SCADA.ProductionPlan ProductionPlan = new SCADA.ProductionPlan();
            // The result comes back in the ref string Send, next to OFLOG and MASSG; the method
            // itself returns nothing. EfficiencyDate is forwarded without a format check.
            ProductionPlan.SendWorkCenterEfficiency(EfficiencyDate,ref OFLOG, ref MASSG,ref Send);
        }

        /// <summary>
        /// SCADA-MES  SCADA获取MES订单完成信息
        /// </summary>
        /// <param name="OrderDate"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        /// <param name="Send"></param>
        [WebMethod(Description = "    SCADA-MES  SCADA获取MES订单完成信息")]
        public void SendYesterdayOrderInfo(string OrderDate, ref string OFLOG, ref string MASSG, ref string Send)
        {
            SCADA.ProductionPlan ProductionPlan = new SCADA.ProductionPlan();
            // Same shape as SendWorkCenterEfficiency: the payload comes back in Send and the date
            // stays an unchecked string.
            ProductionPlan.SendYesterdayOrderInfo(OrderDate, ref OFLOG, ref MASSG, ref Send);
        }

        /// <summary>
        /// SCADA-MES  SCADA获取MES今日订单目标量信息
        /// </summary>
        /// <param name="OrderDate"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        /// <param name="Send"></param>
        [WebMethod(Description = "    SCADA-MES  SCADA获取MES今日订单目标量信息")]
        public void SendTodayOrderInfo(string OrderDate, ref string OFLOG, ref string MASSG, ref string Send)
        {
            SCADA.ProductionPlan ProductionPlan = new SCADA.ProductionPlan();
            // Same shape as SendYesterdayOrderInfo; only the handler method differs.
            ProductionPlan.SendTodayOrderInfo(OrderDate, ref OFLOG, ref MASSG, ref Send);
        }

        /// <summary>
        /// SCADA-MES  SCADA获取MES生产订单准时交付率按当前季度
        /// </summary>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        /// <param name="Send"></param>
        [WebMethod(Description = "    SCADA-MES  SCADA获取MES生产订单准时交付率按当前季度")]
        public void SendOrderOnTimeDeliveryRate( ref string OFLOG, ref string MASSG, ref string Send)
        {
            SCADA.ProductionPlan ProductionPlan = new SCADA.ProductionPlan();
            // Takes no date or other input besides the three ref outputs. Any period reported is
            // chosen inside the handler.
            ProductionPlan.SendOrderOnTimeDeliveryRate( ref OFLOG, ref MASSG, ref Send);
        }

        /// <summary>
        /// SCADA-MES  NC程序运行时间接口
        /// </summary>
        /// <param name="_NCSYSRUNClass"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "    SCADA-MES  NC程序运行时间接口")]
        public void SetNCSYSRUN(SCADA.NCSYSRUNClass _NCSYSRUNClass, ref string OFLOG, ref string MASSG)
        {
            SCADA.NCSYSRUN _NCSYSRUN = new SCADA.NCSYSRUN();
            // Takes a single object, unlike GetNcNameTransmit on the same handler type.
            _NCSYSRUN.SetNCSYSRUN(_NCSYSRUNClass, ref OFLOG, ref MASSG);
        }

        /// <summary>
        /// SCADA-MES  NC文件下载记录接口
        /// </summary>
        /// <param name="cMacCode"></param>
        /// <param name="cNCName"></param>
        /// <param name="cNCPath"></param>
        /// <param name="cWoCode"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "    SCADA-MES  NC文件下载记录接口")]
        public void NCDOWN(string cMacCode, string cNCName, string cNCPath, string cWoCode, ref string OFLOG, ref string MASSG)
        {
            SCADA.NCSYSDOWN _NCSYSDOWN = new SCADA.NCSYSDOWN();
            // The operation name is all upper case as written. Renaming it changes the SOAP
            // operation that callers invoke.
            _NCSYSDOWN.NCDOWN(cMacCode, cNCName, cNCPath, cWoCode, ref OFLOG, ref MASSG);
        }

        /// <summary>
        /// SCADA-MES  生产负荷接口
        /// </summary>
        /// <param name="ProductionLoadDate"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        /// <param name="PRODUCTIVITY">设备生产率</param>
        [WebMethod(Description = "    SCADA-MES  生产负荷接口")]
        public void GetProductionLoad(string ProductionLoadDate,ref string OFLOG, ref string MASSG,ref string PRODUCTIVITY)
        {
            SCADA.ProductionLoad ProductionLoad = new SCADA.ProductionLoad();
            // PRODUCTIVITY is a fourth ref output, returned alongside the flag and message.
            ProductionLoad.GetProductionLoad(ProductionLoadDate, ref OFLOG, ref MASSG, ref PRODUCTIVITY);
        }

        /// <summary>
        /// This operation has no XML summary, so the Description is its only label on the generated
        /// help page. Red is a ref DataTable and is serialized in both directions. A DataTable only
        /// serializes if it has a TableName set.
        /// </summary>
        [WebMethod(Description = "    SCADA-MES  检验一次合格率")]
        public void GetWorkOrderTranslation(ref string OFLOG, ref string MASSG, ref DataTable Red)
        {
            SCADA.ProductionLoad  ProductionLoad=new SCADA.ProductionLoad ();
            ProductionLoad.GetWorkOrderTranslation(ref OFLOG, ref MASSG, ref Red);
        }

        /// <summary>
        /// DateDay is forwarded as a string with no format check. The data comes back in Send, not
        /// as a return value.
        /// </summary>
        [WebMethod(Description = "    SCADA-MES  机加车间质量数据")]
        public void SelWorkOrderTranslation(string DateDay, ref string OFLOG, ref string MASSG, ref string Send)
        {
            SCADA.ProductionLoad ProductionLoad = new SCADA.ProductionLoad();
            ProductionLoad.SelWorkOrderTranslation(DateDay,ref OFLOG, ref MASSG, ref Send);
        }
        #endregion
        #endregion
        #region SAP

        #region MES-SAP                        
        /// <summary>
        /// MES-SAP    MES工单锁定时获取NC程序
        /// </summary>
        /// <param name="WOCode"></param>
        /// <param name="cInvCode"></param>
        /// <param name="SoCode"></param>
        /// <param name="SoSortSeq"></param>
        [WebMethod(Description = "    MES-SAP    MES工单锁定时获取NC程序")]
        public string GetNCProgram(string WOCode,string cInvCode,string SoCode,string SoSortSeq)
        {
            // The log line is written before the handler is called, so it is recorded even when
            // the handler then throws. String concatenation turns a null argument into an empty
            // string. For example, W1, null, S1, 10 logs as "W1, , S1, 10", so a missing value
            // shows as an empty slot between commas.
            LogHelper.WriteLog("GetNCProgram", "开始获取NC程序：" + WOCode + ", " + cInvCode + ", " + SoCode + ", " + SoSortSeq);
            MII_WindchillNCProgram WindchillNCProgram = new MII_WindchillNCProgram();
            return WindchillNCProgram.GetNCProgram(WOCode, cInvCode, SoCode, SoSortSeq);
        }

        /// <summary>
        /// MES-SAP    获取图纸
        /// </summary>
        /// <param name="WoCode"></param>
        /// <param name="cInvCodes"></param>
        /// <param name="OFLOG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "    MES-SAP    获取图纸")]
        public void getDrawing(string WoCode, string cInvCodes,    ref string OFLOG, ref string MASSG)
        {

            MII_WindchillDrawing MII_WindchillDrawing = new MII_WindchillDrawing();
            // The operation name starts in lower case. SOAP operation names are case-sensitive, so
            // callers must use this exact spelling. cInvCodes is forwarded as one string, with no
            // splitting here.
            MII_WindchillDrawing.getDrawing(WoCode, cInvCodes, ref OFLOG, ref MASSG);
        }

        /// <summary>
        /// MES-SAP    取消报工
        /// </summary>
        /// <param name="SureNo"></param>
        /// <param name="SureLine"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="CancelNo"></param>
        /// <param name="CancelLine"></param>
        [WebMethod(Description = "    MES-SAP    取消报工")]
        public void ReJobShop(string SureNo, string SureLine, ref string OFLAG, ref string MESSG, ref string CancelNo, ref string CancelLine)
        {
            JobShop JobShopInterface = new JobShop();
            // CancelNo and CancelLine come back as ref outputs alongside the flag and message, and
            // are filled by the handler.
            JobShopInterface.ReJobShop(SureNo, SureLine, ref OFLAG, ref MESSG, ref CancelNo, ref CancelLine);
        }

        /// <summary>
        /// MES-SAP    工序外协采购订单删除
        /// </summary>
        /// <param name="PuRequestToPoCodeClass"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="PODT"></param>
        [WebMethod(Description = "    MES-SAP    工序外协采购订单删除")]
        public void del_PuRequestToPoCode(DataTable dt, ref string OFLAG, ref string MESSG, ref DataTable PODT)
        {
            PuRequestToPo PuRequestToPoInterface = new PuRequestToPo();
            // Deletion here and creation in PuRequestToPoCode use the same handler type and the
            // same DataTable-in, ref-DataTable-out shape.
            PuRequestToPoInterface.del_PuRequestToPoCode(dt, ref OFLAG, ref MESSG, ref PODT);
        }
        #endregion

        #region MES-SAP 回传结果页面
        /// <summary>
        /// 001 MES-SAP    获取检验模型
        /// </summary>
        /// <param name="MOCODE"></param>
        /// <param name="WOCode"></param>
        /// <param name="OpSeq"></param>
        /// <param name="cInvCode"></param>
        /// <param name="SoCode"></param>
        /// <param name="SoSortSeq"></param>
        [WebMethod(Description = "001 MES-SAP    获取检验模型")]
        public string GetCheckMode(string MOCODE, string WOCode, string OpSeq, string cInvCode, string SoCode, string SoSortSeq)
        {
            MII_WindchillCheckMode MII_WindchillCheckMode = new MII_WindchillCheckMode();
            // Returns the handler's string as the whole response value.
            return MII_WindchillCheckMode.GetCheckMode(MOCODE, WOCode, OpSeq, cInvCode, SoCode, SoSortSeq);
        }

        /// <summary>
        /// 014 MES-SAP    报工
        /// </summary>
        /// <param name="MOCode"></param>
        /// <param name="OpSeq"></param>
        /// <param name="CL"></param>
        /// <param name="FG"></param>
        /// <param name="FP"></param>
        /// <param name="GUID"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="SureNo"></param>
        /// <param name="SureLine"></param>
        [WebMethod(Description = "014 MES-SAP    报工")]
        public void JonShop(string MOCode, string OpSeq, string CL, string FP, string FG, string GUID, ref string OFLAG, ref string MESSG, ref string SureNo, ref string SureLine)
        {
            JobShop JobShopInterface = new JobShop();
            // FP comes before FG in the signature and in this call, so each value reaches the
            // handler in the position it arrives in. Changing the order in one place without the
            // other would silently swap the two values.
            JobShopInterface.JonShop(MOCode, OpSeq, CL, FP, FG, GUID, ref OFLAG, ref MESSG, ref  SureNo, ref  SureLine);
        }

        /// <summary>
        /// 015 MES-SAP    SAP废品入库
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="MoveText"></param>
        /// <param name="MOCode"></param>
        /// <param name="RptQty"></param>
        /// <param name="OffGradeCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="VoucherNo"></param>
        /// <param name="Years"></param>
        [WebMethod(Description = "015 MES-SAP    SAP废品入库")]
        public void Waste_In(string guid, string MoveText, string MOCode, double RptQty, string OffGradeCode, ref string OFLAG, ref string MESSG, ref string VoucherNo, ref string Years)
        {
            Waste Waste = new Waste();
            // RptQty is a double rather than a string, so the generated schema declares it
            // numeric. A request with a non-numeric value fails during deserialization, before
            // this method runs. The other quantity parameters in this class are strings and reach
            // their handlers unparsed.
            Waste.Waste_In(guid, MoveText, MOCode, RptQty, OffGradeCode, ref OFLAG, ref MESSG, ref VoucherNo, ref Years);
        }

        /// <summary>
        ///  016 MES-SAP    SAP废品出库
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="MOCode"></param>
        /// <param name="RptQty"></param>
        /// <param name="CostCenter"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="VoucherNo"></param>
        /// <param name="Years"></param>
        [WebMethod(Description = "016 MES-SAP    SAP废品出库")]
        public void Waste_Out(string guid, string MOCode, double RptQty, string CostCenter, ref string OFLAG, ref string MESSG, ref string VoucherNo, ref string Years)
        {
            Waste Waste = new Waste();
            // Same handler type as Waste_In. CostCenter takes the place of MoveText and
            // OffGradeCode.
            Waste.Waste_Out(guid, MOCode, RptQty,CostCenter, ref OFLAG, ref MESSG, ref VoucherNo, ref Years);
        }

        /// <summary>
        ///  017 MES-SAP    取消物料凭证
        /// </summary>
        /// <param name="VoucherNo"></param>
        /// <param name="Years"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="SuccVoucherNo"></param>
        /// <param name="SuccYears"></param>
        [WebMethod(Description = "017 MES-SAP    取消物料凭证")]
        public void Material_Document(string VoucherNo, string Years, ref string OFLAG, ref string MESSG, ref string SuccVoucherNo, ref string SuccYears)
        {
            Waste Waste = new Waste();
            // Callers see the operation name Material_Document. The handler method it reaches is
            // cel_Material_Document.
            Waste.cel_Material_Document(VoucherNo, Years, ref OFLAG, ref MESSG, ref SuccVoucherNo, ref SuccYears);
        }

        /// <summary>
        /// 018 MES-SAP    订单状态管控
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="Redt"></param>
        [WebMethod(Description = "018 MES-SAP    订单状态管控")]
        public void OrderStatusSubmit(DataTable dt, ref string OFLAG, ref string MESSG, ref DataTable Redt)
        {
            OrderStatus OrderStatus = new OrderStatus();
            // Both dt and Redt are DataTables, and both need a TableName to serialize.
            OrderStatus.OrderStatusSubmit(dt, ref OFLAG, ref MESSG, ref Redt);
        }

        /// <summary>
        ///033 MES-SAP    收货提示接口(原叫 WMS-SAP   生产入库API接口)
        /// </summary>
        /// <param name="MOCode"></param>
        /// <param name="InWhCode"></param>
        /// <param name="Qty"></param>
        /// <param name="cUnit"></param>
        /// <param name="GUID"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="Belnr"></param>
        /// <param name="Gjahr"></param>
        [WebMethod(Description = "033 MES-SAP    收货提示接口(原叫 WMS-SAP   生产入库API接口)")]
        public void MIIProductReceiving(string MOCode, string Werks, string InWhCode, string Qty, string cUnit, string GUID,
            ref string OFLAG, ref string MESSG, ref string Belnr, ref string Gjahr)
        {

            ProductReceiving ProductReceiving = new ProductReceiving();
            // Werks is absent from the XML doc but sits between MOCode and InWhCode in the
            // signature, and it is forwarded in that position. Qty is a string here.
            ProductReceiving.MIIProductReceiving(MOCode,Werks, InWhCode, Qty, cUnit, GUID, ref OFLAG, ref MESSG, ref Belnr, ref Gjahr);
        }

        /// <summary>
        /// 082 MES-SAP    工序外协采购申请转采购订单
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="PODT"></param>
        [WebMethod(Description = "082 MES-SAP    工序外协采购申请转采购订单")]
        public void PuRequestToPoCode(DataTable dt, ref string OFLAG, ref string MESSG, ref DataTable PODT)
        {
            PuRequestToPo PuRequestToPoInterface = new PuRequestToPo();
            PuRequestToPoInterface.PuRequestToPoCode(dt, ref OFLAG, ref MESSG, ref PODT);
        }

        /// <summary>
        /// 083 MES-SAP    工序外协采购入库
        /// </summary>
        /// <param name="GUID"></param>
        /// <param name="POCode"></param>
        /// <param name="POCodeOpSeq"></param>
        /// <param name="Qty"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="VoucherNo"></param>
        /// <param name="Years"></param>
        [WebMethod(Description = "083 MES-SAP    工序外协采购入库")]
        public void ProcessPoOrderReceipt(string GUID, string POCode, string POCodeOpSeq, string Qty, ref string OFLAG, ref string MESSG, ref string VoucherNo, ref string Years)
        {
            ProcessPOReceipt ProcessPOReceipt = new ProcessPOReceipt();
            // Qty is a string, so non-numeric input is not rejected at deserialization.
            ProcessPOReceipt.ProcessPoOrderReceipt(GUID, POCode, POCodeOpSeq, Qty, ref OFLAG, ref MESSG, ref VoucherNo, ref Years);
        }

        /// <summary>
        /// 191 MES_SAP    发送入库信息
        /// </summary>
        /// <param name="RKCode"></param>
        /// <param name="MoCode"></param>
        /// <param name="MaterialCode"></param>
        /// <param name="SerialCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "191 MES_SAP    发送入库信息")]
        public void SenFINAL_WAREHOUSE(string RKCode, string MoCode, string MaterialCode, string SerialCode, out string OFLAG, out string MESSG)
        {
            Paperless_JJLegacyIssue Paperless_JJLegacyIssue = new Paperless_JJLegacyIssue();
            // Callers see SenFINAL_WAREHOUSE, while the handler method is FINAL_WAREHOUSE. It
            // shares the handler type with GetDeliveryNote.
            Paperless_JJLegacyIssue.FINAL_WAREHOUSE(RKCode, MoCode, MaterialCode, SerialCode, out OFLAG, out MESSG);
        }


        /// <summary>
        ///194 MES_SAP    MES查询缺料信息
        /// </summary>
        /// <param name="aufnr"></param>
        /// <param name="oflag"></param>
        /// <param name="messg"></param>
        /// <param name="outputXML"></param>
        [WebMethod(Description = "194 MES_SAP    MES查询缺料信息")]
        public void GetPrdoLack(string aufnr, out string oflag, out string messg, out string outputXML)
        {
            MaterialGetPrdoLack MaterialGetPrdoLack = new MaterialGetPrdoLack();
            // All three outputs are out, so callers send none of them. outputXML is a plain
            // string, so any XML it carries arrives escaped as text inside the SOAP body, not as
            // nested elements.
            MaterialGetPrdoLack.GetPrdoLack(aufnr, out oflag, out messg, out outputXML);
        }
        #endregion
        #endregion

        #region EWMS
        #region MES-EWMS                                      

        /// <summary>
        /// 031 MES-EWMS   入库信息反馈发送EWMS
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="dtReceive"></param>
        [WebMethod(Description = "031 MES-EWMS   入库信息反馈发送EWMS")]
        public void SendWarehousingInfo(DataTable dtSend, ref string OFLAG, ref string MESSG, ref DataTable dtReceive)
        {
            WarehousingInfoSend WarehousingInfoSend = new WarehousingInfoSend();
            // dtReceive is a ref DataTable, so it is serialized in the request as well as the
            // response.
            WarehousingInfoSend.SendWarehousingInfo(dtSend, ref OFLAG, ref MESSG, ref dtReceive);
        }
        /// <summary>
        /// 042 MES-EWMS   配料订单推送
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "042 MES-EWMS   配料订单推送")]
        public void PostFeedingOrder(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            FenreZa.Feeding.FeedingOrder FeedingOrder = new Feeding.FeedingOrder();
            // PostFeedingOrderPK is a separate handler method on the same type.
            FeedingOrder.PostFeedingOrder(dtSend, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 050 MES-EWMS   推送回库任务(生产退库)
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "050 MES-EWMS   推送回库任务(生产退库)")]
        public void PostReturnFeedingOrder(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            FenreZa.Feeding.ReturnFeedingOrder ReturnFeedingOrder = new FenreZa.Feeding.ReturnFeedingOrder();
            // The WMS variant below calls a different method on the same handler type.
            ReturnFeedingOrder.PostReturnFeedingOrder(dtSend, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 180 MES-WMS 推送回库任务（生产退库）
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "180 MES-WMS 推送回库任务（生产退库）")]
        public void PostReturnFeedingOrderWMS(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            FenreZa.Feeding.ReturnFeedingOrder ReturnFeedingOrder = new Feeding.ReturnFeedingOrder();
            // Separate handler method from PostReturnFeedingOrder, with the same inputs.
            ReturnFeedingOrder.PostReturnFeedingOrderWMS(dtSend, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 057 MES-EWMS   成本中心领料单推送接口
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "057 MES-EWMS   成本中心领料单推送接口")]
        public void PostDeliveryOrder(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            FenreZa.Delivery.DeliveryOrder DeliveryOrder = new Delivery.DeliveryOrder();
            DeliveryOrder.PostDeliveryOrder(dtSend, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 075 MES-EWMS   超额领料-退料推送接口
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "075 MES-EWMS   超额领料-退料推送接口")]
        public void PostExcessOrder(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            FenreZa.Excess.ExcessOrder ExcessOrder = new ExcessOrder();
            ExcessOrder.PostExcessOrder(dtSend, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 121 MES-EWMS   查询立库库存
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="dtReceive"></param>
        [WebMethod(Description = "121 MES-EWMS   查询立库库存")]
        public void PostInventory(DataTable dtSend, ref string OFLAG, ref string MESSG, ref DataTable dtReceive)
        {
            EWMSInventory EWMSInventory = new EWMSInventory();
            EWMSInventory.PostInventory(dtSend, ref OFLAG, ref MESSG, ref dtReceive);
        }


        /// <summary>
        /// 122 MES-EWMS   锁定、解锁立库库存
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "122 MES-EWMS   锁定、解锁立库库存")]
        public void PostStockLock(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            StockLock StockLock = new StockLock();
            StockLock.PostStockLock(dtSend, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 129 MES-EWMS   转储单推送接口
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "129 MES-EWMS   转储单推送接口")]
        public void PostOtherTransferOrder(DataTable dt, ref string OFLAG, ref string MESSG)
        {
            StockTransfer StockTransfer = new StockTransfer();
            StockTransfer.PostOtherTransferOrder(dt, ref OFLAG, ref MESSG);
        }

        /// <summary>
        ///  183 MES_WMS 转储单推送接口 
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = " 183 MES_WMS 转储单推送接口 ")]
        public void PostDumpingList(DataTable dt, ref string OFLAG, ref string MESSG)
        {
            StockTransfer StockTransfer = new StockTransfer();
            StockTransfer.PostDumpingList(dt, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 131 MES-EWMS   立库领料单作废信息推送（MES发起）
        /// </summary>
        /// <param name="DepotPickingCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "131 MES-EWMS   立库领料单作废信息推送（MES发起）")]
        public void ReceiveInvaliDepotPickInfoByMes(string DepotPickingCode, ref string OFLAG, ref string MASSG)
        {
            InvaliDepotPickInfo InvaliDepotPickInfo = new InvaliDepotPickInfo();
            InvaliDepotPickInfo.ReceiveInvaliDepotPickInfoByMes(DepotPickingCode, ref OFLAG, ref MASSG);
        }

        /// <summary>
        /// 133 MES-EWMS   退料单作废信息推送
        /// </summary>
        /// <param name="MoCode"></param>
        /// <param name="cBarCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "133 MES-EWMS   退料单作废信息推送")]
        public void PostCancelReturnOrderNo(string MoCode, string cBarCode, ref string OFLAG, ref string MASSG)
        {

            FenreZa.Feeding.ReturnFeedingOrder ReturnFeedingOrder = new Feeding.ReturnFeedingOrder();
            // This variant also takes MoCode. The WMS variant below takes only cBarCode.
            ReturnFeedingOrder.PostCancelReturnOrderNo(MoCode, cBarCode, ref OFLAG, ref MASSG);
        }
        /// <summary>
        /// 204 MES-WMS 退料单作废信息推送 
        /// </summary>
        /// <param name="cBarCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "204 MES-WMS 退料单作废信息推送 ")]
        public void PostCancelReturnOrderNoWMS(string cBarCode, ref string OFLAG, ref string MESSG)
        {
            FenreZa.Feeding.ReturnFeedingOrder ReturnFeedingOrder = new Feeding.ReturnFeedingOrder();
            // Output names here are OFLAG and MESSG, not OFLAG and MASSG as in the variant above.
            ReturnFeedingOrder.PostCancelReturnOrderNoWMS(cBarCode, ref OFLAG, ref MESSG);
        }

        #endregion

        #region EWMS-MES                        
        /// <summary>
        /// 036 EWMS-MES   入库信息反馈
        /// </summary>
        /// <param name="_MESWarehousingInfoClass"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "036 EWMS-MES   入库信息反馈")]
        public void MESReceiveWarehousingInfo(EntityClass.MESWarehousingInfoClass[] _MESWarehousingInfoClass, ref string OFLAG, ref string MESSG)
        {
            WarehousingInfoSend WarehousingInfoSend = new WarehousingInfoSend();
            // Sending and receiving warehousing info share the WarehousingInfoSend type. Receiving
            // goes through ReceiveWarehousingInfo.
            WarehousingInfoSend.ReceiveWarehousingInfo( _MESWarehousingInfoClass, ref OFLAG, ref MESSG);
        }

        /// <summary>
        ///  047 EWMS-SAP   生产投料、退料、副产品入库接口（MES调用）
        /// </summary>
        /// <param name="MoCode"></param>
        /// <param name="GUID"></param>
        /// <param name="dt"></param>
        /// <param name="Oflag"></param>
        /// <param name="Messg"></param>
        /// <param name="MBLNR"></param>
        /// <param name="MJAHR"></param>
        [WebMethod(Description = "047 EWMS-SAP   生产投料、退料、副产品入库接口（MES调用）")]
        public void ProductionFeeding(string MoCode, string GUID, DataTable dt, ref string Oflag, ref string Messg, ref string MBLNR, ref string MJAHR)
        {
            FenreZa.Feeding.FeedingOrder FeedingOrder = new Feeding.FeedingOrder();
            // Outputs are Oflag and Messg in mixed case, plus MBLNR and MJAHR. Callers must match
            // these names exactly.
            FeedingOrder.ProductionFeeding(MoCode, GUID, dt, ref Oflag, ref Messg, ref  MBLNR, ref  MJAHR);
        }

        /// <summary>
        ///  112 EWMS-MES   立库领料单作废信息推送（EWMS发起）
        /// </summary>
        /// <param name="DepotPickingCode"></param>
        /// <param name="InvalidLogo"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "112 EWMS-MES   立库领料单作废信息推送（EWMS发起）")]
        public void ReceiveInvaliDepotPickInfo(string DepotPickingCode, string InvalidLogo, ref string OFLAG, ref string MASSG)
        {
            InvaliDepotPickInfo InvaliDepotPickInfo = new InvaliDepotPickInfo();
            InvaliDepotPickInfo.ReceiveInvaliDepotPickInfo(DepotPickingCode, InvalidLogo, ref OFLAG, ref MASSG);
        }

        /// <summary>
        /// 113 EWMS-MES   立库领料单过账信息推送
        /// </summary>
        /// <param name="DepotPickingCode"></param>
        /// <param name="DepotPickingItem"></param>
        /// <param name="MaterialCode"></param>
        /// <param name="Quantity"></param>
        /// <param name="onlyloge"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "113 EWMS-MES   立库领料单过账信息推送")]
        public void ReceiveDepotPickPostingInfo(string DepotPickingCode, string DepotPickingItem, string MaterialCode, string Quantity, string onlyloge, ref string OFLAG, ref string MESSG)
        {
            DepotPickPostingInfo DepotPickPostingInfo = new DepotPickPostingInfo();
            // The flat-warehouse twin is ReceiveDepotPickPostingInfoPK, with identical inputs.
            DepotPickPostingInfo.ReceiveDepotPickPostingInfo(DepotPickingCode, DepotPickingItem, MaterialCode, Quantity, onlyloge, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 114 EWMS-MES   立库配料完成信息推送
        /// </summary>
        /// <param name="ReserveOrderNo"></param>
        /// <param name="ReserveItemNo"></param>
        /// <param name="OrderNo"></param>
        /// <param name="MaterialCode"></param>
        /// <param name="DepotPickingCode"></param>
        /// <param name="DepotPickingItem"></param>
        /// <param name="BurdenFinishLogo"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "114 EWMS-MES   立库配料完成信息推送")]
        public void ReceiveBurdeningFinishInfo(string ReserveOrderNo, string ReserveItemNo, string OrderNo, string MaterialCode, string DepotPickingCode, string DepotPickingItem, string BurdenFinishLogo, ref string OFLAG, ref string MESSG)
        {
            BurdeningFinish.BurdeningFinishInfo DepotPickPostingInfo = new FenreZa.BurdeningFinish.BurdeningFinishInfo();
            // The local holds a BurdeningFinish.BurdeningFinishInfo; only its name echoes
            // DepotPickPostingInfo, and that type plays no part in this call. All seven inputs are
            // forwarded in declaration order.
            DepotPickPostingInfo.ReceiveBurdeningFinishInfo(ReserveOrderNo, ReserveItemNo,OrderNo,MaterialCode,DepotPickingCode,DepotPickingItem, BurdenFinishLogo, ref OFLAG, ref MESSG);
        }

        /// <summary>
        ///123 EWMS-MES   获取生产订单入库信息 ;202 WMS-MES 获取生产订单入库信息
        /// </summary>
        /// <param name="Barcode"></param>
        /// <param name="SourceSystem"></param>
        /// <param name="ProductionOrderNo"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSAGE"></param>
        /// <param name="SalesOrderNo"></param>
        /// <param name="SalesItemNo"></param>
        /// <param name="Location"></param>
        /// <param name="Plant"></param>
        /// <param name="MaterialCode"></param>
        /// <param name="Unit"></param>
        /// <param name="Quantity"></param>
        /// <param name="reBarcode"></param>
        [WebMethod(Description = "123 EWMS-MES   获取生产订单入库信息 ;202 WMS-MES 获取生产订单入库信息")]
        public void GivePoOrderTOEWMS(string Barcode, string SourceSystem, ref string ProductionOrderNo, ref string OFLAG, ref string MESSAGE,
                                                 ref string SalesOrderNo, ref string SalesItemNo, ref string Location, ref string Plant, ref string MaterialCode,
                                                    ref string Unit, ref string Quantity, ref string reBarcode)
        {
            GivePoOrder GivePoOrder = new GivePoOrder();
            // Eleven of the thirteen parameters are ref, so each appears in the request schema as
            // well as the response. Only Barcode and SourceSystem are input-only. The description
            // lists two interface numbers for this one operation, and this method does not branch
            // on SourceSystem; it is handed to the handler unchanged.
            GivePoOrder.GivePoOrderTOEWMS(Barcode, SourceSystem, ref ProductionOrderNo, ref OFLAG, ref MESSAGE, ref SalesOrderNo, ref SalesItemNo,
                                      ref Location,ref Plant, ref MaterialCode, ref Unit, ref Quantity, ref reBarcode);
        }

        /// <summary>
        /// 132 EWMS-MES   转储完成信息接口
        /// </summary>
        /// <param name="dumpClass"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "132 EWMS-MES   转储完成信息接口")]
        public void ReceiveStockTransferInfo(Models.StockTransferClass[] dumpClass, ref string OFLAG, ref string MESSG)
        {
            StockTransfer StockTransfer = new StockTransfer();
            // Models.StockTransferClass is resolved relative to the FenreZa namespace.
            StockTransfer.ReceiveStockTransferInfo(dumpClass, ref OFLAG, ref MESSG);
        }
        #endregion
        #endregion
        
        #region 平库

        #region MES-WMS                                      

        /// <summary>
        ///141 MES-WMS    平库领料单作废信息推送（MES发起）
        /// </summary>
        /// <param name="DepotPickingCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "141 MES-WMS    平库领料单作废信息推送（MES发起）")]
        public void ReceiveInvaliDepotPickInfoByMesPK(string DepotPickingCode, ref string OFLAG, ref string MASSG)
        {
            InvaliDepotPickInfo InvaliDepotPickInfo = new InvaliDepotPickInfo();
            // Same handler type as ReceiveInvaliDepotPickInfoByMes; only the handler method
            // differs.
            InvaliDepotPickInfo.ReceiveInvaliDepotPickInfoByMesPK(DepotPickingCode, ref OFLAG, ref MASSG);
        }

        /// <summary>
        /// 142 MES-WMS    配料订单推送
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "142 MES-WMS    配料订单推送")]
        public void PostFeedingOrderPK(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            FenreZa.Feeding.FeedingOrder FeedingOrder = new Feeding.FeedingOrder();
            FeedingOrder.PostFeedingOrderPK(dtSend, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 198 MES-WMS    传递不合格品报告单信息
        /// </summary>
        /// <param name="NGCode"></param>
        /// <param name="cState"></param>
        /// <param name="UserID"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "198 MES-WMS    传递不合格品报告单信息")]
        public void PostNGReport(string NGCode,string cState,string UserID, ref string OFLAG, ref string MESSG)
        {
            NGProductReport NGProductReport = new NGProductReport();

            // Shares the NGProductReport handler type with ReturnNGReport, SenNGReport and
            // GetNG_Dispose.
            NGProductReport.PostNGReport(NGCode, cState, UserID, ref OFLAG, ref MESSG);
        }

        /// <summary>
        ///  182 MES-WMS  成本中心领料出库任务信息推送
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = " 182 MES-WMS  成本中心领料出库任务信息推送")]
        public void PostCenterPickingTask(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            InvaliDepotPickInfo InvaliDepotPickInfo = new InvaliDepotPickInfo();
            // Takes a DataTable, unlike the other InvaliDepotPickInfo operations, which take codes
            // as strings.
            InvaliDepotPickInfo.PostCenterPickingTask(dtSend, ref OFLAG, ref MESSG);
        }
        #endregion

        #region WMS-MES                          

        /// <summary>
        /// WMS-MES    平库领料单过账信息推送
        /// </summary>
        /// <param name="DepotPickingCode"></param>
        /// <param name="DepotPickingItem"></param>
        /// <param name="MaterialCode"></param>
        /// <param name="Quantity"></param>
        /// <param name="onlyloge"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "    WMS-MES    平库领料单过账信息推送")]
        public void ReceiveDepotPickPostingInfoPK(string DepotPickingCode, string DepotPickingItem, string MaterialCode, string Quantity, string onlyloge, ref string OFLAG, ref string MESSG)
        {
            DepotPickPostingInfo DepotPickPostingInfo = new DepotPickPostingInfo();
            // Same inputs as ReceiveDepotPickPostingInfo, routed to the PK handler method.
            DepotPickPostingInfo.ReceiveDepotPickPostingInfoPK(DepotPickingCode, DepotPickingItem, MaterialCode, Quantity, onlyloge, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 173 WMS-MES    领料单配料完成信息反馈
        /// </summary>
        /// <param name="DepotPickcode"></param>
        /// <param name="statu"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "173 WMS-MES    领料单配料完成信息反馈")]
        public void ReceivePickListCompleted(string DepotPickcode, string statu, ref string OFLAG, ref string MESSG)
        {
            Feeding.FeedingOrder FeedingOrder = new Feeding.FeedingOrder();
            // statu is forwarded as a string, with no check against allowed values here.
            FeedingOrder.ReceivePickListCompleted(DepotPickcode, statu, ref OFLAG, ref MESSG);
        }

        /// <summary>
        /// 176 WMS-MES    成本中心领料出库MES 单据作废
        /// </summary>
        /// <param name="OrderNo"></param>
        /// <param name="Ckflag"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MASSG"></param>
        [WebMethod(Description = "176 WMS-MES    成本中心领料出库MES 单据作废")]
        public void ReceiveInvalidCostcenterPickInfo(string OrderNo, string Ckflag, ref string OFLAG, ref string MASSG)
        {
            InvaliDepotPickInfo InvaliDepotPickInfo = new InvaliDepotPickInfo();
            // The output is named MASSG here. Callers must read that element name.
            InvaliDepotPickInfo.ReceiveInvalidCostcenterPickInfo(OrderNo, Ckflag, ref OFLAG, ref MASSG);
        }

        /// <summary>
        /// 199 WMS-MES    回传不合格品报告单处理结果
        /// </summary>
        /// <param name="NGCode"></param>
        /// <param name="OrderNoFlag"></param>
        /// <param name="OrderNo"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        [WebMethod(Description = "199 WMS-MES    回传不合格品报告单处理结果")]
        public void ReturnNGReport(string NGCode, string OrderNoFlag, string OrderNo, ref string OFLAG, ref string MESSG)
        {
            NGProductReport NGProductReport = new NGProductReport();
            NGProductReport.ReturnNGReport(NGCode, OrderNoFlag, OrderNo, ref OFLAG, ref MESSG);
        }
        #endregion

        #region SRM-MES  

        /// <summary>
        /// 205 SRM-MES 提货需求传递接口
        /// </summary>
        /// <param name="dtSend"></param>
        [WebMethod(Description = "205 SRM-MES 提货需求传递接口")]
        public void PickUpDemand(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            FenreZa.PickUpDemand.PickUpDemand PickUpDemand = new PickUpDemand.PickUpDemand();
            // Callers see the operation name PickUpDemand. The handler method it reaches is
            // GivePickUpDemandToSRM.
            PickUpDemand.GivePickUpDemandToSRM(dtSend, ref OFLAG, ref MESSG);
        }
        #endregion

        #region 3D接口
        /// <summary>
        ///  MES 标识解析传递接口
        /// </summary>
        /// <param name="status"></param>
        /// <param name="message"></param>
        [WebMethod(Description = " MES 标识解析传递接口")]
        public void GetBom(string Code, string SteelSealNo, string Describe, string Fcode, string FsteelSealNo, string Fdescribe, string type, ref string status, ref string message, ref string Resolution)
        {
            FenreZa.IdentityResolution.GetBomResolution GetBom = new FenreZa.IdentityResolution.GetBomResolution();
            // Status comes before message in this signature, the reverse of GetBoms. Resolution is
            // a third ref output, returned alongside them.
            GetBom.GetBom(Code, SteelSealNo, Describe, Fcode, FsteelSealNo, Fdescribe,type, ref status, ref message, ref Resolution);
        }


        [WebMethod(Description = " MES 标识解析传递接口（序列号）")]
        public void GetBoms(string str, string strlist,string type,ref string message, ref string status,ref string Resolution)
        {
            FenreZa.IdentityResolution.GetBomResolution IdentityResolution = new FenreZa.IdentityResolution.GetBomResolution();
            // Unlike GetBom, message comes before status here, and the handler receives them in
            // that order. A change to either signature has to keep this call's argument order
            // matched to the handler's.
            IdentityResolution.GetBoms(str, strlist,type, ref message, ref status ,ref Resolution);
        }
        #endregion
        #endregion
    }
}
