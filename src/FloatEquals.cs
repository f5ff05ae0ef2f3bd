using System;

namespace CaldaRen
{
    /// <summary>
    /// floatl类型数值比较，是否相等大于小于
    /// </summary>
    public class FloatEquals
    {
        /// <summary>
        /// 是否相等
        /// </summary>
        /// <param name="f1">待比较值第一个</param>
        /// <param name="f2">待比较值第二个</param>
        /// <returns>true 相等 false 不相等</returns>
        public static bool IsEquals(float f1, float f2)
        {
            // Values less than 0.1 apart count as equal, e.g. 1.0 and 1.09.
            return Math.Abs(f1 - f2) < 0.1;
        }

        /// <summary>
        /// 左边值是否大于右边值
        /// </summary>
        /// <param name="f1">待比较值第一个</param>
        /// <param name="f2">待比较值第二个</param>
        /// <returns>true 大于等于 f2 false 小于等于f2</returns>
        public static bool IsGreatThen(float f1, float f2)
        {
            // Greater requires a margin of at least 0.1. So 1.05 against 1.0 is not greater but
            // equal.
            return f1 - f2 >= 0.1;
        }

        /// <summary>
        /// 左边值是否小于右边值
        /// </summary>
        /// <param name="f1">待比较值第一个</param>
        /// <param name="f2">待比较值第二个</param>
        /// <returns>true 小于等于 f2 false 大于等于f2</returns>
        public static bool IsLessThen(float f1, float f2)
        {
            return f2 - f1 >= 0.1;
        }

        /// <summary>
        /// 左边值是否小于等于右边值
        /// </summary>
        /// <param name="f1">待比较值第一个</param>
        /// <param name="f2">待比较值第二个</param>
        /// <returns>true 等于小于等于， false大于</returns>
        public static bool IsLessAndEqualsThen(float f1, float f2)
        {
            // Together with IsEquals these split all pairs: under 0.1 apart is equal, 0.1 or more
            // decides less or greater.
            return IsLessThen(f1, f2) || IsEquals(f1, f2);
        }

        /// <summary>
        /// 左边值是否大于等于右边值
        /// </summary>
        /// <param name="f1">待比较值第一个</param>
        /// <param name="f2">待比较值第二个</param>
        /// <returns>true 等于大于等于， false小于</returns>
        public static bool IsGreatAndEqualsThen(float f1, float f2)
        {
            return IsGreatThen(f1, f2) || IsEquals(f1, f2);
        }
    }
}
