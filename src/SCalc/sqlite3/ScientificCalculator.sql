-- Schema of sqlite3/ScientificCalculator.sqlite3, the database SCalc opens relative to its working
-- directory. Rebuild the shipped file with:
--   rm -f ScientificCalculator.sqlite3 && sqlite3 ScientificCalculator.sqlite3 < ScientificCalculator.sql
-- The setting rows start empty so that the first start walks through the setup windows.
CREATE TABLE setting (
    no INTEGER PRIMARY KEY,
    settingName TEXT NOT NULL UNIQUE,
    value TEXT NOT NULL DEFAULT '',
    createUser TEXT NOT NULL DEFAULT '',
    createDateTime TEXT NOT NULL DEFAULT CURRENT_TIMESTAMP,
    updateUser TEXT,
    updateDateTime TEXT
);
INSERT INTO setting (settingName, value) VALUES
    ('userName', ''),
    ('language', ''),
    ('roundingMethod', ''),
    ('numOfRoundingDigits', ''),
    ('randomDigits', ''),
    ('expansion', 'false');

CREATE TABLE history (
    no INTEGER PRIMARY KEY,
    formula TEXT NOT NULL,
    answer TEXT NOT NULL,
    errorFlg INTEGER NOT NULL DEFAULT 0,
    calcDatetime TEXT NOT NULL,
    importantFlg INTEGER NOT NULL DEFAULT 0,
    deleteFlg INTEGER NOT NULL DEFAULT 0,
    createUser TEXT NOT NULL,
    createDateTime TEXT NOT NULL,
    updateUser TEXT,
    updateDateTime TEXT
);

CREATE TABLE searchHistory (
    no INTEGER PRIMARY KEY,
    searchFormula TEXT NOT NULL,
    searchAnswer TEXT NOT NULL,
    searchImportantCheck INTEGER NOT NULL DEFAULT 0,
    createUser TEXT NOT NULL,
    createDateTime TEXT NOT NULL,
    updateUser TEXT,
    updateDateTime TEXT
);

CREATE TABLE constant (
    No INTEGER PRIMARY KEY,
    ConstantName TEXT NOT NULL,
    ConstantValue TEXT NOT NULL,
    DeleteFlg INTEGER NOT NULL DEFAULT 0,
    CreateUser TEXT NOT NULL,
    CreateDateTime TEXT NOT NULL,
    UpdateUser TEXT,
    UpdateDateTime TEXT
);

CREATE TABLE custom (
    no INTEGER PRIMARY KEY,
    formulaName TEXT NOT NULL,
    formula TEXT NOT NULL,
    explanation TEXT NOT NULL,
    deleteFlg INTEGER NOT NULL DEFAULT 0,
    createUser TEXT NOT NULL,
    createDateTime TEXT NOT NULL,
    updateUser TEXT,
    updateDateTime TEXT
);
