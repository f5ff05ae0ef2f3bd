/*
 * Tests Formula, which evaluates expressions over variable strings written as {Name:value} and
 * edits those strings, along with ComputeString and ConvertData. Values holds plain numbers, and
 * Formulas holds expressions that can refer to values or to other formulas. Names are replaced by
 * their values as whole words before the expression is computed, and unknown names give "0".
 * String and dictionary forms of each call are checked to give the same results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class FormulaTests
    {
        /// <summary>
        /// W is 600 and H is 1200.
        /// </summary>
        private const string Values = "{W:600}{H:1200}";
        /// <summary>
        /// A resolves to 600 * 2 = 1200, and B builds on A to give 1201.
        /// </summary>
        private const string Formulas = "{A:W*2}{B:A+1}";

        [Fact]
        public void GetFormulaValue_EvaluatesOverValueAndFormulaStrings()
        {
            // 600 + 1200 = 1800; B resolves through A to 1201; 600 / 7 = 85.714… is rounded to
            // 85.71; the unknown X gives "0".
            Assert.Equal("1800", Formula.GetFormulaValue("W+H", Values, Formulas));
            Assert.Equal("1201", Formula.GetFormulaValue("B", Values, Formulas));
            Assert.Equal("85.71", Formula.GetFormulaValue("W/7", Values, Formulas));
            Assert.Equal("0", Formula.GetFormulaValue("X+1", Values, Formulas));
            Assert.True(Formula.GetConditionValue("A>1000", Values, Formulas));
            // W>700 is false and H=1200 is true, so or gives true and and gives false.
            Assert.True(Formula.GetConditionValue("W>700 or H=1200", Values, Formulas));
            Assert.False(Formula.GetConditionValue("W>700 and H=1200", Values, Formulas));
            // An empty condition counts as true.
            Assert.True(Formula.GetConditionValue("", Values, Formulas));
            // Names are replaced whole: the A of AND stays, and Color is not split at its "or".
            Assert.True(Formula.GetConditionValue("A>1000 AND W>500", Values, Formulas));
            Assert.Equal("6", Formula.GetFormulaValue("Color*2", "{Color:3}", ""));
            // This form rounds to one decimal, 85.7, and shows no decimals for a whole result,
            // 300.
            Assert.Equal("85.7", Formula.GetFormulaValueInt("W/7", Values, Formulas));
            Assert.Equal("300", Formula.GetFormulaValueInt("W/2", Values, Formulas));
            Assert.Equal("abc", Formula.GetFormulaStringValue("abc", Values, Formulas, "d"));
            // Non-empty text comes back as it is, and empty text gives the default argument.
            Assert.Equal("d", Formula.GetFormulaStringValue("", Values, Formulas, "d"));
            var prams = new Dictionary<string, object> { { "W", 600 } };
            // With a leading ^ the value comes from the dictionary: W = 600, so 600 * 2 = 1200,
            // and 600 > 500 selects 1 in the ternary.
            Assert.Equal("1200", Formula.GetFormulaStringValue("^W*2", Values, Formulas, "d", prams));
            Assert.Equal("1", Formula.GetFormulaValue("^W>500?1:2", Values, Formulas, prams));
        }

        [Fact]
        public void DictionaryForms_EvaluateFormulaVariables()
        {
            var values = Formula.GetVarDictionary(Values);
            var formulas = Formula.GetVarDictionary(Formulas);
            Assert.Equal("1200", Formula.GetFormulaValue("A", values, formulas));
            Assert.Equal("1201", Formula.GetFormulaValue("B", values, formulas));
            Assert.True(Formula.GetConditionValue("A>1000", values, formulas));
            Assert.Equal("85.7", Formula.GetFormulaValueInt("W/7", values, formulas));
            Assert.Equal("1800", Formula.GetFormulaStringValue("^W*3", values, formulas, "d", new Dictionary<string, object> { { "W", 600 } }));
            Assert.Equal("0", Formula.GetFormulaValue("X+1", values, formulas));
        }

        [Fact]
        public void SetValue_ReplacesAddsAndRemovesKeys()
        {
            // The key is trimmed and its value replaced in place; an empty value removes the
            // entry; a new key is appended; an empty key leaves the string unchanged.
            Assert.Equal("{W:8}{H:1200}", Formula.SetValue(" W ", "8", Values));
            Assert.Equal("{H:1200}", Formula.SetValue("W", "", Values));
            Assert.Equal("{W:600}{H:1200}{D:5}", Formula.SetValue("D", "5", Values));
            Assert.Equal(Values, Formula.SetValue("", "5", Values));
            // Existing keys are updated in place and new ones appended at the end.
            Assert.Equal("{W:1}{H:1200}{D:2}", Formula.SetManyValues("{W:1}{D:2}", Values));
            // For this key, SetDeleteValue appends it together with {UpdateWizar:1}; for the key X
            // the string is returned unchanged.
            Assert.Equal(Values + "{BelvelinDesginDelete:1}{UpdateWizar:1}", Formula.SetDeleteValue("BelvelinDesginDelete", "1", Values));
            Assert.Equal(Values, Formula.SetDeleteValue("X", "1", Values));
        }

        [Fact]
        public void SetValues_ByStringAndDictionary()
        {
            Assert.Equal("{W:1}{H:1200}{D:2}", Formula.SetValuesByString("{W:1}{D:2}", Values));
            // An empty value removes H, and D is appended.
            Assert.Equal("{W:600}{D:3}", Formula.SetValuesByDictionary(new Dictionary<string, string> { { "H", "" }, { "D", "3" } }, Values));
            Assert.Equal(Values, Formula.SetVarString(Formula.GetVarDictionary(Values)));
        }

        [Fact]
        public void Reads_KeysAndValuesFromStrings()
        {
            // Values with nested braces are read whole, and the one-argument form lists each entry
            // as "Key:value".
            Assert.Equal("5", Formula.GetValue("H", "{W:{a:1}}{H:5}"));
            Assert.Equal("{a:1}", Formula.GetValue("W", "{W:{a:1}}{H:5}"));
            Assert.Equal(new List<string> { "W:600", "H:1200" }, Formula.GetValue(Values));
            Assert.Equal("A+1", Formula.GetFormulaValues(Formulas)["B"]);
            Assert.Equal("W*2", Formula.GetAsynFormulaValues(Formulas)["A"]);
            // An entry with no colon, {B}, is ignored, and the colon inside the ternary stays in
            // the value.
            Assert.Equal("W>1?1:2", Formula.GetFormulaValues("{A:W>1?1:2}{B}")["A"]);
            Assert.Equal("W>1?1:2", Formula.GetAsynFormulaValues("{A:W>1?1:2}{B}")["A"]);
            Assert.Equal(new List<string> { "{A:W*2}", "{B:A+1}" }, Formula.GetFormulaKeyValues(Formulas));
            // This reads an entry whose value follows the key with no colon: {O25+25} gives
            // "25+25".
            Assert.Equal("25+25", Formula.GetValueNoColon("O", "{X:1}{O25+25}"));
        }

        [Fact]
        public void ReplaceCode_ReplacesWholeWordsOnly()
        {
            // Only the standalone W is replaced; WW and W1 are left alone.
            Assert.Equal("600+WW+W1*600", Formula.ReplaceCode("W", "600", "W+WW+W1*W"));
            // The | in the key is matched literally, and a|bc is not replaced because it is a
            // longer word.
            Assert.Equal("X+a|bc", Formula.ReplaceCode("a|b", "X", "a|b+a|bc"));
        }

        private enum Sample
        {
            [Description("described")]
            WithDescription,
            Plain
        }

        [Fact]
        public void ComputeString_ComputesNumbersAndBooleans()
        {
            // The default gives two decimals; the second argument sets the digits, and both "and"
            // and "||" are understood.
            Assert.Equal("0.33", ComputeString.Compute("1/3"));
            Assert.Equal("False", ComputeString.Compute("1 > 0 and 2 < 1", 2));
            Assert.Equal("True", ComputeString.Compute("1 > 0 || 2 < 1", 2));
            // With the third argument true, the malformed "x+" does not throw, and the test fixes
            // the strings that come back.
            Assert.Equal("00", ComputeString.Compute("x+", 1, true));
            Assert.Equal("False", ComputeString.Compute("x+", 2, true));
            // Gives the Description attribute's text, or the enum name when the member has none.
            Assert.Equal("described", ComputeString.GetDescription(Sample.WithDescription));
            Assert.Equal("Plain", ComputeString.GetDescription(Sample.Plain));
        }

        [Fact]
        public void ConvertData_ConvertsOrGivesTheDefault()
        {
            Assert.True(ConvertData.ConvertTo<string, bool>("True", false));
            Assert.True(ConvertData.ConvertTo<string, bool>("1>0", true));
            Assert.Equal(12.5, ConvertData.ConvertTo<string, double>("12.5", 0));
            // The RFC 1123 date is compared in UTC so the local time zone does not matter.
            Assert.Equal(new DateTime(2012, 8, 22, 7, 0, 35, DateTimeKind.Utc), ConvertData.ConvertToDateTime("Wed, 22 Aug 2012 07:00:35 GMT", DateTime.Now).ToUniversalTime());
            // Text that is not a date gives DateTime.MinValue when no default is passed, and empty
            // text gives the passed default.
            Assert.Equal(DateTime.MinValue, ConvertData.ConvertToDateTime("not a date"));
            Assert.Equal(new DateTime(2000, 1, 1), ConvertData.ConvertToDateTime("", new DateTime(2000, 1, 1)));
            Assert.False(ConvertData.ConvertToBool("false"));
            // Empty text gives null rather than false.
            Assert.Null(ConvertData.ConvertToBool(""));
            // Surrounding spaces are trimmed, and a decimal string gives 0.
            Assert.Equal(42, ConvertData.ConvertToInt(" 42 "));
            Assert.Equal(0, ConvertData.ConvertToInt("4.2"));
        }
    }
}
