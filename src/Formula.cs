/*
 * Evaluates formulas over named variables and edits the variable strings they use. A variable
 * string is a run of "{name:value}" entries whose values may contain nested braces.
 * SearchKeyValues and SearchKeyValue scan it with a depth counter, and the Get/Set methods read,
 * add, replace or delete entries on top of them. GetFormulaValueBase splits a formula at
 * operators, replaces each name with its value, evaluating names found only among the formulas
 * recursively, and hands the text to ComputeString.Compute. Formulas starting with
 * ProdHelper.SymbolString go to ProdHelper.Calculator instead. Each evaluator exists once for
 * variable strings and once for dictionaries, following the same steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections.Specialized;
using System.Collections.Concurrent;

namespace CaldaRen
{
    /// <summary>
    /// 格式转换公式类
    /// </summary>
    public class Formula
    {
        /// <summary>
        /// 在整串中搜索的到求得的所有值(存在"{} {} {}"),不包含{}符号
        /// </summary>
        /// <param name="key1">第一个符号</param>
        /// <param name="key2">第二个符号</param>
        /// <param name="all">所有字符串</param>
        /// <returns>值的集合(不包含{}符号)</returns>
        private static List<string> SearchKeyValues(char key1, char key2, string all,bool isTag)
        {
            if (string.IsNullOrEmpty(all))
            {
                return new List<string>();
            }
            // Collects the text of each top-level key1…key2 group in order, with nested pairs kept
            // inside their group. For "{A:1}{B:{C:2}}" the result is "A:1" and "B:{C:2}", or
            // "{A:1}" and "{B:{C:2}}" when isTag is true. Text outside groups is ignored, and a
            // group still open at the end of the string is dropped.
            char[] chars = all.ToCharArray();  //字符集
            List<string> results = new List<string>();   //搜索所得结数集
            StringBuilder sb = new StringBuilder();     //存储截取的值
            bool isFind = false;  //判断是否已经找到头key1

            // num counts nested openers. A key2 at depth zero closes the group before the
            // decrement is reached, so num never goes below zero.
            int num = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == key1 && !isFind)   //判断是否已经找到头
                {
                    isFind = true;
                    if (isTag)
                    {
                        sb.Append(chars[i]);
                    }
                    continue;
                }
                // The closing key2 is added only with isTag, after which the group is stored and
                // sb is emptied for the next one.
                if (chars[i] == key2 && isFind != false && num == 0)  //判断是否已经找到尾
                {
                    isFind = false;
                    if (isTag)
                    {
                        sb.Append(chars[i]);
                    }
                    results.Add(sb.ToString());  //将截取的内容加到集合中
                    sb.Clear();
                    continue;
                }
                if (!isFind)  //{}之外的字符跳过
                {
                    continue;
                }
                if (chars[i] == key2)
                {
                    num--;
                }
                else if (chars[i] == key1)
                {
                    num++;
                }
                sb.Append(chars[i]);   //将文本加到sb中
            }
            return results;
        }

        /// <summary>
        /// 从字符串中搜索key的值
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="all">字符串所有</param>
        /// <returns>值</returns>
        private static string SearchKeyValue(string key, string all)
        {
            if (string.IsNullOrEmpty(all))
            {
                return "";
            }
            // The key must follow '{' and be followed by ':', so "W" matches "{W:" but not "{AW:"
            // or "{WX:". The first such occurrence wins, even one nested inside another entry's
            // value.
            key = "{" + key + ":";
            StringBuilder sb = new StringBuilder();
            bool isFind = true;
            int num = 0;
            char[] chars = all.ToCharArray();
            char[] keysChar = key.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // i advances through the string together with j through the key. On a mismatch the
                // scan carries on after the mismatching character. For "{A:1}{B:2}" and key "B",
                // the first '{' matches, 'A' fails, the second '{' starts a full match of "{B:",
                // and "2" is collected.
                if (isFind)
                {
                    //寻找第一个匹配key值
                    int j = 0;
                    for (; j < (keysChar.Length); j++)
                    {
                        if (chars[i] == keysChar[j])
                        {
                            if (j == keysChar.Length - 1)
                            {
                                // Once the ':' matches, the outer loop's next character is the
                                // first character of the value.
                                isFind = false;
                            }
                            else
                            {
                                i++;
                                continue;
                            }
                        }
                        else
                        {
                            j = 0;
                            break;
                        }
                    }
                }
                else
                {
                    //找到了,对{}符号必须配对
                    if (num == 0 && chars[i] == '}')
                    {
                        break;
                    }
                    if (chars[i] == '{')
                    {
                        num = num + 1;
                    }
                    else if (chars[i] == '}')
                    {
                        num = num - 1;
                    }
                    sb.Append(chars[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 从字符串中搜索key的值,{O:25+25+50+50}
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="all">字符串所有</param>
        /// <returns>值</returns>
        public static string GetValueNoColon(string key, string all)
        {
            if (string.IsNullOrEmpty(all))
            {
                return "";
            }
            // Unlike SearchKeyValue, no ':' is required after the key, so the result starts right
            // after the key. Key "O" in "{O:25+25}" gives ":25+25", and key "O" also matches
            // "{OX:1}", giving "X:1".
            key = "{" + key;
            StringBuilder sb = new StringBuilder();
            bool isFind = true;
            int num = 0;
            char[] chars = all.ToCharArray();
            char[] keysChar = key.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (isFind)
                {
                    //寻找第一个匹配key值
                    int j = 0;
                    for (; j < (keysChar.Length); j++)
                    {
                        if (chars[i] == keysChar[j])
                        {
                            if (j == keysChar.Length - 1)
                            {
                                isFind = false;
                            }
                            else
                            {
                                i++;
                                continue;
                            }
                        }
                        else
                        {
                            j = 0;
                            break;
                        }
                    }
                }
                else
                {
                    //找到了,对{}符号必须配对
                    if (num == 0 && chars[i] == '}')
                    {
                        break;
                    }
                    if (chars[i] == '{')
                    {
                        num = num + 1;
                    }
                    else if (chars[i] == '}')
                    {
                        num = num - 1;
                    }
                    sb.Append(chars[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 数值计算器可计算的字符
        /// </summary>
        public static char[] NUMBERCHAR = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.' };
        /// <summary>
        /// 公式运算符
        /// </summary>
        public static string[] FormulaOperation = new string[] { "(", ")", "+", "-", "*", "/", "%", "iif", ",", "<", ">", "=", "&", "|", "AND", "OR", "and", "or" };
        /// <summary>
        /// 公式运算符
        /// </summary>
        public static string[] FormulaOperation1 = new string[] { "&", "|", "AND", "OR", "and", "or" };
        /// <summary>
        /// 公式运算符（拆分用；单词运算符只在不与字母相连时拆分）
        /// </summary>
        private const string FormulaOperationPattern = @"[()+\-*/%,<>=&|]|(?<![\p{L}_])(?:iif|AND|OR|and|or)(?![\p{L}_])";

        /// <summary>
        /// 以值替换公式中的整个变量名（不替换其他名称或运算符中的同样字母）
        /// </summary>
        private static string ReplaceVarName(string formula, string name, string value)
        {
            // The lookarounds reject a match that touches a letter, digit, underscore or '.', so
            // replacing "W" with "5" turns "W*2+W2" into "5*2+W2". The value comes from a match
            // evaluator, so a '$' in it is inserted literally rather than read as a group
            // reference.
            return System.Text.RegularExpressions.Regex.Replace(formula, @"(?<![\w.])" + System.Text.RegularExpressions.Regex.Escape(name) + @"(?![\w.])", m => value);
        }

        /// <summary>
        /// 是否为数值变量
        /// </summary>
        /// <param name="str">内容</param>
        /// <returns>true:数值变量，false:不是数值变量</returns>
        private static bool IsNumber(string str)
        {
            bool isNumber = true;
            // Only the digits and '.' in NUMBERCHAR are allowed, with at most one '.', so "12.5"
            // passes but "-3", "1e5" and "1.2.3" do not. An empty string passes because the loop
            // never runs, so callers test for empty separately.
            char[] charStr = str.ToCharArray();
            bool isFind = false;
            int count = 0;
            for (int i = 0; i < charStr.Length; i++)
            {
                if ('.' == charStr[i])
                {
                    count++;
                }
                if (count > 1)
                {
                    isNumber = false;
                    break;
                }
                isFind = false;
                for (int j = 0; j < NUMBERCHAR.Length; j++)
                {
                    if (NUMBERCHAR[j] == charStr[i])
                    {
                        isFind = true;
                        break;
                    }
                }
                if (!isFind)
                {
                    isNumber = false;
                    break;
                }
            }
            return isNumber;
        }

        private static int IsDigitOrNumber(string str)
        {
            // Returns 1 when the text contains a letter, digit or underscore, and 0 otherwise,
            // including for an empty string. ReplaceCode adds the results for the characters on
            // each side of a match.
            if (System.Text.RegularExpressions.Regex.IsMatch(str, @"\w"))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 格式计算器
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <param name="computeType">计算结果类型1数值，2布尔值</param>
        /// <returns>计算值</returns>
        private static string GetFormulaValueBase(string formula, string varValue, string varFormula,int computeType,Dictionary<string, object> prams=null)
        {
            if (string.IsNullOrEmpty(formula))
            {
                return "0";
            }
            // A formula that is only a number is rounded half away from zero to two places without
            // any lookup, e.g. "2.345" gives "2.35".
            if (IsNumber(formula))
            {
                //数值
                return Math.Round(decimal.Parse(formula), 2, MidpointRounding.AwayFromZero).ToString();
            }
            string result = "";
            // The whole formula and prams go to ProdHelper.Calculator, and computeType plays no
            // part. A null result leaves "" as the answer.
            if (formula.StartsWith(ProdHelper.SymbolString))
            {
                string msg;
                var rr = ProdHelper.Calculator(formula, prams, out msg);
                if (rr != null)
                {
                    result = rr.ToString();
                }
            }
            else
            {
                //转换成数组，按长度重新排序（解决部分名称重复的变量）
                var lArr = System.Text.RegularExpressions.Regex.Split(formula, FormulaOperationPattern);
                // The formula is split at operators; word operators such as AND are split only
                // when not joined to a letter. Duplicate tokens are removed and the rest are
                // ordered longest first, so a longer name is replaced before a shorter one.
                var lvName = lArr.Distinct().OrderByDescending(d => d.Trim().Length);
                string tRR = string.Empty;
                foreach (string f in lvName)
                {
                    tRR = f.Trim();
                    // Numeric tokens such as "1000" and the empty pieces left around adjacent
                    // operators need no lookup.
                    if (IsNumber(tRR) || string.IsNullOrEmpty(tRR))
                    {
                        //该变量为数值时跳过
                        continue;
                    }
                    else
                    {
                        //从变量值寻找响应的内容替换
                        string s = GetValue(tRR, varValue);
                        // A name is looked up in varValue first and its text is inserted
                        // unchanged. Only when it is missing or empty there is varFormula
                        // consulted.
                        if (string.IsNullOrEmpty(s))
                        {
                            //从变量公式按照规则
                            //如果变量不存在则默认为0
                            s = GetValue(tRR, varFormula);
                            if (string.IsNullOrEmpty(s))
                            {
                                // A name found in neither string ends evaluation with "0" for the
                                // whole formula. This also applies to any token the engine would
                                // accept on its own, such as true or a function name, unless it is
                                // defined as a variable.
                                return "0";
                            }
                            else
                            {
                                // The variable's own formula is computed recursively through
                                // GetFormulaValue, so its number, rounded to two places, is
                                // inserted rather than its text. prams is not passed on, so a
                                // ProdHelper formula inside runs with null.
                                s = GetFormulaValue(s, varValue, varFormula, null);
                            }
                        }
                        // Only whole-name occurrences are replaced. With "{W:1200}{H:500}", the
                        // formula "W*H/1000" becomes "1200*500/1000", which Compute turns into
                        // "600".
                        formula = ReplaceVarName(formula, tRR, s);
                    }
                }
                result = ComputeString.Compute(formula, computeType);
            }
            return result;
        }

        #region 返回值是否满足条件

        /// <summary>
        /// 格式计算器得到的布尔值
        /// </summary>
        /// <param name="condition">判断条件字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <returns>计算值</returns>
        public static bool GetConditionValue(string condition, string varValue, string varFormula, Dictionary<string, object> prams = null)
        {
            // An empty condition counts as met. Otherwise the formula is evaluated in boolean
            // mode, where a successful result is "True" or "False" text, and ConvertData.ConvertTo
            // receives false as its fallback argument.
            if (string.IsNullOrEmpty(condition))
            {
                return true;
            }
            string conditionValue = GetFormulaValueBase(condition, varValue, varFormula, 2, prams);
            return ConvertData.ConvertTo<string, bool>(conditionValue, false);
        }

        #endregion

        #region 得到运算结构值

        /// <summary>
        /// 格式计算器
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <returns>计算值</returns>
        public static string GetFormulaValue(string formula, string varValue, string varFormula, Dictionary<string, object> prams = null)
        {
            // Math.Round below uses its default to-even rule, so a ProdHelper result of 2.345
            // becomes 2.34. Results from ComputeString.Compute arrive already rounded away from
            // zero and pass through unchanged.
            decimal rSurfaceArea = 0;
            // A result that does not parse leaves 0, so the empty string from a null ProdHelper
            // result gives "0". "00" from a failed Compute also parses to 0.
            decimal.TryParse(GetFormulaValueBase(formula, varValue, varFormula,1, prams), out rSurfaceArea);
            //保留两位
            return Math.Round(rSurfaceArea, 2).ToString();
        }

        /// <summary>
        /// 获取字符类型公式值
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <param name="dvalue">默认值</param>
        /// <returns>计算值</returns>
        public static string GetFormulaStringValue(string formula, string varValue, string varFormula, string dvalue, Dictionary<string, object> prams = null)
        {
            // Null or empty text gives dvalue. Non-empty text is returned as a literal unless it
            // starts with ProdHelper.SymbolString, so a plain expression such as "1+2" comes back
            // unevaluated.
            if (!string.IsNullOrEmpty(formula))
            {
                if (formula.StartsWith(ProdHelper.SymbolString))
                {
                    return GetFormulaValueBase(formula, varValue, varFormula, 1, prams);
                }
                else
                {
                    return formula;
                }
            }
            return dvalue;
        }

        #endregion

        #region 得到运算结构值(INT)

        /// <summary>
        /// 格式计算器
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <returns>计算值</returns>
        public static string GetFormulaValueInt(string formula, string varValue, string varFormula, Dictionary<string, object> prams = null)
        {
            string v = GetFormulaValueBase(formula, varValue, varFormula,1,prams);
            int vv = 0;
            // A whole-number result is returned as it is, e.g. "600". Anything else is parsed as a
            // double and shown with exactly one decimal, e.g. "12.46" gives "12.5" and "" gives
            // "0.0".
            if (int.TryParse(v, out vv))
            {
                return vv.ToString();
            }
            else
            {
                double d = 0;
                double.TryParse(v, out d);
                return Math.Round(d, 1).ToString("F1");
            }
        }

        #endregion

        #region ---调用不能存在重复的符号获取配置表内容---

        /// <summary>
        /// 从字符串变量中获取变量值
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="all">完整变量</param>
        /// <returns>键或者空</returns>
        public static string GetValue(string key, string all)
        {
            return Formula.SearchKeyValue(key, all);
        }

        public static List<string> GetValue(string all)
        {
            // Returns each entry's inner text without braces, e.g. "W:1200".
            return Formula.SearchKeyValues('{', '}', all, false);
        }

        /// <summary>
        /// 设置字符串变量中变量值
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="all">完整变量</param>
        /// <returns>键或者空</returns>
        public static string SetValue(string key, string value, string all)
        {
            if (string.IsNullOrEmpty(key))
            {
                return all;
            }
            string returnAll = all;
            // The key is trimmed, and the value is trimmed with null treated as empty; the text
            // searched for is "{key:".
            string newKey = "{" + key.Trim() + ":";
            value = (value ?? "").Trim();
            // A missing key is appended at the end only when it has a non-empty value, e.g.
            // SetValue("D","20","{W:1200}") gives "{W:1200}{D:20}". An empty value for a missing
            // key changes nothing.
            if (!all.Contains(newKey))
            {
                if (!string.IsNullOrEmpty(value))
                {
                    returnAll = returnAll + newKey + value + "}";
                }
            }
            else
            {
                //增加值为空判断
                if (!string.IsNullOrEmpty(value))
                {
                    // The existing entry is rebuilt from the value GetValue finds and replaced as
                    // a whole, e.g. "{W:1200}{H:500}" with W = 800 becomes "{W:800}{H:500}".
                    // string.Replace changes every identical copy of that entry text.
                    returnAll = returnAll.Replace(newKey + GetValue(key.Trim(), all) + "}", newKey + value + "}");
                }
                else
                {
                    // An empty value deletes the whole entry, braces included, e.g. removing W
                    // from the string above leaves "{H:500}".
                    returnAll = returnAll.Replace(newKey + GetValue(key.Trim(), all) + "}", "");
                }
            }
            return returnAll;
        }

        /// <summary>
        /// 设置删除项
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="all">完整变量</param>
        /// <returns>键或者空</returns>
        public static string SetDeleteValue(string key, string value, string all)
        {
            // Only this one key is acted on: its value is written under that key and under
            // "UpdateWizar". Any other key returns all unchanged.
            if (key == "BelvelinDesginDelete")
            {
                all = Formula.SetValue("BelvelinDesginDelete", value, all);
                return Formula.SetValue("UpdateWizar", value, all);
            }
            return all;
        }

        /// <summary>
        /// 设置多组变量
        /// </summary>
        /// <param name="values">变量</param>
        /// <param name="all">完整变量字符串</param>
        /// <returns>最新变量</returns>
        public static string SetManyValues(string values, string all)
        {
            if (string.IsNullOrEmpty(values))
            {
                return all;
            }
            string returnAll = all;

            List<string> kvs = Formula.GetValue(values);
            foreach (string s in kvs)
            {
                // Splitting on ':' with empty parts removed keeps only entries that have exactly
                // one ':' and text on both sides. So "{W:}" cannot delete a key here, and a value
                // containing ':' is skipped.
                string[] kv = s.Split(new string[] {":" }, StringSplitOptions.RemoveEmptyEntries);
                if (kv.Length == 2)
                {
                    string key = kv[0];
                    string value = kv[1];
                    // Entries are applied in order, so a key repeated in values ends up with its
                    // last value.
                    returnAll = Formula.SetValue(key, value, returnAll);
                }
            }
            return returnAll;
        }

        #endregion

        #region 扩展--得到公式KEY值

        /// <summary>
        /// 得到公式KEY值
        /// </summary>
        /// <param name="varFormulas">完整变量字符串</param>
        /// <returns>集合</returns>
        public static NameValueCollection GetFormulaValues(string varFormulas)
        {
            NameValueCollection nv = new NameValueCollection();
            List<string> kvs =  Formula.SearchKeyValues('{', '}', varFormulas, false);
            foreach (string s in kvs)
            {
                // Splitting into at most two parts keeps any further ':' inside the value and
                // allows an empty value, e.g. "T:10:30" gives T = "10:30". A repeated key is added
                // again, so nv[key] then returns the values joined by commas.
                string[] kv = s.Split(new char[] { ':' }, 2);
                if (kv.Length == 2)
                {
                    nv.Add(kv[0], kv[1]);
                }
            }
            return nv;
        }

        /// <summary>
        /// 得到公式KEY值(异步读取用)
        /// </summary>
        /// <param name="varFormulas">完整变量字符串</param>
        /// <returns>集合</returns>
        public static ConcurrentDictionary<string, string> GetAsynFormulaValues(string varFormulas)
        {
            ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();
            List<string> kvs = Formula.SearchKeyValues('{', '}', varFormulas, false);
            foreach (string s in kvs)
            {
                string[] kv = s.Split(new char[] { ':' }, 2);
                if (kv.Length == 2)
                {
                    // TryAdd keeps the first value of a repeated key and ignores later ones.
                    values.TryAdd(kv[0], kv[1]);
                }
            }
            return values;
        }

        /// <summary>
        /// 得到公式KEY值
        /// </summary>
        /// <param name="varFormulas">完整变量字符串</param>
        /// <returns>集合</returns>
        public static List<string> GetFormulaKeyValues(string varFormulas)
        {
            // With isTag the braces stay on each entry, e.g. "{W:1200}".
            return Formula.SearchKeyValues('{', '}', varFormulas, true);
        }

        #endregion

        #region 替换指定字符

        /// <summary>
        /// 替换指定字符
        /// </summary>
        /// <param name="code">需要替换的字符(特定占位符)</param>
        /// <param name="value">需要替换成的值</param>
        /// <param name="allstr">源字符串</param>
        /// <returns>替换后字符串</returns>
        public static string ReplaceCode(string code, string value, string allstr)
        {
            // code is escaped, so it is matched literally. All matches are found once in the
            // original allstr, while allstr changes as replacements are made.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(code));

            System.Text.RegularExpressions.MatchCollection mc = r.Matches(allstr);
            int add = 0;
            for (int i = 0; i < mc.Count; i++)
            {
                // Each replacement so far shifted the text by code.Length − value.Length, so add
                // times that shift maps a position in the original string into the current one.
                int index = mc[i].Index - add * (code.Length - value.Length);
                string strBack = "";
                if (index == 0)
                {
                    strBack = "";
                }
                else
                {
                    strBack = allstr.Substring(index - 1, 1);
                }
                string strFront = "";
                // A match that ends at the end of the string has no following character, which
                // counts as allowed.
                if (index + code.Length >= allstr.Length)
                {
                    strFront = "";
                }
                else
                {
                    strFront = allstr.Substring(index + code.Length, 1);
                }
                // A match is replaced only when neither neighbouring character is a letter, digit
                // or underscore and the next one is not '|'. Code "AB", value "7" and allstr
                // "AB+XAB+AB" give "7+XAB+7"; the middle match follows 'X' and is kept.
                int isFind = Formula.IsDigitOrNumber(strBack) + Formula.IsDigitOrNumber(strFront);
                if (isFind == 0 && strFront != "|")
                {
                    allstr = allstr.Substring(0, index) + value + allstr.Substring(index + code.Length, allstr.Length - index - code.Length);
                    add++;
                }
            }

            return allstr;
        }

        #endregion

        #region 批量设置值

        /// <summary>
        /// 键值对设置成字符串
        /// </summary>
        /// <param name="values">键值对</param>
        /// <param name="all">键值对字符串</param>
        /// <returns></returns>
        public static string SetValuesByString(string values, string all)
        {
            if (string.IsNullOrEmpty(values))
            {
                return all;
            }
            // Both strings are parsed into dictionaries, entries from values overwrite or add, and
            // the result is rebuilt from the dictionary. Any entry of all that GetVarDictionary
            // does not keep is therefore absent from the returned string.
            Dictionary<string, string> dics = Formula.GetVarDictionary(values);
            Dictionary<string, string> dicsAll = Formula.GetVarDictionary(all);
            foreach (string k in dics.Keys)
            {
                if (!string.IsNullOrEmpty(dics[k]))
                {
                    dicsAll[k] = dics[k];
                }
                else
                {
                    dicsAll.Remove(k);
                }
            }
            return Formula.SetVarString(dicsAll);
        }

        /// <summary>
        /// 键值对设置成字符串
        /// </summary>
        /// <param name="dicOne">键值对1（值是空时表示删除原来对应键k1的值）</param>
        /// <param name="configs">键值对字符串</param>
        /// <returns></returns>
        public static string SetValuesByDictionary(Dictionary<string, string> dicOne, string configs)
        {
            // A null or empty dictionary returns configs exactly as given, without re-parsing and
            // rebuilding it.
            if (dicOne == null || dicOne.Count <= 0)
            {
                return configs;
            }
            Dictionary<string, string> dicsAll = Formula.GetVarDictionary(configs);
            foreach (string k in dicOne.Keys)
            {
                // An empty or null value removes the key from the result, e.g. { "W": "" } deletes
                // W; other keys are set or added.
                if (!string.IsNullOrEmpty(dicOne[k]))
                {
                    dicsAll[k] = dicOne[k];
                }
                else
                {
                    dicsAll.Remove(k);
                }
            }
            return Formula.SetVarString(dicsAll);
        }

        /// <summary>
        /// 变量字符串组装为字典
        /// </summary>
        /// <param name="varString"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetVarDictionary(string varString)
        {
            Dictionary<string, string> dics = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(varString))
            {
                List<string> varValues = Formula.SearchKeyValues('{', '}', varString, false);
                foreach (string kv in varValues)
                {
                    // Only entries that split into exactly two non-empty parts on ':' are kept.
                    // For example, "{X:}" and "{T:10:30}" are skipped, and a repeated key keeps
                    // its last value.
                    string[] list = kv.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    if (list.Length == 2)
                    {
                        dics[list[0]] = list[1];
                    }
                }
            }
            return dics;
        }

        /// <summary>
        /// 字典组装为变量字符串
        /// </summary>
        /// <param name="dics"></param>
        /// <returns></returns>
        public static string SetVarString(Dictionary<string, string> dics)
        {
            StringBuilder sb = new StringBuilder();
            // Entries are written in the dictionary's enumeration order, and an empty dictionary
            // gives an empty string.
            foreach (string key in dics.Keys)
            {
                sb.Append("{");
                sb.Append(key);
                sb.Append(":");
                sb.Append(dics[key]);
                sb.Append("}");
            }
            return sb.ToString();
        }
        

        /// <summary>
        /// 格式计算器
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <param name="computeType">计算结果类型1数值，2布尔值</param>
        /// <returns>计算值</returns>
        private static string GetFormulaValueBase(string formula, Dictionary<string, string> varValues, Dictionary<string, string> varFormulas,int computeType, Dictionary<string, object> prams=null)
        {
            if (string.IsNullOrEmpty(formula))
            {
                return "0";
            }
            if (IsNumber(formula))
            {
                //数值
                return Math.Round(decimal.Parse(formula), 2, MidpointRounding.AwayFromZero).ToString();
            }
            string result = "";
            if (formula.StartsWith(ProdHelper.SymbolString))
            {
                string msg;
                var rr = ProdHelper.Calculator(formula, prams, out msg);
                if (rr != null)
                {
                    result = rr.ToString();
                }
            }
            else
            {
                //转换成数组，按长度重新排序（解决部分名称重复的变量）
                var lArr = System.Text.RegularExpressions.Regex.Split(formula, FormulaOperationPattern);
                var lvName = lArr.Distinct().OrderByDescending(d => d.Trim().Length);
                string tRR = string.Empty;
                // Both dictionaries must be non-null once a non-numeric name is reached, because
                // ContainsKey is called on them. An empty entry counts as missing.
                foreach (string f in lvName)
                {
                    tRR = f.Trim();
                    if (IsNumber(tRR) || string.IsNullOrEmpty(tRR))
                    {
                        //该变量为数值时跳过
                        continue;
                    }
                    else if (varValues.ContainsKey(tRR) && !string.IsNullOrEmpty(varValues[tRR]))
                    {
                        formula = ReplaceVarName(formula, tRR, varValues[tRR]);
                    }
                    else if (varFormulas.ContainsKey(tRR) && !string.IsNullOrEmpty(varFormulas[tRR]))
                    {
                        // The formula is computed recursively through the dictionary
                        // GetFormulaValue, and its rounded number is inserted; prams is not passed
                        // to the nested call.
                        formula = ReplaceVarName(formula, tRR, GetFormulaValue(varFormulas[tRR], varValues, varFormulas));
                    }
                    else
                    {
                        // A name in neither dictionary makes the whole result "0", as in the
                        // string overload.
                        return "0";
                    }
                }
                result = ComputeString.Compute(formula, computeType);
            }
            return result;
        }

        /// <summary>
        /// 格式计算器得到的布尔值
        /// </summary>
        /// <param name="condition">判断条件字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <returns>计算值</returns>
        public static bool GetConditionValue(string condition, Dictionary<string, string> varValues, Dictionary<string, string> varFormulas, Dictionary<string, object> prams = null)
        {
            if (string.IsNullOrEmpty(condition))
            {
                return true;
            }
            // Evaluated in boolean mode, with false as the fallback argument for
            // ConvertData.ConvertTo.
            string conditionValue = GetFormulaValueBase(condition, varValues, varFormulas, 2, prams);
            return ConvertData.ConvertTo<string, bool>(conditionValue, false);
        }
        
        /// <summary>
        /// 格式计算器
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <returns>计算值</returns>
        public static string GetFormulaValue(string formula, Dictionary<string, string> varValues, Dictionary<string, string> varFormulas, Dictionary<string, object> prams = null)
        {
            decimal rSurfaceArea = 0;
            // Same parsing, zero fallback and to-even rounding as the string overload.
            decimal.TryParse(GetFormulaValueBase(formula, varValues, varFormulas, 1, prams), out rSurfaceArea);
            //保留两位
            return Math.Round(rSurfaceArea, 2).ToString();
        }

        /// <summary>
        /// 获取字符类型公式值
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <param name="dvalue">默认值</param>
        /// <returns>计算值</returns>
        public static string GetFormulaStringValue(string formula, Dictionary<string, string> varValues, Dictionary<string, string> varFormulas, string dvalue, Dictionary<string, object> prams = null)
        {
            if (!string.IsNullOrEmpty(formula))
            {
                if (formula.StartsWith(ProdHelper.SymbolString))
                {
                    return GetFormulaValueBase(formula, varValues, varFormulas, 1, prams);
                }
                else
                {
                    return formula;
                }
            }
            return dvalue;
        }

        /// <summary>
        /// 格式计算器
        /// </summary>
        /// <param name="formula">格式化字符串</param>
        /// <param name="varValue">变量值集合</param>
        /// <param name="varFormula">变量公式集合</param>
        /// <returns>计算值</returns>
        public static string GetFormulaValueInt(string formula, Dictionary<string, string> varValues, Dictionary<string, string> varFormulas, Dictionary<string, object> prams = null)
        {
            string v = GetFormulaValueBase(formula, varValues, varFormulas, 1, prams);
            int vv = 0;
            // Whole numbers come back unchanged; any other result is rounded to one decimal and
            // formatted with F1.
            if (int.TryParse(v, out vv))
            {
                return vv.ToString();
            }
            else
            {
                double d = 0;
                double.TryParse(v, out d);
                return Math.Round(d, 1).ToString("F1");
            }
        }

        #endregion
    }

    /// <summary>
    /// 到底框使用
    /// </summary>
    public class UseFlag
    {
        /// <summary>
        /// 是否为原厂读取的带SD设计数据(true是带SD的数据，false不是带SD数据)
        /// </summary>
        public static bool isPassSD = false;
        /// <summary>
        /// 视图框号店锁
        /// </summary>
        public static int frameDoorCount = 0;
    }
}
