-- The update log database: what the update service did and what failed.
-- Date is local time as text "yyyy-MM-dd HH:mm:ss.fffffff", so that text order is time order.
CREATE TABLE IF NOT EXISTS LogUpdate (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Date TEXT NOT NULL,
    ComponentId INTEGER,
    ComponentName TEXT,
    ReleaseId INTEGER,
    ReleaseVersion TEXT,
    InfoType TEXT
);
CREATE TABLE IF NOT EXISTS Error (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Date TEXT NOT NULL,
    ErrorType TEXT,
    Severity TEXT,
    Details TEXT,
    ComponentId INTEGER,
    ComponentName TEXT,
    ReleaseId INTEGER,
    ReleaseVersion TEXT
);
CREATE INDEX IF NOT EXISTS LogUpdateDate ON LogUpdate (Date);
CREATE INDEX IF NOT EXISTS ErrorDate ON Error (Date);
