using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Host
{
    /// <summary>
    /// Plays Excel's part for the add-in: makes the in-memory Excel, loads Connect as a COM add-in, builds the ribbon
    /// from the XML it returns, and runs the commands read from standard input (one a line, '#' starts a comment).
    /// </summary>
    internal static partial class Program
    {
        private const string ProgId = "FPMXLClient.Connect";
        private static Excel.Application _app;
        private static Word.Application _word;
        private static PowerPoint.Application _powerPoint;
        private static COMAddIn _comAddIn;
        private static Connect _connect;
        private static XDocument _ribbon;
        private static readonly Dictionary<string, XElement> _controls = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
        private static Timer _autoClose;
        private static HashSet<Form> _openDialogs = new HashSet<Form>();
        private static int _failures;

        // Start arguments: 'word' or 'powerpoint' makes that application instead of Excel.
        [STAThread]
        private static int Main(string[] args)
        {
            // Windows always sets TEMP (the user's temp folder); Mono does not.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TEMP")))
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            _word = args.Contains("word") ? new Word.Application { Visible = true } : null;
            _powerPoint = args.Contains("powerpoint") ? new PowerPoint.Application { Visible = MsoTriState.msoTrue } : null;
            // Excel's main window (a window of its own, not shown), whose handle Excel answers as Hwnd.
            _app = _word == null && _powerPoint == null ? new Excel.Application { Visible = true, UserControl = true, Hwnd = new Form { Text = "Excel" }.Handle.ToInt32() } : null;
            object application = (object)_app ?? (object)_word ?? _powerPoint;
            _comAddIn = new COMAddIn(ProgId, "FPMXLClient", _app?.COMAddIns ?? _word?.COMAddIns ?? _powerPoint.COMAddIns);
            // Start argument excel2003: the in-memory Excel answers the version of Excel 2003, whose add-ins show classic menus.
            if (_app != null && args.Contains("excel2003"))
                _app.Version = "11.0";
            Array custom = new object[0];
            if (!Step("Connect", () => _connect = new Connect()))
                return 1;
            Step("OnConnection", () => _connect.OnConnection(application, ext_ConnectMode.ext_cm_Startup, _comAddIn, ref custom));
            Step("GetCustomUI", () =>
            {
                var xml = _connect.GetCustomUI(_word != null ? "Microsoft.Word.Document" : _powerPoint != null ? "Microsoft.PowerPoint.Presentation" : "Microsoft.Excel.Workbook");
                _ribbon = string.IsNullOrEmpty(xml) ? null : XDocument.Parse(xml);
                Console.WriteLine("ribbon: " + (_ribbon == null ? "none" : _ribbon.Descendants().Count(IsControl) + " controls"));
            });
            Step("onLoad", () => Callback(_ribbon?.Root?.Attribute("onLoad")?.Value ?? "RibbonOnLoad", new HostRibbonUI()));
            Step("CTPFactoryAvailable", () => _connect.CTPFactoryAvailable(new HostCtpFactory()));
            Step("OnStartupComplete", () => _connect.OnStartupComplete(ref custom));

            _autoClose = new Timer { Interval = 5000, Enabled = Console.IsInputRedirected };
            _autoClose.Tick += (sender, e) => CloseDialogs();
            StartFeedingDialogs();
            string line;
            while ((line = NextLine()) != null && (RunInDialogShownLater(line) || Execute(line)))
                Application.DoEvents();

            Step("Quit", Quit);
            Step("OnBeginShutdown", () => _connect.OnBeginShutdown(ref custom));
            Step("OnDisconnection", () => _connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom));
            return _failures == 0 ? 0 : 1;
        }

        // Runs one line of the script; answers false on 'quit'.
        private static bool Execute(string line)
        {
            var words = Words(line);
            if (words.Count == 0)
                return true;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
                return false;
            Step(words[0], () => Run(words[0], words.Skip(1).ToArray()));
            return true;
        }

        // The words of a line ("..." holds one with spaces); none for a blank line or a comment.
        private static List<string> Words(string line)
        {
            var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[m.Groups[1].Success ? 1 : 2].Value).ToList();
            return words.Count == 0 || words[0].StartsWith("#") ? new List<string>() : words;
        }

        private static void Run(string command, string[] args)
        {
            if (_app == null && RunDocumentCommand(command, args))
                return;
            switch (command)
            {
                case "controls":
                    ReadControls();
                    foreach (var control in _controls.Values)
                    {
                        if (control.AncestorsAndSelf().Any(c => false.Equals(Ask(c, "getVisible", null))))
                            continue; // hidden, or in a hidden group, menu or tab: Office does not show it
                        var enabled = Show(Ask(control, "getEnabled", "enabled") ?? true);
                        enabled = enabled.Equals("true", StringComparison.OrdinalIgnoreCase) ? "enabled" : enabled.Equals("false", StringComparison.OrdinalIgnoreCase) ? "disabled" : enabled;
                        Console.WriteLine($"{control.Attribute("id").Value}\t{control.Name.LocalName}\t{Show(Ask(control, "getLabel", "label") ?? "")}\t{enabled}");
                    }
                    break;
                case "click":
                    Click(args[0], args.Length > 1 ? args[1] : null);
                    break;
                case "new":
                    Console.WriteLine(_app.Workbooks.Add().Name);
                    break;
                case "open":
                    Console.WriteLine(_app.Workbooks.Open(args[0]).FullName);
                    break;
                case "save":
                    _app.ActiveWorkbook.SaveAs(args[0]);
                    Console.WriteLine(_app.ActiveWorkbook.FullName);
                    break;
                case "set":
                    // As typed into the cell: "=..." is a formula, a number's text a number.
                    ((Excel.Worksheet)_app.ActiveSheet).get_Range(args[0]).Value = string.Join(" ", args.Skip(1));
                    break;
                case "select":
                    ((Excel.Worksheet)_app.ActiveSheet).get_Range(args[0]).Select();
                    break;
                case "dblclick":
                    ((Excel.Worksheet)_app.ActiveSheet).get_Range(args[0]).Select();
                    _app.DoubleClick();
                    break;
                case "get":
                    var range = ((Excel.Worksheet)_app.ActiveSheet).get_Range(args[0]);
                    Console.WriteLine(Show(range.Value) + (true.Equals(range.HasFormula) ? "\t" + range.Formula : "") + (false.Equals(range.Locked) ? "\t[unlocked]" : "")
                        + (true.Equals(range.FormulaHidden) ? "\t[formula hidden]" : "") + (range.Validation.Formula1 != null ? "\t[list: " + DropDown(range) + "]" : "")
                        + ("Normal".Equals(range.Style) ? "" : "\tstyle " + range.Style));
                    break;
                case "vba":
                    Vba(args[0], args.Skip(1).ToArray());
                    break;
                case "autoclose":
                    var seconds = double.Parse(args[0], CultureInfo.InvariantCulture);
                    _autoClose.Enabled = seconds > 0;
                    _autoClose.Interval = Math.Max(1, (int)(seconds * 1000));
                    break;
                default:
                    if (!RunMore(command, args))
                        throw new ArgumentException("unknown command: " + command);
                    break;
            }
        }

        // The commands that the other parts of Program add (Program.*.cs): each answers whether it knew the command.
        private static bool RunMore(string command, string[] args) =>
            RunMacroCommand(command, args) || RunMenuCommand(command, args) || RunDialogCommand(command, args) || RunSheetCommand(command, args);

        private static bool IsControl(XElement element) => element.Attribute("id") != null && element.Name.LocalName != "item";

        // Every control of the ribbon XML, with the ones that a dynamic menu's getContent returns.
        private static void ReadControls()
        {
            _controls.Clear();
            var pending = new Queue<XElement>(_ribbon?.Root?.Descendants().Where(IsControl) ?? Enumerable.Empty<XElement>());
            while (pending.Count > 0)
            {
                var control = pending.Dequeue();
                _controls[control.Attribute("id").Value] = control;
                var content = control.Attribute("getContent") == null ? null : Ask(control, "getContent", null) as string;
                if (!string.IsNullOrEmpty(content) && !content.StartsWith("!"))
                    foreach (var inner in XElement.Parse(content).DescendantsAndSelf().Where(IsControl))
                        pending.Enqueue(inner);
            }
        }

        // What the callback that the XML names answers (an error shows as "!Type: message"), else the XML attribute.
        private static object Ask(XElement control, string callback, string attribute)
        {
            var name = control.Attribute(callback)?.Value;
            if (name == null)
                return attribute == null ? null : control.Attribute(attribute)?.Value;
            try
            {
                return Callback(name, new HostRibbonControl(control));
            }
            catch (Exception ex)
            {
                _failures++;
                return $"!{ex.GetType().Name}: {ex.Message}";
            }
        }

        // Calls the onAction (or onChange) callback that the XML names, with the arguments of the control's kind.
        private static void Click(string id, string value)
        {
            if (_controls.Count == 0)
                ReadControls();
            XElement control;
            if (!_controls.TryGetValue(id, out control))
                throw new ArgumentException("no control with id " + id);
            var name = control.Attribute("onAction")?.Value ?? control.Attribute("onChange")?.Value ?? throw new ArgumentException(id + " has no onAction");
            var ctl = new HostRibbonControl(control);
            var parameters = Method(name).GetParameters();
            object result;
            if (parameters.Length == 2 && parameters[1].ParameterType == typeof(bool))
            {
                // A toggle button or check box: the click flips what getPressed tells, unless the script says true/false.
                var getPressed = control.Attribute("getPressed")?.Value;
                result = Callback(name, ctl, value != null ? bool.Parse(value) : !(getPressed != null && (bool)Callback(getPressed, ctl)));
            }
            else if (parameters.Length == 3)
            {
                // A drop-down or gallery: the item is chosen by its index; its id comes from getItemID when the XML has one.
                var index = value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
                var getItemId = control.Attribute("getItemID")?.Value;
                result = Callback(name, ctl, getItemId != null ? Callback(getItemId, ctl, index) : control.Elements().ElementAtOrDefault(index)?.Attribute("id")?.Value, index);
            }
            else
                result = parameters.Length == 2 ? Callback(name, ctl, value ?? "") : Callback(name, ctl);
            if (result != null)
                Console.WriteLine(Show(result));
        }

        // For scripted runs ('autoclose N', 5 s when the input is redirected, 0 = never): a modal dialog still open after
        // N seconds is shown on the console and cancelled.
        private static void CloseDialogs()
        {
            var dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList();
            foreach (var dialog in dialogs.Where(_openDialogs.Contains))
            {
                Console.WriteLine($"dialog: {dialog.Text} [{dialog.GetType().FullName}] {string.Join(" | ", Texts(dialog).Where(t => !string.IsNullOrWhiteSpace(t)))}");
                dialog.Close();
            }
            _openDialogs = new HashSet<Form>(dialogs.Where(d => !d.IsDisposed && d.Visible));
        }

        // The texts that a dialog shows; Mono's message box paints its message, kept in a private field.
        private static IEnumerable<string> Texts(Control control) =>
            new[] { control.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(control) as string }
                .Concat(control.Controls.Cast<Control>().Where(c => c.Visible).SelectMany(c => new[] { c.Text }.Concat(Texts(c))));

        private static MethodInfo Method(string name) =>
            typeof(Connect).GetMethod(name, BindingFlags.Public | BindingFlags.Instance) ?? throw new MissingMethodException("Connect", name);

        private static object Callback(string name, params object[] args) => Invoke(Method(name), _connect, args);

        // Invokes by reflection and lets the callee's own exception (with its stack) through.
        private static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        // As VBA does: Application.COMAddIns("FPMXLClient.Connect").Object.Method args, bound late by name; a name
        // <ProgId>.<Method> calls the object that CreateObject("<ProgId>") makes (one per ProgId for the session).
        // 'vba <name> = <call>' (or '= CreateObject <ProgId>', a new object) keeps the result, as VBA's Set <name> = ...;
        // '$<name>' (or '$<name>(i)', an item of an array) passes it on, and '$<name>.Member' calls its method or reads its
        // property ('$<name>.Property = value' sets it).
        private static void Vba(string name, string[] args)
        {
            if (args.Length > 1 && args[0] == "=" && !name.StartsWith("$"))
            {
                var created = args[1].Equals("CreateObject", StringComparison.OrdinalIgnoreCase) && args.Length == 3;
                _kept[name] = created ? Activator.CreateInstance(ComType(args[2])) : Call(args[1], args.Skip(2).ToArray(), name);
                if (created)
                    Console.WriteLine(name + " = " + Show(_kept[name]));
            }
            else
                Call(name, args, null);
        }

        // Calls the method (or reads or sets the property) and prints what it answers, as '<keep> = ...' when it is kept.
        private static object Call(string name, string[] args, string keep)
        {
            object automation;
            var dot = name.LastIndexOf('.');
            if (name.StartsWith("$"))
            {
                automation = Kept(dot > 0 ? name.Substring(0, dot) : name);
                var property = dot > 0 ? automation?.GetType().GetProperty(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) : null;
                if (dot < 0 || property != null && (args.Length == 0 || args.Length == 2 && args[0] == "="))
                {
                    if (args.Length == 2)
                    {
                        property.SetValue(automation, ToParameter(args[1], property.PropertyType));
                        return null;
                    }
                    var value = property == null ? automation : property.GetValue(automation);
                    Console.WriteLine((keep == null ? "" : keep + " = ") + Show(value));
                    return value;
                }
                name = name.Substring(dot + 1);
            }
            else if (dot > 0)
            {
                var progId = name.Substring(0, dot);
                name = name.Substring(dot + 1);
                if (!_created.TryGetValue(progId, out automation))
                    _created[progId] = automation = Activator.CreateInstance(ComType(progId));
            }
            else
                automation = _comAddIn.Object ?? throw new InvalidOperationException("COMAddIn.Object is not set");
            var method = automation.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)
                         && args.Length <= m.GetParameters().Length && args.Length >= m.GetParameters().Count(p => !p.IsOptional))
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault()
                ?? throw new MissingMethodException(automation.GetType().Name, name + " with " + args.Length + " argument(s)");
            var parameters = method.GetParameters();
            var values = parameters.Select((p, i) => i < args.Length ? ToParameter(args[i], p.ParameterType) : Omitted(p)).ToArray();
            var result = Invoke(method, automation, values);
            if (method.ReturnType != typeof(void) || keep != null)
                Console.WriteLine((keep == null ? "" : keep + " = ") + Show(result));
            for (int i = 0; i < parameters.Length; i++)
                if (parameters[i].ParameterType.IsByRef)
                    Console.WriteLine($"{parameters[i].Name} = {Show(values[i])}");
            return result;
        }

        // The results that 'vba <name> = ...' kept, by name.
        private static readonly Dictionary<string, object> _kept = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        // $name, or $name(i): the item i (from 0) of the array kept under that name.
        private static object Kept(string text)
        {
            var match = Regex.Match(text, @"^\$(\w+)(?:\((\d+)\))?$");
            if (!match.Success || !_kept.TryGetValue(match.Groups[1].Value, out var kept))
                throw new ArgumentException("nothing is kept under " + text + " (vba <name> = <call> keeps a result)");
            if (!match.Groups[2].Success)
                return kept;
            return kept is Array array ? array.GetValue(int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture)) : throw new ArgumentException(text + ": " + match.Groups[1].Value + " is not an array");
        }

        private static readonly Dictionary<string, object> _created = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        // The add-in's class registered under a ProgId, as COM finds it (of the types that the runtime can load).
        private static Type ComType(string progId) =>
            LoadableTypes(typeof(Connect).Assembly).FirstOrDefault(t => string.Equals(t.GetCustomAttribute<ProgIdAttribute>()?.Value, progId, StringComparison.OrdinalIgnoreCase))
                ?? throw new COMException("Class not registered: " + progId, unchecked((int)0x80040154));

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        // What VBA passes for an omitted optional argument.
        private static object Omitted(ParameterInfo parameter)
        {
            var type = parameter.ParameterType.IsByRef ? parameter.ParameterType.GetElementType() : parameter.ParameterType;
            if (parameter.HasDefaultValue && parameter.DefaultValue != DBNull.Value)
                return parameter.DefaultValue;
            return type == typeof(object) ? Type.Missing : type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        // A script's word as the parameter type wants it; ActiveWorkbook / ActiveSheet / Selection / Range:A1 stand for
        // Excel's objects, a,b,c for an array; to an object parameter, True/False and numbers go as such, as in VBA, and
        // Array:a,b as the string array that VBA's Dim a(1 To 2) As String passes (its first index 1).
        private static object ToParameter(string text, Type type)
        {
            type = type.IsByRef ? type.GetElementType() : type;
            if (text.StartsWith("$"))
            {
                var kept = Kept(text);
                return kept == null || type.IsInstanceOfType(kept) ? kept : throw new ArgumentException($"Type mismatch: {text} is a {kept.GetType().Name}, not a {type.Name}");
            }
            if (text == "ActiveWorkbook" && type.IsAssignableFrom(typeof(Excel.Workbook)))
                return _app.ActiveWorkbook;
            if (text == "ActiveSheet" && type.IsAssignableFrom(typeof(Excel.Worksheet)))
                return _app.ActiveSheet;
            if (text == "Selection" && type.IsAssignableFrom(typeof(Excel.Range)))
                return _app.Selection;
            if (text.StartsWith("Range:") && type.IsAssignableFrom(typeof(Excel.Range)))
                return ((Excel.Worksheet)_app.ActiveSheet).get_Range(text.Substring(6));
            if (type == typeof(object))
            {
                if (text.StartsWith("Array:"))
                {
                    var items = text.Substring(6).Split(',');
                    var array = Array.CreateInstance(typeof(string), new[] { items.Length }, new[] { 1 });
                    for (int i = 0; i < items.Length; i++)
                        array.SetValue(items[i], i + 1);
                    return array;
                }
                if (bool.TryParse(text, out var flag))
                    return flag;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var integer))
                    return integer;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                    return number;
            }
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type.IsArray)
            {
                var items = text.Split(',');
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(ToParameter(items[i], type.GetElementType()), i);
                return array;
            }
            if (type == typeof(object) || type == typeof(string))
                return text;
            return typeof(IConvertible).IsAssignableFrom(type) ? Convert.ChangeType(text, type, CultureInfo.InvariantCulture)
                : throw new ArgumentException($"Type mismatch: {text} is a text, not a {type.Name} (pass an object kept by vba <name> = ...)");
        }

        // The items a cell's drop-down offers: its list, or the values of the cells that its list refers to, then that reference.
        private static string DropDown(Excel.Range cell)
        {
            string list = cell.Validation.Formula1;
            return list.StartsWith("=") && cell.Worksheet.Evaluate(list.Substring(1)) is Excel.Range items
                ? string.Join(",", items.Cells.Cast<Excel.Range>().Select(c => Show(c.Value2))) + " from " + list : list;
        }

        private static string Show(object value)
        {
            if (value is Array array)
                return "[" + string.Join(" | ", array.Cast<object>().Select(Show)) + "]";
            // An object of the add-in's that prints as its type's name shows its properties, as VBA's Locals window does.
            if (value != null && value.GetType().Assembly == typeof(Connect).Assembly && value.ToString() == value.GetType().FullName)
                return value.GetType().Name + " {" + string.Join(", ", value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType == typeof(string) || p.PropertyType.IsPrimitive || p.PropertyType.IsEnum)).Select(p => p.Name + "=" + Show(p.GetValue(value)))) + "}";
            return value == null ? "(nothing)" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static bool Step(string what, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                _failures++;
                Console.WriteLine($"error in {what}: {ex}");
                return false;
            }
        }

        // A ribbon control as Excel hands it to a callback: its id, its tag, the active window as context.
        private sealed class HostRibbonControl : IRibbonControl
        {
            public HostRibbonControl(XElement control) => (Id, Tag) = (control.Attribute("id").Value, control.Attribute("tag")?.Value ?? "");

            public string Id { get; }
            public object Context => ActiveWindow;
            public string Tag { get; }
        }

        // The ribbon as onLoad gets it: 'controls' asks every callback again, as Excel does after an invalidation.
        private sealed class HostRibbonUI : IRibbonUI
        {
            public void Invalidate() { }
            public void InvalidateControl(string ControlID) { }
            public void InvalidateControlMso(string ControlID) { }
            public void ActivateTab(string ControlID) => Console.WriteLine("tab: " + ControlID);
        }

        // The task-pane factory: as Office does, it makes the pane's content from the control registered under the ProgId.
        private sealed class HostCtpFactory : ICTPFactory
        {
            public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow = null)
            {
                var type = ComType(CTPAxID);
                Console.WriteLine($"task pane: {CTPTitle} ({type.FullName})");
                return new CustomTaskPane(CTPTitle, Activator.CreateInstance(type), CTPParentWindow ?? ActiveWindow);
            }
        }
    }
}
