/*
 * Runs a SQL Server to SQLite conversion and reports its outcome as a bool, relaying done, success
 * and percent to the caller's handler and dropping the message text.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace CaldaRen
{
    public class ConvertDatabase
    {
        public static bool CreateSQLiteDatabase(string sqlConnString, string sqlitePath, string password, Func<bool, bool, int, bool> conversionHandler)
        {
            bool bResult = false;

            // bResult is captured by this callback and set only when done is reported; if that has
            // not happened, false is returned.
            SqlConversionHandler conversionProgressHandler = delegate(bool done, bool success, int percent, string msg)
            {
                if (done)
                {
                    bResult = success;
                }
                conversionHandler(done, success, percent);
            };
            {
                SqlTableSelectionHandler tableSelectionHandler = delegate(List<TableSchema> schema)
                {
                    return null;
                };
                SqlServerToSQLite.ConvertSqlServerToSQLiteDatabase(sqlConnString, sqlitePath, password, conversionProgressHandler, tableSelectionHandler);
            }
            return bResult;
        }
    }
}
