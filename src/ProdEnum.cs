using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CaldaRen
{
    /// <summary>
    /// 筛选限价数据的方向
    /// </summary>
    enum Orientation
    {
        /// <summary>
        /// 从左向右
        /// </summary>
        Left  = 1,
        /// <summary>
        /// 从右向左
        /// </summary>
        right,
        /// <summary>
        /// 上向下
        /// </summary>
        down,
        /// <summary>
        /// 下向上
        /// </summary>
        up
    }

    /// <summary>
    /// 两点之间的关系
    /// </summary>
    enum HorizontalOrVertical
    {
        /// <summary>
        /// 横向（Y相同）
        /// </summary>
        Horizontal,
        /// <summary>
        /// 纵向（X相同）
        /// </summary>
        Vertical,
        /// <summary>
        /// 重合
        /// </summary>
        TheSame,
        /// <summary>
        /// 交错
        /// </summary>
        Stagger
    }

    /// <summary>
    /// 数学型命令
    /// </summary>
    public enum ProdType
    {
        ///<summary>Math.abs</summary>
        Abs,
        ///<summary>Math.toRadians</summary>
        ToRadians,
        ///<summary>Math.toDegrees</summary>
        ToDegrees,
        ///<summary>Math.sin</summary>
        Sin,
        ///<summary>Math.cos</summary>
        Cos,
        ///<summary>Math.tan</summary>
        Tan,
        ///<summary>Math.asin</summary>
        Asin,
        ///<summary>Math.acos</summary>
        Acos,
        ///<summary>Math.atan</summary>
        Atan,
        ///<summary>Math.ceil</summary>
        Ceil,
        ///<summary>Math.floor</summary>
        Floor,
        ///<summary>Math.round</summary>
        Round,
        ///<summary>Prod.left</summary>
        Left,
        ///<summary>Prod.right</summary>
        Right,
        ///<summary>Prod.mid</summary>
        Mid,
        ///<summary>Prod.strToNum</summary>
        StrToNum,
        ///<summary>Math.min</summary>
        Min,
        ///<summary>Math.max</summary>
        Max,
        ///<summary>Math.pow</summary>
        Pow,
        ///<summary>Math.sqrt</summary>
        Sqrt,
        ///<summary>Prod.IsValue</summary>
        IsValue,
        ///<summary>Prod.StatusSum</summary>
        StatusSum,
        ///<summary>Prod.Average</summary>
        Average,
        ///<summary>Prod.Rad</summary>
        Rad
    }
}
