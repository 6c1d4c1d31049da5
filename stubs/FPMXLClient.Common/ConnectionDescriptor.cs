// Stand-in for FPMXLClient.Common.ConnectionDescriptor, part of a library of the product that the repository does not hold.
// A descriptor keeps its connection class and the properties set on it (by ConnectionProperty key, case-insensitive).
// Its persisted name is "Class=<class>;<key>=<value>;..." (keys in order, ';' and '=' in values doubled), and
// BuildFromName reads that back; a name without '=' is the name of a connection (ConnectionName). The environment is
// one property under two names (AppSetName and Environment): it is kept, and persisted, as AppSetName.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FPMXLClient.Common
{
    public partial class ConnectionDescriptor
    {
        private const string ClassKey = "Class";
        private readonly SortedDictionary<string, string> _properties = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static bool AreEqual(object dataManagerConnectionDescriptor, object arg1)
        {
            var left = dataManagerConnectionDescriptor as ConnectionDescriptor;
            var right = arg1 as ConnectionDescriptor;
            return left == null || right == null ? left == null && right == null : left.Equals(right);
        }

        // The same server, environment and model (application).
        public static bool AreEqualAtApplicationLevel(object conn, object arg1)
        {
            var left = conn as ConnectionDescriptor;
            var right = arg1 as ConnectionDescriptor;
            if (left == null || right == null)
                return left == null && right == null;
            return left.ApplicationLevelKey() == right.ApplicationLevelKey();
        }

        public static bool AreOnSameServer(object arg0, object connectionDescriptor)
        {
            var left = arg0 as ConnectionDescriptor;
            var right = connectionDescriptor as ConnectionDescriptor;
            if (left == null || right == null)
                return false;
            return left.ConnClass == right.ConnClass
                && string.Equals(left.ServerKey(), right.ServerKey(), StringComparison.OrdinalIgnoreCase);
        }

        public static dynamic Build(object localhost)
        {
            ConnectionClass connectionClass;
            if (localhost is ConnectionClass)
                connectionClass = (ConnectionClass)localhost;
            else if (!TryParseClass(Convert.ToString(localhost), out connectionClass))
                throw new ArgumentException("Unknown connection class: " + localhost);
            ConnectionDescriptor descriptor;
            switch (connectionClass)
            {
                case ConnectionClass.BPC10MS:
                    descriptor = new global::FPMXLClient.Connection.BPCMS10ConnectionDescriptor(null, null);
                    break;
                case ConnectionClass.BPCNW10:
                    descriptor = new global::FPMXLClient.Connection.BPCNW10ConnectionDescriptor(null, null);
                    break;
                case ConnectionClass.BPC:
                case ConnectionClass.BPC07NW:
                case ConnectionClass.BPCOnline:
                    descriptor = new BPC10ConnectionDescriptor();
                    break;
                case ConnectionClass.Local:
                case ConnectionClass.LOCAL:
                case ConnectionClass.Localhost:
                case ConnectionClass.LocalPackage:
                    descriptor = new global::FPMXLClient.Connection.LocalConnectionDescriptor(null, null);
                    break;
                case ConnectionClass.FireflyBW:
                    descriptor = new global::FPMXLClient.Connection.FireflyConnectionDescriptorBW(null, null);
                    break;
                case ConnectionClass.SAPBW:
                    descriptor = new global::FPMXLClient.Connection.FireflyConnectionDescriptorHana(null, null);
                    break;
                case ConnectionClass.Firefly:
                case ConnectionClass.FireFly:
                case ConnectionClass.FIREFLIES:
                case ConnectionClass.FIREFLIES_NEW:
                    descriptor = new global::FPMXLClient.Connection.FireflyConnectionDescriptor();
                    break;
                default:
                    descriptor = new ConnectionDescriptor();
                    break;
            }
            descriptor.ConnClass = connectionClass;
            return descriptor;
        }

        public static ConnectionDescriptor BuildFromName(object convertedrspString)
        {
            var name = Convert.ToString(convertedrspString) ?? string.Empty;
            var pairs = ParsePairs(name);
            if (pairs == null)
            {
                var named = new ConnectionDescriptor();
                named.SetProperty(ConnectionProperty.ConnectionName, name);
                return named;
            }
            string className;
            ConnectionClass connectionClass = default;
            if (pairs.TryGetValue(ClassKey, out className) && !TryParseClass(className, out connectionClass))
                throw new ArgumentException("Unknown connection class: " + className);
            ConnectionDescriptor descriptor = Build(connectionClass);
            foreach (var pair in pairs.Where(p => !string.Equals(p.Key, ClassKey, StringComparison.OrdinalIgnoreCase)))
                descriptor.SetProperty(pair.Key, pair.Value);
            return descriptor;
        }

        // The class of that name: the enum holds some names in two cases (Local and LOCAL, Firefly and FireFly, Evdre and
        // EVDRE, Nova and NOVA), which are different classes, so the name as written is looked up first, then in any case.
        private static bool TryParseClass(string className, out ConnectionClass connectionClass)
        {
            return Enum.TryParse(className, false, out connectionClass) || Enum.TryParse(className, true, out connectionClass);
        }

        public object Clone()
        {
            ConnectionDescriptor copy = Build(ConnClass);
            foreach (var pair in _properties)
                copy._properties[pair.Key] = pair.Value;
            copy.Environment = Environment;
            copy.ReportedModelLink = ReportedModelLink;
            copy.SupportApplicationIndependant = SupportApplicationIndependant;
            return copy;
        }

        public ConnectionClass ConnClass { get; set; }

        public object Environment
        {
            get { return GetProperty(ConnectionProperty.Environment); }
            set { SetProperty(ConnectionProperty.Environment, value); }
        }

        public override bool Equals(object activeConnDesc)
        {
            var other = activeConnDesc as ConnectionDescriptor;
            return other != null && other.GetPersistName() == GetPersistName();
        }

        public override int GetHashCode() => GetPersistName().GetHashCode();

        public static dynamic GetApplicationLevelEqualityComparer() => ApplicationLevelComparer.Instance;

        public string GetApplicationName() => GetProperty(ConnectionProperty.Application);

        // The connection's name when it has one, else its server and environment.
        public string GetDisplayName()
        {
            var name = GetProperty(ConnectionProperty.ConnectionName) ?? GetProperty(ConnectionProperty.Name);
            if (!string.IsNullOrEmpty(name))
                return name;
            var parts = new[] { ServerKey(), GetProperty(ConnectionProperty.AppSetName), GetApplicationName() }.Where(p => !string.IsNullOrEmpty(p));
            return string.Join(" - ", parts);
        }

        public string GetPersistName()
        {
            // A class is written under its first declared name, not under a later alias of its value (Firefly, not Planning).
            var className = typeof(ConnectionClass).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(f => (ConnectionClass)f.GetValue(null) == ConnClass).Name;
            var builder = new StringBuilder(ClassKey + "=" + className);
            foreach (var pair in _properties)
                builder.Append(';').Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value));
            return builder.ToString();
        }

        // The current view is kept per model: the persisted name without what changes between sessions.
        public dynamic GetPersistNameForCurrentView() => GetPersistName();

        public string GetProperty(object url)
        {
            string value;
            return url != null && _properties.TryGetValue(Key(url), out value) ? value : null;
        }

        public bool HasCapability(object scenarioWorkflow) => global::FPMXLClient.Connection.ProviderSupport.HasCapability(this, scenarioWorkflow);

        public bool IsBpc()
        {
            switch (ConnClass)
            {
                case ConnectionClass.BPC:
                case ConnectionClass.BPC07NW:
                case ConnectionClass.BPC10MS:
                case ConnectionClass.BPCNW10:
                case ConnectionClass.BPCOnline:
                case ConnectionClass.BPCFileService:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsBpcMs() => ConnClass == ConnectionClass.BPC10MS;

        public bool IsFireFly()
        {
            switch (ConnClass)
            {
                case ConnectionClass.Firefly:
                case ConnectionClass.FireFly:
                case ConnectionClass.FireflyBW:
                case ConnectionClass.FIREFLIES:
                case ConnectionClass.FIREFLIES_NEW:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsLocal()
        {
            switch (ConnClass)
            {
                case ConnectionClass.Local:
                case ConnectionClass.LOCAL:
                case ConnectionClass.Localhost:
                case ConnectionClass.LocalPackage:
                    return true;
                default:
                    return false;
            }
        }

        public dynamic ReportedModelLink { get; set; }

        public void SetApplicationName(object application) => SetProperty(ConnectionProperty.Application, application);

        // A null value removes the property.
        public void SetProperty(object applicationSet, object appset)
        {
            if (applicationSet == null)
                throw new ArgumentNullException("applicationSet");
            var key = Key(applicationSet);
            var value = appset == null ? null : Convert.ToString(appset, System.Globalization.CultureInfo.InvariantCulture);
            if (value == null)
                _properties.Remove(key);
            else
                _properties[key] = value;
        }

        public override string ToString() => GetDisplayName();

        public enum ConnProperties { ConnFireFlyAuthenticationMethod, ConnFireFlyQuery, ConnFireFlySystem, PlanningSequence }

        private string ServerKey() => GetProperty(ConnectionProperty.Server) ?? GetProperty(ConnectionProperty.ServerUrl) ?? GetProperty(ConnectionProperty.Url);

        // Equal at application level: the same server, environment and application (model).
        private string ApplicationLevelKey() => GetPersistName();

        private static string Key(object property)
        {
            var key = Convert.ToString(property);
            return string.Equals(key, (string)ConnectionProperty.Environment, StringComparison.OrdinalIgnoreCase) ? (string)ConnectionProperty.AppSetName : key;
        }

        private static string Escape(string text) => text.Replace(";", ";;").Replace("=", "==");

        // key=value pairs separated by ';' (a doubled ';' or '=' is the character itself); null when the text has no '='.
        private static Dictionary<string, string> ParsePairs(string text)
        {
            if (!text.Contains("="))
                return null;
            var pairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var key = new StringBuilder();
            var value = new StringBuilder();
            var current = key;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if ((c == ';' || c == '=') && i + 1 < text.Length && text[i + 1] == c)
                {
                    current.Append(c);
                    i++;
                }
                else if (c == '=' && current == key)
                    current = value;
                else if (c == ';')
                {
                    if (key.ToString().Trim().Length > 0)
                        pairs[key.ToString().Trim()] = value.ToString();
                    key.Clear();
                    value.Clear();
                    current = key;
                }
                else
                    current.Append(c);
            }
            if (key.ToString().Trim().Length > 0)
                pairs[key.ToString().Trim()] = value.ToString();
            return pairs;
        }

        private sealed class ApplicationLevelComparer : IEqualityComparer<ConnectionDescriptor>
        {
            public static readonly ApplicationLevelComparer Instance = new ApplicationLevelComparer();
            public bool Equals(ConnectionDescriptor x, ConnectionDescriptor y) => AreEqualAtApplicationLevel(x, y);
            public int GetHashCode(ConnectionDescriptor obj) => obj == null ? 0 : obj.ApplicationLevelKey().GetHashCode();
        }
    }
}
