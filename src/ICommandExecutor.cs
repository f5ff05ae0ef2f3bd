using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 對目標物件的執行步驟流程進行封裝
    /// Runs one command call together with its attached hooks.
    /// </summary>
    public interface ICommandExecutor
    {
        /// <summary>
        /// 做執行指令件前的事(Before)，執行指令件(Interceptor)，做執行指令件後的事(After)
        /// </summary>
        void Execute();
    }
}
