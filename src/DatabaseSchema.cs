/*
 * Holds a database's table schemas in one list, which starts empty.
 */
using System.Collections.Generic;

namespace CaldaRen
{
    /// <summary>
    /// 数据库结构
    /// </summary>
    public class DatabaseSchema
    {
        public List<TableSchema> Tables = new List<TableSchema>();
    }
}
