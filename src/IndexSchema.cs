/*
 * Describes a table index by its name and uniqueness, with an ordered list of columns in which
 * each column carries its own sort direction.
 */
using System.Collections.Generic;

namespace CaldaRen
{
    /// <summary>
    /// 索引结构
    /// </summary>
    public class IndexSchema
    {
        public string IndexName; 

        /// <summary>
        /// 是否唯一索引
        /// </summary>
        public bool IsUnique;

        public List<IndexColumn> Columns;
    }

    public class IndexColumn
    {
        public string ColumnName;
        public bool IsAscending;
    }


}
