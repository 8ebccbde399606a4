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
    WOCode nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    OpSeq nvarchar(10) NULL,
    cType nvarchar(10) NULL,
    cState nvarchar(10) NULL,
    Dispatcher nvarchar(20) NULL,
    cSAPWcCode nvarchar(20) NULL,
    Qty decimal(18, 3) NULL,
    RptQty decimal(18, 3) NULL,
    DueDate datetime NULL,
    dETime datetime NULL
)
GO

CREATE TABLE MO_HEAD (
    MoCode nvarchar(50) NOT NULL PRIMARY KEY,
    [Type] nvarchar(10) NULL,
    DispatcherUser nvarchar(20) NULL,
    EndDate datetime NULL
)
GO

CREATE TABLE MO_DemandPlan (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    MoCode nvarchar(50) NULL,
    OpSeq nvarchar(10) NULL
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

-- 设备日历：WorkHour为设备当日工作小时
CREATE TABLE BD_MacCalendar (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    cMacCode nvarchar(50) NULL,
    cCalDate nvarchar(10) NULL,
    WorkHour decimal(18, 2) NULL
)
GO

CREATE TABLE Inspection_History (
    GUID nvarchar(50) NOT NULL PRIMARY KEY,
    WOCode nvarchar(50) NULL,
    cInspectionTime datetime NULL,
    cInspectResult nvarchar(10) NULL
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

-- 工作中心（SAP）每日设备工时
CREATE VIEW v_BD_MacCalendarS AS
SELECT m.SAPWcCode, c.cCalDate, SUM(c.WorkHour) AS SumHour
FROM BD_MacCalendar AS c INNER JOIN BD_Machine AS m ON m.MacCode = c.cMacCode
GROUP BY m.SAPWcCode, c.cCalDate
GO

-- 机加生产订单按时交付率（按调度员）：订单完工（工单最晚完成时间）不晚于订单完工日期
CREATE VIEW V_OrderOnTimeDeliveryRate AS
SELECT mh.DispatcherUser, COUNT(*) AS OrderQty,
    SUM(CASE WHEN mh.EndDate >= mw.dETime THEN 1 ELSE 0 END) AS OnTimeQty,
    CAST(SUM(CASE WHEN mh.EndDate >= mw.dETime THEN 1 ELSE 0 END) AS DECIMAL(18,2)) / COUNT(*) AS OnTimeRate
FROM MO_HEAD AS mh
INNER JOIN (SELECT MoCode, MAX(dETime) AS dETime FROM MO_WorkOrder WHERE cType = 'JJ' GROUP BY MoCode) AS mw ON mw.MoCode = mh.MoCode
WHERE mh.[Type] = 'JJ'
GROUP BY mh.DispatcherUser
GO
