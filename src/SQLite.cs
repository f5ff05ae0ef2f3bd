using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// SQL转换委派方法
    /// </summary>
    /// <param name="done"></param>
    /// <param name="success"></param>
    /// <param name="percent"></param>
    /// <param name="msg"></param>
    public delegate void SqlConversionHandler(bool done, bool success, int percent, string msg);

    /// <summary>
    /// 表选择委派方法
    /// </summary>
    /// <param name="schema"></param>
    /// <returns></returns>
    public delegate List<TableSchema> SqlTableSelectionHandler(List<TableSchema> schema);
}
