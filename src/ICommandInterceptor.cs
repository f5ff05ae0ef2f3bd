using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace CaldaRen
{
    /// <summary>
    /// 傳遞執行目標方法的來源
    /// </summary>
    public interface IInvocation
    {
        /// <summary>
        /// 參數
        /// </summary>
        object Parameter { get; }

        /// <summary>
        /// 目標執行方法
        /// </summary>
        MethodInfo Method { get; }

        /// <summary>
        /// 目標物件
        /// </summary>
        ViewCommand Target { get; }

        /// <summary>
        /// 強制執行目標方法
        /// </summary>
        /// <returns>執行成功與否</returns>
        object Proceed();
    }

    /// <summary>
    ///  當目標對象被command命令執行的時候，在目標對象被執行的時候攔截。用於傳遞執行目標方法的來源 
    /// </summary>
    public interface ICommandInterceptor:ICommandAdvised
    {
        /// <summary>
        /// 傳遞執行目標方法的來源
        /// </summary>
        /// <param name="invocation"></param>
        /// <returns></returns>
        object Invoke(IInvocation invocation);
    }
}
