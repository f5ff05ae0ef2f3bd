using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 面向介面定義，可作為被呼叫者與呼叫者之間互動的抽象性物件
    /// </summary>
    interface ICommandAdvisor
    {
        /// <summary>
        /// 觸發執行的方法
        /// </summary>
        ICommandInterceptor Interceptor { get;}

        /// <summary>
        /// 觸發的錯誤現象
        /// </summary>
        IList<ICommandThrowsInterceptor> ExceptionInterceptors { get;}

        /// <summary>
        /// 目標命令物件執行前所觸發的事件
        /// </summary>
        IList<IBeforeCommand> Befores { get;}

        /// <summary>
        /// 目標命令物件執行完後所觸發的事件
        /// </summary>
        IList<IAfterCommand> Afters { get; }

        /// <summary>
        /// 添加目標物件所需要的方法
        /// </summary>
        /// <param name="advised"></param>
        void AddAdvised(ICommandAdvised advised);
    }
}
