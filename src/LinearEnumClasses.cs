using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 线性件功能类型枚举
    /// </summary>
    public enum LinearObjectKeys
    {
        ///<summary>封线</summary>
        LegwireCount,
        ///<summary>上管盖线</summary>
        CaplineCount,
        ///<summary>正腳背腳</summary>
        MesaFrontBackCount
    }

    /// <summary>
    /// 线性件用规则参数列枚举
    /// </summary>
    public enum LinearExamineKeys
    {
        /// <summary>
        /// 线性主件 可选类型传来参数
        /// </summary>
        LinearFatherID,
        /// <summary>
        /// 线性主件 要求物种参数
        /// </summary>
        LinearFatherProductID,
        /// <summary>
        /// 封线 法则
        /// </summary>
        LegwireAdjunctRule,
        /// <summary>
        /// 上管盖线 法则
        /// </summary>
        CaplineAdjunctRule,
        /// <summary>
        /// 正腳 法则
        /// </summary>
        MesaFrontAdjunctRule,
        /// <summary>
        /// 背腳 法则
        /// </summary>
        MesaBackAdjunctRule,
        /// <summary>
        /// 线性配件 的InnerID
        /// </summary>
        AccessoryHardwareClassIds,
        /// <summary>
        /// 是否导出额外配件 规则
        /// </summary>
        IsFillupExport,
        /// <summary>
        /// 是否允许创建新配件 规则
        /// </summary>
        IsNewAccessorySonID,
        /// <summary>
        /// 主件ID对应的配件
        /// </summary>
        AccessoryHardwareID,
        /// <summary>
        /// 是否创建了自动添加的master配件
        /// </summary>
        IsAccessoryGenerated
    }

}
