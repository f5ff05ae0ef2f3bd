/*
 * Describes one database table: its schema and table names, a description, and its lists of
 * columns, foreign keys and indexes, which start empty rather than null. ColumnSchema gives each
 * column's type, length, nullability, default value, identity flag and an optional
 * case-sensitivity setting.
 */
using System;
using System.Collections.Generic;

namespace CaldaRen
{
    /// <summary>
    /// 数据表结构
    /// </summary>
    public class TableSchema
    {
        /// <summary>
        /// The string fields default to empty rather than null, so callers can compare or
        /// concatenate them without a null check.
        /// </summary>
        public string SchemaName = "";
        
        /// <summary>
        /// 段名,sqlserver是owner，Oracle也是owner
        /// </summary>
        public string TableName = "";

        public string Desc = "";

        public List<ColumnSchema> Columns = new List<ColumnSchema>();

        public List<ForeignKeySchema> ForegionKeys = new List<ForeignKeySchema>();

        public List<IndexSchema> Indexes = new List<IndexSchema>();


    }

    public class ColumnSchema
    {
        public string ColumnName;
        /// <summary>
        /// 列的数据类型
        /// </summary>
        public string ColumnType;
        public int Length;

        /// <summary>
        /// 字段是否nullable
        /// </summary>
        public bool IsNullable;
        public string DefaultValue;
        /// <summary>
        /// 是否自增列
        /// </summary>
        public bool IsIdentity;

        /// <summary>
        /// 区分大小写  目前支持 sqlite
        /// </summary>
        public Boolean? IsCaseSensitivite = null;
    }




}
