/*
 * Tests DbOperate against a fresh encrypted SQLite file per test and against its unconnected
 * default, and tests the failure report from ConvertDatabase.CreateSQLiteDatabase. NewSQLite
 * writes an empty file first, because connecting to a missing path fails and creates nothing.
 * Failures show up as 0, "0" or an empty DataSet together with an entry in db.log, not as
 * exceptions, so tests check those values and the log text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Returns the folder through out so tests can read db.log and the database file
        /// afterwards.
        /// </summary>
        private static DbOperate NewSQLite(out string dir)
        {
            dir = TestDir.New();
            string path = Path.Combine(dir, "data.db");
            // The empty file has to exist beforehand; InitConnectionSQLite on a missing path
            // leaves the connection failed.
            File.WriteAllBytes(path, new byte[0]);
            var db = new DbOperate();
            // The second argument becomes CurrentDBNameFlag and the third is the log path.
            db.InitConnectionSQLite(path, "test", Path.Combine(dir, "db.log"));
            return db;
        }

        [Fact]
        public void SQLite_ExecutesScalarsAndSelects()
        {
            string dir;
            DbOperate db = NewSQLite(out dir);
            Assert.True(db.IsSqliteConneSuccess);
            Assert.Equal(DbType.SQLite, db.CurrentDbType);
            Assert.Equal("test", db.CurrentDBNameFlag);

            // CREATE TABLE affects no rows, so it returns 0, the same value a failing statement
            // gives; 0 alone does not signal an error.
            Assert.Equal(0, db.ExecuteSQL("CREATE TABLE Plank (Id INTEGER PRIMARY KEY, Name TEXT, Width REAL)"));
            // Two single-row inserts run as a list give 2.
            Assert.Equal(2, db.ExecuteSQL(new List<string>
            {
                "INSERT INTO Plank (Name, Width) VALUES ('side', 560)",
                "INSERT INTO Plank (Name, Width) VALUES ('top', 600)"
            }));
            Assert.Equal("2", db.ScalarSQL("SELECT COUNT(*) FROM Plank"));
            // A query that matches no row gives "0", the same value an error gives.
            Assert.Equal("0", db.ScalarSQL("SELECT Name FROM Plank WHERE Id = 99"));
            DataSet ds = db.SelectSQL("SELECT Name, Width FROM Plank ORDER BY Width");
            Assert.Equal("side", ds.Tables[0].Rows[0]["Name"]);
            // The REAL column comes back as a double.
            Assert.Equal(600.0, ds.Tables[0].Rows[1]["Width"]);

            // The file is encrypted: without the password it cannot be read.
            Assert.DoesNotContain("SQLite format 3", File.ReadAllText(Path.Combine(dir, "data.db")));
        }

        [Fact]
        public void SQLite_TransactionCommitsOrRollsBackAsAWhole()
        {
            string dir;
            DbOperate db = NewSQLite(out dir);
            db.ExecuteSQL("CREATE TABLE T (V INTEGER NOT NULL);");
            // The blank entry adds nothing, so three inserts give 3.
            Assert.Equal(3, db.ExecuteTransSQL(new ArrayList { "INSERT INTO T VALUES (1);", "INSERT INTO T VALUES (2);", " ", "INSERT INTO T VALUES (3);" }));
            Assert.Equal("3", db.ScalarSQL("SELECT COUNT(*) FROM T"));

            // The NOT NULL violation in the second statement undoes the first as well: the result
            // is 0, the count stays 3 and the failed SQL is logged.
            Assert.Equal(0, db.ExecuteTransSQL(new ArrayList { "INSERT INTO T VALUES (4);", "INSERT INTO T VALUES (NULL);" }));
            Assert.Equal("3", db.ScalarSQL("SELECT COUNT(*) FROM T"));
            Assert.Contains("sql语句：", File.ReadAllText(Path.Combine(dir, "db.log")));
        }

        [Fact]
        public void SQLite_ErrorsGiveZeroAndALogEntry()
        {
            string dir;
            DbOperate db = NewSQLite(out dir);
            Assert.Equal(0, db.ExecuteSQL("NOT SQL"));
            Assert.Contains("NOT SQL", File.ReadAllText(Path.Combine(dir, "db.log")));
            Assert.Equal("0", db.ScalarSQL("SELECT * FROM Missing"));
            // A failing select gives a DataSet with no tables.
            Assert.Empty(db.SelectSQL("SELECT * FROM Missing").Tables);

            // A list runs without a transaction: what ran before the failure stays.
            db.ExecuteSQL("CREATE TABLE T (V INTEGER)");
            // Without a transaction the first insert is kept even though the list as a whole
            // returns 0.
            Assert.Equal(0, db.ExecuteSQL(new List<string> { "INSERT INTO T VALUES (1)", "BAD" }));
            Assert.Equal("1", db.ScalarSQL("SELECT COUNT(*) FROM T"));

            var missing = new DbOperate();
            // An empty log path is accepted; the connection fails and no database file is created.
            missing.InitConnectionSQLite(Path.Combine(dir, "missing.db"), "m", "");
            Assert.False(missing.IsSqliteConneSuccess);
            Assert.Equal(0, missing.ExecuteSQL("CREATE TABLE X (V)"));
            Assert.False(File.Exists(Path.Combine(dir, "missing.db")));
        }

        [Fact]
        public void OleDb_NotConnectedPaths()
        {
            var db = new DbOperate();
            // A new DbOperate defaults to DbType.SQL and is not connected, so every call returns
            // its neutral value.
            Assert.Equal(DbType.SQL, db.CurrentDbType);
            Assert.False(db.IsSqlConneSuccess);
            Assert.Equal(0, db.ExecuteSQL("SELECT 1"));
            Assert.Equal(0, db.ExecuteSQL(new List<string> { "SELECT 1" }));
            Assert.Equal("0", db.ScalarSQL("SELECT 1"));
            Assert.Empty(db.SelectSQL("SELECT 1").Tables);
            Assert.Equal(0, db.ExecuteTransSQL(new ArrayList { "SELECT 1" }));
        }

        [Fact]
        public void CreateSQLiteDatabase_ReportsAnUnreachableServer()
        {
            string dir = TestDir.New();
            var reports = new List<string>();
            // Port 1 on the loopback address with a 3-second timeout makes the connection fail
            // quickly.
            bool result = ConvertDatabase.CreateSQLiteDatabase(
                "Data Source=127.0.0.1,1;Initial Catalog=Design;User ID=u;Password=p;Connect Timeout=3",
                Path.Combine(dir, "copy.db"), "pw",
                (done, success, percent) => { reports.Add(done + " " + success); return true; });
            Assert.False(result);
            // The callback fires once, with done true and success false, and no output file is
            // left behind.
            Assert.Equal(new[] { "True False" }, reports);
            Assert.False(File.Exists(Path.Combine(dir, "copy.db")));
        }
    }
}
