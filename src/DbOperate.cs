/*
 * Wraps database access for three backends behind one object: OleDb for SQL Server or Oracle style
 * connection strings, OleDb for an Access file through Jet, and SQLite. One of the three Init
 * methods must be called first. It sets dbType, the name flag and the log path, stores a
 * connection string, then opens and closes a test connection and records the outcome in a
 * per-backend success flag. The dispatchers (ExecuteSQL, ScalarSQL, SelectSQL, ExecuteTransSQL)
 * route on dbType to the OleDb or SQLite variant. Each variant opens its own connection from the
 * stored string and closes it in finally, and returns 0, "0" or an empty DataSet when its flag is
 * false. Exceptions inside the variants are passed to Log.Log2File and turned into those same
 * default results rather than rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SQLite;
using System.IO;

namespace CaldaRen
{
    /// <summary>
    /// An instance serves one active backend at a time; calling another Init switches dbType but
    /// leaves the other backend's stored string and success flag as they were.
    /// </summary>
    public class DbOperate
    {
        public DbOperate()
        {
        }

        /// <summary>
        /// Set by each Init method and passed as the destination argument to every Log.Log2File
        /// call below.
        /// </summary>
        private string dbLogPath = "";
        /// <summary>
        /// Defaults to SQL, so dispatchers called before any Init take the OleDb path, where
        /// isSqlConneSuccess is still false and they return their default results.
        /// </summary>
        private DbType dbType = DbType.SQL;
        /// <summary>
        /// Replaced by the dbNameFlag argument of each Init method; within this class it is only
        /// read back through CurrentDBNameFlag.
        /// </summary>
        private string dbNameFlag = "衣柜设计";

        public string DbLogPath
        {
            get
            {
                return dbLogPath;
            }
        }

        //**********************SQL数据库连接属性**********************开始
        private bool isSqlConneSuccess = false;
        /// <summary>
        /// Filled by both OleDb Init methods from conn.ConnectionString; every OleDb operation and
        /// CheckRemoteServeIsEnable builds a fresh connection from it.
        /// </summary>
        private string sqlConnectionString = "";
        /// <summary>
        /// Like sqlConnDatabase, read from the connection object before Open, so both are stored
        /// even when the test open fails.
        /// </summary>
        private string sqlConnDataSource = "";
        private string sqlConnDatabase = "";
        /// <summary>
        /// 当前数据库类型
        /// </summary>
        public DbType CurrentDbType
        {
            get
            {
                return dbType;
            }
        }
        /// <summary>
        /// 当前数据库的标志名称
        /// </summary>
        public string CurrentDBNameFlag
        {
            get
            {
                return dbNameFlag;
            }
        }
        /// <summary>
        /// SQLite数据库连接成功状态
        /// </summary>
        public bool IsSqliteConneSuccess
        {
            get
            {
                return isSqliteConneSuccess;
            }
            // Assigning this bypasses the check done by InitConnectionSQLite; the SQLite methods
            // will then try to open whatever sqliteConnectionString holds.
            set
            {
                isSqliteConneSuccess = value;
            }
        }
        /// <summary>
        /// 获取sql数据库连接字符串
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return sqlConnectionString;
            }
        }
        /// <summary>
        /// 获取sql数据库服务器名称
        /// </summary>
        public string ConnDataSource
        {
            get
            {
                return sqlConnDataSource;
            }
        }
        /// <summary>
        /// 获取sql数据库名称
        /// </summary>
        public string ConnDatabase
        {
            get
            {
                return sqlConnDatabase;
            }
        }
        /// <summary>
        /// 获取sql数据库连接是否成功
        /// </summary>
        public bool IsSqlConneSuccess
        {
            get
            {
                return isSqlConneSuccess;
            }
            // Assigning this bypasses the test open; the OleDb methods guard only on this flag
            // before opening sqlConnectionString.
            set
            {
                isSqlConneSuccess = value;
            }
        }
        //**********************SQL数据库连接属性**********************结束
        //
        //**********************SQLite数据库连接属性***********************开始
        private bool isSqliteConneSuccess = false;
        /// <summary>
        /// Written only by InitConnectionSQLite after its file check passes, so a call for a
        /// missing file keeps the previous value.
        /// </summary>
        private string sqliteConnectionString = "";
        private string sqliteDBPath = "";
        private string sqlitePassword = "";
        public string SqliteDBPath
        {
            get
            {
                return sqliteDBPath;
            }
        }
        public string SqlitePassword
        {
            get
            {
                return sqlitePassword;
            }
        }
        //**********************SQLite数据库连接属性***********************结束

        #region 初始化数据库连接
        /// <summary>
        /// 初始化sql数据库连接（数据库:SQLSERVER\ORALCE）
        /// </summary>
        public void InitConnectionSQL(string connString, string dbNameFlag, string dbLogPath)
        {
            // dbType, flag and log path are assigned before anything can fail, so even a failed
            // init switches the dispatchers to this backend.
            dbType = DbType.SQL;
            this.dbNameFlag = dbNameFlag;
            this.dbLogPath = dbLogPath;

            // The constructor parses connString outside the try block, so a malformed string
            // throws to the caller instead of being logged.
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                // Captured before Open so the string, server and database names are kept even if
                // opening fails; later calls still skip the database because the flag stays false.
                sqlConnectionString = conn.ConnectionString;
                sqlConnDataSource = conn.DataSource;
                sqlConnDatabase = conn.Database;
                conn.Open();
                // The flag is only raised here; the exception path below is what lowers it.
                if (conn.State == ConnectionState.Open)
                {
                    isSqlConneSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // A failed re-initialization does not leave an earlier success in place.
                isSqlConneSuccess = false;
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
            }
            finally
            {
                // The test connection is always closed; each later operation opens its own
                // connection rather than holding this one.
                conn.Close();
            }
        }
        /// <summary>
        /// 初始化sql数据库连接（数据库:ACCESS）
        /// </summary>
        public void InitConnection(string dbPath, string dbNameFlag, string dbLogPath)
        {
            // No File.Exists check here, unlike the SQLite init, so a missing Access file shows up
            // as an Open exception that is logged.
            dbType = DbType.ACCESS;
            this.dbNameFlag = dbNameFlag;
            this.dbLogPath = dbLogPath;

            // Builds a Jet 4.0 OLE DB string for the file at dbPath with a database password; the
            // connection string format ties this path to that provider.
            string connString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1}",
                dbPath, "<DB_PASSWORD>");
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                sqlConnectionString = conn.ConnectionString;
                sqlConnDataSource = conn.DataSource;
                sqlConnDatabase = conn.Database;
                conn.Open();
                if (conn.State == ConnectionState.Open)
                {
                    isSqlConneSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // Lowers the flag so a failed re-initialization does not keep an earlier success.
                isSqlConneSuccess = false;
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// 初始化sqlite数据库连接（数据库:SQLite）
        /// </summary>
        public void InitConnectionSQLite(string dbPath, string dbNameFlag, string dbLogPath)
        {
            dbType = DbType.SQLite;
            this.dbNameFlag = dbNameFlag;
            this.dbLogPath = dbLogPath;
            // A missing file returns before any connection string is stored and without writing to
            // the log; dbType has already switched to SQLite, so dispatched calls will then return
            // defaults.
            if (!File.Exists(dbPath))
            {
                isSqliteConneSuccess = false;
                return;
            }
            string connString = string.Format("Data Source={0};Version=3;Password={1}", dbPath, "<DB_PASSWORD>");
            SQLiteConnection conn = new SQLiteConnection(connString);
            try
            {
                // Same format as the test string, so later connections open with the settings that
                // just succeeded.
                sqliteConnectionString = string.Format("Data Source={0};Version=3;Password={1}", dbPath, "<DB_PASSWORD>");
                sqliteDBPath = dbPath;
                // Kept only so the SqlitePassword property can return it.
                sqlitePassword = "<DB_PASSWORD>";
                conn.Open();
                if (conn.State == ConnectionState.Open)
                {
                    isSqliteConneSuccess = true;
                }
            }
            catch (Exception ex)
            {
                isSqliteConneSuccess = false;
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        #region 执行方法
        /// <summary>
        /// 根据当前设置的数据库类型连接数据库并执行查询语句
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>执行结果记录数</returns>
        public int ExecuteSQL(string sql)
        {
            // SQL and ACCESS share the OleDb methods; only ExecuteOleSQL and the OleDb transaction
            // methods treat the two differently, by checking the provider or dbType.
            switch (dbType)
            {
                case DbType.SQL:
                case DbType.ACCESS:
                    return ExecuteOleSQL(sql);
                case DbType.SQLite:
                    return ExecuteLiteSQL(sql);
                default:
                    // Unlike the backend methods, an unknown dbType is reported by throwing to the
                    // caller rather than by a default result.
                    throw new Exception("无效数据库类型");
            }
        }
        /// <summary>
        ///  根据当前设置的数据库类型连接数据库并执行查询语句
        /// </summary>
        /// <param name="listSql">Sql语句集合</param>
        /// <returns>执行结果记录数</returns>
        public int ExecuteSQL(List<string> listSql)
        {
            switch (dbType)
            {
                case DbType.SQL:
                case DbType.ACCESS:
                    // Both list paths return a summed affected-row count, but only the OleDb one
                    // wraps the list in a transaction.
                    return ExecuteOleSQL(listSql);
                case DbType.SQLite:
                    return ExecuteLiteSQL(listSql);
                default:
                    throw new Exception("无效数据库类型");
            }
        }
        /// <summary>
        /// 根据当前设置的数据库类型连接数据库,并返回记录集第一行第一列数据
        /// </summary>
        public string ScalarSQL(string sql)
        {
            // The result is always text: the first cell's ToString, or "0" when there is no row,
            // no valid connection or an error.
            switch (dbType)
            {
                case DbType.SQL:
                case DbType.ACCESS:
                    return ScalarOleSQL(sql);
                case DbType.SQLite:
                    return ScalarLiteSQL(sql);
                default:
                    throw new Exception("无效数据库类型");
            }
        }
        /// <summary>
        /// 根据当前设置的数据库类型连接数据库并执行查询语句
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>结果集DataSet</returns>
        public DataSet SelectSQL(string sql)
        {
            switch (dbType)
            {
                case DbType.SQL:
                case DbType.ACCESS:
                    return SelectOleSQL(sql);
                case DbType.SQLite:
                    return SelectLiteSQL(sql);
                default:
                    throw new Exception("无效数据库类型");
            }
        }
        /// <summary>
        /// 根据当前设置的数据库类型连接数据库执行事务语句
        /// </summary>
        /// <param name="SQLStringList">Sql语句集合</param>
        /// <returns>执行成功的记录数</returns>
        public int ExecuteTransSQL(ArrayList SQLStringList)
        {
            // Entries are read with ToString, so the list may hold any objects whose text is SQL.
            switch (dbType)
            {
                case DbType.SQL:
                case DbType.ACCESS:
                    return ExecuteTransOleSQL(SQLStringList);
                case DbType.SQLite:
                    return ExecuteTransLiteSQL(SQLStringList);
                default:
                    throw new Exception("无效数据库类型");
            }
        }
        
        /// <summary>
        /// OleDb方式执行Sql语句
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>受影响的记录数</returns>
        public int ExecuteOleSQL(string sql)
        {
            // Without a successful init this reports 0 affected rows without opening anything.
            if (!isSqlConneSuccess)
            {
                return 0;
            }
            OleDbConnection conn = new OleDbConnection(sqlConnectionString);
            OleDbCommand cmd = new OleDbCommand();
            try
            {
                conn.Open();
                string sqlText = sql;
                // When the provider name lacks SQLOLEDB (for example Jet for Access), the T-SQL
                // form is rewritten: "convert(date,x)" becomes "cdate(x)". The match is exact and
                // case-sensitive, so "CONVERT(date,x)" or "convert(date ,x)" pass through
                // unchanged.
                if (!conn.Provider.Contains("SQLOLEDB"))
                {
                    sqlText = sqlText.Replace("convert(date,", "cdate(");
                }
                cmd.CommandText = sqlText;
                cmd.Connection = conn;
                // Returns the provider's affected-row count; because the catch also returns 0, a 0
                // here is either no rows touched or a logged failure.
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
                return 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// OleDb方式执行执行事务处理方法
        /// </summary>
        public int ExecuteOleSQL(List<string> listSql)
        {
            // Runs every statement on one connection inside a single transaction: all commit
            // together, or the first failure rolls all of them back and 0 is returned.
            if (!isSqlConneSuccess)
            {
                return 0;
            }
            OleDbConnection conn = new OleDbConnection(sqlConnectionString);
            OleDbCommand cmd = new OleDbCommand();
            OleDbTransaction trans = null;
            try
            {
                conn.Open();
                trans = conn.BeginTransaction();
                // The transaction must be set on the command before executing, since OleDb rejects
                // commands on a connection with a pending transaction that they do not carry.
                cmd.Transaction = trans;
                cmd.Connection = conn;
                cmd.CommandType = CommandType.Text;
                int val = 0;
                for (int i = 0; i < listSql.Count; i++)
                {
                    string sqlText = listSql[i];
                    if (!conn.Provider.Contains("SQLOLEDB"))
                    {
                        sqlText = sqlText.Replace("convert(date,", "cdate(");
                    }
                    cmd.CommandText = sqlText;
                    // Affected rows are summed, e.g. three updates touching 2, 0 and 5 rows give
                    // 7; after a later failure this total is discarded and 0 is returned.
                    val += cmd.ExecuteNonQuery();
                }
                trans.Commit();
                return val;
            }
            catch (Exception ex)
            {
                //回滚事务                    
                if (trans != null)
                {
                    trans.Rollback();
                }
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
                return 0;
            }
            finally
            {
                // Disposed after either Commit or Rollback; trans stays null only if Open or
                // BeginTransaction failed.
                if (trans != null)
                {
                    trans.Dispose();
                }
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// 执行查询语句其结果为SQLServer数据库返回值第一行第一列
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>第一行第一列的值</returns>
        public string ScalarOleSQL(string sql)
        {
            // Unlike ExecuteOleSQL, no convert(date, rewrite is applied here, so the text must
            // already suit the provider.
            if (!isSqlConneSuccess)
            {
                return "0";
            }
            OleDbConnection conn = new OleDbConnection(sqlConnectionString);
            OleDbCommand cmd = new OleDbCommand();
            try
            {
                conn.Open();
                cmd.CommandText = sql;
                cmd.Connection = conn;
                // ExecuteScalar gives null when no row comes back, which maps to "0"; a database
                // NULL arrives as DBNull, which is not null, so it goes through ToString instead.
                object result = cmd.ExecuteScalar();
                string rt = "0";
                if (result != null)
                {
                    rt = result.ToString();
                }
                return rt;
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
                return "0";
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// 执行查询语句其结果为SQLServer数据库返回记录集DataSet
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>DataSet</returns>
        public DataSet SelectOleSQL(string sql)
        {
            // Also applies no convert(date, rewrite; on any failure the caller receives an empty
            // DataSet, with no tables.
            if (!isSqlConneSuccess)
            {
                return new DataSet();
            }
            OleDbConnection conn = new OleDbConnection(sqlConnectionString);
            OleDbCommand cmd = new OleDbCommand();
            OleDbDataAdapter command = new OleDbDataAdapter();
            try
            {
                conn.Open();
                DataSet ds = new DataSet();
                cmd.CommandText = sql;
                cmd.Connection = conn;
                command.SelectCommand = cmd;
                // The connection is already open, so Fill leaves it open and the finally block
                // closes it; the returned DataSet is disconnected from the database.
                command.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString() + "\r\n" + sql + "\r\n", "EXCEPTION", dbLogPath);
                return new DataSet();
            }
            finally
            {
                command.Dispose();
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// OleDb方式，执行事务处理方法
        /// </summary>
        /// <param name="SQLStringList">Sql语句集合</param>
        /// <returns>执行成功的记录数</returns>
        public int ExecuteTransOleSQL(ArrayList SQLStringList)
        {
            if (!isSqlConneSuccess)
            {
                return 0;
            }
            // val sums affected rows across batches; tSql holds statements waiting to be sent
            // together and is also what the outer catch writes to the log.
            int val = 0;
            string tSql = "";
            OleDbConnection conn = new OleDbConnection(sqlConnectionString);
            OleDbCommand cmd = new OleDbCommand();
            try
            {
                conn.Open();
                cmd.Connection = conn;
                // CommandTimeout is in seconds, so each batch may run up to 300 s.
                cmd.CommandTimeout = 300;
                // The using block disposes the transaction after Commit or after the inner catch
                // rethrows.
                using (OleDbTransaction trans = conn.BeginTransaction())
                {
                    cmd.Transaction = trans;
                    try
                    {
                        for (int i = 0; i < SQLStringList.Count; i++)
                        {
                            // A null entry throws here, which rolls back the whole list like any
                            // execution failure.
                            string tempSql = SQLStringList[i].ToString();
                            if (!conn.Provider.Contains("SQLOLEDB"))
                            {
                                tempSql = tempSql.Replace("convert(date,", "cdate(");
                            }
                            // Entries of zero or one character after trimming, such as "" or ";",
                            // are skipped entirely.
                            if (tempSql.Trim().Length > 1)
                            {
                                // Statements accumulate until every hundredth index or the
                                // 100000-character limit. With 250 short SQL Server statements:
                                // 0–99 accumulate, index 100 takes the else branch and is sent
                                // with them as one batch (101 statements), 101–200 form the next
                                // batch, and 201–249 go out at the last index.
                                if (i == 0 || ((i % 100 != 0) && tSql.Length + tempSql.Length < 100000))
                                {
                                    tSql += tempSql + ";";
                                    // The last statement flushes immediately so nothing is left
                                    // pending; the check after the loop still covers a last entry
                                    // that was skipped as blank. Access (Jet) takes one statement
                                    // per command, so there every statement is sent on its own.
                                    if (i == SQLStringList.Count - 1 || dbType == DbType.ACCESS)
                                    {
                                        cmd.CommandText = tSql;
                                        val += cmd.ExecuteNonQuery();
                                        tSql = "";
                                    }
                                }
                                else
                                {
                                    // If the joined text would exceed the limit, the pending batch
                                    // is sent first and the current statement then runs alone. A
                                    // total of exactly 100000 fails the less-than test above but
                                    // not this one, so it is sent as one combined command.
                                    if (tSql.Length + tempSql.Length > 100000)
                                    {
                                        if (tSql.Length > 0)
                                        {
                                            cmd.CommandText = tSql;
                                            val += cmd.ExecuteNonQuery();
                                            tSql = "";
                                        }
                                    }
                                    // Here no ';' is added, because in the batching path every
                                    // pending statement already ends with one.
                                    tSql += tempSql;
                                    cmd.CommandText = tSql;
                                    val += cmd.ExecuteNonQuery();
                                    tSql = "";
                                }
                            }
                        }
                        if (tSql.Length > 0)
                        {
                            cmd.CommandText = tSql;
                            val += cmd.ExecuteNonQuery();
                            tSql = "";
                        }
                        trans.Commit();
                    }
                    catch
                    {
                        // Any failed batch undoes all earlier batches, val is cleared, and the
                        // exception is rethrown so the outer catch logs it; tSql is still
                        // uncleared at that point, so the log shows the failing batch.
                        trans.Rollback();
                        val = 0;
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString() + "\r\nsql语句：" + tSql + "\r\n", "EXCEPTION", dbLogPath);
                return 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
            // Reached only after Commit; every failure path has returned 0 earlier.
            return val;
        }


        //访问远程服务器，如果服务器没开启，则出现buffer error
        public bool CheckRemoteServeIsEnable()
        {
            // retval starts true and only the catch lowers it. The check uses sqlConnectionString
            // regardless of dbType or isSqlConneSuccess, and failures are not logged.
            bool retval = true;
            // Created outside the try block, so a malformed stored string throws to the caller
            // instead of yielding false.
            OleDbConnection conn = new OleDbConnection(sqlConnectionString);
            try
            {
                conn.Open();
                if (conn.State == ConnectionState.Open)
                {
                    retval = true;
                }
            }
            catch (Exception)
            {
                retval = false;
            }
            finally
            {
                conn.Close();
            }
            return retval;
        }
        #endregion

        #region  SQLite

        /// <summary>
        /// SQLite方式执行Sql语句
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>受影响的记录数</returns>
        public int ExecuteLiteSQL(string sql)
        {
            // Without a successful SQLite init this returns 0 without touching the file.
            if (!isSqliteConneSuccess)
            {
                return 0;
            }
            SQLiteConnection conn = new SQLiteConnection(sqliteConnectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            try
            {
                conn.Open();
                cmd.CommandText = sql;
                cmd.Connection = conn;
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString() + "\r\n" + sql + "\r\n", "EXCEPTION", dbLogPath);
                return 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// SQLite方式逐条执行Sql语句集合
        /// </summary>
        public int ExecuteLiteSQL(List<string> listSql)
        {
            // There is no transaction here: each statement commits on its own, so a failure
            // partway keeps the earlier changes, stops the loop and returns 0.
            if (!isSqliteConneSuccess)
            {
                return 0;
            }
            SQLiteConnection conn = new SQLiteConnection(sqliteConnectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            try
            {
                conn.Open();
                int val = 0;
                foreach (string sql in listSql)
                {
                    cmd.CommandText = sql;
                    cmd.Connection = conn;
                    val += cmd.ExecuteNonQuery();
                }
                return val;
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
                return 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// 执行查询语句其结果为SQLite数据库返回值第一行第一列
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>第一行第一列的值</returns>
        public string ScalarLiteSQL(string sql)
        {
            // Same contract as ScalarOleSQL: "0" for no row, no connection or an error, otherwise
            // the first cell's ToString.
            if (!isSqliteConneSuccess)
            {
                return "0";
            }
            SQLiteConnection conn = new SQLiteConnection(sqliteConnectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            try
            {
                conn.Open();
                cmd.CommandText = sql;
                cmd.Connection = conn;
                // A database NULL comes back as DBNull rather than null and is converted by
                // ToString, not mapped to "0".
                object result = cmd.ExecuteScalar();
                string rt = "0";
                if (result != null)
                {
                    rt = result.ToString();
                }
                return rt;
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
                return "0";
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// 执行查询语句其结果为SQLite数据库返回记录集DataSet
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>DataSet</returns>
        public DataSet SelectLiteSQL(string sql)
        {
            // Returns an empty DataSet when the flag is false or the query fails; unlike
            // SelectOleSQL, the failing SQL is not written to the log.
            if (!isSqliteConneSuccess)
            {
                return new DataSet();
            }
            SQLiteConnection conn = new SQLiteConnection(sqliteConnectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteDataAdapter command = new SQLiteDataAdapter();
            try
            {
                conn.Open();
                DataSet ds = new DataSet();
                cmd.CommandText = sql;
                cmd.Connection = conn;
                command.SelectCommand = cmd;
                command.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", dbLogPath);
                return new DataSet();
            }
            finally
            {
                command.Dispose();
                cmd.Dispose();
                conn.Close();
            }
        }
        /// <summary>
        /// SQLite方式，执行事务处理方法
        /// </summary>
        /// <param name="SQLStringList">Sql语句集合</param>
        /// <returns>执行成功的记录数</returns>
        public int ExecuteTransLiteSQL(ArrayList SQLStringList)
        {
            // Same batching as ExecuteTransOleSQL, with no provider rewrite and no per-statement
            // Access path.
            if (!isSqliteConneSuccess)
            {
                return 0;
            }
            int val = 0;
            string tSql = "";
            SQLiteConnection conn = new SQLiteConnection(sqliteConnectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            try
            {
                conn.Open();
                cmd.Connection = conn;
                // CommandTimeout is in seconds, so each batch may run up to 3000 s here.
                cmd.CommandTimeout = 3000;
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    cmd.Transaction = trans;
                    try
                    {
                        for (int i = 0; i < SQLStringList.Count; i++)
                        {
                            string tempSql = SQLStringList[i].ToString();
                            if (tempSql.Trim().Length > 1)
                            {
                                if (i == 0 || ((i % 100 != 0) && tSql.Length + tempSql.Length < 100000))
                                {
                                    // Entries are joined with no separator, so a batch runs as
                                    // consecutive statements only when each entry ends with its
                                    // own terminator.
                                    tSql += tempSql;
                                    // Only the final index sends immediately; other pending text
                                    // waits for the hundredth-index rule, the size limit or the
                                    // check after the loop.
                                    if (i == SQLStringList.Count - 1)
                                    {
                                        cmd.CommandText = tSql;
                                        val += cmd.ExecuteNonQuery();
                                        tSql = "";
                                    }
                                }
                                else
                                {
                                    // Sends the pending batch before the current statement when
                                    // the combined text would exceed 100000 characters; the
                                    // current statement then runs alone.
                                    if (tSql.Length + tempSql.Length > 100000)
                                    {
                                        cmd.CommandText = tSql;
                                        val += cmd.ExecuteNonQuery();
                                        tSql = "";
                                    }
                                    tSql += tempSql;
                                    cmd.CommandText = tSql;
                                    val += cmd.ExecuteNonQuery();
                                    tSql = "";
                                }
                            }
                        }
                        // Sends text still pending when the last entries were skipped as blank, so
                        // nothing accumulated is left unsent before Commit.
                        if (tSql.Length > 0)
                        {
                            cmd.CommandText = tSql;
                            val += cmd.ExecuteNonQuery();
                            tSql = "";
                        }
                        trans.Commit();
                    }
                    catch
                    {
                        // As in the OleDb version: every batch is undone, val is cleared, and the
                        // rethrow lets the outer catch log the unsent tSql and return 0.
                        trans.Rollback();
                        val = 0;
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                //异常记录到日志
                Log.Log2File(DateTime.Now, ex.ToString() + "\r\nsql语句：" + tSql + "\r\n", "EXCEPTION", dbLogPath);
                return 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
            return val;
        }
        #endregion
    }
}
