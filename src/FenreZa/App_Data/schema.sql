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
    Qty decimal(18, 3) NULL,
    RptQty decimal(18, 3) NULL,
    DueDate datetime NULL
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
