using System;
using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 在EXECUTE中抛出异常是，触发事件
    /// </summary>
    public interface ICommandThrowsInterceptor:ICommandAdvised
    {
        /// <summary>
        /// 當目標對象在執行命令時缺拋錯的時候，觸發此方法
        /// </summary>
        /// <param name="err"></param>
        void AfterThrowing(Exception err);
    }
}
