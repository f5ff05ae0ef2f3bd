using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 驗證方式
    /// </summary>
    public interface IValidatable
    {
        /// <summary>
        /// 判斷是否通過驗證
        /// </summary>
        /// <returns>通過與否</returns>
        bool IsPass();
    }
}
