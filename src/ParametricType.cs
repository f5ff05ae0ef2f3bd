using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// json字段类型枚举
    /// </summary>
    public enum ParametricType
    {
        ///<summary>数值</summary>
        数值,
        ///<summary>文本</summary>
        文本,
        ///<summary>布尔</summary>
        布尔,
        ///<summary>素材</summary>
        素材,
        ///<summary>模型</summary>
        模型
    }
}
