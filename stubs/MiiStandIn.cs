// Stand-in for SAP MII (the XacuteWS transactions through which the MES reaches SAP, SCADA, OA, EWMS/WMS, SRM and
// Windchill): an HttpListener on 127.0.0.1 that answers each proxy's SOAP Xacute request with one Row carrying the
// fields its caller reads (the table below, keyed by the endpoint path's last segment), the success flag "S" (or
// Flag when a test sets it), and values taken from the request where the caller reads them back. Every request is
// appended to the log file. Run: mono Stubs.dll PORT LOGFILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    /// <summary>
    /// Answers each SOAP Xacute request on a local HttpListener with one canned Row, chosen by the
    /// last segment of the URL path. The Row's placeholders are filled from the request's
    /// InputParams, the static Flag, a counter-based document number and the current year, and
    /// every request is appended to a log file. Unlike SAP MII, which runs the named transaction
    /// against the systems behind it, nothing is executed here: the answers are fixed templates,
    /// and an unlisted transaction gets a plain-text 404.
    /// </summary>
    public sealed class MiiStandIn : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Mii = "http://www.sap.com/xMII";
        private static long documentNumber = 4900000000;

        /// <summary>The flag every answer carries; a test may set another to try its caller's failure branch.</summary>
        public static string Flag = "S";

        /// <summary>The RETURN_FLAG of the Windchill documents inside MESSG.</summary>
        public static string ReturnFlag = "S";

        /// <summary>Row fields per transaction, in the proxy's order: {input} is the request's value, {flag} the flag,
        /// {doc} a new document number, {year} this year.</summary>
        private static readonly Dictionary<string, string[]> Rows = new Dictionary<string, string[]>
        {
            { "MIIDevRepairStaff", new[] { "OFLAG={flag}", "MESSG=设备{cMacCode}维保计划已查询", "FORCEFLAG=N", "SITE=1000" } },
            { "MIIDeviceException", new[] { "OFLAG={flag}", "MESSG=设备{cMacCode}报修{cNGLogo}已接收", "FORCEFLAG=N", "SITE=1000" } },
            { "MIIDeviceHalt", new[] { "OFLAG={flag}", "MESSG=设备{cMacCode}停机{cNGLogo}已接收", "FORCEFLAG=N", "SITE=1000" } },
            { "MIIOAfinishrepair", new[] { "OFLAG={flag}", "MESSG=OA已接收解除报修", "FORCEFLAG=N", "SITE=1000" } },
            { "MIISCADAequipmentrepair", new[] { "OFLAG={flag}", "MESSG=OA已接收报修", "FORCEFLAG=N", "SITE=1000" } },
            { "MIISCADAMachineOpenTime", new[] { "ASSETNO={macList}", "OPENTIME=0", "STOPTIME=0", "MESSG=设备{macList}通电时间{startDate}至{endDate}", "OFLAG={flag}" } },
            { "MIISCADAMachineRunTime", new[] { "ASSETNO={macList}", "OPENTIME=0", "STOPTIME=0", "MESSG=设备{macList}负荷{startDate}至{endDate}", "OFLAG={flag}" } },
            { "MIISCADAOrderProcess", new[] { "OFLAG={flag}", "MESSG=订单{no}进度已接收" } },
            { "MIISCADAOrderDeliver", new[] { "OFLAG={flag}", "MESSG=订单{no}交付计划已接收" } },
            { "MIIPickUpDemand", new[] { "OFLAG={flag}", "MESSG=SRM已接收提货需求" } },
            { "MIIPlanOrder", new[] { "OFLAG={flag}", "MESSG=已接收", "outputXML={document}" } },
            { "MIIOrderStatus", new[] { "oflag={flag}", "messg=已接收", "outputXml={document}" } },
            { "MIIMES_OA_NGProductReport", new[] { "OFLAG={flag}", "MESSG=OA已接收不合格品报告" } },
            { "MIIReceiveMESUnqualifyList", new[] { "oflag={flag}", "messg=WMS已接收不合格品报告{UnqualifiedReport}" } },
            { "MIIJobShop", new[] { "OFLAG={flag}", "MESSG=订单{aufnr}工序{vornr}已报工", "rueck={doc}", "rmzhl=1" } },
            { "MIIReJobShop", new[] { "OFLAG={flag}", "MESSG=确认{rueck}已取消", "ORUECK={rueck}", "ORMZHL={rmzhl}" } },
            { "MIIFinalWarehouse", new[] { "OFLAG={flag}", "MESSG=入库单{RKCode}序列号{SerialCode}已过账" } },
            { "MIIGetPrdoLack", new[] { "OFLAG={flag}", "MESSG=订单{aufnr}缺料已查询", "outputXML=" } },
            { "MIIPuRequestToPo", new[] { "oflag={flag}", "messg=已转采购订单", "outputXML={document}" } },
            { "MIIDelProcessPo", new[] { "oflag={flag}", "messg=采购订单已删除", "outputXML={document}" } },
            { "MIIProcessPoOrderReceipt", new[] { "OFLAG={flag}", "MESSG=采购订单{inputPO}行{inputPOItem}已收货{inputQty}", "VoucherNo={doc}", "Years={year}" } },
            { "MIIProductReceiving", new[] { "OFLAG={flag}", "MESSG=订单{inputCode}已收货", "Belnr={doc}", "Gjahr={year}" } },
            { "MIICelGoodsDoc", new[] { "OFLAG={flag}", "MESSG=凭证{I_MBLNR}已冲销", "E_MBLNR={doc}", "E_MJAHR={I_MJAHR}" } },
            { "WasteIn", new[] { "OFLAG={flag}", "MESSG=订单{inputCode}废品已入库", "VoucherNo={doc}", "Years={year}" } },
            { "WasteOut", new[] { "OFLAG={flag}", "MESSG=订单{woCode}废品已出库", "VoucherNo={doc}", "Years={year}" } },
            { "WindchillNCProgram", new[] { "OFLAG={flag}", "MESSG={document}" } },
            { "MIIncDownload", new[] { "OFLAG={flag}", "MESSG=设备{cMacCode}已接收NC程序{cNCName}" } },
            { "WindchillDrawing", new[] { "OFLAG={flag}", "MESSG={document}" } },
            { "WindchillCheckMode", new[] { "OFLAG={flag}", "MESSG={document}" } },
            { "MIIPostFeedingOrder", new[] { "OFLAG={flag}", "MESSG=EWMS已接收配料订单" } },
            { "MIIReceiveMESPickInfo", new[] { "OFLAG={flag}", "MESSG=WMS已接收领料单" } },
            { "MIIProductionFeeding", new[] { "OFLAG={flag}", "MESSG=订单{inputOrder}已投料", "MatDoc={doc}", "DocYear={year}" } },
            { "MIIPostReturnFeedingOrder", new[] { "Oflag={flag}", "Message=EWMS已接收回库任务" } },
            { "MIIPostReturnFeedingOrderWMS", new[] { "OFlag={flag}", "Message=WMS已接收回库任务" } },
            { "MIIPostCancelReturnOrderNo", new[] { "MESSG=退料单{orderNo}已作废", "OFLAG={flag}" } },
            { "MIIPostCancelReturnOrderNoWMS", new[] { "Flag={flag}", "Mess=条码{Barcode}退料单已作废" } },
            { "MIIPostDeliveryOrder", new[] { "Message=EWMS已接收成本中心领料单", "OFlag={flag}" } },
            { "MIIPostExcessOrder", new[] { "Oflag={flag}", "Message=EWMS已接收超额领料单" } },
            { "MIIPostInventory", new[] { "Oflag={flag}", "Messg=已查询", "outputXML={document}" } },
            { "MIIPostStockLock", new[] { "Oflag={flag}", "Messg=EWMS已锁定/解锁库存" } },
            { "MIIPostOtherTransferOrder", new[] { "Oflag={flag}", "Messg=EWMS已接收转储单" } },
            { "MIIPostDumpingList", new[] { "OFlag={flag}", "Message=WMS已接收转储单" } },
            { "MIIPostCancelDeliveryOrderNo", new[] { "OFlag={flag}", "Message=领料单{DeliveryOrderNo}已作废" } },
            { "MIIReceiveMESDelPickInfo", new[] { "OFLAG={flag}", "MESSG=领料单{Bill_Number}已作废" } },
            { "MIIPostCostCenterPickingTask", new[] { "Message=WMS已接收成本中心领料任务", "OFlag={flag}" } },
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly string logFile;

        public MiiStandIn(int port, string logFile)
        {
            this.logFile = logFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    try { Answer(context); }
                    catch (Exception ex) { Console.Error.WriteLine(ex); }
                }
            }) { IsBackground = true }.Start();
        }

        private void Answer(HttpListenerContext context)
        {
            string transaction = context.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last();
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            XElement input = XDocument.Parse(body).Descendants().FirstOrDefault(e => e.Name.LocalName == "InputParams") ?? new XElement("InputParams");
            lock (logFile) File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + transaction + " " + input.ToString(SaveOptions.DisableFormatting).Replace("\r", "&#xD;").Replace("\n", "&#xA;") + Environment.NewLine);

            var values = input.Elements().GroupBy(e => e.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value);
            string[] fields;
            byte[] answer;
            if (Rows.TryGetValue(transaction, out fields))
            {
                values["document"] = Document(transaction, values);
                var row = new XElement(Mii + "Row", fields.Select(f => new XElement(Mii + f.Substring(0, f.IndexOf('=')), Fill(f.Substring(f.IndexOf('=') + 1), values))));
                answer = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body",
                    new XElement(Mii + "XacuteResponse", new XElement(Mii + "Rowset", row)))).ToString(SaveOptions.DisableFormatting));
                context.Response.StatusCode = 200;
            }
            else
            {
                answer = Encoding.UTF8.GetBytes("no transaction " + transaction);
                context.Response.StatusCode = 404;
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        /// <summary>The document a transaction answers in MESSG or outputXML, built from its inputXML: Windchill's NC
        /// programs and inspection model (one item per routing line, 0010 and 0020) and drawings (base64, one per type
        /// asked); SAP's purchase orders made from requisitions (T_PO) and deleted (T_REST), production order statuses set
        /// (T_OUTPUT) and the static routes of materials (ZRFC_GETROUTE_CHANGED, operation 0010 on work centre JJ01),
        /// EWMS's stock (InventoryOutList, an empty stock), an item per item sent.</summary>
        private static string Document(string transaction, Dictionary<string, string> values)
        {
            string xml;
            if (!values.TryGetValue("inputXML", out xml) && !values.TryGetValue("inputXml", out xml) || xml.Length == 0) return "";
            XElement request = XElement.Parse(xml);
            string material = request.Descendants("SAP_MATERIAL_NUMBER").Select(e => e.Value).FirstOrDefault();
            var lines = new[] { "0010", "0020" };
            var result = new XElement("RETURN_FLAG", ReturnFlag);
            var message = new XElement("RETURN_MESSAGE", ReturnFlag == "S" ? "" : "物料" + material + "未找到已发布的文档");
            switch (transaction)
            {
                case "WindchillNCProgram":
                    return new XElement("ProcedureDocument", new XElement("ProcedureDocumentOutput", result, message,
                        new XElement("procedureDocumentItems", lines.Select(l => new XElement("ProcedureDocumentItem",
                            new XElement("PROCEDURE_LINE_NUMBER", l),
                            new XElement("PROCEDURE_DOCUMENT_NAME", "CX_" + material + "_" + l + ".nc"),
                            new XElement("PROCEDURE_DOCUMENT_STORAGE_PATH", "/Windchill/" + material + "/CX_" + material + "_" + l + ".nc")))))).ToString();
                case "WindchillCheckMode":
                    return new XElement("Inspection", new XElement("InspectionOutput", result, message,
                        new XElement("inspectionItems", lines.Select((l, i) => new XElement("InspectionItem",
                            new XElement("PROCEDURE_LINE_NUMBER", l), new XElement("PROCEDURE_NAME", "工序" + l + "检验"),
                            new XElement("INSPECTION_NO", i + 1), new XElement("INSPECTION_METHOD", "首检"),
                            new XElement("INSPECTION_FREQUENCY_NUMBER", "1"), new XElement("INSPECTION_SAMPLING_RATE", "100%"),
                            new XElement("INSPECTION_SAMPLING_MINIMUM_AMOUNT", "1"), new XElement("INSPECTION_CONTENT", material + "尺寸"),
                            new XElement("INSPECTION_MODE", "卡尺"), new XElement("INSPECTION_CATEGORY_NUMBER", "C" + l),
                            new XElement("INSPECTION_DRAWING", material), new XElement("INSPECTION_UNIT", "mm"),
                            new XElement("INSPECTION_STANDARD_VALUE", "50"), new XElement("INSPECTION_UPPER_LIMIT", "50.1"),
                            new XElement("INSPECTION_LOWER_LIMIT", "49.9"), new XElement("INSPECTION_SECONDARY_IMPORTANCE", "B")))))).ToString();
                case "WindchillDrawing":
                    var drawing = new XElement("Drawing", new XElement("DrawingOutputs", request.Descendants("DrawingInput").Select(d => new XElement("DrawingOutput",
                        new XElement(result), new XElement(message),
                        new XElement("DRAWING_NUMBER", d.Element("SAP_MATERIAL_NUMBER").Value + "-" + d.Element("DRAWING_TYPE").Value.Substring(0, 1)),
                        new XElement("DRAWING_VERSION", "A.1"), new XElement("DRAWING_TYPE", d.Element("DRAWING_TYPE").Value),
                        new XElement("DRAWING_STORAGE_PATH", "/Windchill/" + d.Element("SAP_MATERIAL_NUMBER").Value + "/" + d.Element("DRAWING_TYPE").Value + ".pdf")))));
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(drawing.ToString()));
                case "MIIPuRequestToPo":
                    return new XElement("T_PO", request.Descendants("item").Select(i => new XElement("item",
                        i.Element("BANFN"), i.Element("BNFPO"), new XElement("EBELN", Fill("{doc}", values)), new XElement("EBELP", "00010"),
                        new XElement("OFLAG", Flag), new XElement("MESSG", "采购申请" + i.Element("BANFN").Value + "已转采购订单")))).ToString();
                case "MIIOrderStatus":
                    return new XElement("T_OUTPUT", request.Descendants("item").Select(i => new XElement("item",
                        i.Element("AUFNR"), i.Element("VORNR"), new XElement("OFLAG", Flag), new XElement("MESSG", "订单" + i.Element("AUFNR").Value + "状态已设置")))).ToString();
                case "MIIPlanOrder":
                    return new XElement("ZRFC_GETROUTE_CHANGED", new XElement("TABLES", new XElement("T_ROUTE", request.Descendants("item").Select(i => new XElement("item",
                        i.Element("MATNR"), i.Element("WERKS"), new XElement("VORNR", "0010"), new XElement("ARBPL", "JJ01"), new XElement("ENAME", ""),
                        new XElement("DWERK", i.Element("WERKS").Value), new XElement("STEUS", "ZP02"), new XElement("KTSCH", "OP10"), new XElement("LTXA1", "机加工"),
                        new XElement("LTEXT", i.Element("MATNR").Value + "机加工"), new XElement("TMODE", "1"), new XElement("VGW02", "0.5"), new XElement("VGW01", "1"),
                        new XElement("MEINH", "EA"), new XElement("UMREN", "1"), new XElement("UMREZ", "1"), new XElement("BMSCH", "1"), new XElement("USR00", "100")))))).ToString();
                case "MIIPostInventory":
                    return new XElement("InventoryOutList", request.Descendants("InventoryIn").Select(i => new XElement("InventoryOut",
                        i.Element("Plant"), i.Element("Location"), i.Element("MaterialCode"), i.Element("SalesOrderNo"), i.Element("SalesItemNo"),
                        new XElement("Quantity", "0"), new XElement("LockQuantity", "0"), i.Element("WOCode")))).ToString();
                case "MIIDelProcessPo":
                    return new XElement("T_REST", request.Descendants("item").Select(i => new XElement("item",
                        i.Element("EBELN"), i.Element("EBELP"), new XElement("OFLAG", Flag), new XElement("MESSG", "采购订单" + i.Element("EBELN").Value + "已删除")))).ToString();
            }
            return "";
        }

        private static string Fill(string template, Dictionary<string, string> values)
        {
            return Regex.Replace(template, @"\{(\w+)\}", m =>
            {
                switch (m.Groups[1].Value)
                {
                    case "flag": return Flag;
                    case "doc": return Interlocked.Increment(ref documentNumber).ToString();
                    case "year": return DateTime.Now.Year.ToString();
                    default:
                        string v;
                        return values.TryGetValue(m.Groups[1].Value, out v) ? v : "";
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            var standIn = new MiiStandIn(int.Parse(args[0]), Path.GetFullPath(args[1]));
            standIn.Start();
            Console.WriteLine("MII stand-in: http://127.0.0.1:" + args[0] + "/XacuteWS/<transaction>, log " + Path.GetFullPath(args[1]));
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
