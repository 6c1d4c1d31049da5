// Stand-in for the part of Excel (Microsoft.Office.Interop.Excel) that computes a formula of arithmetic: numbers and
// references to cells (an empty cell counts 0) joined by + - * / with parentheses and signs, as a local member's formula
// (=B3-B4) is. A text among them gives #VALUE!, a division by zero #DIV/0!; anything else is no such formula. The same
// evaluator computes a custom member's expression, whose references are members' unique names ([Account].[H].[ID]).
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public partial class _Application
    {
        const int DivisionError = -2146826281; // #DIV/0!

        bool TryArithmetic(Worksheet sheet, string text, out object value)
        {
            value = null;
            double result;
            try
            {
                if (!Arithmetic.TryEvaluate(text, reference =>
                {
                    var cell = sheet.Resolve(reference).Value2;
                    if (cell == null || cell is string s && s.Length == 0) return 0;
                    return cell is double || cell is int || cell is decimal || cell is bool ? Convert.ToDouble(cell, CultureInfo.InvariantCulture) : double.NaN;
                }, out result))
                    return false;
            }
            catch (COMException) { return false; }
            value = double.IsNaN(result) ? ErrorValue : double.IsInfinity(result) ? DivisionError : (object)result;
            return true;
        }
    }

    internal static class Arithmetic
    {
        static readonly Regex Operand = new Regex(@"\G\s*(?:(?<number>[0-9]+(?:\.[0-9]+)?(?:[eE][-+]?[0-9]+)?)|(?<reference>\$?[A-Za-z]{1,3}\$?[0-9]+(?![\w(])|\[[^\]]*\](?:\.\[[^\]]*\])*))");

        // The value of the text, each reference valued as the function given says (NaN for a text, infinity after a
        // division by zero); false when the text is no such arithmetic.
        internal static bool TryEvaluate(string text, Func<string, double> reference, out double value)
        {
            int at = 0;
            bool failed = false;
            value = Sum(text, reference, ref at, ref failed);
            return !failed && text.Substring(at).Trim().Length == 0;
        }

        static double Sum(string text, Func<string, double> reference, ref int at, ref bool failed)
        {
            double value = Product(text, reference, ref at, ref failed);
            for (char c = Next(text, ref at); !failed && (c == '+' || c == '-'); c = Next(text, ref at))
            { at++; double right = Product(text, reference, ref at, ref failed); value = c == '+' ? value + right : value - right; }
            return value;
        }

        static double Product(string text, Func<string, double> reference, ref int at, ref bool failed)
        {
            double value = Factor(text, reference, ref at, ref failed);
            for (char c = Next(text, ref at); !failed && (c == '*' || c == '/'); c = Next(text, ref at))
            { at++; double right = Factor(text, reference, ref at, ref failed); value = c == '*' ? value * right : right == 0 ? double.PositiveInfinity : value / right; }
            return value;
        }

        static double Factor(string text, Func<string, double> reference, ref int at, ref bool failed)
        {
            char next = Next(text, ref at);
            if (next == '-' || next == '+') { at++; double value = Factor(text, reference, ref at, ref failed); return next == '-' ? -value : value; }
            if (next == '(')
            {
                at++;
                double value = Sum(text, reference, ref at, ref failed);
                if (Next(text, ref at) != ')') failed = true; else at++;
                return value;
            }
            var operand = Operand.Match(text, at);
            if (!operand.Success) { failed = true; return 0; }
            at += operand.Length;
            return operand.Groups["number"].Success ? double.Parse(operand.Groups["number"].Value, CultureInfo.InvariantCulture) : reference(operand.Groups["reference"].Value);
        }

        static char Next(string text, ref int at)
        {
            while (at < text.Length && char.IsWhiteSpace(text[at])) at++;
            return at < text.Length ? text[at] : '\0';
        }
    }
}
