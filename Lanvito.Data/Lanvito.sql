-- The Lanvito database, for SQLite: sqlite3 Lanvito.db < Lanvito.sql
-- Column types as the data mappers read them: INT (GetInt32), SMALLINT (GetInt16),
-- BIT (GetBoolean), DATETIME (GetDateTime, stored as 'yyyy-MM-dd HH:mm:ss'), TEXT.

CREATE TABLE CycleReports (
    [Key] TEXT PRIMARY KEY,
    MachineID INT,
    Station TEXT,
    StartTimestamp DATETIME,
    EndTimestamp DATETIME,
    CycleCount SMALLINT,
    DisinfectantCycleCount SMALLINT,
    OperatorID INT,
    PatientID INT,
    PhysicianID INT,
    ScopeID INT,
    SSGRatio TEXT
);

CREATE TABLE CycleReportLogRecords (
    CycleReportKey TEXT,
    LogRecordKey TEXT
);

-- RecordType holds the DeviceRecordTypes name; Program is set for event records, Data for
-- header records.
CREATE TABLE LogRecords (
    [Key] TEXT PRIMARY KEY,
    RecordType TEXT,
    IsAlarm BIT,
    LogNumber INT,
    MachineID INT,
    Station TEXT,
    [Text] TEXT,
    Program SMALLINT,
    Data TEXT,
    [Timestamp] DATETIME
);

CREATE TABLE ArchiveCycleReports (
    [Key] TEXT PRIMARY KEY,
    MachineID INT,
    Station TEXT,
    StartTimestamp DATETIME,
    EndTimestamp DATETIME,
    CycleCount SMALLINT,
    DisinfectantCycleCount SMALLINT,
    OperatorID INT,
    PatientID INT,
    PhysicianID INT,
    ScopeID INT,
    SSGRatio TEXT
);

CREATE TABLE ArchiveCycleReportLogRecords (
    CycleReportKey TEXT,
    LogRecordKey TEXT
);

CREATE TABLE ArchiveLogRecords (
    [Key] TEXT PRIMARY KEY,
    RecordType TEXT,
    IsAlarm BIT,
    LogNumber INT,
    MachineID INT,
    Station TEXT,
    [Text] TEXT,
    Program SMALLINT,
    Data TEXT,
    [Timestamp] DATETIME
);

-- One row: the admin password as PasswordVerifier stores it; empty until it is changed.
CREATE TABLE Admin (
    AdminKey TEXT
);
INSERT INTO Admin (AdminKey) VALUES ('');
