// Stand-in for FPMXLClient.RibbonExtension.EpmRibbonXmlExtensibility, part of a library of the product that the repository does not hold.
// The ribbon's extension XML: RibbonExtension.xml in the add-in's folder of the user (FPMXlConst.ApplicationDataBaseFolderPath),
// read when the ribbon is served (GetCustomUI, at the start). Its root holds groups of ribbon controls; their onAction, getEnabled
// and getPressed name VBA macros. The groups join the end of the add-in's tab, their controls call the add-in's callbacks, and
// the three members answer the macro that the file names for a control (null when it names none).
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
        private static readonly Dictionary<string, Dictionary<string, string>> _macros = new Dictionary<string, Dictionary<string, string>>();

        public static string GetIsEnabledMacro(string id) => Macro("getEnabled", id);
        public static string GetOnActionMacro(string controlId) => Macro("onAction", controlId);
        public static string GetOnPressedMacro(string id) => Macro("getPressed", id);

        private static string Macro(string callback, string id) =>
            id != null && _macros.TryGetValue(callback, out var byId) && byId.TryGetValue(id, out var macro) ? macro : null;

        // The ribbon XML with the extension file's groups added to the tab of that id; without the file, the XML as it is.
        internal static string Extend(string customUI, string tabId)
        {
            _macros.Clear();
            var path = Path.Combine(global::FPMXLClient.Common.FPMXlConst.ApplicationDataBaseFolderPath, FileName);
            if (!File.Exists(path) || string.IsNullOrEmpty(customUI))
                return customUI;
            var ribbon = XDocument.Parse(customUI);
            XNamespace ns = ribbon.Root.Name.Namespace;
            var tab = ribbon.Descendants(ns + "tab").First(t => (string)t.Attribute("id") == tabId);
            foreach (var group in XDocument.Load(path).Root.Elements().Where(e => e.Name.LocalName == "group"))
            {
                foreach (var element in group.DescendantsAndSelf())
                {
                    element.Name = ns + element.Name.LocalName;
                    var id = (string)element.Attribute("id");
                    foreach (var callback in new[] { "onAction", "getEnabled", "getPressed" })
                        if (id != null && element.Attribute(callback) != null)
                        {
                            if (!_macros.ContainsKey(callback)) _macros[callback] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            _macros[callback][id] = element.Attribute(callback).Value;
                        }
                    if (element.Attribute("onAction") != null)
                        element.SetAttributeValue("onAction", element.Attribute("getPressed") != null ? "RibbonOnActionToggle" : "RibbonOnAction");
                    if (element.Attribute("getEnabled") != null) element.SetAttributeValue("getEnabled", "RibbonGetEnabled");
                    if (element.Attribute("getPressed") != null) element.SetAttributeValue("getPressed", "RibbonGetPressed");
                }
                tab.Add(group);
            }
            return ribbon.ToString();
        }
    }
}
