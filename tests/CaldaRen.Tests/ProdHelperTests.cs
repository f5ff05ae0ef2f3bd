/*
 * Tests the formula calculator, which evaluates formula text over a dictionary of variables. On a
 * bad formula it returns null and puts an error message in its out parameter. The helpers around
 * it are tested too: the bracket checker, Estimate, the average dependency search and the
 * punctuation normaliser.
 */
using System.Collections.Generic;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class ProdHelperTests
    {
        /// <summary>
        /// Turns the result into text, or null on failure, so numbers, booleans and strings all
        /// compare the same way.
        /// </summary>
        private static string Calc(string formula, Dictionary<string, object> resource, out string msg)
        {
            object value = ProdHelper.Calculator(formula, resource, out msg);
            return value == null ? null : value.ToString();
        }

        private static string Calc(string formula)
        {
            string msg;
            return Calc(formula, new Dictionary<string, object>(), out msg);
        }

        [Fact]
        public void Calculator_EvaluatesFormulaOverVariables()
        {
            var resource = new Dictionary<string, object> { { "W", 600 }, { "H", 1200 }, { "NAME", "hello" } };
            string msg;
            // With W = 600 and H = 1200 this is 600 + 1200 * 2 = 3000. The leading caret is
            // accepted, multiplication binds tighter than addition, and success leaves msg empty.
            Assert.Equal("3000", Calc("^W+H*2", resource, out msg));
            Assert.Equal("", msg);
            // Two integers divide as integers, so 7/2 gives 3, while one decimal operand gives
            // 3.5.
            Assert.Equal("3", Calc("7/2"));
            Assert.Equal("3.5", Calc("7/2.0"));
            Assert.Equal("2", Calc("5%3"));
            Assert.Equal("2.5", Calc("abs(-2.5)"));
            Assert.Equal("7", Calc("max(1,2,3)+min(4,5)"));
            Assert.Equal("1", Calc("W>500?1:2", resource, out msg));
            // Conditionals nest to the right: 1>2 is false, so the rest, 2>1?20:30, is evaluated
            // and yields 20.
            Assert.Equal("20", Calc("1>2?10:2>1?20:30"));
            // Each value[condition] is tried in order. W = 600 fails W>700 and passes W==600, so
            // 50 is returned; the trailing 20 would be the fallback.
            Assert.Equal("50", Calc("100[W>700];50[W==600];20", resource, out msg));
            // A single & acts as logical and, and the result prints as True or False.
            Assert.Equal("True", Calc("W>500 & H>1000", resource, out msg));
            Assert.Equal("False", Calc("W>700 || H<1000", resource, out msg));
            Assert.Equal("hel", Calc("left(NAME,3)", resource, out msg));
            Assert.Equal("ello", Calc("right(NAME,4)", resource, out msg));
        }

        [Fact]
        public void Calculator_MidStartCountsFromOne()
        {
            var resource = new Dictionary<string, object> { { "NAME", "hello" } };
            string msg;
            // Start positions count from 1, so mid("hello",2,3) is "ell". From position 4, three
            // characters would run past the fifth, so the call returns null with an error message.
            Assert.Equal("ell", Calc("mid(NAME,2,3)", resource, out msg));
            Assert.Equal("llo", Calc("mid(NAME,3,3)", resource, out msg));
            Assert.Null(Calc("mid(NAME,4,3)", resource, out msg));
            Assert.Equal("截取长度超出字符串长", msg);
        }

        [Fact]
        public void Calculator_FunctionInsideConditionalBranch()
        {
            string msg;
            Assert.Equal("2", Calc("1>0?abs(-2):3", new Dictionary<string, object>(), out msg));
            Assert.Equal("", msg);
            Assert.Equal("3", Calc("1<0?2:abs(-3)"));
        }

        [Fact]
        public void Calculator_DivisionBeforePlusFollowsIntegerRule()
        {
            // Division is done before the addition in either order and stays integer: 7/2 + 1 and
            // 1 + 7/2 are both 3 + 1 = 4.
            Assert.Equal("4", Calc("7/2+1"));
            Assert.Equal("4", Calc("1+7/2"));
            Assert.Equal("4.5", Calc("7/2.0+1"));
            Assert.Equal("2", Calc("7%5-0"));
        }

        [Fact]
        public void Calculator_ReportsMalformedFormulas()
        {
            string msg;
            Assert.Null(Calc("5/0+1", new Dictionary<string, object>(), out msg));
            Assert.Equal("除数不能为0", msg);
            Assert.Null(Calc("5%0", new Dictionary<string, object>(), out msg));
            Assert.Equal("除数不能为0", msg);
            // A name missing from the dictionary is reported as non-numeric.
            Assert.Null(Calc("1+a", new Dictionary<string, object>(), out msg));
            Assert.Equal("数据错误，[a]非数值", msg);
            Assert.Null(Calc("*1", new Dictionary<string, object>(), out msg));
            Assert.Equal("运算符不规范,位置[0]的[*]前无数据内容", msg);
            Assert.Null(Calc("(1+2", new Dictionary<string, object>(), out msg));
            Assert.Equal("公式计算异常，请检查公式和参数", msg);
            // The two-argument overload and the dictionary overload give different messages for an
            // empty or blank formula. Both return an empty string rather than null.
            Assert.Equal("", ProdHelper.Calculator("", out msg));
            Assert.Equal("表达式不能为空", msg);
            Assert.Equal("", ProdHelper.Calculator(" ", new Dictionary<string, object>(), out msg));
            Assert.Equal("公式不能为空", msg);
        }

        [Fact]
        public void AverageAndStatusSum_FollowCatalogueExamples()
        {
            var resource = new Dictionary<string, object> { { "a", "^p+1" }, { "p", 1 } };
            string msg;
            // average(W,N,W1..Wn): (100 - 20) / (3 - 1), a being the only formula among a, 20, b.
            Assert.Equal("40", Calc("average(100,3,a,20,b,c)", resource, out msg));
            // statusSum(X,N,W1..Wn): a formula counts X, a number its value: 10 + 20 + 10.
            Assert.Equal("40", Calc("statusSum(10,3,a,20,b,c)", resource, out msg));
        }

        [Fact]
        public void FormulaJudgment_ChecksBracketsAndConditionals()
        {
            string msg;
            // Each bracket kind is counted separately, and every ? needs a matching :, as the
            // single-kind failures below show.
            Assert.True(ProdHelper.FormulaJudgment("(1+2)*[3]?{4}:5", out msg));
            Assert.Equal("", msg);
            Assert.False(ProdHelper.FormulaJudgment("{1+2", out msg));
            Assert.Equal("大括号{}必须成对出现", msg);
            Assert.False(ProdHelper.FormulaJudgment("[1", out msg));
            Assert.Equal("中括号[]必须成对出现", msg);
            Assert.False(ProdHelper.FormulaJudgment("1+(2*3", out msg));
            Assert.Equal("小括号()必须成对出现", msg);
            Assert.False(ProdHelper.FormulaJudgment("1?2", out msg));
            Assert.Equal("[?:]运算符使用不规范，表达式中不可单独使用[?]以及[:]符", msg);
            // Balanced counts are not enough: a closing parenthesis before its opening one is
            // rejected with its position, 0.
            Assert.False(ProdHelper.FormulaJudgment(")1+2(", out msg));
            Assert.Equal("小括号'()'使用不规范，位置：0", msg);
        }

        [Fact]
        public void Estimate_OnlyCaretValuesAreFormulas()
        {
            var resource = new Dictionary<string, object> { { "W", 1 } };
            object result;
            // Only text starting with a caret is evaluated. Without it, Estimate returns false
            // with an empty string result.
            Assert.True(ProdHelper.Estimate("^W+1", resource, out result));
            Assert.Equal("2", result.ToString());
            Assert.False(ProdHelper.Estimate("W+1", resource, out result));
            Assert.Equal("", result);
        }

        [Fact]
        public void CheckAverage_FollowsVariablesToTheirFormulas()
        {
            var resource = new Dictionary<string, object>
            {
                { "F", "average(100,N1,a,b)" }, { "G", "average(100,X,a,b)" },
                { "N1", "X" }, { "a", "p+1" }, { "b", 3 }, { "p", 1 }
            };
            // X is found in G's average directly and in F's through N1, whose value is "X", so
            // both names are listed under X.
            var pairs = ProdHelper.CheckAverage(new List<string> { "X" }, resource);
            Assert.Equal(new[] { "F", "G" }, pairs["X"]);
        }

        [Fact]
        public void Format_TurnsFullWidthPunctuationToAscii()
        {
            // Full-width brackets, comma, semicolon, question mark, colon, exclamation mark and
            // curly quotes become ASCII, and 【】 becomes []. && collapses to &, and the space after
            // the comma is dropped.
            Assert.Equal("max(1,2)[a];b?c:d&e!\"x\"", ProdHelper.Format("max（1， 2）【a】；b？c：d&&e！“x”"));
        }
    }
}
