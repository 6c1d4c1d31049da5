// Stand-in helper for the user-preference part of the product's persistence library (FPMXLClient.Persistence), which
// the repository does not hold: the store behind UserPreferenceHelperBase and UserPreferenceHelper. Preferences are
// name/value pairs kept in memory and in an XML file in the user's profile
// (FPMXlConst.ApplicationDataBaseFolderPath + "UserPreferences.xml"):
//   <UserPreferences><Preference Name="..." Value="..." /><Preference Name="..."><Item>...</Item></Preference></UserPreferences>
// A value is a string (numbers and booleans in the invariant culture) or a list of strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Persistence
{
    internal static class UserPreferenceStore
    {
        internal const string FileName = "UserPreferences.xml";

        private static readonly object Sync = new object();
        private static Dictionary<string, object> _values;

        internal static string FilePath
        {
            get { return Path.Combine(global::FPMXLClient.Common.FPMXlConst.ApplicationDataBaseFolderPath, FileName); }
        }

        /// <summary>(Re)reads the preferences from the user's file.</summary>
        internal static void Load()
        {
            LoadFile(FilePath);
        }

        /// <summary>Reads the preferences from another preference file (a folder's UserPreferences.xml, or a file).</summary>
        internal static void LoadFile(string path)
        {
            var values = new Dictionary<string, object>(StringComparer.Ordinal);
            if (File.Exists(path))
            {
                XDocument document = XDocument.Load(path);
                foreach (XElement preference in document.Root?.Elements("Preference") ?? Enumerable.Empty<XElement>())
                {
                    string name = (string)preference.Attribute("Name");
                    if (name == null)
                    {
                        continue;
                    }

                    XAttribute value = preference.Attribute("Value");
                    values[name] = value != null ? (object)value.Value : preference.Elements("Item").Select(i => i.Value).ToList();
                }
            }

            lock (Sync)
            {
                _values = values;
            }
        }

        /// <summary>Writes the preferences to the user's file.</summary>
        internal static void Save()
        {
            SaveFile(FilePath);
        }

        internal static void SaveFile(string path)
        {
            XElement root = new XElement("UserPreferences");
            lock (Sync)
            {
                foreach (KeyValuePair<string, object> pair in Values.OrderBy(p => p.Key, StringComparer.Ordinal))
                {
                    var list = pair.Value as List<string>;
                    root.Add(list != null
                        ? new XElement("Preference", new XAttribute("Name", pair.Key), list.Select(i => new XElement("Item", i)))
                        : new XElement("Preference", new XAttribute("Name", pair.Key), new XAttribute("Value", (string)pair.Value)));
                }
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(root).Save(path);
        }

        internal static bool Contains(string name)
        {
            lock (Sync)
            {
                return Values.ContainsKey(name);
            }
        }

        internal static T Get<T>(string name, T defaultValue)
        {
            object value;
            lock (Sync)
            {
                if (!Values.TryGetValue(name, out value))
                {
                    return defaultValue;
                }
            }

            if (typeof(T) == typeof(List<string>))
            {
                return (T)(object)new List<string>(value as List<string> ?? new List<string>());
            }

            var text = value as string;
            if (text == null)
            {
                return defaultValue;
            }

            try
            {
                Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return type.IsEnum ? (T)Enum.Parse(type, text) : (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException || exception is ArgumentException)
            {
                return defaultValue;
            }
        }

        internal static void Set<T>(string name, T value)
        {
            lock (Sync)
            {
                if (value == null)
                {
                    Values.Remove(name);
                }
                else if (value is IEnumerable<string> items && !(value is string))
                {
                    Values[name] = items.ToList();
                }
                else
                {
                    Values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    try
                    {
                        LoadFile(FilePath);
                    }
                    catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is System.Xml.XmlException)
                    {
                        _values = new Dictionary<string, object>(StringComparer.Ordinal);
                    }
                }

                return _values;
            }
        }
    }
}
