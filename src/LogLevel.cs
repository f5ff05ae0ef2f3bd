using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 日誌類型
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// 信息(information)
        /// </summary>
        INFO,
        /// <summary>
        /// 警告(warning)
        /// </summary>
        WARN,
        /// <summary>
        /// 錯誤(error)
        /// </summary>
        ERROR
    }
}
