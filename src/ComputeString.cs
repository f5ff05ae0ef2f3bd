/*
 * Evaluates expression text with the expression engine of one shared DataTable, after rewriting
 * several operator spellings into forms that engine accepts. Compute returns a value rounded to
 * two places, or "True"/"False". On failure it falls back to "00" or "False" instead of throwing.
 * GetDescription returns an enum member's DescriptionAttribute text, or its name.
 */
using System;
using System.Data;
using System.Reflection;
using System.ComponentModel;

namespace CaldaRen
{
    /// <summary>
    /// 数值计算
    /// </summary>
    public class ComputeString
    {
        /// <summary>
        /// No columns or rows are added to this table, so expressions can use only literals,
        /// operators and built-in functions such as IIF.
        /// </summary>
        private static DataTable ComputeTool = new DataTable();

        /// <summary>
        /// 表达式计算，如果错误则返回0（针对计算结果返回数值）
        /// </summary>
        /// <param name="expression">表达式</param>
        /// <param name="computeType">计算结果类型1数值，2布尔值</param>
        /// <param name="isIgnoreError">是否忽略错误，true忽略错误，false不忽略错误</param>
        /// <returns>大于等于0</returns>
        public static string Compute(string expression,int computeType=1,bool isIgnoreError = false)
        {
            try
            {
                // For example "2*-3" becomes "2*0-3" and "a&&b" becomes "a AND b". "&&" and "||"
                // are replaced before "&" and "|", so a doubled symbol yields one operator, not
                // two.
                expression = expression
            .Replace("()", "0")
            .Replace("*+", "*0+")
            .Replace("*-", "*0-")
            .Replace("AND", " AND ")
            .Replace("and", " AND ")
            .Replace("&&", " AND ")
            .Replace("&", " AND ")
            .Replace("OR", " OR ")
            .Replace("or", " OR ")
            .Replace("||", " OR ")
            .Replace("|", " OR ");

                if (!string.IsNullOrEmpty(expression))
                {
                    // Trailing spaces and '+' signs are dropped, e.g. "1+2+ " is evaluated as
                    // "1+2".
                    expression = expression.TrimEnd(' ').TrimEnd('+').TrimEnd(' ');
                }
                string vv = "";
                try
                {
                    // On an engine error vv stays empty, so the parse below throws. The outer
                    // catch then returns the fallback, logging a second time unless isIgnoreError
                    // is true.
                    vv = ComputeTool.Compute(expression, "").ToString();
                }
                catch (Exception exx)
                {
                    Log.Log2File(DateTime.Now, "公式计算错误：" + expression + exx.ToString(), "EXCEPTION");
                }
                if (computeType == 1)
                {
                    // Rounds half away from zero, e.g. 2.345 becomes 2.35 and 600 stays 600.
                    decimal r = Math.Round(decimal.Parse(vv), 2, MidpointRounding.AwayFromZero);
                    return r.ToString();
                }
                else
                {
                    // Any computeType other than 1 is treated as boolean. A numeric result such as
                    // "3" makes Boolean.Parse throw and ends in "False".
                    return Boolean.Parse(vv).ToString();
                }
            }
            catch (Exception ex)
            {
                if (!isIgnoreError)
                {
                    Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION");
                }
                if (computeType == 1)
                {
                    // "00" still parses as zero for callers that read the result with decimal or
                    // int parsing.
                    return "00";
                }
                else
                {
                    return "False";
                }
            }
            finally
            {
                expression = null;
            }
        }

        /// <summary>
        /// 获取描述
        /// </summary>
        /// <param name="en">枚举类</param>
        /// <returns></returns>
        public static string GetDescription(Enum en)
        {
            Type type = en.GetType();
            // A value that is not one named member finds no member and returns ToString(), e.g.
            // combined flags shown as "A, B". Otherwise the first DescriptionAttribute on the
            // member, if any, is used.
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo != null && memInfo.Length != 0)
            {
                DescriptionAttribute[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                if (attrs != null && attrs.Length != 0)
                {
                    return attrs[0].Description;
                }
            }

            return en.ToString();
        }
    }
}
