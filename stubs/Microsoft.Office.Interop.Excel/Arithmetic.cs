// Stand-in for the part of Excel (Microsoft.Office.Interop.Excel) that computes a formula of arithmetic: numbers and
// references to cells (an empty cell counts 0) joined by + - * / with parentheses and signs, as a local member's formula
// (=B3-B4) is. A text or an error among them gives #VALUE!, a division by zero #DIV/0!; anything else is no such formula.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public partial class _Application
    {
        const int DivisionError = -2146826281; // #DIV/0!
        static readonly Regex Operand = new Regex(@"\G\s*(?:(?<number>[0-9]+(?:\.[0-9]+)?(?:[eE][-+]?[0-9]+)?)|(?<reference>\$?[A-Za-z]{1,3}\$?[0-9]+))");

        bool TryArithmetic(Worksheet sheet, string text, out object value)
        {
            value = null;
            int at = 0;
            bool failed = false;
            double result;
            try { result = Sum(sheet, text, ref at, ref failed); }
            catch (COMException) { return false; }
            if (failed || text.Substring(at).Trim().Length > 0) return false;
            value = double.IsNaN(result) ? ErrorValue : double.IsInfinity(result) ? DivisionError : (object)result;
            return true;
        }

        double Sum(Worksheet sheet, string text, ref int at, ref bool failed)
        {
            double value = Product(sheet, text, ref at, ref failed);
            for (char c = Next(text, ref at); !failed && (c == '+' || c == '-'); c = Next(text, ref at))
            { at++; double right = Product(sheet, text, ref at, ref failed); value = c == '+' ? value + right : value - right; }
            return value;
        }

        double Product(Worksheet sheet, string text, ref int at, ref bool failed)
        {
            double value = Factor(sheet, text, ref at, ref failed);
            for (char c = Next(text, ref at); !failed && (c == '*' || c == '/'); c = Next(text, ref at))
            { at++; double right = Factor(sheet, text, ref at, ref failed); value = c == '*' ? value * right : right == 0 ? double.PositiveInfinity : value / right; }
            return value;
        }

        double Factor(Worksheet sheet, string text, ref int at, ref bool failed)
        {
            char next = Next(text, ref at);
            if (next == '-' || next == '+') { at++; double value = Factor(sheet, text, ref at, ref failed); return next == '-' ? -value : value; }
            if (next == '(')
            {
                at++;
                double value = Sum(sheet, text, ref at, ref failed);
                if (Next(text, ref at) != ')') failed = true; else at++;
                return value;
            }
            var operand = Operand.Match(text, at);
            if (!operand.Success) { failed = true; return 0; }
            at += operand.Length;
            if (operand.Groups["number"].Success) return double.Parse(operand.Groups["number"].Value, CultureInfo.InvariantCulture);
            var cell = sheet.Resolve(operand.Groups["reference"].Value).Value2;
            if (cell == null || cell is string s && s.Length == 0) return 0;
            return cell is double || cell is int || cell is decimal || cell is bool ? Convert.ToDouble(cell, CultureInfo.InvariantCulture) : double.NaN;
        }

        static char Next(string text, ref int at)
        {
            while (at < text.Length && char.IsWhiteSpace(text[at])) at++;
            return at < text.Length ? text[at] : '\0';
        }
    }
}
