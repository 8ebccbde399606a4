/*
 * Receives an array of material master records, turns each into SQL text, and writes them to the
 * Material_Maindata table and its history table in one batch run at the end. For each record the
 * method escapes or rewrites the string fields and runs one immediate lookup by material code and
 * plant. It then queues up to three statements: a history copy of the existing row, a history row
 * of the incoming values, and an update-or-insert of the main row. The queued list goes to
 * ExecComplexSQL once, and the text it returns decides whether OFLAG is set to "S" or "E".
 * Material_MaindataClass is the string-only carrier whose properties feed those statements.
 */
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;

namespace FenreZa
{
    #region 物料主档

    /// <summary>
    /// Holds no state between calls; each call builds its own helper and statement list, so
    /// separate calls share nothing but the database.
    /// </summary>
    public class Material_Maindata
    {
        /// <summary>
        /// 物料主档
        /// </summary>
        public void GETMaterial_Maindata(Material_MaindataClass[] Material_Maindata, ref string OFLAG, ref string MESSG)
        {
            // Any exception thrown while building or running the batch, including one from the
            // immediate lookup query, lands in the catch below, which reports "E" with the
            // exception message.
            try
            {
                //修改时语句

                #region

                SqlMESHelper sql = new SqlMESHelper();

              // Holds the upsert text for each record, then is reused for the text returned by
              // ExecComplexSQL.
              string News = "";
                string Newsql = "";
                // Collects statements in the order they must run; the history copy of a row is
                // queued before that row's update so it still sees the values that update
                // replaces.
                List<string> SqlList = new List<string>();

                // When the array is null nothing is executed, and OFLAG and MESSG keep whatever
                // values the caller passed in.
                if (Material_Maindata != null)
                {
                    // Every record is handled the same way: the lookup below hits the database at
                    // once, while all writes are only queued.
                    for (int i = 0; i < Material_Maindata.Length; i++)
                    {
                        // EscapeSql doubles apostrophes so the value can sit inside a
                        // single-quoted literal; a null code stays null, and C# string
                        // concatenation then writes it as an empty literal ''.
                        string MATNR = EscapeSql(Material_Maindata[i].MATNR);//物料编码
                        // Unlike the other fields, the name is not passed to EscapeSql:
                        // apostrophes become ’ here, and the value is later wrapped by
                        // SqlHelper.SqlQ. Example: A B\C" loses its space to give AB\C", the quote
                        // becomes / to give AB\C/, then the backslash becomes // to give AB//C/.
                        // Commas and angle brackets are swapped for full-width forms.
                        string MAKTX = (Material_Maindata[i].MAKTX ?? "").Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", "/").Replace("\\", "//").Replace(",","，").Replace("<","《").Replace(">","》").Replace("'","’").Replace("\"","”");//物料名称
                        string MTART = EscapeSql(Material_Maindata[i].MTART);//物料类型
                        string MEINS = EscapeSql(Material_Maindata[i].MEINS);//单位
                        string MATKL = EscapeSql(Material_Maindata[i].MATKL);//物料组织 
                        string WGBEZ = EscapeSql(Material_Maindata[i].WGBEZ);//大类
                        string LOGGR = EscapeSql(Material_Maindata[i].LOGGR);//物料组
                        string LGPRO = EscapeSql(Material_Maindata[i].LGPRO);//采购仓库                
                        string FEVOR = EscapeSql(Material_Maindata[i].FEVOR);//大类
                        string SERNP = EscapeSql(Material_Maindata[i].SERNP);//SNP类型
                        string LABOR = EscapeSql(Material_Maindata[i].LABOR);//规格
                        // A null or empty weight becomes "0" before escaping; a value made only of
                        // spaces is not treated as empty and passes through unchanged. BSTRF,
                        // BSTMI, PLIFZ, UMREN and UMREZ below follow the same pattern.
                        string BRGEW = EscapeSql(Material_Maindata[i].BRGEW == null || Material_Maindata[i].BRGEW == "" ? "0" : Material_Maindata[i].BRGEW);//毛重
                        string NTGEW = EscapeSql(Material_Maindata[i].NTGEW == null || Material_Maindata[i].NTGEW == "" ? "0" : Material_Maindata[i].NTGEW);//净重
                        string WRKST = EscapeSql(Material_Maindata[i].WRKST);//图号
                        // BSTRF is held in a variable named TEMPTable and ends up in the RoundingV
                        // column of both tables.
                        string TEMPTable = EscapeSql(Material_Maindata[i].BSTRF == null || Material_Maindata[i].BSTRF == "" ? "0" : Material_Maindata[i].BSTRF);//取整数
                        string GROES = EscapeSql(Material_Maindata[i].GROES);//尺寸
                        string BISMT = EscapeSql(Material_Maindata[i].BISMT);//废旧物料编码
                        string LGPBE = EscapeSql(Material_Maindata[i].LGPBE);//库位
                        // WERKS together with MATNR identifies the row: both the lookup and the
                        // upsert match on MaterialCode and Plant.
                        string WERKS = EscapeSql(Material_Maindata[i].WERKS);//工厂
                        string EKGRP = EscapeSql(Material_Maindata[i].EKGRP); //采购组
                        string BSTMI = EscapeSql(Material_Maindata[i].BSTMI == null || Material_Maindata[i].BSTMI == "" ? "0" : Material_Maindata[i].BSTMI); //最小批量
                        string BESKZ = EscapeSql(Material_Maindata[i].BESKZ); //采购类型
                        string SOBSL = EscapeSql(Material_Maindata[i].SOBSL); //特殊采购
                        string RGEKZ = EscapeSql(Material_Maindata[i].RGEKZ); //回冲标识
                        string DZEIT = EscapeSql(Material_Maindata[i].DZEIT); //工厂生产时间
                        string PLIFZ = EscapeSql(Material_Maindata[i].PLIFZ == null || Material_Maindata[i].PLIFZ == "" ? "0" : Material_Maindata[i].PLIFZ); //计划交货时间（天）
                        string EISBE = EscapeSql(Material_Maindata[i].EISBE); //安全库存
                        string WEBAZ = EscapeSql(Material_Maindata[i].WEBAZ); //仓储管理交货时间
                        string BSTME = EscapeSql(Material_Maindata[i].BSTME); //采购单位
                        string UMREN = EscapeSql(Material_Maindata[i].UMREN == null || Material_Maindata[i].UMREN == "" ? "0" : Material_Maindata[i].UMREN); //分母
                        string UMREZ = EscapeSql(Material_Maindata[i].UMREZ == null || Material_Maindata[i].UMREZ == "" ? "0" : Material_Maindata[i].UMREZ); //分子


                        //先判断是否存在物料编码,若源数据有,则备份
                        DataTable dt = sql.GetDataTable("SELECT TOP 1 mm.MaterialCode,mm.GUID FROM Material_Maindata AS mm WITH(NOLOCK) WHERE mm.MaterialCode='" + MATNR + " 'AND Plant='" + WERKS + "' ");
                        // The lookup runs now, against the table as it stood before this batch. If
                        // one material and plant pair appears twice in a single call and is new,
                        // neither occurrence gets a before-copy. The IF EXISTS at execution time
                        // still turns the second occurrence into an update.
                        if (dt.Rows.Count > 0)
                        {
                            // Copies the stored row, found by the GUID just read, into the history
                            // table with CreateDate set to the current time and cType marked as
                            // the before state. It runs only when the batch executes, so it
                            // captures the row as left by earlier statements of the same batch.
                            Newsql = @"INSERT INTO [dbo].[Material_Maindata_History]
           ([GUID]
           ,[MaterialCode]
           ,[MaterialName]
           ,[MaterialType]
           ,[Unit]
           ,[MaterialGroup]
           ,[MaterialGroupN]
           ,[LogGroup]
           ,[InvWhCode]
           ,[Dispatcher]
           ,[SNPF]
           ,[Importance]
           ,[GrossWeight]
           ,[NetWeight]
           ,[PLMCode]
           ,[RoundingV]
           ,[Dimension]
           ,[OMaterialCode]
           ,[StoragePosition]
           ,[Plant]
           ,[PurchasGroup]
           ,[MinBatch]
           ,[PurchaseType]
           ,[SPType]
           ,[RecoilLogo]
           ,[PlantProdTime]
           ,[PlanDeliveryT]
           ,[SafetyStock]
           ,[StorageHandleT]
           ,[BuyUnit]
           ,[Denominator]
           ,[Molecule]
           ,[isTracelogo]
           ,[cDefine2]
           ,[cDefine3]
           ,[cDefine4]
           ,[cDefine5]
           ,[cDefine6]
           ,[cDefine7]
           ,[cDefine8]
           ,[CreateUser]
           ,[CreateDate]
           ,[ModifyUser]
           ,[ModifyDate]
           ,[cCmpCode]
           ,[cCorpCode]
           ,[bDel]
           ,[cDelPsn]
           ,[dDelTime],[cType])
SELECT [GUID]
      ,[MaterialCode]
      ,[MaterialName]
      ,[MaterialType]
      ,[Unit]
      ,[MaterialGroup]
      ,[MaterialGroupN]
      ,[LogGroup]
      ,[InvWhCode]
      ,[Dispatcher]
      ,[SNPF]
      ,[Importance]
      ,[GrossWeight]
      ,[NetWeight]
      ,[PLMCode]
      ,[RoundingV]
      ,[Dimension]
      ,[OMaterialCode]
      ,[StoragePosition]
      ,[Plant]
      ,[PurchasGroup]
      ,[MinBatch]
      ,[PurchaseType]
      ,[SPType]
      ,[RecoilLogo]
      ,[PlantProdTime]
      ,[PlanDeliveryT]
      ,[SafetyStock]
      ,[StorageHandleT]
      ,[BuyUnit]
      ,[Denominator]
      ,[Molecule]
      ,[isTracelogo]
      ,[cDefine2]
      ,[cDefine3]
      ,[cDefine4]
      ,[cDefine5]
      ,[cDefine6]
      ,[cDefine7]
      ,[cDefine8]
      ,[CreateUser]
      ,getdate()
      ,[ModifyUser]
      ,[ModifyDate]
      ,[cCmpCode]
      ,[cCorpCode]
      ,[bDel]
      ,[cDelPsn]
      ,[dDelTime]
      ,'修改前'
  FROM [dbo].[Material_Maindata]
WHERE GUID='" + dt.Rows[0]["GUID"].ToString() + "'";

                            // Queued ahead of this record's other statements so the old values are
                            // saved first.
                            SqlList.Add(Newsql);
                        }

                        // Logs the incoming values as a new history row with its own NEWID,
                        // cCmpCode 'EIPAS' and cType marked as the after state; this row is added
                        // whether or not the material already exists.
                        Newsql = @"INSERT INTO Material_Maindata_History(GUID,MaterialCode,MaterialName,MaterialType,Unit,MaterialGroup,MaterialGroupN,LogGroup,InvWhCode,Dispatcher,SNPF,Importance,GrossWeight,NetWeight,PLMCode,
                         RoundingV,Dimension,OMaterialCode,StoragePosition,Plant,PurchasGroup,MinBatch,PurchaseType,SPType,RecoilLogo,PlantProdTime,PlanDeliveryT,SafetyStock,StorageHandleT,BuyUnit,Denominator,Molecule,CreateDate,cCmpCode,cType,ModifyDate)
                         VALUES (NEWID(),'" + MATNR + "'," + SqlHelper.SqlQ(MAKTX) + ",'" + MTART + "','" + MEINS + "','" + MATKL + "','" + WGBEZ + "','" + LOGGR + "','" + LGPRO + "','" + FEVOR + "','" + SERNP + "','" + LABOR + "', '" + BRGEW + "','" + NTGEW + "','" + WRKST + "','" + TEMPTable + "','" + GROES + "','" + BISMT + "','" + LGPBE + "','" + WERKS + "','" + EKGRP + "','" + BSTMI + "', '" + BESKZ + "','" + SOBSL + "','" + RGEKZ + "','" + DZEIT + "','" + PLIFZ + "','" + EISBE + "','" + WEBAZ + "','" + BSTME + "','" + UMREN + "','" + UMREZ + "',GETDATE(),'EIPAS','修改后',getdate())";

                        // Queued after any before-copy and ahead of the upsert, so both history
                        // entries precede the change to the main table.
                        SqlList.Add(Newsql);

                        // Decides insert versus update inside SQL Server when the batch runs, not
                        // from the earlier lookup. The update leaves MaterialCode, Plant, GUID,
                        // CreateDate and cCmpCode unchanged and stamps ModifyDate. The insert
                        // branch creates a new GUID, sets CreateDate and cCmpCode, and leaves
                        // ModifyDate unset.
                        News = @"IF EXISTS (SELECT TOP 1 mm.MaterialCode FROM Material_Maindata AS mm WITH(NOLOCK) WHERE mm.MaterialCode='" + MATNR + " 'AND Plant='" + WERKS + "' )"
                            + @"UPDATE Material_Maindata SET MaterialName = " + SqlHelper.SqlQ(MAKTX) + @",MaterialType = '" + MTART + @"',Unit = '" + MEINS + @"',MaterialGroup = '" + MATKL + @"', MaterialGroupN = '" + WGBEZ + @"', LogGroup = '" + LOGGR + @"',"
                           + @"InvWhCode = '" + LGPRO + @"', Dispatcher = '" + FEVOR + @"',SNPF = '" + SERNP + @"',Importance = '" + LABOR + @"',GrossWeight = '" + BRGEW + @"',NetWeight = '" + NTGEW + @"',PLMCode = '" + WRKST + @"',"
                            + @"RoundingV = '" + TEMPTable + @"',Dimension = '" + GROES + @"',OMaterialCode = '" + BISMT + @"',StoragePosition = '" + LGPBE + @"',PurchasGroup = '" + EKGRP + @"',MinBatch = '" + BSTMI + @"',"
                            + @"PurchaseType = '" + BESKZ + @"',SPType = '" + SOBSL + @"',RecoilLogo = '" + RGEKZ + @"',PlantProdTime = '" + DZEIT + @"',PlanDeliveryT = '" + PLIFZ + @"',SafetyStock = '" + EISBE + @"',"
                            + @"StorageHandleT = '" + WEBAZ + @"',BuyUnit = '" + BSTME + @"',Denominator = '" + UMREN + @"',Molecule = '" + UMREZ + @"',ModifyDate = GETDATE() WHERE MaterialCode='" + MATNR + "' and Plant='" + WERKS + "'   ELSE   "


                            + @"INSERT INTO Material_Maindata(GUID,MaterialCode,MaterialName,MaterialType,Unit,MaterialGroup,MaterialGroupN,LogGroup,InvWhCode,Dispatcher,SNPF,Importance,GrossWeight,NetWeight,PLMCode,
                         RoundingV,Dimension,OMaterialCode,StoragePosition,Plant,PurchasGroup,MinBatch,PurchaseType,SPType,RecoilLogo,PlantProdTime,PlanDeliveryT,SafetyStock,StorageHandleT,BuyUnit,Denominator,Molecule,CreateDate,cCmpCode)
                         VALUES (NEWID(),'" + MATNR + "'," + SqlHelper.SqlQ(MAKTX) + ",'" + MTART + "','" + MEINS + "','" + MATKL + "','" + WGBEZ + "','" + LOGGR + "','" + LGPRO + "','" + FEVOR + "','" + SERNP + "','" + LABOR + "', '" + BRGEW + "','" + NTGEW + "','" + WRKST + "','" + TEMPTable + "','" + GROES + "','" + BISMT + "','" + LGPBE + "','" + WERKS + "','" + EKGRP + "','" + BSTMI + "', '" + BESKZ + "','" + SOBSL + "','" + RGEKZ + "','" + DZEIT + "','" + PLIFZ + "','" + EISBE + "','" + WEBAZ + "','" + BSTME + "','" + UMREN + "','" + UMREZ + "',GETDATE(),'EIPAS')";
                        // One upsert per record, so an array of n records queues between 2n and 3n
                        // statements in total.
                        SqlList.Add(News);

                        // The receipt is logged as soon as the statements are queued, before
                        // anything runs, so a later failure of the batch still leaves these
                        // per-material entries in the log.
                        LogHelper.WriteLog("SAP-MES   物料主数据", "物料【" + MATNR + "】已接收!");
                    }
                    // All queued statements for all records are handed over in a single call; what
                    // the second argument controls is decided inside ExecComplexSQL.
                    News = sql.ExecComplexSQL(SqlList, true);


                    // Only an exact match with the helper's success text counts as success; any
                    // other returned text, such as an error description, is treated as a failure
                    // and passed back in MESSG.
                    if (News != "操作成功!")
                    {
                        OFLAG = "E";
                        MESSG = News;
                        // The same failure text is also written to the log under the category used
                        // for the per-material receipts.
                        LogHelper.WriteLog("SAP-MES   物料主数据", News);
                        return;
                    }
                    else
                    {
                        // On success MESSG is not written, so it keeps the caller's value.
                        OFLAG = "S";
                        return;
                    }
                }

                #endregion

            }
            catch (Exception e)
            {
                // MESSG receives only the exception message; the log entry adds a fixed prefix in
                // front of it.
                OFLAG = "E";
                MESSG = e.Message;
                LogHelper.WriteLog("SAP-MES   物料主数据", "程序异常！异常原因:" + e.Message);


            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Example: O'Ring becomes O''Ring, which T-SQL reads back inside quotes as O'Ring.
            // Null passes through unchanged, and no other characters are altered.
            return value == null ? null : value.Replace("'", "''");
        }
    }

    /// <summary>
    /// SAP-MES物料主数据
    /// </summary>
    public class Material_MaindataClass
    {
        /// <summary>
        ///物料编码
        /// </summary>
        private string _MATNR;
        /// <summary>
        /// Each property is a plain string with no checks of its own; GETMaterial_Maindata reads it
        /// by name and does all escaping and defaulting itself.
        /// </summary>
        public string MATNR
        {
            get { return _MATNR; }
            set { _MATNR = value; }
        }
        /// <summary>
        ///物料名称
        /// </summary>
        private string _MAKTX;
        /// <summary>
        /// Read into MaterialName after the character rewriting shown in GETMaterial_Maindata, not
        /// through EscapeSql.
        /// </summary>
        public string MAKTX
        {
            get { return _MAKTX; }
            set { _MAKTX = value; }
        }
        /// <summary>
        ///物料类型
        /// </summary>
        private string _MTART;
        public string MTART
        {
            get { return _MTART; }
            set { _MTART = value; }
        }
        /// <summary>
        ///单位
        /// </summary>
        private string _MEINS;
        public string MEINS
        {
            get { return _MEINS; }
            set { _MEINS = value; }
        }

        /// <summary>
        ///物料组织
        /// </summary>
        private string _MATKL;
        public string MATKL
        {
            get { return _MATKL; }
            set { _MATKL = value; }
        }

        /// <summary>
        ///大类
        /// </summary>
        private string _WGBEZ;
        public string WGBEZ
        {
            get { return _WGBEZ; }
            set { _WGBEZ = value; }
        }

        /// <summary>
        ///物料组
        /// </summary>
        private string _LOGGR;
        public string LOGGR
        {
            get { return _LOGGR; }
            set { _LOGGR = value; }
        }

        /// <summary>
        ///采购仓库
        /// </summary>
        private string _LGPRO;
        public string LGPRO
        {
            get { return _LGPRO; }
            set { _LGPRO = value; }
        }

        /// <summary>
        ///大类
        /// </summary>
        private string _FEVOR;
        public string FEVOR
        {
            get { return _FEVOR; }
            set { _FEVOR = value; }
        }
        /// <summary>
        ///SNP类型
        /// </summary>
        private string _SERNP;
        public string SERNP
        {
            get { return _SERNP; }
            set { _SERNP = value; }
        }
        /// <summary>
        ///规格
        /// </summary>
        private string _LABOR;
        public string LABOR
        {
            get { return _LABOR; }
            set { _LABOR = value; }
        }

        /// <summary>
        ///毛重
        /// </summary>
        private string _BRGEW;
        /// <summary>
        /// Written to GrossWeight; null or empty is sent as "0".
        /// </summary>
        public string BRGEW
        {
            get { return _BRGEW; }
            set { _BRGEW = value; }
        }

        /// <summary>
        ///净重
        /// </summary>
        private string _NTGEW;
        public string NTGEW
        {
            get { return _NTGEW; }
            set { _NTGEW = value; }
        }
        /// <summary>
        ///图号
        /// </summary>
        private string _WRKST;
        public string WRKST
        {
            get { return _WRKST; }
            set { _WRKST = value; }
        }
        /// <summary>
        ///取整数
        /// </summary>
        private string _BSTRF;
        /// <summary>
        /// Read into the RoundingV column; null or empty is written as "0".
        /// </summary>
        public string BSTRF
        {
            get { return _BSTRF; }
            set { _BSTRF = value; }
        }

        /// <summary>
        ///尺寸
        /// </summary>
        private string _GROES;
        public string GROES
        {
            get { return _GROES; }
            set { _GROES = value; }
        }
        /// <summary>
        ///废旧物料编码
        /// </summary>
        private string _BISMT;

        public string BISMT
        {
            get { return _BISMT; }
            set { _BISMT = value; }
        }

        /// <summary>
        ///库位
        /// </summary>
        private string _LGPBE;
        public string LGPBE
        {
            get { return _LGPBE; }
            set { _LGPBE = value; }
        }
        /// <summary>
        ///工厂
        /// </summary>
        private string _WERKS;
        /// <summary>
        /// Paired with MATNR as the key the main table is matched on; it is written to Plant only
        /// when a row is inserted and is never changed by the update.
        /// </summary>
        public string WERKS
        {
            get { return _WERKS; }
            set { _WERKS = value; }
        }


        /// <summary>
        ///采购组
        /// </summary>
        private string _EKGRP;
        public string EKGRP
        {
            get { return _EKGRP; }
            set { _EKGRP = value; }
        }

        /// <summary>
        ///最小批量
        /// </summary>
        private string _BSTMI;
        /// <summary>
        /// Written to MinBatch; null or empty becomes "0".
        /// </summary>
        public string BSTMI
        {
            get { return _BSTMI; }
            set { _BSTMI = value; }
        }

        /// <summary>
        ///采购类型
        /// </summary>
        private string _BESKZ;
        public string BESKZ
        {
            get { return _BESKZ; }
            set { _BESKZ = value; }
        }

        /// <summary>
        ///特殊采购
        /// </summary>
        private string _SOBSL;
        public string SOBSL
        {
            get { return _SOBSL; }
            set { _SOBSL = value; }
        }
        /// <summary>
        ///回冲标识
        /// </summary>
        private string _RGEKZ;
        public string RGEKZ
        {
            get { return _RGEKZ; }
            set { _RGEKZ = value; }
        }
        /// <summary>
        ///工厂生产时间
        /// </summary>
        private string _DZEIT;
        public string DZEIT
        {
            get { return _DZEIT; }
            set { _DZEIT = value; }
        }

        /// <summary>
        ///计划交货时间（天）
        /// </summary>
        private string _PLIFZ;
        /// <summary>
        /// Written to PlanDeliveryT; null or empty becomes "0".
        /// </summary>
        public string PLIFZ
        {
            get { return _PLIFZ; }
            set { _PLIFZ = value; }
        }

        /// <summary>
        ///安全库存
        /// </summary>
        private string _EISBE;
        public string EISBE
        {
            get { return _EISBE; }
            set { _EISBE = value; }
        }
        /// <summary>
        ///仓储管理交货时间
        /// </summary>
        private string _WEBAZ;
        public string WEBAZ
        {
            get { return _WEBAZ; }
            set { _WEBAZ = value; }
        }
        /// <summary>
        ///采购单位
        /// </summary>
        private string _BSTME;
        public string BSTME
        {
            get { return _BSTME; }
            set { _BSTME = value; }
        }
        /// <summary>
        ///分母
        /// </summary>
        private string _UMREN;
        /// <summary>
        /// Written to the Denominator column, while Molecule takes UMREZ below; null or empty
        /// becomes "0".
        /// </summary>
        public string UMREN
        {
            get { return _UMREN; }
            set { _UMREN = value; }
        }

        /// <summary>
        ///分子
        /// </summary>
        private string _UMREZ;
        /// <summary>
        /// Written to the Molecule column with the same "0" default for null or empty input.
        /// </summary>
        public string UMREZ
        {
            get { return _UMREZ; }
            set { _UMREZ = value; }
        }
    }
    #endregion

}
