// Stand-in for the part of Excel (Microsoft.Office.Interop.Excel) that runs what an XLL registers: worksheet
// functions that a cell's formula calls (Application.Caller is the calling cell meanwhile) and commands that
// Application.Run calls by name. A formula is computed when it is entered and on Calculate (not again inside its own
// computation) when it is one call of a registered function whose arguments are text, number or logical literals, cell
// references or such calls (nested); any other formula keeps its value. There is no general formula engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public partial class _Application
    {
        const int ErrorValue = -2146826273; // #VALUE!, as a CVErr reaches .NET
        static readonly Regex Call = new Regex(@"^\s*(?<name>[A-Za-z_][\w\.]*)\s*\((?<args>.*)\)\s*$", RegexOptions.Singleline);
        static readonly Regex Text = new Regex(@"^""((?:[^""]|"""")*)""$");
        readonly Dictionary<string, Func<object[], object>> _functions = new Dictionary<string, Func<object[], object>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Func<object[], object>> _commands = new Dictionary<string, Func<object[], object>>(StringComparer.OrdinalIgnoreCase);
        Range _callingCell;
        string _callingShape;

        // What an XLL registers: a worksheet function (called with the formula's arguments) or a command.
        internal void RegisterFunction(string name, Func<object[], object> function) => _functions[name] = function;
        internal void RegisterCommand(string name, Func<object[], object> command) => _commands[name] = command;

        // Runs a registered command by name with the arguments given; a name that none has is Excel's error.
        public object Run(object Macro, params object[] Args)
        {
            Func<object[], object> command;
            if (!_commands.TryGetValue(Convert.ToString(Macro, CultureInfo.InvariantCulture) ?? "", out command))
                throw new COMException($"Cannot run the macro '{Macro}'. The macro may not be available in this workbook or all macros may be disabled.", unchecked((int)0x800A03EC));
            return command(Args ?? new object[0]);
        }

        // A click on a shape (the host's): a check box turns over, then Excel runs the shape's macro (OnAction) with the shape's name as Caller.
        public object ClickShape(Shape shape)
        {
            if (shape.FormControlType == XlFormControl.xlCheckBox)
                shape.ControlFormat.Value = shape.ControlFormat.Value == ControlFormat.xlOn ? ControlFormat.xlOff : ControlFormat.xlOn;
            var previous = _callingShape;
            _callingShape = shape.Name;
            try { return Run(shape.OnAction); }
            finally { _callingShape = previous; }
        }

        // The value of a cell's formula, when the formula is one call of a registered function or arithmetic (Arithmetic.cs); false when it is not.
        internal bool TryCompute(Worksheet sheet, int row, int column, string formula, out object value)
        {
            value = null;
            if (formula == null || !formula.StartsWith("=", StringComparison.Ordinal)) return false;
            var previous = _callingCell;
            _callingCell = new Range(sheet, row, column, row, column);
            try { return TryCall(sheet, formula.Substring(1), out value) || TryArithmetic(sheet, formula.Substring(1), out value); }
            finally { _callingCell = previous; }
        }

        // One call of a registered function, a nested call among its arguments computed first and its value handed on, as Excel does.
        bool TryCall(Worksheet sheet, string text, out object value)
        {
            value = null;
            Func<object[], object> function;
            var call = Call.Match(text);
            var parts = call.Success ? Split(call.Groups["args"].Value) : null;
            if (parts == null || !_functions.TryGetValue(call.Groups["name"].Value, out function)) return false;
            var args = new List<object>();
            if (call.Groups["args"].Value.Trim().Length > 0)
                foreach (var part in parts)
                {
                    object arg;
                    if (!TryArgument(sheet, part.Trim(), out arg)) return false;
                    args.Add(arg);
                }
            try { value = function(args.ToArray()); }
            catch (Exception) { value = ErrorValue; }
            return true;
        }

        // The arguments of a call: split at the commas outside text literals and nested calls; null when the parentheses do not match.
        static List<string> Split(string args)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            foreach (char ch in args)
            {
                if (ch == '"') quoted = !quoted;
                else if (!quoted && ch == '(') depth++;
                else if (!quoted && ch == ')' && --depth < 0) return null;
                if (ch == ',' && !quoted && depth == 0) { parts.Add(part.ToString()); part.Clear(); }
                else part.Append(ch);
            }
            parts.Add(part.ToString());
            return depth == 0 ? parts : null;
        }

        // A literal, a reference or a nested call as Excel hands it to the function: text, a number, TRUE or FALSE, the Range, the
        // call's value, Missing when left out.
        bool TryArgument(Worksheet sheet, string text, out object arg)
        {
            arg = Type.Missing;
            var literal = Text.Match(text);
            double number;
            if (literal.Success) arg = literal.Groups[1].Value.Replace("\"\"", "\"");
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) arg = number;
            else if (text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) arg = text.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
            else if (Call.IsMatch(text)) return TryCall(sheet, text, out arg);
            else if (text.Length > 0)
            {
                try { arg = sheet.Resolve(text); }
                catch (COMException) { return false; }
            }
            return true;
        }
    }

    public partial class _Worksheet
    {
        readonly HashSet<CellData> _computing = new HashSet<CellData>();

        // Computes the formulas of the cells given (all the sheet's when none) that call a registered function; a cell whose
        // formula is being computed (a calculation its function asks for) is left out, as Excel does not compute it inside itself.
        internal void Compute(Func<int, int, bool> which = null)
        {
            foreach (var p in Stored())
            {
                object value;
                if (p.Value.Formula != null && (which == null || which(p.Key.Key, p.Key.Value)) && _computing.Add(p.Value))
                    try
                    {
                        if (Application.TryCompute((Worksheet)this, p.Key.Key, p.Key.Value, p.Value.Formula, out value))
                            p.Value.Value = value;
                    }
                    finally { _computing.Remove(p.Value); }
            }
        }
    }

    public partial class Range
    {
        public object Calculate()
        {
            Sheet.Compute((r, c) => AreaList.Exists(a => a.Contains(r, c)));
            return true;
        }
    }
}
