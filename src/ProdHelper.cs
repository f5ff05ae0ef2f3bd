/*
 * Evaluates text formulas against a dictionary of named values, and checks their bracket
 * structure. Calculator strips the '^' marker and has ExtractString replace variable names with
 * their values. Evaluation then passes the text down fixed stages. BraceTreatment resolves {}
 * groups, BracketTreatment picks a value[condition] clause and ParenthesisTreatment resolves ()
 * groups and function calls. OperatorTreatment splits on ?:, &, || and comparisons, and
 * SimpleExpressionTreatment works out + - * / % left to right. Each stage splices a result's text
 * back into the formula, and GetValue returns plain literals at once; the static constructor
 * builds the catalogue and the symbol lists these steps read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace CaldaRen
{
    /// <summary>
    /// 公式处理助手
    /// </summary>
    public static class ProdHelper
    {
        /// <summary>
        /// Catalogue of supported symbols, filled once by the static constructor: ProdType 2 marks
        /// bracket kinds, 0 operators and 1 functions. The setter is private, but the list object
        /// can still be changed. Later changes do not reach listSymbolss or symbolsList, which are
        /// derived from it only once.
        /// </summary>
        public static List<ProdModel> ProdModels { get; private set; }

        /// <summary>
        /// < 运算式变量常量开头字符
        /// </summary>
        public static char Symbol='^';

        /// <summary>
        /// < 运算式变量常量开头字符串
        /// </summary>
        public static  string SymbolString="^";


        /// <summary>
        /// < 运算符标识内容
        /// </summary>
        private static List<string> Symbolss = new List<string>{"&", "||", ">", "<", ">=", "<=", "==", "!=", "?:", "+", "-", "*","/","%" };

        /// <summary>
        /// < 运算符标识
        /// </summary>
        private static List<string> listSymbolss = new List<string>();

        /// <summary>
        /// < 计算公式是自定义运算符标识
        /// </summary>
        private static List<string> symbolsList = new List<string>();

        /// <summary>
        /// < 求平均值前部标识内容
        /// </summary>
        static string averageStr = "average(";

        /// <summary>
        /// < 状态值求和前部标识内容
        /// </summary>
        static string statusSumStr = "statusSum(";

        /// <summary>
        /// Runs once before the class is first used. The catalogue order set here is also the order
        /// in which ExtractPamater swaps function prefixes for placeholders.
        /// </summary>
        static ProdHelper()
        {

            ProdModels = new List<ProdModel>();
            // Evaluation reads only Symbol, through the loop at the end of this constructor; Name,
            // Example, Grammar and Remarks are descriptive text for callers that list the
            // catalogue.
            ProdModels.Add(new ProdModel() { ProdType = 2, Symbol = "{}", Name = "大括号", Example = "", Grammar = "完整计算公式", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 2, Symbol = "[]", Name = "中括号", Example = "100[a>100];50[a==50];20", Grammar = "值[条件]，当[]内条件成立时取条件前的值，都不满足时取最后一个值", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 2, Symbol = "()", Name = "小括号", Example = "", Grammar = "提升运算次序", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "&", Name = "与", Example = "@W>= 200 & @W<=500 & @H>1200", Grammar = "表达式1 AND 表达式2，检查如果全部表达式为真（true），则返回真（true），如果有一个表达式为假（false），则返回假（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "||", Name = "或", Example = "@W>= 200 || @W<=500 || @H>1200", Grammar = "表达式1 || 表达式2，检查如果其中一个表达式为真（true），则返回真（true），当所有一个表达式为假（false）时才返回假（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = ">", Name = "大于", Example = "A>100?100:50", Grammar = "检查如果关系成立则返回（true）否则返回（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "<", Name = "小于", Example = "", Grammar = "检查如果关系成立则返回（true）否则返回（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = ">=", Name = "大于等于", Example = "", Grammar = "检查如果关系成立则返回（true）否则返回（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "<=", Name = "小于等于", Example = "", Grammar = "检查如果关系成立则返回（true）否则返回（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "==", Name = "等于", Example = "", Grammar = "检查如果关系成立则返回（true）否则返回（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "!=", Name = "不等于", Example = "", Grammar = "检查如果关系成立则返回（true）否则返回（false）", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "?:", Name = "判断是否满足某个条件", Example = "a>10?10:5", Grammar = "表达式？满足时1：不满足时2。检查表达式是否成立，如果满足则返回值1；如果不满足则返回值2，该逻辑表达式支持多次嵌套。", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "+", Name = "加", Example = "@W+100", Grammar = "支持数值运算", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "-", Name = "减", Example = "@W-100", Grammar = "支持数值运算", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "*", Name = "乘", Example = "@W*5", Grammar = "支持数值运算", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "/", Name = "除", Example = "@W/2", Grammar = "#W/5(注意如果变量为整数类型, 如除以整数后要保留小数结果, 则需要写上小数点, 如 #W/5.0)", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 0, Symbol = "%", Name = "除法取余", Example = "5%3=2", Grammar = "数值/变量 1 % 数值/变量2, 返回两数相除的余数", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "abs()", Name = "绝对值", Example = "abs(@W)   abs(-2.5)=2.5", Grammar = "abs(变量), 计算变量的绝对值", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "toRadians()", Name = "角度转弧度", Example = "toRadians（30）=0.523", Grammar = "toRadians（角度数），弧度=角度*π/180", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "toDegrees()", Name = "弧度转角度", Example = "toDegrees(0.523) = 30", Grammar = "toDegrees(弧度数)， 角度(Degree) = 弧度 (Radian) ×180 / Pi(3.1415926)", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "sin()", Name = "正弦", Example = "sin(toRadians(30)) = 0.5; sin(0.523) = 0.5", Grammar = "sin(弧度数), 计算给定弧度的正弦值,计算时需将角度转换成弧度", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "cos()", Name = "余弦", Example = "cos(toRadians(60)) = 0.5; cos(1.047) = 0.5", Grammar = "cos(弧度数), 计算给定弧度的余弦值,计算时需将角度转换成弧度", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "tan()", Name = "正切", Example = "tan(toRadians(45)) = 1; tan(0.785) = 1", Grammar = "tan(弧度数), 计算给定弧度的正切值, 计算时需将角度转换成弧度", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "asin()", Name = "反正弦", Example = "asin(0.5) = 0.523; toDegrees(asin(0.5)) = 30", Grammar = "asin(正弦值), 输入值必须在-1到1之间,计算给定正弦值的弧度数", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "acos()", Name = "反余弦", Example = "acos(0.5) = 1.047; toDegrees(acos(0.5)) = 60", Grammar = "acos(余弦值), 输入值必须在-1到1之间,计算给定余弦值的弧度数", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "atan()", Name = "反正切", Example = "atan(1) = 0.785; toDegrees(atan(1)) = 45", Grammar = "atan(正切值), 计算给定正切值的弧度数", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "pow()", Name = "幂乘/开方", Example = "pow(5,2)5的2次方，pow(16,0.5)16的开方", Grammar = "如果变量2或数值2 > 1则为幂乘, 若 <1 则为开方", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "ceil()", Name = "向上取整", Example = "ceil（@D）  ceil（2.1）=3", Grammar = "大于等于指定数据的最小整数", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "floor()", Name = "向下取整", Example = "floor（3.7）=3", Grammar = "小于等于指定数据的最大整数", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "round()", Name = "四舍五入取整", Example = "round（3.7）=4", Grammar = "四舍五入取整", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "left()", Name = "左起取字符", Example = "#NAME = 'hello', left(#NAME, 3) = 'hel'", Grammar = "left（变量，3），返回字符串类型变量的前三个字符", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "right()", Name = "右起取字符", Example = "#NAME = 'hello', right(#NAME, 4) = 'ello'", Grammar = "right(变量, 4), 返回字符串类型变量的后4个字符", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "mid()", Name = "中间取字符", Example = "#NAME = 'hello', mid(#NAME, 2, 3）= 'ell' ", Grammar = "mid(变量, 2, 3), 返回字符串类型变量第2个字符起的后面3个字符", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "strToNum()", Name = "字符串转数值", Example = "#L = '10010', strToNum(#L)=10010", Grammar = "strToNum(变量), 返回字符串转换成数值的结果，其结果可进行数值运算如加减乘除", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "min()", Name = "取最小值", Example = "min(1, 2, 3) = 1", Grammar = "min(#W1, #W2, #W3), 取括号内的最小值", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "max()", Name = "取最大值", Example = "max(1, 2, 3) = 3", Grammar = "max(#W1, #W2, #W3), 取括号内的最大值", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "sqrt()", Name = "平方根", Example = "sqrt(4) = 2", Grammar = "sqrt(变量), 计算变量的开平方结果", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "isValue()", Name = "判断是否为数值", Example = "isValue(123)=true", Grammar = "判断是否为数值", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "average()", Name = "求平均值", Example = "aaverage(100,3,a,20,b,c)=(100-20)/(3-1)=40", Grammar = "average(W,N,W1,W2,W3,...,Wn)。用于计算定值W被W1、W2、W3…Wn的前N个为“公式”的参数均分所得出的值。W1、W2、W3…Wn中必须至少有1个参数的为公式", Remarks = "" });
            ProdModels.Add(new ProdModel() { ProdType = 1, Symbol = "statusSum()", Name = "状态值求和", Example = "statusSum(10,3,a,20,b,c)=10+20+10=40", Grammar = "statusSum(X,N,W1,W2,W3,...,Wn)。根据各参数W1、W2、W3…Wn的状态，对前N个变量求和。当Wn为数值时，使用Wn当前的数值进行求和计算，当Wn为公式时，使用指定的#X值进行求和计算", Remarks = "" });
            // Derives both lookup lists from each Symbol. For "abs()" symbolStr becomes "abs"
            // (text before '(') and symbolsList gets "abs(" (text before ')'). For "&" or "[]" the
            // symbol is kept whole and nothing is added to symbolsList.
            ProdModels.ForEach(p =>
            {
                string symbolStr = p.Symbol;
                // Excludes the bare "()" bracket entry, which contains "()" but is not a function;
                // "{}" and "[]" do not contain "()" at all.
                if (symbolStr.Contains("()") && symbolStr != "()")
                {
                    symbolStr = p.Symbol.Substring(0, p.Symbol.IndexOf('('));
                    symbolsList.Add(p.Symbol.Substring(0, p.Symbol.IndexOf(')')));
                }
                listSymbolss.Add(symbolStr);
            });

        }

        /// <summary>
        /// 公式初步判断
        /// </summary>
        /// <param name="formula">公式</param>
        /// <param name="msg">错误提示</param>
        /// <returns></returns>
        public static bool FormulaJudgment(string formula, out string msg)
        {
            // Equal counts are compared before BracketCheck runs. BracketCheck's pairing reports
            // only a closer without an opener, so these count tests are what reject an unclosed
            // opener such as {1+2.
            msg = string.Empty;

            int countl = formula.Count(p => p == '{');
            int countr = formula.Count(p => p == '}');
            if (countl != countr)
            {
                msg = "大括号{}必须成对出现";
                return false;
            }

            countl = formula.Count(p => p == '[');
            countr = formula.Count(p => p == ']');
            if (countl != countr)
            {
                msg = "中括号[]必须成对出现";
                return false;
            }

            countl = formula.Count(p => p == '(');
            countr = formula.Count(p => p == ')');
            if (countl != countr)
            {
                msg = "小括号()必须成对出现";
                return false;
            }

            // Each '?' needs a ':' partner. Quoted text is not skipped, so a ':' inside a text
            // literal is counted too.
            int count1 = formula.Count(p => p == '?');
            int count2 = formula.Count(p => p == ':');
            if (count1 != count2)
            {
                msg = "[?:]运算符使用不规范，表达式中不可单独使用[?]以及[:]符";
                return false;
            }

            // BracketCheck returns an empty string when it finds no problem, so msg stays empty
            // exactly when the formula passes every check.
            msg = BracketCheck(formula);
            if (!string.IsNullOrEmpty(msg))
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// 计算英文字符串
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="msg">错误提示</param>
        /// <returns></returns>
        public static object Calculator(string formula, Dictionary<string, object> resource, out string msg)
        {
            // Blank input returns an empty string with a message, while an exception during
            // evaluation makes the overload below return null; callers should test msg rather than
            // the type of the result.
            if (string.IsNullOrWhiteSpace(formula))
            {
                msg = "公式不能为空";
                return "";
            }

            // The marker is removed before substitution so it cannot stick to a variable name.
            // ExtractString removes it again afterwards, because substituted values may bring in
            // their own markers.
            formula = formula.Replace(Symbol.ToString(), "");
            string expression = ExtractString(formula, resource);

            // From here on the text holds values instead of names, so the overload without a
            // dictionary takes over.
            return Calculator(expression, out msg);
        }

        /// <summary>
        /// 计算英文字符串
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="msg">错误提示</param>
        /// <returns></returns>
        public static object Calculator(string expression, out string msg)
        {
            msg = "";
            // Blank input returns an empty string plus a message; this overload can be called
            // directly with an expression that holds no variable names.
            if (string.IsNullOrWhiteSpace(expression))
            {
                msg = "表达式不能为空";
                return "";
            }

            // Any exception thrown by the stages below, such as an out-of-range Substring on
            // malformed text, is turned into null with a generic message instead of reaching the
            // caller.
            try
            {
                expression = expression.Replace(Symbol.ToString(), "");
                // ischeck true lets a plain literal such as 42, true or "text" come straight back
                // through GetValue without entering the bracket stages.
                return BraceTreatment(expression, true, out msg);
            }
            catch (Exception)
            {
                msg = "公式计算异常，请检查公式和参数";
                return null;
            }
        }

        /// <summary>
        /// < 判断是否满足某个条件，不满足返回false
        /// </summary>
        /// <param name="one"></param>
        /// <param name="oper"></param>
        /// <param name="two"></param>
        /// <returns></returns>
        public static bool SingleCondition(object one, string oper, object two)
        {
            // The result starts as false, which is also what a null operand, an empty operator or
            // an unknown operator returns.
            bool result = false;
            if (!string.IsNullOrEmpty(oper) && one != null && two != null)
            {
                double da;
                // Both sides are parsed up front, but the parse results are used only by the four
                // ordering operators.
                bool isa = double.TryParse(one.ToString(), out da);
                double db;
                bool isb = double.TryParse(two.ToString(), out db);
                switch (oper)
                {
                    case ">":
                        {
                            // Ordering needs both sides numeric; comparing abc with 1 is simply
                            // false, with no error message.
                            if (isa && isb)
                            {
                                result = da > db;
                            }

                        }
                        break;
                    case "<":
                        {
                            if (isa && isb)
                            {
                                result = da < db;
                            }
                        }
                        break;
                    case ">=":
                        {
                            if (isa && isb)
                            {
                                result = da >= db;
                            }
                        }
                        break;
                    case "<=":
                        {
                            if (isa && isb)
                            {
                                result = da <= db;
                            }
                        }
                        break;
                    case "==":
                        {
                            // Equality uses object.Equals on the values as given, with no numeric
                            // parse. A boxed double 50 equals another boxed double 50, but double
                            // 5 does not equal the string "5". Values from GetValue are already
                            // double, bool or string.
                            result = one.Equals(two);
                        }
                        break;
                    case "!=":
                    // "<>" is accepted as another spelling of "!=" by this method;
                    // OperatorTreatment does not split on it.
                    case "<>":
                        {
                            result = !one.Equals(two);
                        }
                        break;
                    default:
                        { }
                        break;
                }
            }


            return result;
        }

        /// <summary>
        /// < 运算符计算
        /// </summary>
        /// <param name="one"></param>
        /// <param name="oper"></param>
        /// <param name="two"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static double SingleCalculator(double one, string oper, double two, bool flag = false)
        {
            // Returns 0 for a blank or unrecognised operator. Division and remainder by zero are
            // not tested here; SimpleExpressionTreatment checks the divisor before calling.
            double result = 0;

            if (!string.IsNullOrWhiteSpace(oper))
            {
                switch (oper)
                {
                    case "+":
                        {
                            result = one + two;
                        }
                        break;
                    case "-":
                        {
                            result = one - two;
                        }
                        break;
                    case "*":
                        {
                            result = one * two;
                        }
                        break;
                    case "/":
                        {
                            // flag selects integer division: both operands are truncated to int
                            // first, so 7/2 gives 3 and 7.9/2 also gives 3.
                            // SimpleExpressionTreatment sets it when neither operand's text shows
                            // a decimal point.
                            if (flag)
                            {
                                result = Convert.ToDouble(((int)one / (int)two).ToString("f2"));
                            }
                            else
                            {
                                // Floating division is rounded to two decimals by formatting with
                                // f2 and parsing the text back, so 10/3 gives 3.33 and 2/3 gives
                                // 0.67.
                                result = Convert.ToDouble((one / two).ToString("f2"));
                            }
                        }
                        break;
                    case "%":
                        {
                            // Remainder of double division, taking the sign of the left operand:
                            // 5%3 gives 2 and -5%3 gives -2.
                            result = one % two;
                        }
                        break;
                    default:
                        { }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// 判断是否为运算符
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsOperate(char key)
        {
            // Characters that end the backward scan for a function name in ParenthesisTreatment:
            // in 2*abs( the scan stops at '*' and yields abs. Letters, digits, '.', quotes and '^'
            // are not listed, so they become part of the name.
            switch (key)
            {
                case '!':
                case '%':
                case '&':
                case '(':
                case ')':
                case '*':
                case '+':
                case ',':
                case '-':
                case '/':
                case ':':
                case ';':
                case '<':
                case '?':
                case '=':
                case '>':
                case '[':
                case ']':
                case '{':
                case '|':
                case '}':
                    return true;
                default:
                    break;
            }
            return false;

        }

        /// <summary>
        /// 判断字符串是否为计算公式，若是则计算
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool Estimate(string expression, Dictionary<string, object> resource, out object result)
        {
            // result starts as an empty string, which is what the caller sees whenever false is
            // returned.
            result = "";
            // Only a value whose first character is the marker is evaluated. Calculator's message
            // is discarded, so a failed calculation still returns true, with a null or empty
            // result.
            if (!string.IsNullOrEmpty(expression) && expression.StartsWith(ProdHelper.SymbolString))
            {
                string msg;
                result = Calculator(expression, resource, out msg);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 格式化公式内容
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Format(string str)
        {
            // Removes every space, including spaces inside quoted text. Maps full-width brackets,
            // semicolon, comma, exclamation mark, question mark and colon to ASCII, turns && into
            // & and curly quotes into straight ones. Example: { a ， b } becomes {a,b}.
            str = str.Replace(" ", "").Replace('（', '(').Replace('）', ')').Replace('【', '[').Replace('】', ']')
                .Replace('；', ';').Replace('，', ',').Replace("&&", "&").Replace("！", "!").Replace("？", "?").Replace("：", ":")
                .Replace('“', '"').Replace('”', '"');

            return str;
        }

        /// <summary>
        /// 检查公式是否含有求平均值的方式
        /// </summary>
        /// <param name="names">需要检查的变量名</param>
        /// <param name="resource">变量公式字典</param>
        /// <returns>平均值分布用Dictionary存储，格式是[变量名][公式名列表]</returns>
        public static Dictionary<string, List<string>> CheckAverage(List<string> names, Dictionary<string, object> resource)
        {
            // Result maps each variable from names to the resource keys whose formula uses that
            // variable in the count argument of average(...).
            Dictionary<string, List<string>> nameNumberPair = new Dictionary<string, List<string>>();

            // Longest keys first, so a name like W1 is replaced before W can match inside it;
            // ExtractPamater relies on this order.
            List<string> keys = new List<string>(resource.Keys).OrderByDescending(p => p.Length).ToList();
            foreach (var item in resource.Keys)
            {
                // A null value is treated as an empty formula and contributes nothing.
                string formula = resource[item] == null ? "" : resource[item].ToString();
                bool isGo = formula.Contains(averageStr) || formula.Contains(statusSumStr);
                bool isr = keys.Any(p => formula.Contains(p));
                int time = 0;
                // Expands variable references until average( or statusSum( appears, no key
                // remains, or ten rounds pass; the cap stops variables that refer to each other
                // from looping forever. Expansion stops as soon as one of those calls shows up, so
                // its arguments still hold the variable names that CheckAverageParams matches.
                while (!isGo && isr && time < 10)
                {
                    time++;
                    //判断是否包含文本内容如果没有则直接替换
                    if (formula.Contains('"'))
                    {
                        // Only segments outside double quotes (key 0) get substitution; quoted
                        // text is copied unchanged, quotes included.
                        List<KeyValuePair<int, string>> pairs = Classification(formula);
                        StringBuilder sb = new StringBuilder();
                        foreach (var pair in pairs)
                        {
                            if (pair.Key == 0)
                            {
                                string result = ExtractPamater(pair.Value, resource, keys);
                                sb.Append(result);
                            }
                            else
                            {
                                sb.Append(pair.Value);
                            }
                        }
                        formula = sb.ToString();
                    }
                    else
                    {
                        formula = ExtractPamater(formula, resource, keys);
                    }

                    // Re-tested after each round, because a substituted value may bring in a call
                    // or further variable names.
                    isGo = formula.Contains(averageStr) || formula.Contains(statusSumStr);
                    isr = keys.Any(p => formula.Contains(p));
                }

                //仅对求平均值进行公式检查，状态值求和不用
                if (formula.Contains(averageStr))
                {
                    // Returns name → item for each name found in the count argument of the first
                    // average( in the expanded formula.
                    Dictionary<string, string> pair = CheckAverageParams(names, item, formula, resource);
                    if (pair.Count > 0)
                    {
                        foreach (var key in pair.Keys)
                        {
                            // Merges into one list per name without duplicates; a name used by
                            // several formulas collects the keys of all of them.
                            if (nameNumberPair.ContainsKey(key))
                            {
                                if (!nameNumberPair[key].Contains(pair[key]))
                                {
                                    nameNumberPair[key].Add(pair[key]);
                                }
                            }
                            else
                            {
                                nameNumberPair[key] = new List<string>() { pair[key] };
                            }
                        }
                    }
                }

            }



            return nameNumberPair;
        }

        #region 方法


        /// <summary>
        /// < 计算前数据处理
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        static string ExtractString(string formula, Dictionary<string, object> resource)
        {
            // With a null or empty resource, only the marker is removed from the formula.
            if (resource != null && resource.Count > 0)
            {

                // Longest names first, so W1 is handled before W could match its first letter.
                List<string> keys = new List<string>(resource.Keys).OrderByDescending(p => p.Length).ToList();
                int time = 0;
                // Each round may bring in values that name other variables, so substitution
                // repeats while any key still appears, at most ten times. A key whose value is
                // null is never replaced, so it keeps the loop going until the cap and then stays
                // in the text as written.
                while (time < 10 && keys.Any(p => formula.Contains(p)))
                {
                    time++;
                    //判断是否包含文本内容如果没有则直接替换
                    if (formula.Contains('"'))
                    {
                        // Only text outside double quotes gets substitution, so a literal such as
                        // "W" inside quotes keeps its letters.
                        List<KeyValuePair<int, string>> pairs = Classification(formula);
                        StringBuilder sb = new StringBuilder();
                        foreach (var pair in pairs)
                        {
                            if (pair.Key == 0)
                            {
                                var vstr = pair.Value;
                                // The average and statusSum arguments are rewritten before general
                                // substitution so that a variable holding a formula becomes the
                                // @@S marker instead of its formula text; once ExtractPamater has
                                // run, that difference can no longer be seen.
                                if (vstr.Contains(averageStr))
                                {
                                    //dp中求平均值、求合格标识的情况需要特殊处理
                                    vstr = SpecialDispose(vstr, averageStr, resource, keys);
                                }

                                if (vstr.Contains(statusSumStr))
                                {
                                    //dp中求平均值、求合格标识的情况需要特殊处理
                                    vstr = SpecialDispose(vstr, statusSumStr, resource, keys);
                                }

                                // Substitution for this segment happens after the special
                                // arguments have been fixed, so their numeric values are already
                                // in place.
                                string result = ExtractPamater(vstr, resource, keys);
                                sb.Append(result);
                            }
                            else
                            {
                                sb.Append(pair.Value);
                            }
                        }
                        formula = sb.ToString();
                    }
                    else
                    {
                        if (formula.Contains(averageStr))
                        {
                            //dp中求平均值、求合格标识的情况需要特殊处理
                            formula = SpecialDispose(formula, averageStr, resource, keys);
                        }

                        if (formula.Contains(statusSumStr))
                        {
                            //dp中求平均值、求合格标识的情况需要特殊处理
                            formula = SpecialDispose(formula, statusSumStr, resource, keys);
                        }

                        // Same order as above for a formula with no quotes: special calls first,
                        // then general substitution.
                        formula = ExtractPamater(formula, resource, keys);
                    }

                }

            }

            // This final removal covers markers that came in with substituted values.
            return formula.Replace(Symbol.ToString(), "");
        }

        /// <summary>
        ///  < 按双引号将字符串拆分为公式内容(0)与文本内容(1)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        static List<KeyValuePair<int, string>> Classification(string str)
        {
            // Returns segments in order: key 0 for text outside quotes, key 1 for a quoted run
            // including both quote characters. Trace for a+"x"+b: (0, a+), then (1, "x"), then (0,
            // +b).
            List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();

            char[] chars = str.ToArray();
            int count = 0;//双引号个数
            int start = 0;//双引号首字符
            int end = 0;//双引号尾字符
            for (int i = 0; i < chars.Length; i++)
            {
                char value = chars[i];
                // count switches between 0 and 1, so quotes pair strictly in sequence; there is no
                // escape for a quote inside text.
                if (value == '"')
                {
                    end = i;
                    if (count == 0)
                    {
                        // An opening quote at position 0, or right after a closing quote, adds no
                        // empty key-0 segment.
                        if (end > start)
                        {
                            pairs.Add(new KeyValuePair<int, string>(0, str.Substring(start, end - start)));
                        }
                        count++;
                        start = i;
                        end = 0;
                    }
                    else if (count == 1)
                    {
                        end = i;
                        if (end > start)
                        {
                            // The +1 keeps the closing quote, so GetValue later recognises the
                            // segment as text by its surrounding quotes.
                            pairs.Add(new KeyValuePair<int, string>(1, str.Substring(start, end - start + 1)));
                        }

                        count--;
                        start = i + 1;
                    }


                }
            }

            // Adds the text after the last closing quote. When str has no quote at all, start
            // stays 0 and the list stays empty, which is why both callers test for a quote first.
            if (start > 0)
            {
                if (start <= str.Length - 1)
                {
                    pairs.Add(new KeyValuePair<int, string>(0, str.Substring(start)));
                }
            }


            return pairs;
        }

        /// <summary>
        ///  < 将计算公式中的变量转换成值进行计算
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="resource"></param>
        /// <returns></returns>
        static string ExtractPamater(string expression, Dictionary<string, object> resource, List<string> resourceKeys)
        {
            int len = expression.Length;
            string str = expression;

            // Substitution goes through placeholders of the form {@#n}: names are first swapped
            // for placeholders, and values are written in only at the end. This keeps a value from
            // being rescanned by shorter names in the same pass. With keys W1 and W and W1 = 5+W,
            // the text {5+W} is inserted after the W pass, so its W waits for the next round.
            Dictionary<string, string> keyCache = new Dictionary<string, string>();
            Dictionary<string, string> contentCache = new Dictionary<string, string>();

            int cacheLen = 0;
            // Placeholders are numbered 1 to K in key order; the closing brace keeps {@#1} from
            // matching inside {@#12}.
            foreach (var parameter in resourceKeys)
            {
                cacheLen++;
                keyCache[parameter] = string.Format("{{@#{0}}}", cacheLen);
            }



            // Function prefixes get placeholders numbered after the keys, so a variable named a
            // does not touch the a inside abs( or average(.
            foreach (var ocur in symbolsList)
            {
                if (str.Contains(ocur))
                {
                    cacheLen++;
                    string key = string.Format("{{@#{0}}}", cacheLen);
                    contentCache[key] = ocur;
                    str = str.Replace(ocur, key);
                }
            }

            foreach (var parameter in resourceKeys)
            {
                if (str.Contains(parameter))
                {
                    // A key whose value is null is left in the text as written.
                    if (resource[parameter] != null)
                    {
                        string result = resource[parameter].ToString();
                        // A value containing an operator is wrapped. It goes in braces when it
                        // still names a variable, so BraceTreatment evaluates it as its own
                        // sub-formula once later rounds fill it in. Otherwise it goes in double
                        // quotes, so it is kept as one text literal rather than mixed into the
                        // surrounding arithmetic.
                        bool issf = CheckSymbol(result);
                        if (issf)
                        {
                            if (resourceKeys.Any(p => result.Contains(p)))
                            {
                                result = "{" + result + "}";
                            }
                            else
                            {
                                result = "\"" + result + "\"";
                            }
                        }

                        // A placeholder is recorded only for keys that actually occur, so unused
                        // keys add nothing to contentCache.
                        contentCache[keyCache[parameter]] = result;
                        str = str.Replace(parameter, keyCache[parameter]);
                    }
                }
            }


            // Restores the protected function prefixes and writes each value where its key stood.
            foreach (var key in contentCache.Keys)
            {
                str = str.Replace(key, contentCache[key]);
            }

            return str;
        }

        /// <summary>
        /// 对求平均值的方法小括号进行替换处理
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        static string SpecialDispose(string expression,string header, Dictionary<string, object> resource, List<string> resourceKeys)
        {
            // Temporary header written in place of each call already rewritten, so IndexOf(header)
            // moves on to the next untouched call; every one is turned back into header at the
            // end.
            string ostr = "{@#}";
            string result = expression;
            int start_ = result.IndexOf(header);
            int len = result.Length;
            int lh = start_ + header.Length;
            bool isre = true;
            // One pass per call of header. The loop ends when no untouched call remains, when the
            // header sits at the very end of the text, or when a call has no matching ')'.
            for (; start_ >= 0 && len > lh && isre; lh = start_ + header.Length)
            {
                int count = 0;//运算符数量
                int sart = lh;//结束标识
                isre = false;
                // count tracks nested '(' so that in average(100,3,abs(a)) the ')' of abs( is
                // skipped and the outer one closes the argument list.
                for (int i = lh; i < len; i++)
                {
                    char value = result[i];
                    if (value == ')')
                    {
                        if (count == 0)
                        {
                            int end = i + 1;
                            string expr = result.Substring(sart, end - sart - 1);

                            // Splits at every comma, including commas inside nested calls.
                            var arry = expr.Split(',');
                            List<string> oparams = new List<string>();
                            for (int j = 0; j < arry.Length; j++)
                            {
                                string onestr = arry[j];
                                // The first two arguments, the total and the count N, are kept as
                                // written; ExtractPamater substitutes their names later.
                                if (j >1)
                                {
                                    // For each key found in a later argument, a numeric value
                                    // replaces the key in place, while a null or non-numeric value
                                    // such as another formula turns the whole argument into @@S.
                                    // Example: with a = b+1, b = 20 and c = null,
                                    // average(100,3,a,b,c) becomes average(100,3,@@S,20,@@S).
                                    var last = resourceKeys.Where(p => onestr.Contains(p));
                                    if ( last.Count()>0)
                                    {
                                        foreach (var ns in last)
                                        {
                                            if (onestr.Contains(ns))
                                            {
                                                if ( resource[ns]!=null)
                                                {
                                                    double nk;
                                                    bool isva = double.TryParse(resource[ns].ToString(), out nk);
                                                    // @@S does not parse as a number, so Average counts
                                                    // the argument as a formula and the statusSum branch
                                                    // of FunctionTreatment gives it the value of the
                                                    // first argument.
                                                    onestr =isva ? onestr.Replace(ns, nk.ToString()) : "@@S";
                                                }
                                                else
                                                {
                                                    onestr = "@@S";  
                                                }
                                            }
                                        }
                                    }
                                    oparams.Add(onestr);
                                }
                                else
                                {
                                    oparams.Add(onestr);
                                }


                            }

                            StringBuilder sb = new StringBuilder();
                            foreach (var str in oparams)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(",");
                                }
                                sb.Append(str);
                            }

                            // Replace rewrites every identical occurrence of this call at once, so
                            // a repeated call is handled in a single pass.
                            string oldstr = string.Format("{0}{1})", header, expr);
                            string newstr = string.Format("{0}{1})", ostr, sb);
                            result = result.Replace(oldstr, newstr);


                            isre = true;
                            break;

                        }
                        else
                        {
                            count--;
                        }
                    }
                    if (value == '(')
                    {
                        count++;

                    }
                }

                start_ = result.IndexOf(header);
                len = result.Length;
            }

            // Turns every temporary header back into the real one so later stages see the original
            // function name.
            if (result.Contains(ostr))
            {
                result = result.Replace(ostr, header);
            }


            return result;

        }

        /// <summary>
        /// 检查大括号、中括号、小括号先后顺序是否正确
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        static string BracketCheck(string formula)
        {

            // Records the position of every bracket and every '?' and ':', storing 0 for an opener
            // and 1 for a closer.
            Dictionary<int, int> bigDic = new Dictionary<int, int>();
            Dictionary<int, int> middleDic = new Dictionary<int, int>();
            Dictionary<int, int> smallDic = new Dictionary<int, int>();

            Dictionary<int, int> bigEndDic = new Dictionary<int, int>();
            Dictionary<int, int> mdEndDic = new Dictionary<int, int>();
            Dictionary<int, int> smEndDic = new Dictionary<int, int>();

            Dictionary<int, int> ceDic = new Dictionary<int, int>();

            char[] type_strs = formula.ToCharArray();
            int total = type_strs.Length;

            for (int i = 0; i < total; i++)
            {
                var onechar = type_strs[i];
                if (onechar == '{') { bigDic[i] = 0; }
                if (onechar == '}') { bigDic[i] = 1; }

                if (onechar == '[') { middleDic[i] = 0; }
                if (onechar == ']') { middleDic[i] = 1; }

                if (onechar == '(') { smallDic[i] = 0; }
                if (onechar == ')') { smallDic[i] = 1; }

                if (onechar == '?') { ceDic[i] = (int)'?'; }
                if (onechar == ':') { ceDic[i] = (int)':'; }
            }

            // keys serves as a stack of open positions for each bracket kind in turn.
            List<int> keys = new List<int>();
            bool isp = false;
            if (bigDic.Count > 0)
            {
                int bcount = 0;
                keys = new List<int>();
                // A closer matches the most recent unmatched opener, and the pair is stored as
                // opener position → closer position in bigEndDic. A closer with nothing open
                // returns an error naming its position, so }a{ fails at 0. Unclosed openers are
                // not reported here; FormulaJudgment's count check covers them.
                foreach (var i in bigDic.Keys)
                {
                    if (bigDic[i] == 0)
                    {
                        keys.Add(i);
                        bcount++;
                    }
                    else
                    {
                        if (keys.Count > 0)
                        {
                            var key = keys[keys.Count - 1];
                            bigEndDic[key] = i;
                            keys.Remove(key);
                        }
                        bcount--;
                    }

                    if (bcount < 0)
                    {
                        return "大括号'{}'使用不规范，位置：" + i;
                    }
                }

            }

            // Same pairing for square brackets, filling mdEndDic.
            if (middleDic.Count > 0)
            {
                int bcount = 0;
                keys = new List<int>();
                foreach (var i in middleDic.Keys)
                {
                    if (middleDic[i] == 0)
                    {
                        keys.Add(i);
                        bcount++;
                    }
                    else
                    {
                        if (keys.Count > 0)
                        {
                            var key = keys[keys.Count - 1];
                            mdEndDic[key] = i;
                            keys.Remove(key);
                        }
                        bcount--;
                    }

                    if (bcount < 0)
                    {
                        return "中括号'[]'使用不规范，位置：" + i;
                    }
                }

            }

            // Same pairing for parentheses, filling smEndDic.
            if (smallDic.Count > 0)
            {
                int bcount = 0;
                keys = new List<int>();
                foreach (var i in smallDic.Keys)
                {
                    if (smallDic[i] == 0)
                    {
                        keys.Add(i);
                        bcount++;
                    }
                    else
                    {
                        if (keys.Count > 0)
                        {
                            var key = keys[keys.Count - 1];
                            smEndDic[key] = i;
                            keys.Remove(key);
                        }
                        bcount--;
                    }

                    if (bcount < 0)
                    {
                        return "小括号'()'使用不规范，位置：" + i;
                    }
                }

            }

            // Two kinds cross when a matched square pair encloses an odd number of brace
            // characters, or an even number whose first is a closer. In a[b{c]d} the pair 1–5
            // holds one brace and is rejected. In {a[}b{]} the pair 2–6 holds } and { and is
            // rejected because } comes first.
            if (bigDic.Count > 0 && middleDic.Count > 0)
            {

                foreach (int key in mdEndDic.Keys)
                {
                    isp = false;
                    var cont = bigDic.Keys.Where(p => p > key && p < mdEndDic[key]);
                    if (cont.Count() > 0)
                    {
                        if (cont.Count() % 2 != 0)
                        {
                            isp = true;
                        }
                        else if (bigDic[cont.First()] == 1)
                        {
                            isp = true;
                        }

                        if (isp)
                        {
                            return string.Format("大括号与中括号交叉，位置：{0}-{1}", key, mdEndDic[key]);
                        }
                    }
                }

            }

            // Same test for each matched () pair against the brace characters inside it.
            if (bigDic.Count > 0 && smallDic.Count > 0)
            {

                foreach (int key in smEndDic.Keys)
                {
                    isp = false;
                    var cont = bigDic.Keys.Where(p => p > key && p < smEndDic[key]);
                    if (cont.Count() > 0)
                    {
                        if (cont.Count() % 2 != 0)
                        {
                            isp = true;
                        }
                        else if (bigDic[cont.First()] == 1)
                        {
                            isp = true;
                        }

                        if (isp)
                        {
                            return string.Format("大括号与小括号交叉，位置：{0}-{1}", key, smEndDic[key]);
                        }
                    }
                }

            }

            // Same test for each matched () pair against the square bracket characters inside it.
            if (middleDic.Count > 0 && smallDic.Count > 0)
            {

                foreach (int key in smEndDic.Keys)
                {
                    isp = false;
                    var cont = middleDic.Keys.Where(p => p > key && p < smEndDic[key]);
                    if (cont.Count() > 0)
                    {
                        if (cont.Count() % 2 != 0)
                        {
                            isp = true;
                        }
                        else if (middleDic[cont.First()] == 1)
                        {
                            isp = true;
                        }

                        if (isp)
                        {
                            return string.Format("中括号与小括号交叉，位置：{0}-{1}", key, smEndDic[key]);
                        }
                    }
                }

            }


            // Running balance of '?' minus ':'; a ':' before its '?' returns that position, so
            // a:b?c fails at 1.
            if (ceDic.Count > 0)
            {
                int count = 0;
                foreach (int i in ceDic.Keys)
                {
                    if (ceDic[i] == (int)'?') count++;
                    if (ceDic[i] == (int)':')
                    {
                        count--;
                        if (count < 0)
                        {
                            return "'?:'使用不规范，位置：" + i;
                        }
                    }

                }

            }





            // An empty string means every check passed.
            return string.Empty;
        }

        /// <summary>
        /// < 括号处理-大括号
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="ischeck"></param>
        /// <returns></returns>
        static object BraceTreatment(string expression, bool ischeck, out string msg)
        {
            msg = "";
            if (ischeck)
            {
                // A plain literal, such as the True or 3 spliced in by an earlier pass, comes back
                // here without further work.
                object va = GetValue(expression);
                if (va != null)
                {
                    return va;
                }
            }

            // Evaluates each outermost {...} group on its own and splices its value's text into
            // account along with the text outside braces, then evaluates account again. Example:
            // {1+2}*3 gives account 3*3, which evaluates to 9; nested groups are handled by the
            // recursive call on content.
            if (expression.Contains('{'))//有大括号
            {
                int size = 0;
                // content collects the inside of the current outermost group; account collects
                // everything outside groups plus the values of finished groups.
                string content = "";
                string account = "";
                char[] chars = expression.ToCharArray();
                int total = chars.Length;
                for (int i = 0; i < total; i++)
                {
                    char key = chars[i];
                    if (key == '}')
                    {
                        // size is the current depth; the closer that brings it back to 0 ends an
                        // outermost group, and inner braces stay in content for the recursive
                        // call.
                        size--;
                        if (size > 0)
                        {
                            content += key;
                        }
                        else
                        {
                            // The value is appended as text: a double becomes its ToString form
                            // and a bool becomes True or False, which GetValue reads back
                            // case-insensitively.
                            account += BraceTreatment(content, true, out msg);
                            content = "";
                            if (!string.IsNullOrEmpty(msg))
                            {
                                return null;
                            }
                        }
                    }
                    else if (key == '{')//是左括号
                    {

                        // Only inner openers are kept in content; the outermost brace itself is
                        // dropped.
                        if (size > 0)
                        {
                            content += key;
                        }
                        size++;
                    }
                    else
                    {
                        // Text at depth 0 lies outside every group and goes to account unchanged.
                        if (size == 0)
                        {
                            account += key;
                        }
                        else
                        {
                            content += key;
                        }
                    }
                }

                // account has no braces left, so this call moves on to BracketTreatment once the
                // literal check has been tried.
                return BraceTreatment(account, true, out msg);
            }
            else
            {
                return BracketTreatment(expression, false, out msg);
            }
        }

        /// <summary>
        /// < 括号处理-中括号
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="ischeck"></param>
        /// <returns></returns>
        static object BracketTreatment(string expression, bool ischeck, out string msg)
        {
            msg = "";
            if (ischeck)
            {
                object va = GetValue(expression);
                if (va != null)
                {
                    return va;
                }
            }

            // Handles value[condition] lists: clauses are separated by ';', the first clause whose
            // condition holds gives its value, and the last clause is the fallback.
            int result = expression.IndexOf('[');
            if (result > -1)//有中括号'['
            {
                if (expression.Contains(';'))
                {
                    // Empty entries are dropped, so a trailing ';' adds no clause. Example with a
                    // = 50: 100[50>100];50[50==50];20 has a false first condition and a true
                    // second, giving 50. With a = 10 neither holds and the last clause gives 20.
                    string[] exs = expression.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < exs.Length; i++)
                    {
                        // Uses the first '[' and first ']' of the clause, so the condition must
                        // not contain another ']'.
                        int start = exs[i].IndexOf('[');
                        int end = exs[i].IndexOf(']');
                        // A clause without '[' is used whole as its own condition text.
                        string str = start > -1 ? exs[i].Substring(start + 1, end - start - 1) : exs[i];

                        // The condition goes through the full bracket chain, so it may hold
                        // parentheses, comparisons and &.
                        object bl = BracketTreatment(str, true, out msg);

                        if (!string.IsNullOrEmpty(msg))
                        {
                            return null;
                        }

                        // A condition counts as met only when it is the bool true; a number or
                        // text leaves the clause unmatched. The last clause is returned whatever
                        // its condition gives.
                        if (i == exs.Length - 1 || (bl is bool && Convert.ToBoolean(bl)))
                        {
                            if (start == -1)
                            {
                                // For a clause without '[' the whole clause is its value.
                                start = exs[i].Length;
                            }

                            // The value part before '[' is evaluated only for the chosen clause.
                            object value = BracketTreatment(exs[i].Substring(0, start), true, out msg);

                            if (!string.IsNullOrEmpty(msg))
                            {
                                return null;
                            }

                            return value;

                        }
                    }
                }
                else
                {
                    // With one clause and no ';' only the part before '[' is evaluated; the
                    // condition text is not evaluated.
                    object value = BracketTreatment(expression.Substring(0, result), true, out msg);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        return null;
                    }
                    return value;
                }

            }


            {
                // No '[' in the text: parenthesis handling takes over.
                return ParenthesisTreatment(expression, false, out msg);
            }
        }

        /// <summary>
        /// < 括号处理-小括号
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="ischeck"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        static object ParenthesisTreatment(string expression, bool ischeck, out string msg)
        {
            msg = "";
            if (ischeck)
            {
                object va = GetValue(expression);
                if (va != null)
                {
                    return va;
                }
            }

            // Resolves the first '(' from the left together with its matching ')'. The whole
            // group, with any function name before it, is replaced by its value's text, and the
            // method recurses until no '(' remains.
            int size_start = expression.IndexOf('(');
            if (size_start >= 0)
            {
                int size = 0;
                string fname = "";


                // Reads the function name backwards from the '(' until an operator character or
                // the start: in 2*max(1,3) it is max, in (1+2) it is empty.
                if (size_start > 0)
                {
                    for (int i = size_start - 1; i >= 0; i--)
                    {
                        char key = expression[i];
                        // The scan stops at the first character IsOperate accepts, so everything
                        // else before '(' joins the name.
                        if (IsOperate(key)) break;
                        fname = key + fname;
                    }
                }


                char[] chars = expression.ToCharArray();
                int size_end = 0;
                // Finds the matching ')' by depth counting from just after the opener.
                for (int i = size_start + 1; i < chars.Length; i++)
                {
                    char key = chars[i];
                    if (key == '(')
                    {
                        size++;
                    }
                    else if (key == ')')
                    {
                        if (size == 0)
                        {
                            size_end = i;
                            break;
                        }
                        else
                        {
                            size--;
                        }
                    }
                }

                // content is the text strictly between the parentheses; for () it is empty and the
                // group is removed.
                string content = expression.Substring(size_start + 1, size_end - size_start - 1);
                string re = "";

                if (!string.IsNullOrEmpty(content))
                {
                    // Inner parentheses are resolved first; for a function, FunctionTreatment then
                    // gets the resolved text, such as 1,5 for max(1,abs(-5)).
                    if (content.Contains('('))//还是小括号，判断是否为函数处理
                    {
                        object de = ParenthesisTreatment(content, true, out msg);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            return null;
                        }

                        if (!string.IsNullOrEmpty(fname) && de != null)
                        {
                            object de2 = FunctionTreatment(fname, de.ToString(), out msg);
                            if (!string.IsNullOrEmpty(msg))
                            {
                                return null;
                            }
                            re = de2.ToString();
                        }
                        else
                        {
                            re = de.ToString();
                        }
                    }
                    else
                    {
                        // Function call with flat arguments: FunctionTreatment evaluates each
                        // comma-separated argument itself.
                        if (!string.IsNullOrEmpty(fname) && !string.IsNullOrEmpty(content))
                        {
                            //是函数,先判断类型再特殊处理，原小括号不处理
                            object de = FunctionTreatment(fname, content, out msg);
                            if (!string.IsNullOrEmpty(msg))
                            {
                                return null;
                            }
                            re = de.ToString();
                        }
                        else
                        {
                            // Plain grouping: the inside is evaluated as an expression, and a null
                            // result leaves an empty text in its place.
                            object de = ParenthesisTreatment(content, true, out msg);
                            if (!string.IsNullOrEmpty(msg))
                            {
                                return null;
                            }
                            re = de != null ? de.ToString() : "";
                        }
                    }
                }

                // Replaces every occurrence of the exact group text, such as both copies of
                // abs(-2) in abs(-2)+abs(-2), with the value text. It then re-enters with ischeck
                // true, so a result that is now a plain literal returns at once.
                expression = expression.Replace(expression.Substring(size_start - fname.Length, size_end + 1 - size_start + fname.Length), re);
                return ParenthesisTreatment(expression, true, out msg);
            }
            else
            {

                // Reached once no '(' remains. A comma list, as left by a function's arguments, is
                // evaluated item by item and returned as one comma-joined string, so 1+1,3 becomes
                // 2,3.
                if (expression.Contains(','))
                {
                    string ns = "";
                    string[] arry = expression.Split(new char[] { ',' });
                    foreach (var str in arry)
                    {
                        // Each item goes through the operator stage directly; a failing item ends
                        // the whole list with null.
                        object de = OperatorTreatment(str, false, out msg);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            return null;
                        }

                        if (ns.Length > 0)
                        {
                            ns += ",";
                        }
                        ns += de;
                    }
                    return ns;
                }
                else
                {
                    return OperatorTreatment(expression, false, out msg);
                }
            }
        }


        /// <summary>
        /// 运算符处理
        /// </summary> 
        /// <param name="expression"></param>
        /// <param name="ischeck"></param>
        /// <returns></returns>
        static object OperatorTreatment(string expression, bool ischeck, out string msg)
        {
            msg = "";
            if (ischeck)
            {
                object va = GetValue(expression);
                if (va != null)
                {
                    return va;
                }
            }

            // The checks run in a fixed order that acts as precedence, lowest first: ?:, then &,
            // then ||, then the comparisons, then arithmetic. Because & is tested before ||,
            // x||y&z is split at & and means (x||y) and z.
            string[] arry = null;

            if (expression.Contains("?") && expression.Contains(":"))
            {
                // Uses the first '?' and its matching ':', counting nested '?' in between. So
                // c1?c2?1:2:3 splits into c1, c2?1:2 and 3, and a>10?10:a>5?5:0 puts the nested
                // test in the else part.
                int a = expression.IndexOf('?');
                int count = 0;
                for (int j = a + 1; j < expression.Length; j++)
                {
                    char k = expression[j];
                    if (k == '?')
                    {
                        count++;
                    }
                    if (k == ':')
                    {
                        if (count == 0)
                        {
                            string first = expression.Substring(0, a);
                            string second = expression.Substring(a + 1, j - a - 1);
                            string three = expression.Substring(j + 1);

                            // The condition part is evaluated in full, so it may itself contain &,
                            // || or comparisons.
                            object value = OperatorTreatment(first, true, out msg);
                            // Only a bool true selects the second part; false, a number, text or
                            // null all select the third.
                            if (value is bool && (bool)value)
                            {
                                return OperatorTreatment(second, true, out msg);
                            }
                            return OperatorTreatment(three, true, out msg);
                        }
                        else
                        {
                            count--;
                        }
                    }
                }

                // The first '?' has no matching ':' after it.
                msg = "数据错误，不符合[?:]使用规范";
                return null;
            }
            else if (expression.Contains("&&") || expression.Contains("&"))
            {
                // Splitting on a single '&' with empty parts removed makes && behave like &. A
                // part that is null or false gives false at once; a part that is a number or text
                // does not fail the test.
                arry = expression.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < arry.Length; i++)
                {
                    object s = OperatorTreatment(arry[i], true, out msg);
                    if (s == null || (s is bool && !Convert.ToBoolean(s)))
                    {
                        return false;
                    }
                }

                return true;
            }

            else if (expression.Contains("||"))
            {
                // True as soon as one part evaluates to the bool true; anything else, null
                // included, counts as not true.
                arry = expression.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < arry.Length; i++)
                {
                    object s = OperatorTreatment(arry[i], true, out msg);
                    if (s is bool && Convert.ToBoolean(s))
                    {
                        return true;
                    }

                }

                return false;
            }
            else if (expression.Contains(">="))
            {
                // >= and <= are tested before > and < so they are not broken at their first
                // character. Each comparison needs exactly two parts, so a chain such as 1<2<3
                // gives three parts and false.
                arry = expression.Split(new string[] { ">=" }, StringSplitOptions.RemoveEmptyEntries);

                if (arry.Length == 2)
                {
                    // Both sides go through OperatorTreatment with ischeck true, so numbers arrive
                    // as double and quoted text as string before SingleCondition compares them.
                    return SingleCondition(OperatorTreatment(arry[0], true, out msg), ">=", OperatorTreatment(arry[1], true, out msg));
                }

                return false;
            }
            else if (expression.Contains("<="))
            {
                arry = expression.Split(new string[] { "<=" }, StringSplitOptions.RemoveEmptyEntries);

                if (arry.Length == 2)
                {
                    return SingleCondition(OperatorTreatment(arry[0], true, out msg), "<=", OperatorTreatment(arry[1], true, out msg));
                }
                return false;
            }
            else if (expression.Contains(">"))
            {
                arry = expression.Split(new string[] { ">" }, StringSplitOptions.RemoveEmptyEntries);

                if (arry.Length == 2)
                {
                    return SingleCondition(OperatorTreatment(arry[0], true, out msg), ">", OperatorTreatment(arry[1], true, out msg));
                }
                return false;
            }
            else if (expression.Contains("<"))
            {
                arry = expression.Split(new string[] { "<" }, StringSplitOptions.RemoveEmptyEntries);

                if (arry.Length == 2)
                {
                    return SingleCondition(OperatorTreatment(arry[0], true, out msg), "<", OperatorTreatment(arry[1], true, out msg));
                }
                return false;
            }
            else if (expression.Contains("=="))
            {
                // Example: "hello"=="hello" compares two strings after GetValue strips the quotes
                // and gives true, while 5=="5" compares a double with a string and gives false.
                arry = expression.Split(new string[] { "==" }, StringSplitOptions.RemoveEmptyEntries);

                if (arry.Length == 2)
                {
                    return SingleCondition(OperatorTreatment(arry[0], true, out msg), "==", OperatorTreatment(arry[1], true, out msg));
                }
                return false;
            }
            else if (expression.Contains("!="))
            {
                arry = expression.Split(new string[] { "!=" }, StringSplitOptions.RemoveEmptyEntries);

                if (arry.Length == 2)
                {
                    return SingleCondition(OperatorTreatment(arry[0], true, out msg), "!=", OperatorTreatment(arry[1], true, out msg));
                }
                return false;
            }
            else
            {
                // Nothing but + - * / % and numbers is expected from here on.
                return SimpleExpressionTreatment(expression, out msg);
            }
        }

        /// <summary>
        /// < 简单表达式处理
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        static object SimpleExpressionTreatment(string expression, out string msg)
        {
            msg = "";
            // A single number, bool, quoted text or bare word returns here; only text with
            // arithmetic operators goes on.
            object va = GetValue(expression);
            if (va != null)
            {
                return va;
            }
            else
            {
                char[] chars = expression.ToCharArray();
                int len = chars.Length;

                // cVal holds the running sum and ov the pending + or -; nVal holds the running
                // product and on the pending *, / or %; num1 collects the characters of the
                // current number. Keeping two levels gives * / % precedence over + and -.
                double cVal = 0;
                double nVal = 0;
                string num1 = "";
                string ov = string.Empty;
                string on = string.Empty;
                bool isnum = false;
                double result = 0;
                for (int i = 0; i < len; i++)
                {
                    char c = chars[i];

                    if (c == '+' || c == '-')
                    {
                        // A '-' with no number collected yet is a sign, so -3+2, 2*-3 and 5--2
                        // (which gives 7) all parse.
                        if (c == '-' && string.IsNullOrEmpty(num1))
                        {
                            num1 += c;
                        }
                        else
                        {
                            // A '+' with nothing before it, at the start or right after another
                            // operator, is an error.
                            if (string.IsNullOrEmpty(num1))
                            {
                                msg = string.Format("运算符不规范,位置[{0}]的[{1}]前无数据内容", i, c);
                                return null;
                            }


                            // The collected text must parse as a double; a leftover name or text
                            // gives a non-numeric error.
                            isnum = IsValue(num1, out result);
                            if (!isnum)
                            {
                                msg = string.Format("数据错误，[{0}]非数值", num1);
                                return null;
                            }

                            // Division by zero is rejected here, before SingleCalculator, when the
                            // number just read is the divisor of a pending / or %.
                            if ((on == "/" || on == "%") && result == 0)
                            {
                                msg = string.Format("除数不能为0", result);
                                return null;
                            }

                            if (!string.IsNullOrEmpty(on))
                            {
                                // Integer division applies when neither the product so far nor the
                                // current number shows a '.', so 7/2 gives 3 and 7/2.0 gives 3.5;
                                // the flag has no effect on * and %.
                                nVal = SingleCalculator(nVal, on, result, !(nVal.ToString().Contains('.') || num1.Contains('.')));
                                if (!string.IsNullOrEmpty(ov))
                                {
                                    cVal = SingleCalculator(cVal, ov, nVal);
                                }
                                else
                                {
                                    cVal = nVal;
                                }

                                // Clearing on means the next '*' starts a fresh product from its
                                // left number.
                                on = "";
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(ov))
                                {
                                    cVal = SingleCalculator(cVal, ov, result);
                                }
                                else
                                {
                                    cVal = result;
                                }
                            }

                            num1 = "";
                            // The sign just read becomes the pending additive operator for the
                            // next term.
                            ov = c.ToString();
                        }

                        continue;
                    }



                    if (c == '*' || c == '/' || c == '%')
                    {
                        if (string.IsNullOrEmpty(num1))
                        {
                            msg = string.Format("运算符不规范,位置[{0}]的[{1}]前无数据内容", i, c);
                            return null;
                        }


                        // The left operand of a * / % must also be numeric; text such as abc*2
                        // fails here.
                        isnum = IsValue(num1, out result);
                        if (!isnum)
                        {
                            msg = string.Format("数据错误，[{0}]非数值", num1);
                            return null;
                        }

                        if (on == "/" || on == "%")
                        {
                            if (result == 0)
                            {
                                msg = string.Format("除数不能为0", result);
                                return null;
                            }
                        }

                        // Trace for 1+6/4*2: 1 goes to cVal with ov +. 6 starts the product with
                        // on /. At '*', 6/4 is integer division and gives 1. At the end 1*2 gives
                        // 2, and 1+2 gives 3.
                        if (!string.IsNullOrEmpty(on))
                        {
                            if (nVal.ToString().Contains('.') || num1.Contains('.'))
                            {
                                nVal = SingleCalculator(nVal, on, result);
                            }
                            else
                            {
                                nVal = SingleCalculator(nVal, on, result, true);
                            }
                        }
                        else
                        {
                            // No pending product operator: this number starts a new product.
                            nVal = result;
                        }

                        num1 = "";
                        on = c.ToString();

                        continue;
                    }

                    num1 += c.ToString();

                }


                // The last number is folded in the same way as at a + or -. An expression ending
                // in an operator leaves num1 empty and fails here as non-numeric.
                isnum = IsValue(num1, out result);
                if (!isnum)
                {
                    msg = string.Format("数据错误，[{0}]非数值", num1);
                    return null;
                }


                if (on == "/" || on == "%")
                {
                    if (result == 0)
                    {
                        msg = string.Format("除数不能为0", result);
                        return null;
                    }
                }

                if (!string.IsNullOrEmpty(on))
                {
                    if (nVal.ToString().Contains('.') || num1.Contains('.'))
                    {
                        nVal = SingleCalculator(nVal, on, result);
                    }
                    else
                    {
                        nVal = SingleCalculator(nVal, on, result, true);
                    }

                    // A finished product is added to or taken from the running sum; without a
                    // pending + or - the product is the whole result.
                    if (!string.IsNullOrEmpty(ov))
                    {
                        cVal = SingleCalculator(cVal, ov, nVal);
                    }
                    else
                    {
                        cVal = nVal;
                    }

                    on = "";
                }
                else
                {
                    if (!string.IsNullOrEmpty(ov))
                    {
                        cVal = SingleCalculator(cVal, ov, result);
                    }
                    else
                    {
                        cVal = result;
                    }
                }

                // The arithmetic path returns a double; bool and text results come only from
                // GetValue at the top.
                return cVal;
            }
        }

        /// <summary>
        /// < 判断值类型，进行值转换 bool double string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static object GetValue(string value)
        {
            // Decides whether text is already a final value: it returns a bool, text, double or
            // bare word, or null when the text still needs evaluation. Blank text gives null.
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Case-insensitive, so the True and False text spliced in by BraceTreatment or
                // ParenthesisTreatment is read back as bool.
                if (value.ToLower() == "true")
                {
                    return true;
                }

                if (value.ToLower() == "false")
                {
                    return false;
                }

                // Exactly two quotes, at the two ends, mark one text literal; "a"+"b" has four
                // quotes and is not treated as a literal.
                if (value.StartsWith("\"") && value.EndsWith("\"") && value.Count(p => p.Equals('"')) == 2)
                {
                    return value.Trim(new char[] { '"' });
                }

                // double.TryParse accepts group separators, so without this test a list such as
                // 1,5 could parse as a single number instead of reaching the comma handling.
                if (value.Contains(','))
                {
                    return null;
                }

                double result;
                if (double.TryParse(value, out result))
                {
                    return result;
                }

                // A word containing no catalogue symbol or function name, such as a name left
                // unsubstituted, is returned as text. One that contains any of them, even the - in
                // a-b, returns null so the caller goes on to evaluate it.
                if (!listSymbolss.Any(p => value.Contains(p)))
                {
                    return value;
                }
            }



            return null;
        }

        /// <summary>
        /// < 函数处理
        /// </summary>
        /// <param name="name"></param>
        /// <param name="contens"></param>
        /// <returns></returns>
        static object FunctionTreatment(string name, string contens, out string msg)
        {
            msg = "";
            // Arguments are split at every comma. ParenthesisTreatment has already replaced nested
            // calls by their values, so the commas left separate top-level arguments. Each
            // argument is evaluated and kept as text.
            string[] prams = contens.Split(new char[] { ',' });
            object[] values = new object[prams.Length];
            for (int i = 0; i < prams.Length; i++)
            {
                object va = ParenthesisTreatment(prams[i], true, out msg);
                // An argument that fails or yields null ends the call with null.
                if (!string.IsNullOrEmpty(msg) || va == null)
                {
                    return null;
                }

                // Stored as text, so each branch below parses numbers again with IsValue.
                values[i] = va.ToString();
            }

            bool isnum = false;
            double dvalue;
            // Names are compared case-insensitively with the ToString text of the ProdType member,
            // so ABS( and abs( match alike. Single-argument functions read only values[0] and
            // ignore any further arguments.
            if (name.ToLower() == ProdType.Abs.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Abs(dvalue);
                }
                else
                {
                    msg = "绝对值函数处理内容有误，数据非数值类型";
                    return null;
                }
            }

            if (name.ToLower() == ProdType.ToRadians.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return ToRadians(dvalue);
                }
                else
                {
                    msg = "角度转弧度函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.ToDegrees.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return ToDegrees(dvalue);
                }
                else
                {
                    msg = "弧度转角度函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Sin.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Sin(dvalue);
                }
                else
                {
                    msg = "正弦函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Cos.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Cos(dvalue);
                }
                else
                {
                    msg = "余弦函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Tan.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Tan(dvalue);
                }
                else
                {
                    msg = "正切函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Asin.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Asin(dvalue);
                }
                else
                {
                    msg = "反正弦函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Acos.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Acos(dvalue);
                }
                else
                {
                    msg = "反余弦函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Atan.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Atan(dvalue);
                }
                else
                {
                    msg = "反正切函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Ceil.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Ceil(dvalue);
                }
                else
                {
                    msg = "向上取整函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Floor.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Floor(dvalue);
                }
                else
                {
                    msg = "向下取整函数处理内容有误，数据非数值类型";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Round.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Round(dvalue);
                }
                else
                {
                    msg = "四舍五入取整函数处理内容有误，数据非数值类型";
                    return null;
                }
            }


            // left needs exactly two arguments. The length is truncated to int, so
            // left("hello",2.9) gives he. A length beyond the text makes Substring throw, which
            // Calculator turns into its generic message.
            if (name.ToLower() == ProdType.Left.ToString().ToLower())
            {
                if (values.Length == 2)
                {
                    double dvalue2;
                    isnum = IsValue(values[1].ToString(), out dvalue2);
                    if (isnum)
                    {
                        // values[0] is the evaluated text; for a quoted literal GetValue has
                        // already removed the quotes.
                        return Left(values[0].ToString(), (int)dvalue2);
                    }
                    else
                    {
                        msg = "左起取字符函数截取长度参数有误";
                        return null;
                    }

                }
                else
                {
                    msg = "左起取字符函数处理的数据内容有误";
                    return null;
                }
            }

            // right needs exactly two arguments; the length is truncated to int, so
            // right("hello",4) gives ello.
            if (name.ToLower() == ProdType.Right.ToString().ToLower())
            {
                if (values.Length == 2)
                {
                    double dvalue2;
                    isnum = IsValue(values[1].ToString(), out dvalue2);
                    if (isnum)
                    {
                        return Right(values[0].ToString(),(int) dvalue2);
                    }
                    else
                    {
                        msg = "右起取字符函数截取长度参数有误";
                        return null;
                    }

                }
                else
                {
                    msg = "右起取字符函数处理的数据内容有误，参数必须为'a,b'形式";
                    return null;
                }
            }

            if (name.ToLower() == ProdType.Mid.ToString().ToLower())
            {
                if (values.Length == 3)
                {
                    // The text argument is used as evaluated; a number passed here is taken in its
                    // ToString form.
                    string str = values[0].ToString();
                    bool isdv2 ;
                    double dvalue2;
                    isdv2 = IsValue(values[1].ToString(), out dvalue2);
                    double dvalue3;
                    isnum = IsValue(values[2].ToString(), out dvalue3);
                    // The start+length bound is checked before the numeric test of either
                    // argument. Start counts from 1, as in the catalogue: mid('hello', 2, 3) = 'ell'.
                    if (str.Length < dvalue2 - 1 + dvalue3) {
                        msg = "截取长度超出字符串长";
                        return null;
                    }
                    if ( isdv2 && isnum)
                    {
                        return Mid(str,(int) dvalue2 - 1,(int) dvalue3);
                    }
                    else
                    {
                        msg = "中间取字符函数开始位置或截取长度参数有误";
                        return null;
                    }

                }
                else
                {
                    msg = "中间取字符函数处理的数据内容有误，参数必须为'str,start,len'形式";
                    return null;
                }
            }

            // Returns the parsed number, or an error for non-numeric text; unlike the public
            // StrToNum helper it does not fall back to 0.
            if (name.ToLower() == ProdType.StrToNum.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return dvalue;
                }
                else
                {
                    msg = "字符串转数值函数处理数据非数值类型";
                    return null;
                }
            }
            // min and max accept any number of arguments, but every one must be numeric;
            // min(3,"x") is an error.
            if (name.ToLower() == ProdType.Min.ToString().ToLower())
            {
                if (values.Length > 0)
                {
                    double[] nums = new double[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (IsValue(values[i].ToString(), out dvalue))
                        {
                            nums[i] = dvalue;
                        }
                        else
                        {
                            msg = "取最小值函数处理数据存在非数值类型";
                            return null;
                        }
                    }
                    // Min reads nums[0] first, so at least one argument is needed.
                    return Min(nums);
                }
                else
                {
                    msg = "取最小值函数处理的数据内容有误，参数为空";
                    return null;
                }
            }
            if (name.ToLower() == ProdType.Max.ToString().ToLower())
            {
                if (values.Length > 0)
                {
                    double[] nums = new double[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (IsValue(values[i].ToString(), out dvalue))
                        {
                            nums[i] = dvalue;
                        }
                        else
                        {
                            msg = "取最大值函数处理数据存在非数值类型";
                            return null;
                        }
                    }
                    return Max(nums);
                }
                else
                {
                    msg = "取最大值函数处理的数据内容有误，参数为空";
                    return null;
                }
            }



            // pow needs exactly two numeric arguments, the base and the exponent.
            if (name.ToLower() == ProdType.Pow.ToString().ToLower())
            {
                if (values.Length == 2)
                {
                    double dvalue2;
                    if (IsValue(values[0].ToString(), out dvalue) && IsValue(values[1].ToString(), out dvalue2))
                    {
                        return Pow(dvalue, dvalue2);
                    }
                    else
                    {
                        msg = "幂运算函数处理数据存在非数值类型";
                        return null;
                    }

                }
                else
                {
                    msg = "幂运算函数处理的数据内容有误，参数必须为'a,b'形式";
                    return null;
                }

            }


            if (name.ToLower() == ProdType.Sqrt.ToString().ToLower())
            {
                isnum = IsValue(values[0].ToString(), out dvalue);
                if (isnum)
                {
                    return Sqrt(dvalue);
                }
                else
                {
                    msg = "平方根函数处理内容有误，数据非数值类型";
                    return null;
                }
            }


            // Returns a bool and sets no message: isValue("abc") gives false and isValue(12) gives
            // true.
            if (name.ToLower() == ProdType.IsValue.ToString().ToLower())
            {
                return IsValue(values[0].ToString(), out dvalue);

            }

            // statusSum(X,N,W1..Wn) needs at least three arguments, and X and N must be numeric.
            // Each Wi that is not numeric, such as @@S left by SpecialDispose for a formula
            // variable, is counted as X. Example: statusSum(10,3,@@S,20,@@S,@@S) builds
            // [10,3,10,20,10,10], and StatusSum adds the first three Wi: 10+20+10 gives 40.
            if (name.ToLower() == ProdType.StatusSum.ToString().ToLower())
            {
                if (values.Length > 2)
                {
                    double[] dps = new double[values.Length];
                    int len = values.Length;
                    double num = 0;
                    for (int i = 0; i < len; i++)
                    {
                        // i = 0 is X; its value is kept in num for the non-numeric entries that
                        // follow.
                        if (IsValue(values[i].ToString(), out dvalue))
                        {
                            if (i==0)
                            {
                                num = dvalue;
                            }

                            dps[i] = dvalue;
                        }
                        else
                        {
                            // A non-numeric X or N cannot be replaced and ends the call with an
                            // error.
                            if (i == 0 || i == 1)
                            {
                                msg = "状态值求和函数处理内容有误，内容不满足函数要求";
                                return null;
                            }
                            else
                            {
                                dps[i] =num;
                            }
                        }
                    }



                    return StatusSum(dps);
                }
                else
                {
                    msg = "状态值求和函数处理内容有误，内容不满足函数要求";
                    return null;
                }

            }

            // average(W,N,W1..Wn) needs numeric W and N, and N no larger than the number of Wi.
            // Average then shares W, less the numeric Wi among the first N, over the non-numeric
            // ones: average(100,3,@@S,20,@@S,@@S) gives (100-20)/2 = 40.
            if (name.ToLower() == ProdType.Average.ToString().ToLower())
            {
                if (values.Length > 2)
                {
                    double num;
                    double sum;
                    if (!IsValue(values[0].ToString(), out sum) || !IsValue(values[1].ToString(), out num))
                    {
                        msg = "求平均值函数处理内容有误，内容不满足函数要求";
                        return null;

                    }

                    // values.Length - 2 is the number of Wi after W and N.
                    if (num > values.Length - 2)
                    {
                        msg = "求平均值函数处理内容有误，内容不满足函数要求";
                        return null;
                    }
                    return Average(values, sum, num);
                }
                else
                {
                    msg = "求平均值函数处理内容有误，内容不满足函数要求";
                    return null;
                }

            }

            msg = string.Format("不支持的函数名[{0}]", name);
            return null;
        }

        /// <summary>
        /// 检查字符串中是否含有运算符或者括号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        static bool CheckSymbol(string str)
        {
            // True when str contains any operator text from Symbolss, for example 100-20 or a>b,
            // while a plain number or word gives false. A negative number such as -5 also counts,
            // since it contains '-'.
            if (Symbolss.Any(p => str.Contains(p)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查求平均值的参数
        /// </summary>
        /// <param name="resource">变量公式字典 item对应key value对应value</param>
        /// <returns></returns>
        static Dictionary<string, string> CheckAverageParams(List<string> names, string pname, string formula, Dictionary<string, object> resource)
        {
            // Finds the first average( in formula and cuts out its argument list at the matching
            // ')'. It then checks the second argument, the count N: every name from names that
            // appears there, directly or after expanding resource keys, is mapped to pname.
            Dictionary<string, string> nameNumberPair = new Dictionary<string, string>();

            IOrderedEnumerable<string> keys = resource.Keys.OrderByDescending(p => p.Length);
            if (formula.Contains(averageStr))
            {
                // Position just after average(, where the argument list begins.
                int start = formula.IndexOf(averageStr) + averageStr.Length;
                if (formula.Length > start)
                {
                    int len = formula.Length;
                    int count = 0;
                    int sart = start;
                    for (int i = start; i < len; i++)
                    {
                        char c = formula[i];
                        if (c == ')')
                        {
                            // A ')' with no unclosed '(' since the header ends the argument list.
                            if (count == 0)
                            {
                                int end = i;
                                string strs = formula.Substring(sart, end - sart);
                                var parames = strs.Split(',');
                                List<string> content = new List<string>();//参数
                                // Fewer than three arguments cannot be a valid average call, so
                                // nothing is recorded.
                                if (parames.Length > 2)//判断数量是否符合基本要求
                                {
                                    string str2 = parames[1];
                                    // Names are matched with Contains, so a name that is part of a
                                    // longer word in the argument also counts.
                                    var last = names.Where(p => str2.Contains(p));
                                    bool iscontain = last.Count() > 0;
                                    if (!iscontain)
                                    {
                                        // Expands variables in the count argument for at most five
                                        // rounds, longest key first, stopping early once a name
                                        // from names shows up or no key remains.
                                        bool iswhile = keys.Any(p => str2.Contains(p));
                                        int time = 0;
                                        while (!iscontain && iswhile && time < 5)
                                        {
                                            foreach (var str in keys)
                                            {
                                                // Replaces each key with its value text in turn.
                                                // Unlike ExtractPamater it uses no placeholders, so
                                                // a value inserted here can be matched by a shorter
                                                // key later in the same round.
                                                str2 = str2.Replace(str, resource[str].ToString());
                                            }
                                            last = names.Where(p => str2.Contains(p));
                                            iscontain = last.Count() > 0;
                                            iswhile = keys.Any(p => str2.Contains(p));
                                            time++;
                                        }
                                    }

                                    if (iscontain)
                                    {
                                        foreach (var ln in last)
                                        {
                                            // Each name found gets its own entry pointing at
                                            // pname; CheckAverage merges these per name across
                                            // formulas.
                                            nameNumberPair[ln] = pname;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                count--;
                            }
                        }
                        if (c == '(')
                        {
                            count++;

                        }
                    }
                }
            }


            return nameNumberPair;
        }
        #endregion

        #region
        /// <summary>
        /// 求绝对值
        /// </summary>
        /// <returns></returns>
        public static double Abs(double value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// 角度转化为弧度
        /// </summary>
        /// <returns></returns>
        public static double ToRadians(double value)
        {
            // Multiplies by π/180: 30 degrees gives about 0.5236 radians.
            return value * (Math.PI / 180);
        }

        /// <summary>
        /// 弧度转换为角度
        /// </summary>
        /// <returns></returns>
        public static double ToDegrees(double value)
        {
            // Dividing by π/180 is the same as multiplying by 180/π: 0.5236 gives about 30.
            return value / (Math.PI / 180);
        }

        /// <summary>
        /// 正弦
        /// </summary>
        /// <returns></returns>
        public static double Sin(double value)
        {
            // Math.Sin takes radians, so sin(30) means 30 radians; degrees need toRadians first,
            // as the catalogue shows.
            return Math.Sin(value);
        }

        /// <summary>
        /// 余弦
        /// </summary>
        /// <returns></returns>
        public static double Cos(double value)
        {
            return Math.Cos(value);
        }

        /// <summary>
        ///  正切
        /// </summary>
        /// <returns></returns>
        public static double Tan(double value)
        {
            return Math.Tan(value);
        }

        /// <summary>
        /// 反正弦
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double Asin(double value)
        {
            // Math.Asin returns NaN for input outside -1 to 1 instead of throwing.
            return Math.Asin(value);
        }

        /// <summary>
        ///  反余弦
        /// </summary>
        /// <returns></returns>
        public static double Acos(double value)
        {
            // Math.Acos likewise returns NaN outside -1 to 1.
            return Math.Acos(value);
        }

        /// <summary>
        /// 反正切
        /// </summary>
        /// <returns></returns>
        public static double Atan(double value)
        {
            return Math.Atan(value);
        }

        /// <summary>
        /// 向上取整
        /// </summary>
        /// <returns></returns>
        public static double Ceil(double value)
        {
            // Math.Ceiling: 2.1 gives 3 and -2.1 gives -2.
            return Math.Ceiling(value);
        }

        /// <summary>
        /// 向下取整
        /// </summary>
        /// <returns></returns>
        public static double Floor(double value)
        {
            // Math.Floor: 3.7 gives 3 and -3.7 gives -4.
            return Math.Floor(value);
        }

        /// <summary>
        ///四舍五入
        /// </summary>
        /// <returns></returns>
        public static double Round(double value)
        {
            // Math.Round with no rounding mode sends a midpoint to the even neighbour: 2.5 gives
            // 2, 3.5 gives 4 and 3.7 gives 4.
            return Math.Round(value);
        }

        /// <summary>
        /// 截取字符串左侧字符
        /// </summary>
        /// <returns></returns>
        public static string Left(string value, int len)
        {
            // Substring throws when len is negative or longer than value.
            return value.Substring(0, len);
        }

        /// <summary>
        /// 截取字符串右侧字符
        /// </summary>
        /// <returns></returns>
        public static string Right(string value, int len)
        {
            // Starts len characters from the end, so Right("hello",4) gives ello; a len longer
            // than value throws.
            return value.Substring(value.Length - len);
        }

        /// <summary>
        /// 截取字符串中间字符
        /// </summary>
        /// <returns></returns>
        public static string Mid(string value, int start, int len)
        {
            // start is zero-based here; FunctionTreatment converts the one-based formula argument
            // before calling.
            return value.Substring(start, len);
        }

        /// <summary>
        /// 字符串转数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double StrToNum(string value)
        {
            double val;
            // Returns 0 for text that does not parse, so a real 0 and a failed parse give the same
            // result.
            return double.TryParse(value, out val) ? val : 0;
        }

        /// <summary>
        /// 取最小值
        /// </summary>
        /// <param name="prams"></param>
        /// <returns></returns>
        public static double Min(params double[] prams)
        {
            // prams must hold at least one element, since prams[0] is read without a check.
            double num = prams[0];
            for (int i = 1; i < prams.Length; i++)
            {
                if (prams[i] < num)
                {
                    num = prams[i];
                }
            }
            return num;
        }

        /// <summary>
        /// 取最大值
        /// </summary>
        /// <param name="prams"></param>
        /// <returns></returns>
        public static double Max(params double[] prams)
        {
            // Same rule as Min: prams[0] must exist.
            double num = prams[0];
            for (int i = 1; i < prams.Length; i++)
            {
                if (prams[i] > num)
                {
                    num = prams[i];
                }
            }
            return num;
        }

        /// <summary>
        /// 幂运算
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static double Pow(double a, double b)
        {
            // Math.Pow: pow(5,2) gives 25 and pow(16,0.5) gives 4.
            return Math.Pow(a, b);
        }

        /// <summary>
        /// 求平方根
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double Sqrt(double value)
        {
            // Math.Sqrt returns NaN for negative input.
            return Math.Sqrt(value);
        }

        /// <summary>
        /// 判断是否为数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsValue(string value, out double result)
        {
            // double.TryParse uses the current culture; result is 0 whenever it returns false.
            return double.TryParse(value, out result);
        }

        /// <summary>
        /// 求平均
        /// </summary>
        /// <param name="prams"></param>
        /// <param name="sum"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static double Average(object[] prams, double sum, double num)
        {
            // prams[0] and prams[1] are W and N, and the loop looks at prams[2] to prams[N+1].
            // Numeric entries are subtracted from W and the others are counted. A fractional N
            // runs one step more, since i < num compares an int with a double: N = 2.5 visits
            // three entries.
            double result;
            int count = 0;
            for (int i = 0; i < num; i++)
            {
                if (IsValue(prams[i + 2].ToString(), out result))
                {
                    sum -= result;
                }
                else
                {
                    count++;
                }
            }



            // Returns 0 when all N entries are numeric; otherwise the remainder per non-numeric
            // entry, rounded to two decimals through f2.
            if (count > 0)
            {
                return Convert.ToDouble((sum / count).ToString("f2"));
            }
            return 0;
        }

        /// <summary>
        ///求和
        /// </summary>
        /// <param name="prams"></param>
        /// <returns></returns>
        public static double StatusSum(params double[] prams)
        {
            int len = prams.Length;
            // N is truncated to int, and the sum stops at the end of the array, so N covers at
            // most the entries after the first two.
            int num = (int)prams[1];
            double finum = 0;
            for (int i = 0; i < num; i++)
            {
                if (i + 2 < len)
                {
                    finum += prams[i + 2];
                }
                else
                {
                    break;
                }
            }

            return finum;
        }
        /// <summary>
        /// 求随机数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double Rad(double value)
        {
            return 0;
        }
        #endregion
    }
}
