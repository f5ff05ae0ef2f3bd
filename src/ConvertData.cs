/*
 * Converts values into other types and returns a fallback instead of throwing when the conversion
 * throws or a parse fails.
 */
using System;

namespace CaldaRen
{
    /// <summary>
    /// 数据类型转换，转换不了时返回默认值
    /// </summary>
    public static class ConvertData
    {
        /// <summary>
        /// 转换成指定类型
        /// </summary>
        /// <param name="value">原值</param>
        /// <param name="defaultValue">转换不了时的默认值</param>
        public static TTo ConvertTo<TFrom, TTo>(TFrom value, TTo defaultValue)
        {
            try
            {
                // Convert.ChangeType handles IConvertible values: ConvertTo("12", 0) gives 12,
                // while ConvertTo("abc", 0) throws a FormatException internally and returns 0.
                return (TTo)Convert.ChangeType(value, typeof(TTo));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 转换成时间，转换不了时返回 DateTime.MinValue
        /// </summary>
        public static DateTime ConvertToDateTime(string value)
        {
            return ConvertToDateTime(value, DateTime.MinValue);
        }

        /// <summary>
        /// 转换成时间（如 "Wed, 22 Aug 2012 07:00:35 GMT"），转换不了时返回默认值
        /// </summary>
        public static DateTime ConvertToDateTime(string value, DateTime defaultValue)
        {
            DateTime result;
            // Parsing follows the current culture's date formats.
            return DateTime.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// 转换成 bool，转换不了时返回 null
        /// </summary>
        public static bool? ConvertToBool(string value)
        {
            bool result;
            // bool.TryParse accepts only "true" or "false", in any case and with surrounding
            // whitespace; "1" or "yes" give null.
            return bool.TryParse(value, out result) ? result : (bool?)null;
        }

        /// <summary>
        /// 转换成 int，转换不了时返回 0
        /// </summary>
        public static int ConvertToInt(string value)
        {
            int result;
            // A failed parse and the text "0" both return 0, so the result alone cannot tell them
            // apart; values outside the int range also fail.
            return int.TryParse(value, out result) ? result : 0;
        }
    }
}
