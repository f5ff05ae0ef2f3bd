using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 可添加到命令上的通知（攔截、前置、後置、異常）的共同類型
    /// </summary>
    public interface ICommandAdvised
    {
    }

    /// <summary>
    /// 目標命令物件執行前所觸發的事件
    /// </summary>
    public interface IBeforeCommand : ICommandAdvised
    {
        /// <summary>
        /// 執行前觸發
        /// </summary>
        /// <param name="parameter">命令參數</param>
        void Before(object parameter);
    }

    /// <summary>
    /// 目標命令物件執行完後所觸發的事件
    /// </summary>
    public interface IAfterCommand : ICommandAdvised
    {
        /// <summary>
        /// 執行後觸發
        /// </summary>
        /// <param name="result">執行結果</param>
        void After(object result);
    }
}
