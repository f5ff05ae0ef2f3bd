namespace CaldaRen
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DbType
    {
        /// <summary>
        /// SQL Server
        /// </summary>
        SQL,
        /// <summary>
        /// Access
        /// </summary>
        ACCESS,
        /// <summary>
        /// SQLite
        /// </summary>
        SQLite
    }
}
