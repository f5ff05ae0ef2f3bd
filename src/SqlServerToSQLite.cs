/*
 * Copies a SQL Server database's tables into a new SQLite file in three passes. It reads the
 * schema of every base table (columns, indexes, foreign keys) from catalog views, recreates the
 * tables and indexes in a fresh SQLite file, then copies the rows table by table. The public entry
 * runs the passes in that order, because the copy builds its statements from the schema read first
 * and writes into tables the second pass made. Progress goes to the caller's handler: the schema
 * pass covers 0 to 50 percent and the copy pass 50 to 100.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace CaldaRen
{
    /// <summary>
    /// 把SQL Server数据库（结构和数据）转换成SQLite数据库
    /// </summary>
    public class SqlServerToSQLite
    {
        /// <summary>
        /// 转换数据库：读取SQL Server结构，建立SQLite文件、表、索引、外键，再复制数据
        /// </summary>
        /// <param name="sqlServerConnString">SQL Server连接字符串</param>
        /// <param name="sqlitePath">SQLite文件全路径</param>
        /// <param name="password">SQLite密码，空则不加密</param>
        /// <param name="handler">进度通知(done, success, percent, msg)</param>
        /// <param name="selectionHandler">选择要转换的表，返回null则转换全部</param>
        public static void ConvertSqlServerToSQLiteDatabase(string sqlServerConnString, string sqlitePath, string password, SqlConversionHandler handler, SqlTableSelectionHandler selectionHandler)
        {
            // Any exception from any pass ends the conversion and is reported once through the
            // handler with done true and success false. The SQLite file and any rows already
            // committed stay as they are.
            try
            {
                DatabaseSchema ds = ReadSqlServerSchema(sqlServerConnString, handler, selectionHandler);
                CreateSQLiteDatabase(sqlitePath, ds, password, handler);
                CopySqlServerRowsToSQLiteDB(sqlServerConnString, sqlitePath, ds.Tables, password, handler);
                handler(true, true, 100, "Finished converting database");
            }
            catch (Exception ex)
            {
                handler(true, false, 100, ex.Message);
            }
        }

        #region 读取SQL Server结构
        /// <summary>
        /// Returns the schema of every base table, ordered by table name; the selection handler
        /// sees the full list only after all tables have been read.
        /// </summary>
        private static DatabaseSchema ReadSqlServerSchema(string connString, SqlConversionHandler handler, SqlTableSelectionHandler selectionHandler)
        {
            DatabaseSchema ds = new DatabaseSchema();
            using (SqlConnection conn = new SqlConnection(connString))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE' ORDER BY TABLE_NAME", conn);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ds.Tables.Add(new TableSchema() { SchemaName = (string)reader["TABLE_SCHEMA"], TableName = (string)reader["TABLE_NAME"] });
                    }
                }

                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    ReadColumns(conn, ds.Tables[i]);
                    ReadIndexes(conn, ds.Tables[i]);
                    ReadForeignKeys(conn, ds.Tables[i]);
                    // Progress per table: with 4 tables it reports 12, 25, 37 and 50, because the
                    // cast truncates.
                    handler(false, true, (int)((i + 1) * 50.0 / ds.Tables.Count), "Parsed table " + ds.Tables[i].TableName);
                }
            }

            // Because filtering happens here, columns, indexes and keys are read for unselected
            // tables too; a null result keeps every table.
            if (selectionHandler != null)
            {
                List<TableSchema> selected = selectionHandler(ds.Tables);
                if (selected != null)
                {
                    ds.Tables = selected;
                }
            }
            return ds;
        }

        /// <summary>
        /// Reads one table's columns in declaration order from INFORMATION_SCHEMA.COLUMNS, passing
        /// the schema and table names as parameters.
        /// </summary>
        private static void ReadColumns(SqlConnection conn, TableSchema table)
        {
            SqlCommand cmd = new SqlCommand(@"SELECT COLUMN_NAME, COLUMN_DEFAULT, IS_NULLABLE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH,
COLUMNPROPERTY(OBJECT_ID(QUOTENAME(TABLE_SCHEMA) + '.' + QUOTENAME(TABLE_NAME)), COLUMN_NAME, 'IsIdentity') AS IS_IDENTITY
FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @table ORDER BY ORDINAL_POSITION", conn);
            cmd.Parameters.AddWithValue("@schema", table.SchemaName);
            cmd.Parameters.AddWithValue("@table", table.TableName);
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Length is 0 for types with no character length, and SQL Server's -1 for
                    // max-length types is stored as it is. IsIdentity is true only when
                    // COLUMNPROPERTY returns 1; a NULL from it counts as false.
                    table.Columns.Add(new ColumnSchema()
                    {
                        ColumnName = (string)reader["COLUMN_NAME"],
                        ColumnType = (string)reader["DATA_TYPE"],
                        Length = reader["CHARACTER_MAXIMUM_LENGTH"] == DBNull.Value ? 0 : Convert.ToInt32(reader["CHARACTER_MAXIMUM_LENGTH"]),
                        IsNullable = (string)reader["IS_NULLABLE"] == "YES",
                        DefaultValue = reader["COLUMN_DEFAULT"] == DBNull.Value ? null : (string)reader["COLUMN_DEFAULT"],
                        IsIdentity = reader["IS_IDENTITY"] != DBNull.Value && Convert.ToInt32(reader["IS_IDENTITY"]) == 1
                    });
                }
            }
        }

        /// <summary>
        /// Reads each index on the table, one row per key column, from sys.indexes. type &gt; 0
        /// skips the heap entry, and included columns are left out. Indexes behind primary keys and
        /// unique constraints appear here as well.
        /// </summary>
        private static void ReadIndexes(SqlConnection conn, TableSchema table)
        {
            SqlCommand cmd = new SqlCommand(@"SELECT i.name AS INDEX_NAME, i.is_unique, c.name AS COLUMN_NAME, ic.is_descending_key
FROM sys.indexes i
JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id
JOIN sys.columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id
WHERE i.object_id = OBJECT_ID(QUOTENAME(@schema) + '.' + QUOTENAME(@table)) AND i.type > 0 AND ic.is_included_column = 0
ORDER BY i.name, ic.key_ordinal", conn);
            cmd.Parameters.AddWithValue("@schema", table.SchemaName);
            cmd.Parameters.AddWithValue("@table", table.TableName);
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                IndexSchema index = null;
                while (reader.Read())
                {
                    string indexName = (string)reader["INDEX_NAME"];
                    // The ORDER BY on index name, then key position, makes this grouping work: a
                    // new IndexSchema starts whenever the name changes, so each index's rows must
                    // be consecutive. Example: rows (IX_A, c1), (IX_A, c2), (IX_B, c3) give IX_A
                    // with two columns and IX_B with one.
                    if (index == null || index.IndexName != indexName)
                    {
                        index = new IndexSchema() { IndexName = indexName, IsUnique = (bool)reader["is_unique"], Columns = new List<IndexColumn>() };
                        table.Indexes.Add(index);
                    }
                    index.Columns.Add(new IndexColumn() { ColumnName = (string)reader["COLUMN_NAME"], IsAscending = !(bool)reader["is_descending_key"] });
                }
            }
        }

        /// <summary>
        /// Reads the foreign keys where this table is the referencing side, one row per column
        /// pair, so a key over two columns becomes two ForeignKeySchema entries.
        /// </summary>
        private static void ReadForeignKeys(SqlConnection conn, TableSchema table)
        {
            SqlCommand cmd = new SqlCommand(@"SELECT pc.name AS COLUMN_NAME, rt.name AS FOREIGN_TABLE, rc.name AS FOREIGN_COLUMN, fk.delete_referential_action, pc.is_nullable
FROM sys.foreign_key_columns fkc
JOIN sys.foreign_keys fk ON fk.object_id = fkc.constraint_object_id
JOIN sys.columns pc ON pc.object_id = fkc.parent_object_id AND pc.column_id = fkc.parent_column_id
JOIN sys.tables rt ON rt.object_id = fkc.referenced_object_id
JOIN sys.columns rc ON rc.object_id = fkc.referenced_object_id AND rc.column_id = fkc.referenced_column_id
WHERE fkc.parent_object_id = OBJECT_ID(QUOTENAME(@schema) + '.' + QUOTENAME(@table))", conn);
            cmd.Parameters.AddWithValue("@schema", table.SchemaName);
            cmd.Parameters.AddWithValue("@table", table.TableName);
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // In SQL Server, delete_referential_action 1 means CASCADE. No action, set
                    // null and set default all map to false, so no delete clause is written for
                    // them.
                    table.ForegionKeys.Add(new ForeignKeySchema()
                    {
                        TableName = table.TableName,
                        ColumnName = (string)reader["COLUMN_NAME"],
                        ForeignTableName = (string)reader["FOREIGN_TABLE"],
                        ForeignColumnName = (string)reader["FOREIGN_COLUMN"],
                        CascadeOnDelete = Convert.ToInt32(reader["delete_referential_action"]) == 1,
                        IsNullable = (bool)reader["is_nullable"]
                    });
                }
            }
        }
        #endregion

        #region 建立SQLite数据库
        /// <summary>
        /// The password is set only when it is neither null nor empty; otherwise the file is opened
        /// without one.
        /// </summary>
        private static string GetSQLiteConnectionString(string sqlitePath, string password)
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
            builder.DataSource = sqlitePath;
            if (!string.IsNullOrEmpty(password))
            {
                builder.Password = password;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// Starts from a new file each time, so rows from an earlier run never mix with this copy.
        /// Tables are created in the order of ds.Tables, each followed by its own indexes.
        /// </summary>
        private static void CreateSQLiteDatabase(string sqlitePath, DatabaseSchema ds, string password, SqlConversionHandler handler)
        {
            // 建立新的数据库文件
            if (File.Exists(sqlitePath))
            {
                File.Delete(sqlitePath);
            }
            using (SQLiteConnection conn = new SQLiteConnection(GetSQLiteConnectionString(sqlitePath, password)))
            {
                conn.Open();
                foreach (TableSchema table in ds.Tables)
                {
                    new SQLiteCommand(BuildCreateTableQuery(table), conn).ExecuteNonQuery();
                    foreach (IndexSchema index in table.Indexes)
                    {
                        new SQLiteCommand(BuildCreateIndexQuery(table.TableName, index), conn).ExecuteNonQuery();
                    }
                }
            }
            // Reports 50 once all tables exist, the same value the schema pass ends on.
            handler(false, true, 50, "Created SQLite tables");
        }

        /// <summary>
        /// Writes one CREATE TABLE statement: the columns in order, then table-level FOREIGN KEY
        /// clauses. Names are bracket-quoted, and only the table name is used, without the SQL
        /// Server schema.
        /// </summary>
        private static string BuildCreateTableQuery(TableSchema table)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE [" + table.TableName + "] (\n");
            for (int i = 0; i < table.Columns.Count; i++)
            {
                ColumnSchema col = table.Columns[i];
                sb.Append("    [" + col.ColumnName + "] ");
                // An identity column becomes SQLite's rowid alias with AUTOINCREMENT; its type,
                // nullability and default are not written.
                if (col.IsIdentity)
                {
                    sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
                }
                else
                {
                    sb.Append(GetSQLiteType(col.ColumnType));
                    if (!col.IsNullable)
                    {
                        sb.Append(" NOT NULL");
                    }
                    string defaultValue = GetSQLiteDefaultValue(col.DefaultValue);
                    if (defaultValue != null)
                    {
                        sb.Append(" DEFAULT " + defaultValue);
                    }
                }
                // A comma follows every column except the last, and the last one too when foreign
                // keys come after it. Example: two columns and one key give "a,", "b,", then the
                // key line with no comma.
                if (i < table.Columns.Count - 1 || table.ForegionKeys.Count > 0)
                {
                    sb.Append(",");
                }
                sb.Append("\n");
            }
            for (int i = 0; i < table.ForegionKeys.Count; i++)
            {
                ForeignKeySchema fk = table.ForegionKeys[i];
                sb.Append("    FOREIGN KEY ([" + fk.ColumnName + "]) REFERENCES [" + fk.ForeignTableName + "]([" + fk.ForeignColumnName + "])");
                if (fk.CascadeOnDelete)
                {
                    sb.Append(" ON DELETE CASCADE");
                }
                if (i < table.ForegionKeys.Count - 1)
                {
                    sb.Append(",");
                }
                sb.Append("\n");
            }
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Lists each key column with ASC or DESC. For table Plank and index IX_Name, the index is
        /// named [Plank_IX_Name].
        /// </summary>
        private static string BuildCreateIndexQuery(string tableName, IndexSchema index)
        {
            List<string> columns = new List<string>();
            foreach (IndexColumn col in index.Columns)
            {
                columns.Add("[" + col.ColumnName + "]" + (col.IsAscending ? " ASC" : " DESC"));
            }
            // SQLite的索引名在整个数据库内唯一，所以加上表名
            return "CREATE " + (index.IsUnique ? "UNIQUE " : "") + "INDEX [" + tableName + "_" + index.IndexName + "] ON [" + tableName + "] (" + string.Join(", ", columns) + ")";
        }

        /// <summary>
        /// SQL Server类型对应到SQLite类型
        /// </summary>
        private static string GetSQLiteType(string sqlServerType)
        {
            // Matching ignores case. Any type not listed, such as varchar, nvarchar, char or xml,
            // becomes text; bit, guid and datetime are written as those type names.
            switch (sqlServerType.ToLower())
            {
                case "bigint":
                case "int":
                case "smallint":
                case "tinyint":
                    return "integer";
                case "bit":
                    return "bit";
                case "decimal":
                case "numeric":
                case "money":
                case "smallmoney":
                    return "numeric";
                case "float":
                case "real":
                    return "real";
                case "date":
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                case "datetimeoffset":
                case "time":
                    return "datetime";
                case "uniqueidentifier":
                    return "guid";
                case "binary":
                case "varbinary":
                case "image":
                case "timestamp":
                case "rowversion":
                    return "blob";
                default:
                    return "text";
            }
        }

        /// <summary>
        /// SQL Server默认值（如 ((0))、(N'abc')、(getdate())）转成SQLite的；其他函数不转换，返回null
        /// </summary>
        private static string GetSQLiteDefaultValue(string defaultValue)
        {
            // Null or empty means no DEFAULT clause is written.
            if (string.IsNullOrEmpty(defaultValue))
            {
                return null;
            }
            string value = defaultValue.Trim();
            // Strips every outer pair of parentheses: "((0))" becomes "0", and "(N'abc')" becomes
            // "N'abc'", then "'abc'" once the N prefix is dropped below.
            while (value.StartsWith("(") && value.EndsWith(")"))
            {
                value = value.Substring(1, value.Length - 2).Trim();
            }
            if (value.StartsWith("N'"))
            {
                value = value.Substring(1);
            }
            if (value.Equals("getdate()", StringComparison.OrdinalIgnoreCase))
            {
                return "CURRENT_TIMESTAMP";
            }
            // Any other function call, such as newid(), gets no default. A quoted string
            // containing "(" is kept because it starts with a quote.
            if (!value.StartsWith("'") && value.Contains("("))
            {
                return null;
            }
            return value;
        }
        #endregion

        #region 复制数据
        /// <summary>
        /// Copies rows table by table over one open connection to each database, reading every
        /// column and inserting it through positional parameters.
        /// </summary>
        private static void CopySqlServerRowsToSQLiteDB(string sqlServerConnString, string sqlitePath, List<TableSchema> tables, string password, SqlConversionHandler handler)
        {
            using (SqlConnection sqlConn = new SqlConnection(sqlServerConnString))
            using (SQLiteConnection sqliteConn = new SQLiteConnection(GetSQLiteConnectionString(sqlitePath, password)))
            {
                sqlConn.Open();
                sqliteConn.Open();
                for (int i = 0; i < tables.Count; i++)
                {
                    TableSchema table = tables[i];
                    List<string> columns = new List<string>();
                    List<string> parameters = new List<string>();
                    // The same column list feeds both the SELECT and the INSERT, so reader ordinal
                    // j always matches parameter @pj. Example: columns Name, Width give "VALUES
                    // (@p0, @p1)".
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        columns.Add("[" + table.Columns[j].ColumnName + "]");
                        parameters.Add("@p" + j);
                    }
                    // The source is read through its schema, while the target uses the bare table
                    // name, matching how the tables were created.
                    string select = "SELECT " + string.Join(", ", columns) + " FROM [" + table.SchemaName + "].[" + table.TableName + "]";
                    string insert = "INSERT INTO [" + table.TableName + "] (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", parameters) + ")";
                    int rows = 0;
                    // Each table gets its own transaction. A failure before Commit disposes it
                    // uncommitted, so that table's rows are rolled back, while tables committed
                    // earlier keep theirs.
                    using (SQLiteTransaction tx = sqliteConn.BeginTransaction())
                    using (SqlDataReader reader = new SqlCommand(select, sqlConn).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            SQLiteCommand cmd = new SQLiteCommand(insert, sqliteConn, tx);
                            for (int j = 0; j < table.Columns.Count; j++)
                            {
                                // The identity column is in the list too, so its values are copied
                                // explicitly and rows keep their ids.
                                cmd.Parameters.AddWithValue("@p" + j, reader.GetValue(j));
                            }
                            cmd.ExecuteNonQuery();
                            rows++;
                        }
                        tx.Commit();
                    }
                    // Copy progress runs from 50 to 100: with 4 tables it reports 62, 75, 87 and
                    // 100.
                    handler(false, true, 50 + (int)((i + 1) * 50.0 / tables.Count), "Added " + rows + " rows to table " + table.TableName);
                }
            }
        }
        #endregion
    }
}
