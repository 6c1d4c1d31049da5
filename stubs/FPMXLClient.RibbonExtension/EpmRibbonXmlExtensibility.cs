// Stand-in for FPMXLClient.RibbonExtension.EpmRibbonXmlExtensibility, part of a library of the product that the repository does not hold.
// The ribbon's extension XML: RibbonExtension.xml in the add-in's folder of the user (FPMXlConst.ApplicationDataBaseFolderPath),
// read when the ribbon is served (GetCustomUI, at the start). Its root holds groups of ribbon controls; their onAction, getEnabled
// and getPressed name VBA macros, or the add-in's own callbacks (a plug-in's controls). The groups join the end of the add-in's tab, their controls call the add-in's callbacks, and
// the three members answer the macro that the file names for a control (null when it names none). A file that is no
// well-formed XML is logged and left out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.RibbonExtension
{
    public partial class EpmRibbonXmlExtensibility
    {
        public const string FileName = "RibbonExtension.xml";

        // Callback attribute -> (control id -> macro).
        private static readonly Dictionary<string, Dictionary<string, string>> _macros = new[] { "onAction", "getEnabled", "getPressed" }
            .ToDictionary(callback => callback, callback => new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));

        public static string GetIsEnabledMacro(string id) => Macro("getEnabled", id);
        public static string GetOnActionMacro(string controlId) => Macro("onAction", controlId);
        public static string GetOnPressedMacro(string id) => Macro("getPressed", id);

        private static string Macro(string callback, string id) =>
            id != null && _macros[callback].TryGetValue(id, out var macro) ? macro : null;

        // The add-in's callback that serves the control's callback of that name.
        private static string AddInCallback(XElement control, string callback) =>
            callback == "getEnabled" ? "RibbonGetEnabled" : callback == "getPressed" ? "RibbonGetPressed"
            : control.Name.LocalName == "toggleButton" || control.Name.LocalName == "checkBox" ? "RibbonOnActionToggle" : "RibbonOnAction";

        // The ribbon XML with the extension file's groups added to the tab of that id; without the file, the XML as it is.
        internal static string Extend(string customUI, string tabId)
        {
            foreach (var macros in _macros.Values)
                macros.Clear();
            var path = Path.Combine(global::FPMXLClient.Common.FPMXlConst.ApplicationDataBaseFolderPath, FileName);
            if (!File.Exists(path) || string.IsNullOrEmpty(customUI))
                return customUI;
            XDocument extension;
            try
            {
                extension = XDocument.Load(path);
            }
            catch (System.Xml.XmlException ex)
            {
                global::FPMXLClient.Logging.Logger.Warn(global::FPMXLClient.Logging.LoggingCategory.AnalyzerOne, path + " is left out: " + ex.Message);
                return customUI;
            }
            var ribbon = XDocument.Parse(customUI);
            XNamespace ns = ribbon.Root.Name.Namespace;
            var tab = ribbon.Descendants(ns + "tab").First(t => (string)t.Attribute("id") == tabId);
            // The add-in's own callbacks, as its ribbon names them: a control bound to one (a plug-in's) names no macro.
            var callbacks = new HashSet<string>(ribbon.Descendants().SelectMany(e => _macros.Keys.Select(k => (string)e.Attribute(k))).Where(c => c != null));
            foreach (var group in extension.Root.Elements().Where(e => e.Name.LocalName == "group"))
            {
                foreach (var element in group.DescendantsAndSelf())
                {
                    element.Name = ns + element.Name.LocalName;
                    var id = (string)element.Attribute("id");
                    foreach (var macros in _macros)
                        if (id != null && element.Attribute(macros.Key) != null && !callbacks.Contains(element.Attribute(macros.Key).Value))
                        {
                            macros.Value[id] = element.Attribute(macros.Key).Value;
                            element.SetAttributeValue(macros.Key, AddInCallback(element, macros.Key));
                        }
                }
                tab.Add(group);
            }
            return ribbon.ToString();
        }
    }
}
