-- MES database: the tables and views the web service's jobs read and write (T-SQL, SQL Server).
-- The SQL Server stand-in (stubs/) creates its SQLite file from this script when the file is absent.

CREATE TABLE BD_MachineOFFNOLine (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MacCode nvarchar(50) NULL,
    MacState nvarchar(10) NULL,
    cMacText nvarchar(500) NULL,
    dStateDateTime datetime NULL,
    CreateTime datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE NCSYSRUN (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cMacCode nvarchar(50) NULL,
    cNCName nvarchar(200) NULL,
    cWoCode nvarchar(50) NULL,
    dStartDateTime datetime NULL,
    dEndDateTime datetime NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 物料的后处理程序名（SCADA推送）
CREATE TABLE NCSYSRUNNc (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MaterialCode nvarchar(50) NOT NULL,
    cMacCode nvarchar(50) NULL,
    cMacName nvarchar(100) NULL,
    cPostprocess nvarchar(200) NULL,
    CreateDate datetime NULL
)
GO

CREATE TABLE MO_WorkOrder (
    GUID nvarchar(50) NULL,
    WOCode nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    OpSeq nvarchar(50) NULL,
    cMESCode nvarchar(50) NULL,
    cType nvarchar(20) NULL,
    cState nvarchar(20) NULL,
    Dispatcher nvarchar(20) NULL,
    cSAPWcCode nvarchar(20) NULL,
    cWcCode nvarchar(20) NULL,
    OpCode nvarchar(50) NULL,
    OpName nvarchar(200) NULL,
    ConCode nvarchar(20) NULL,
    cLinePsnLeader nvarchar(50) NULL,
    SerialNumber nvarchar(50) NULL,
    Qty decimal(18, 3) NULL,
    RptQty decimal(18, 3) NULL,
    StartDate datetime NULL,
    DueDate datetime NULL,
    dETime datetime NULL,
    ScadaNcName nvarchar(200) NULL,
    ScadaNcUrl nvarchar(2000) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE MO_HEAD (
    GUID nvarchar(50) NULL,
    MoCode nvarchar(50) NOT NULL PRIMARY KEY,
    [STATUS] nvarchar(20) NULL,
    [Type] nvarchar(20) NULL,
    DWERK nvarchar(20) NULL,
    PWERK nvarchar(20) NULL,
    PLMoCode nvarchar(50) NULL,
    MoType nvarchar(20) NULL,
    cInvCode nvarchar(50) NULL,
    cInvName nvarchar(200) NULL,
    cUnit nvarchar(20) NULL,
    Weight decimal(18, 3) NULL,
    Qty decimal(18, 3) NULL,
    onlineLoge nvarchar(20) NULL,
    StartDate datetime NULL,
    EndDate datetime NULL,
    MrpConUser nvarchar(20) NULL,
    DispatcherUser nvarchar(20) NULL,
    InWhCode nvarchar(20) NULL,
    SoCode nvarchar(50) NULL,
    SoSortSeq nvarchar(20) NULL,
    CusName nvarchar(200) NULL,
    InOverLogo nvarchar(20) NULL,
    BatchNo nvarchar(50) NULL,
    Material nvarchar(50) NULL,
    GoDownDate nvarchar(20) NULL,
    RespGroup nvarchar(20) NULL,
    MesState nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyUser nvarchar(50) NULL,
    ModifyDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE MO_DemandPlan (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    OpSeq nvarchar(20) NULL,
    OPCode nvarchar(50) NULL,
    OPName nvarchar(200) NULL,
    StartDate datetime NULL,
    DueDate datetime NULL,
    SAPWcenter nvarchar(20) NULL,
    SAPMacType nvarchar(20) NULL,
    LinkType nvarchar(20) NULL,
    DispatcherUser nvarchar(20) NULL,
    ConCode nvarchar(20) NULL
)
GO

CREATE TABLE MO_ReportOrder (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cSAPWcCode nvarchar(20) NULL,
    RptQty decimal(18, 3) NULL,
    dRptTime datetime NULL
)
GO

CREATE TABLE BD_UpkeepPlan (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MacCode nvarchar(50) NULL,
    StateNo nvarchar(50) NULL,
    State nvarchar(10) NULL,
    Complated nvarchar(10) NULL,
    StartDateTime datetime NULL,
    EndDateTime datetime NULL,
    CreateName nvarchar(50) NULL,
    CreateTime datetime NULL
)
GO

CREATE TABLE BD_Machine (
    MacCode nvarchar(50) NOT NULL PRIMARY KEY,
    MacName nvarchar(100) NULL,
    SAPWcCode nvarchar(20) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 设备日历：白班/夜班/加班班次
CREATE TABLE BD_MacCalendar (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cMacCode nvarchar(50) NULL,
    cCalDate nvarchar(20) NULL,
    cDShiftCode nvarchar(20) NULL,
    cNShiftCode nvarchar(20) NULL,
    cKShiftCode nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE Inspection_History (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    cInvCode nvarchar(50) NULL,
    cSealNo nvarchar(50) NULL,
    cInspectionTime datetime NULL,
    cInspectResult nvarchar(20) NULL
)
GO

CREATE TABLE MO_ROUTE (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    HEADGUID nvarchar(50) NULL,
    MoCodeOpSeq nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    OpSeq nvarchar(20) NULL,
    SAPWcenter nvarchar(20) NULL,
    SAPMacType nvarchar(20) NULL,
    OpWERK nvarchar(20) NULL,
    ConCode nvarchar(20) NULL,
    OpCode nvarchar(50) NULL,
    OpName nvarchar(200) NULL,
    OpText nvarchar(2000) NULL,
    LinkType nvarchar(20) NULL,
    SingleHours_m decimal(18, 3) NULL,
    RespGroup nvarchar(20) NULL,
    cDefine1 nvarchar(50) NULL,
    LinkHours_m decimal(18, 3) NULL,
    OutSourceUnit nvarchar(50) NULL,
    BaseQtyN decimal(18, 3) NULL,
    ReworkQuota decimal(18, 3) NULL,
    RejectCode nvarchar(20) NULL,
    PrepareHours_m decimal(18, 3) NULL,
    BaseQtyD decimal(18, 3) NULL,
    OpQty decimal(18, 3) NULL,
    RepQty decimal(18, 3) NULL,
    OriginalQuota decimal(18, 3) NULL,
    DispatcherUser nvarchar(20) NULL,
    ScrapQty decimal(18, 3) NULL,
    ReworkQty decimal(18, 3) NULL,
    DelLogo nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyUser nvarchar(50) NULL,
    ModifyDate datetime NULL,
    cCmpCode nvarchar(20) NULL,
    SRMCode nvarchar(50) NULL,
    SRMName nvarchar(200) NULL,
    PuRequestCode nvarchar(50) NULL,
    PuReauestOpSeq nvarchar(20) NULL
)
GO

CREATE TABLE MO_BOM (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    ROUTEGUID nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    MoCodeOpSeq nvarchar(50) NULL,
    OpSeq nvarchar(20) NULL,
    MoResCode nvarchar(50) NULL,
    MoResSeq nvarchar(20) NULL,
    cInvCodes nvarchar(50) NULL,
    cInvNames nvarchar(200) NULL,
    SOBKZ nvarchar(20) NULL,
    InvQty decimal(18, 3) NULL,
    InvUnit nvarchar(20) NULL,
    InvWERKS nvarchar(20) NULL,
    InvWhCode nvarchar(20) NULL,
    DUMPS nvarchar(20) NULL,
    SCHGT nvarchar(20) NULL,
    DelLogo nvarchar(20) NULL,
    OutOverLogo nvarchar(20) NULL,
    FeedingQty decimal(18, 3) NULL,
    RecoilLogo nvarchar(20) NULL,
    MobileType nvarchar(20) NULL,
    AUFST nvarchar(20) NULL,
    AUFWG nvarchar(20) NULL,
    BAUST nvarchar(20) NULL,
    BAUWG nvarchar(20) NULL,
    cLogoPLK nvarchar(20) NULL,
    cMessLog nvarchar(200) NULL,
    LogGroup nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyUser nvarchar(50) NULL,
    ModifyDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE MO_WorkOrder_BOM (
    Guid nvarchar(50) NOT NULL PRIMARY KEY,
    BomGuid nvarchar(50) NULL,
    WOCode nvarchar(50) NULL,
    cMESCode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    OPSeq nvarchar(20) NULL,
    cInvCode nvarchar(50) NULL,
    cInvName nvarchar(200) NULL,
    cState nvarchar(20) NULL,
    Qty decimal(18, 3) NULL,
    IssQty decimal(18, 3) NULL,
    OnReadyQty decimal(18, 3) NULL,
    DepotPickQty decimal(18, 3) NULL,
    Unit nvarchar(20) NULL,
    IsPaint nvarchar(20) NULL,
    MoResCode nvarchar(50) NULL,
    MoResSeq nvarchar(20) NULL,
    DUMPS nvarchar(20) NULL,
    SCHGT nvarchar(20) NULL,
    RecoilLogo nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    ModifyUser nvarchar(50) NULL,
    ModifyDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE MO_StopOrderHis (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    cMESCode nvarchar(50) NULL,
    cStopStates nvarchar(20) NULL,
    cStopPsn nvarchar(50) NULL,
    cStopDate datetime NULL,
    cStopWhy nvarchar(200) NULL,
    cOpenPsn nvarchar(50) NULL,
    cOpenDate datetime NULL,
    cOrderGUID nvarchar(50) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE MO_OrderAnalyse (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    MoType nvarchar(20) NULL,
    Qty decimal(18, 3) NULL,
    StartDate datetime NULL,
    DueDate datetime NULL,
    DWERK nvarchar(20) NULL,
    PWERK nvarchar(20) NULL,
    SoCode nvarchar(50) NULL,
    SoSortSeq nvarchar(20) NULL
)
GO

CREATE TABLE T_OrderAbnormity (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    EndDate datetime NULL
)
GO

CREATE TABLE MO_SyncError (
    AutoID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    GUID nvarchar(50) NULL,
    [type] nvarchar(50) NULL,
    Identification nvarchar(50) NULL,
    ErrowText nvarchar(2000) NULL,
    MoCode nvarchar(50) NULL,
    OpSeq nvarchar(20) NULL,
    cInvCode nvarchar(50) NULL,
    cInvName nvarchar(200) NULL,
    BusinessType nvarchar(20) NULL,
    Num int NULL,
    LastDate datetime NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE SAP_WorkCenter (
    SAPWcCode nvarchar(20) NOT NULL PRIMARY KEY,
    SAPWERK nvarchar(20) NULL,
    BusinessCode nvarchar(20) NULL,
    DispatcherUser nvarchar(20) NULL,
    WorkshopCode nvarchar(20) NULL,
    cDepCode nvarchar(20) NULL,
    SAPMachineCode nvarchar(20) NULL
)
GO

CREATE TABLE BD_WorkCenter (
    SAPWcCode nvarchar(20) NOT NULL PRIMARY KEY,
    SAPMachineCode nvarchar(20) NULL,
    MESWcCode nvarchar(20) NULL
)
GO

CREATE TABLE Material_Maindata (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MaterialCode nvarchar(50) NULL,
    MaterialName nvarchar(200) NULL,
    MaterialType nvarchar(20) NULL,
    Unit nvarchar(20) NULL,
    MaterialGroup nvarchar(20) NULL,
    MaterialGroupN nvarchar(200) NULL,
    LogGroup nvarchar(20) NULL,
    InvWhCode nvarchar(20) NULL,
    Dispatcher nvarchar(20) NULL,
    SNPF nvarchar(20) NULL,
    Importance nvarchar(20) NULL,
    GrossWeight decimal(18, 3) NULL,
    NetWeight decimal(18, 3) NULL,
    PLMCode nvarchar(20) NULL,
    RoundingV decimal(18, 3) NULL,
    Dimension nvarchar(200) NULL,
    OMaterialCode nvarchar(50) NULL,
    StoragePosition nvarchar(20) NULL,
    Plant nvarchar(20) NULL,
    PurchasGroup nvarchar(20) NULL,
    MinBatch decimal(18, 3) NULL,
    PurchaseType nvarchar(20) NULL,
    SPType nvarchar(20) NULL,
    RecoilLogo nvarchar(20) NULL,
    PlantProdTime decimal(18, 3) NULL,
    PlanDeliveryT decimal(18, 3) NULL,
    SafetyStock decimal(18, 3) NULL,
    StorageHandleT decimal(18, 3) NULL,
    BuyUnit nvarchar(20) NULL,
    Denominator decimal(18, 3) NULL,
    Molecule decimal(18, 3) NULL,
    isTracelogo nvarchar(20) NULL,
    cDefine2 nvarchar(50) NULL,
    cDefine3 nvarchar(50) NULL,
    cDefine4 nvarchar(50) NULL,
    cDefine5 nvarchar(50) NULL,
    cDefine6 nvarchar(50) NULL,
    cDefine7 nvarchar(50) NULL,
    cDefine8 nvarchar(50) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyUser nvarchar(50) NULL,
    ModifyDate datetime NULL,
    cCorpCode nvarchar(20) NULL,
    bDel nvarchar(20) NULL,
    cDelPsn nvarchar(50) NULL,
    dDelTime datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 领料单
CREATE TABLE DepotPicking (
    DepotPickingCode nvarchar(50) NOT NULL PRIMARY KEY,
    LogGroup nvarchar(20) NULL,
    PrintName nvarchar(200) NULL,
    DepotPickState nvarchar(20) NULL,
    InvalidLogo nvarchar(20) NULL,
    DelDate datetime NULL,
    DelPsn nvarchar(50) NULL,
    ReadyTime decimal(18, 3) NULL,
    CreatDate datetime NULL,
    SetOutTime datetime NULL,
    pushMaDate datetime NULL,
    DPushTime decimal(18, 3) NULL,
    identifying nvarchar(20) NULL
)
GO

CREATE TABLE DepotPickingItem (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    DepotPickingCode nvarchar(50) NULL,
    DepotPickingItem nvarchar(20) NULL,
    LogGroup nvarchar(20) NULL,
    WOCode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    MoResCode nvarchar(50) NULL,
    MoResSeq nvarchar(20) NULL,
    Qty decimal(18, 3) NULL,
    Quantity decimal(18, 3) NULL,
    InvWhCode nvarchar(20) NULL,
    BurdenFinishLogo nvarchar(20) NULL
)
GO

CREATE TABLE T_PaintVoucherdtl (
    AutoID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PaintCode nvarchar(50) NULL,
    bomguid nvarchar(50) NULL,
    WOCode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    MoResCode nvarchar(50) NULL,
    MoResSeq nvarchar(20) NULL,
    FeedQty decimal(18, 3) NULL,
    IssQty decimal(18, 3) NULL
)
GO

CREATE TABLE PickBackItem (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    PickBackCode nvarchar(50) NULL,
    PickMoCode nvarchar(50) NULL,
    PickMoResCode nvarchar(50) NULL,
    PickMoResSeq nvarchar(20) NULL,
    BackMoCode nvarchar(50) NULL,
    BackMoResCode nvarchar(50) NULL,
    BackMoResSeq nvarchar(20) NULL,
    Qty decimal(18, 3) NULL,
    bDel nvarchar(20) NULL
)
GO

CREATE TABLE Cancelling_Inspection (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cInspecCode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    WOCode nvarchar(50) NULL,
    cType nvarchar(20) NULL,
    OpSeq nvarchar(20) NULL,
    SpecialPsn nvarchar(50) NULL,
    CreatePsn nvarchar(50) NULL,
    CreateDate datetime NULL,
    SpecDispPsn nvarchar(50) NULL,
    SpecDispDate datetime NULL,
    cState nvarchar(20) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE Cancelling_Inspection_Detail (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cInspecCode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    OpSeq nvarchar(20) NULL,
    cInvCodes nvarchar(50) NULL,
    MoResCode nvarchar(50) NULL,
    MoResSeq nvarchar(20) NULL,
    Qty decimal(18, 3) NULL,
    OKNum decimal(18, 3) NULL,
    NGNum decimal(18, 3) NULL,
    PrintNum decimal(18, 3) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE MessageInfo (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cCmpCode nvarchar(20) NULL,
    Status nvarchar(20) NULL,
    CommenterID nvarchar(50) NULL,
    Commenter nvarchar(50) NULL,
    MessagedPersonID nvarchar(50) NULL,
    MessagedPerson nvarchar(50) NULL,
    [Type] nvarchar(20) NULL,
    MessageShort nvarchar(200) NULL,
    Message nvarchar(2000) NULL,
    MessageTime datetime NULL,
    Department nvarchar(200) NULL
)
GO

CREATE TABLE BD_Person (
    PersonCode nvarchar(50) NOT NULL PRIMARY KEY,
    PersonName nvarchar(50) NULL,
    PerJobs nvarchar(20) NULL,
    PerDepName nvarchar(200) NULL,
    PerDepCode nvarchar(20) NULL,
    PerState nvarchar(20) NULL,
    PerAbilityNum decimal(18, 3) NULL,
    TeamCode nvarchar(20) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE BD_WorkCenter_CheckPerson (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MESWcCode nvarchar(20) NULL,
    cType nvarchar(20) NULL,
    PersonCode nvarchar(50) NULL,
    Special nvarchar(20) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE PickUpDemand (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    ProOrder nvarchar(50) NULL,
    cFlag nvarchar(20) NULL,
    cMess nvarchar(2000) NULL,
    LastDate datetime NULL
)
GO

CREATE TABLE TeamDayPlan (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    SalesCode nvarchar(50) NULL,
    RowNum nvarchar(20) NULL,
    ClientName nvarchar(200) NULL,
    ConfSpec nvarchar(2000) NULL,
    SAPDelivery nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyUser nvarchar(50) NULL,
    ModifyDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 工厂日历：IfWorking 1 工作日，0 休息日
CREATE TABLE BD_IfWorking (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    IfWorking int NULL,
    CalDate nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- Windchill同步异常
CREATE TABLE WC_Sync_ErrMsg (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    WCType nvarchar(20) NULL,
    cInvCode nvarchar(50) NULL,
    SoCode nvarchar(50) NULL,
    SoSortSeq nvarchar(20) NULL,
    Loge nvarchar(20) NULL,
    ErrText nvarchar(2000) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 工单的NC程序（Windchill）
CREATE TABLE WC_Machine (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    cInvCode nvarchar(50) NULL,
    SoCode nvarchar(50) NULL,
    SoSortSeq nvarchar(20) NULL,
    OPSeq nvarchar(20) NULL,
    FileType nvarchar(20) NULL,
    [FileName] nvarchar(200) NULL,
    StoragePath nvarchar(2000) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 工单图纸（Windchill）
CREATE TABLE WC_Drawing (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    cInvCode nvarchar(50) NULL,
    DrawingType nvarchar(50) NULL,
    DrawingCode nvarchar(50) NULL,
    Version nvarchar(20) NULL,
    StoragePath nvarchar(2000) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 检验模型（Windchill）
CREATE TABLE BD_TestModel (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    SAP_MATERIAL_NUMBER nvarchar(50) NULL,
    PROCEDURE_LINE_NUMBER nvarchar(20) NULL,
    SALE_ORDER_NUMBER nvarchar(50) NULL,
    SALE_ORDER_LINE_NUMBER nvarchar(20) NULL,
    PROCEDURE_NAME nvarchar(200) NULL,
    INSPECTION_METHOD nvarchar(200) NULL,
    INSPECTION_FREQUENCY_NUMBER nvarchar(20) NULL,
    INSPECTION_SAMPLING_RATE nvarchar(20) NULL,
    INSPECTION_SAMPLING_MINIMUM_AMOUNT nvarchar(20) NULL,
    INSPECTION_CONTENT nvarchar(2000) NULL,
    INSPECTION_MODE nvarchar(200) NULL,
    INSPECTION_CATEGORY_NUMBER nvarchar(50) NULL,
    INSPECTION_DRAWING nvarchar(50) NULL,
    INSPECTION_UNIT nvarchar(20) NULL,
    INSPECTION_STANDARD_VALUE nvarchar(50) NULL,
    INSPECTION_UPPER_LIMIT nvarchar(50) NULL,
    INSPECTION_LOWER_LIMIT nvarchar(50) NULL,
    ArraySeq nvarchar(20) NULL,
    Importance nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 钢印号追溯：部件(cInvCode, cSealNo)装配的子件(InvCode)及其钢印号(BomcSealNo)
CREATE TABLE SealNo_Trace (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cInvCode nvarchar(50) NULL,
    cInvName nvarchar(200) NULL,
    cSealNo nvarchar(50) NULL,
    InvCode nvarchar(50) NULL,
    InvName nvarchar(200) NULL,
    BomcSealNo nvarchar(50) NULL
)
GO

-- 标签打印（条码）：MoCode为标签所属生产订单
CREATE TABLE T_LabPrint (
    cBarCode nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    IsInWh int NULL,
    dInWhDate datetime NULL,
    InWhQty decimal(18, 3) NULL,
    cInWhVoucherNo nvarchar(50) NULL,
    cInWhYears nvarchar(20) NULL
)
GO

-- 物料主数据修改历史
CREATE TABLE Material_Maindata_History (
    GUID nvarchar(50) NULL,
    cType nvarchar(20) NULL,
    MaterialCode nvarchar(50) NULL,
    MaterialName nvarchar(200) NULL,
    MaterialType nvarchar(20) NULL,
    Unit nvarchar(20) NULL,
    MaterialGroup nvarchar(20) NULL,
    MaterialGroupN nvarchar(200) NULL,
    LogGroup nvarchar(20) NULL,
    InvWhCode nvarchar(20) NULL,
    Dispatcher nvarchar(20) NULL,
    SNPF nvarchar(20) NULL,
    Importance nvarchar(20) NULL,
    GrossWeight decimal(18, 3) NULL,
    NetWeight decimal(18, 3) NULL,
    PLMCode nvarchar(20) NULL,
    RoundingV decimal(18, 3) NULL,
    Dimension nvarchar(200) NULL,
    OMaterialCode nvarchar(50) NULL,
    StoragePosition nvarchar(20) NULL,
    Plant nvarchar(20) NULL,
    PurchasGroup nvarchar(20) NULL,
    MinBatch decimal(18, 3) NULL,
    PurchaseType nvarchar(20) NULL,
    SPType nvarchar(20) NULL,
    RecoilLogo nvarchar(20) NULL,
    PlantProdTime decimal(18, 3) NULL,
    PlanDeliveryT decimal(18, 3) NULL,
    SafetyStock decimal(18, 3) NULL,
    StorageHandleT decimal(18, 3) NULL,
    BuyUnit nvarchar(20) NULL,
    Denominator decimal(18, 3) NULL,
    Molecule decimal(18, 3) NULL,
    isTracelogo nvarchar(20) NULL,
    cDefine2 nvarchar(50) NULL,
    cDefine3 nvarchar(50) NULL,
    cDefine4 nvarchar(50) NULL,
    cDefine5 nvarchar(50) NULL,
    cDefine6 nvarchar(50) NULL,
    cDefine7 nvarchar(50) NULL,
    cDefine8 nvarchar(50) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyUser nvarchar(50) NULL,
    ModifyDate datetime NULL,
    cCorpCode nvarchar(20) NULL,
    bDel nvarchar(20) NULL,
    cDelPsn nvarchar(50) NULL,
    dDelTime datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 人员考勤（OA）
CREATE TABLE BD_Attendance (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WorkCode nvarchar(50) NULL,
    Form nvarchar(20) NULL,
    IsFull nvarchar(20) NULL,
    StartDate nvarchar(20) NULL,
    StartTime nvarchar(20) NULL,
    EndDate nvarchar(20) NULL,
    EndTime nvarchar(20) NULL,
    cCrePsnCode nvarchar(50) NULL,
    cCreDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 班次：上午/下午/夜班/加班起止时间（HH:mm），NextLogo=1为次日
CREATE TABLE BD_Shift (
    cShiftCode nvarchar(20) NOT NULL PRIMARY KEY,
    AMST nvarchar(20) NULL,
    AMED nvarchar(20) NULL,
    PMST nvarchar(20) NULL,
    PMED nvarchar(20) NULL,
    NTST nvarchar(20) NULL,
    NTED nvarchar(20) NULL,
    OVST nvarchar(20) NULL,
    OVED nvarchar(20) NULL,
    AMNextLogo nvarchar(20) NULL,
    PMNextLogo nvarchar(20) NULL,
    NTNextLogo nvarchar(20) NULL,
    OVNextLogo nvarchar(20) NULL,
    WkHours decimal(18, 3) NULL
)
GO

CREATE TABLE BD_PersonCalendar (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cTeamCode nvarchar(50) NULL,
    cPersonCode nvarchar(50) NULL,
    cCalDate nvarchar(20) NULL,
    cDShiftCode nvarchar(20) NULL,
    cNShiftCode nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE BD_WCCalendar (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    CalDate nvarchar(20) NULL,
    WorkCenter nvarchar(20) NULL,
    ifWorking nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyUser nvarchar(50) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE BD_MachineState (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MacCode nvarchar(50) NULL,
    StartDate datetime NULL,
    StartTime nvarchar(20) NULL,
    StopDate datetime NULL,
    StopTime nvarchar(20) NULL
)
GO

CREATE TABLE BD_MachineState_dtl (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    StateGUID nvarchar(50) NULL,
    cMacCode nvarchar(50) NULL,
    cMacName nvarchar(200) NULL,
    StartDate nvarchar(20) NULL,
    StartTime nvarchar(20) NULL,
    StopDate nvarchar(20) NULL,
    StopTime nvarchar(20) NULL,
    WkHours decimal(18, 3) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE BD_ROUTE (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    PerDepCode nvarchar(20) NULL,
    MaterialCode nvarchar(50) NULL,
    OpSeq nvarchar(20) NULL,
    MaterialFactory nvarchar(20) NULL,
    WorkCenter nvarchar(20) NULL,
    Equipment nvarchar(20) NULL,
    ProcessFactory nvarchar(20) NULL,
    ControlCode nvarchar(20) NULL,
    TextCode nvarchar(20) NULL,
    TextCodeName nvarchar(200) NULL,
    ProcessContent nvarchar(2000) NULL,
    LinkWay nvarchar(20) NULL,
    aProductionHours decimal(18, 3) NULL,
    LinkTime decimal(18, 3) NULL,
    UnitOfPricing nvarchar(20) NULL,
    Denominator decimal(18, 3) NULL,
    Molecule decimal(18, 3) NULL,
    ProcessQty decimal(18, 3) NULL,
    OriginalQuota decimal(18, 3) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 不合格品报告单
CREATE TABLE NGProductReport (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    NGCode nvarchar(50) NULL,
    OACode nvarchar(50) NULL,
    MoCode nvarchar(50) NULL,
    MaterialCode nvarchar(50) NULL,
    NGQty decimal(18, 3) NULL,
    NGItem nvarchar(200) NULL,
    Operator nvarchar(50) NULL,
    DutyDepartment nvarchar(20) NULL,
    DisposeOpinion nvarchar(200) NULL,
    DisposeOpinionDate datetime NULL,
    DisposeType nvarchar(20) NULL,
    StockTransferFlag nvarchar(20) NULL,
    StockTransfer nvarchar(50) NULL,
    WMSDisposeDate datetime NULL
)
GO

-- 生产异常提报单（MaterialCode、NGQty只在NGProductReport中）
CREATE TABLE T_ProErrSubmit (
    SubmitCode nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    MaterialName nvarchar(200) NULL,
    cState nvarchar(20) NULL,
    OverUser nvarchar(50) NULL,
    OverTime datetime NULL
)
GO

CREATE TABLE T_ProErrSubmitDtl (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    SubmitCode nvarchar(50) NULL,
    cState nvarchar(20) NULL,
    SolveWay nvarchar(200) NULL,
    SolveTime datetime NULL,
    SolveUser nvarchar(50) NULL,
    SolveMemo nvarchar(2000) NULL,
    cDefine1 nvarchar(200) NULL,
    OverUser nvarchar(50) NULL,
    OverTime datetime NULL
)
GO

-- 检验不合格单
CREATE TABLE T_NGVoucher (
    NGVoucherCode nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    MaterialName nvarchar(200) NULL,
    cState nvarchar(20) NULL,
    SolveWay nvarchar(200) NULL,
    SolveTime datetime NULL,
    SolveUser nvarchar(50) NULL,
    SolveMemo nvarchar(2000) NULL,
    cDefine1 nvarchar(200) NULL
)
GO

-- 计划外订单
CREATE TABLE MO_PlanOut_PlanOrder (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    OutMoCode nvarchar(50) NULL,
    [STATUS] nvarchar(20) NULL,
    [Type] nvarchar(20) NULL,
    cInvCode nvarchar(50) NULL,
    cInvName nvarchar(200) NULL,
    Qty decimal(18, 3) NULL,
    cUnit nvarchar(20) NULL,
    MrpConUser nvarchar(20) NULL,
    StartDate datetime NULL,
    EndDate datetime NULL,
    cDefine1 nvarchar(50) NULL,
    cDefine2 nvarchar(50) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

CREATE TABLE UA_SYS_USERROLE (
    USER_NO nvarchar(50) NULL,
    ROLE_NO nvarchar(50) NULL
)
GO

-- SAP计划订单（字段同SAP）
CREATE TABLE MO_PlanOrder (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    PLNUM nvarchar(50) NULL,
    MATNR nvarchar(50) NULL,
    PLWRK nvarchar(20) NULL,
    GSMNG decimal(18, 3) NULL,
    MEINS nvarchar(20) NULL,
    PSTTR nvarchar(20) NULL,
    PEDTR nvarchar(20) NULL,
    DISPO nvarchar(20) NULL,
    KDAUF nvarchar(50) NULL,
    KDPOS nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- SAP发货通知单（字段同SAP）
CREATE TABLE DeliveryNote (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    VBELN nvarchar(50) NULL,
    POSNR nvarchar(20) NULL,
    VGBEL nvarchar(50) NULL,
    VGPOS nvarchar(20) NULL,
    MATNR nvarchar(50) NULL,
    ARKTX nvarchar(200) NULL,
    LFIMG decimal(18, 3) NULL,
    VRKME nvarchar(20) NULL,
    WERKS nvarchar(20) NULL,
    LGORT nvarchar(20) NULL,
    NAME1 nvarchar(200) NULL,
    LFDAT nvarchar(20) NULL,
    CreateUser nvarchar(50) NULL,
    CreateDate datetime NULL,
    ModifyDate datetime NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 领料单过账明细
CREATE TABLE DepotPicking_Inputdetil (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    DepotPickingCode nvarchar(50) NULL,
    DepotPickingItem nvarchar(20) NULL,
    MaterialCode nvarchar(50) NULL,
    Quantity decimal(18, 3) NULL,
    onlyloge nvarchar(50) NULL,
    CreateDate datetime NULL,
    LogGroup nvarchar(20) NULL,
    cCmpCode nvarchar(20) NULL
)
GO

-- 油漆清单
CREATE TABLE T_PaintVoucher (
    PaintCode nvarchar(50) NOT NULL PRIMARY KEY,
    DepotPickState nvarchar(20) NULL,
    PaintState nvarchar(20) NULL,
    InvalidLogo nvarchar(20) NULL,
    ReadyTime decimal(18, 3) NULL,
    CreateDate datetime NULL,
    SetOutTime datetime NULL,
    PushTime decimal(18, 3) NULL
)
GO

-- 转储单明细
CREATE TABLE StockTransfer_Detail (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    TransferCode nvarchar(50) NULL,
    TransferItem nvarchar(20) NULL,
    cInvCode nvarchar(50) NULL,
    Quantity decimal(18, 3) NULL
)
GO

-- 转储完成明细
CREATE TABLE StockTransfer_Inputdetil (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    TransferCode nvarchar(50) NULL,
    TransferItem nvarchar(20) NULL,
    cInvCode nvarchar(50) NULL,
    OnlyLogo nvarchar(50) NULL,
    Quantity decimal(18, 3) NULL
)
GO

CREATE VIEW V_Work_Translation AS
SELECT WOCode, MoCode, OpSeq, cType, cState, Dispatcher, Qty, RptQty, DueDate FROM MO_WorkOrder
GO

CREATE VIEW v_Special_Inspection_History AS
SELECT WOCode, cInspectionTime, cInspectResult FROM Inspection_History
GO

CREATE VIEW v_Special_Inspection AS
SELECT DISTINCT WOCode FROM Inspection_History
GO

-- 设备日历（含白班/夜班/加班三个班次的时间）
CREATE VIEW v_BD_MacCalendar AS
SELECT c.cMacCode, c.cCalDate, c.cDShiftCode, c.cNShiftCode, c.cKShiftCode,
    ISNULL(s1.WkHours, 0) + ISNULL(s2.WkHours, 0) + ISNULL(s3.WkHours, 0) AS WkHours,
    s1.AMST AS AMST1,
    s1.AMED AS AMED1,
    s1.PMST AS PMST1,
    s1.PMED AS PMED1,
    s1.NTST AS NTST1,
    s1.NTED AS NTED1,
    s1.OVST AS OVST1,
    s1.OVED AS OVED1,
    s1.AMNextLogo AS AMNextLogo1,
    s1.PMNextLogo AS PMNextLogo1,
    s1.NTNextLogo AS NTNextLogo1,
    s1.OVNextLogo AS OVNextLogo1,
    s1.WkHours AS WkHours1,
    s2.AMST AS AMST2,
    s2.AMED AS AMED2,
    s2.PMST AS PMST2,
    s2.PMED AS PMED2,
    s2.NTST AS NTST2,
    s2.NTED AS NTED2,
    s2.OVST AS OVST2,
    s2.OVED AS OVED2,
    s2.AMNextLogo AS AMNextLogo2,
    s2.PMNextLogo AS PMNextLogo2,
    s2.NTNextLogo AS NTNextLogo2,
    s2.OVNextLogo AS OVNextLogo2,
    s2.WkHours AS WkHours2,
    s3.AMST AS AMST3,
    s3.AMED AS AMED3,
    s3.PMST AS PMST3,
    s3.PMED AS PMED3,
    s3.NTST AS NTST3,
    s3.NTED AS NTED3,
    s3.OVST AS OVST3,
    s3.OVED AS OVED3,
    s3.AMNextLogo AS AMNextLogo3,
    s3.PMNextLogo AS PMNextLogo3,
    s3.NTNextLogo AS NTNextLogo3,
    s3.OVNextLogo AS OVNextLogo3,
    s3.WkHours AS WkHours3
FROM BD_MacCalendar AS c
LEFT JOIN BD_Shift AS s1 ON s1.cShiftCode = c.cDShiftCode
LEFT JOIN BD_Shift AS s2 ON s2.cShiftCode = c.cNShiftCode
LEFT JOIN BD_Shift AS s3 ON s3.cShiftCode = c.cKShiftCode
GO

-- 工作中心（SAP）每日设备工时
CREATE VIEW v_BD_MacCalendarS AS
SELECT m.SAPWcCode, c.cCalDate, SUM(c.WkHours) AS SumHour
FROM v_BD_MacCalendar AS c INNER JOIN BD_Machine AS m ON m.MacCode = c.cMacCode
GROUP BY m.SAPWcCode, c.cCalDate
GO

-- 检验不合格单（机加）
CREATE VIEW v_NGVoucher_JJ AS
SELECT NGVoucherCode, WOCode, MaterialName FROM T_NGVoucher
GO

-- 机加生产订单按时交付率（按调度员）：订单完工（工单最晚完成时间）不晚于订单完工日期
CREATE VIEW V_OrderOnTimeDeliveryRate AS
SELECT mh.DispatcherUser, COUNT(*) AS OrderQty,
    SUM(CASE WHEN mh.EndDate >= mw.dETime THEN 1 ELSE 0 END) AS OnTimeQty,
    CAST(CAST(SUM(CASE WHEN mh.EndDate >= mw.dETime THEN 1 ELSE 0 END) AS DECIMAL(18,2)) / COUNT(*) AS DECIMAL(18,2)) AS OnTimeRate
FROM MO_HEAD AS mh
INNER JOIN (SELECT MoCode, MAX(dETime) AS dETime FROM MO_WorkOrder WHERE cType = 'JJ' GROUP BY MoCode) AS mw ON mw.MoCode = mh.MoCode
WHERE mh.[Type] = 'JJ' AND DATEDIFF(QQ, mh.EndDate, GETDATE()) = 0
GROUP BY mh.DispatcherUser
GO

CREATE VIEW v_SealNo_Trace AS
SELECT GUID, cInvCode, cInvName, cSealNo, InvCode, InvName, BomcSealNo FROM SealNo_Trace
GO
