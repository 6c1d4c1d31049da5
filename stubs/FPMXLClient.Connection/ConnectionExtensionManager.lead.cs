// Stand-in for FPMXLClient.Connection.ConnectionExtensionManager of the product's connection library (not in the
// repository): the connection extensions (the kinds of connection the add-in offers), which the add-in exports
// to MEF ([Export(typeof(IConnectionExtension))] in src/ConnectionExtensions) and ConnectionManager.LoadExtensions
// composes.
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.Connection
{
    public partial class ConnectionExtensionManager
    {
        public List<IConnectionExtension> Extensions { get; } = new List<IConnectionExtension>();

        public bool HasVisibleExtensions
        {
            get { return Extensions.Any(e => e.Visible); }
        }

        /// <summary>Composes the extensions that the loaded assemblies export, for the host application.</summary>
        public void Load(bool isExcel)
        {
            Extensions.Clear();
            // The types are read one by one: a type whose fields name an assembly the runtime lacks (WPF on Mono)
            // is left out instead of failing the whole catalog.
            var types = new List<System.Type>();
            foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetName().Name.StartsWith("FPMXLClient")))
            {
                try
                {
                    types.AddRange(assembly.GetTypes());
                }
                catch (System.Reflection.ReflectionTypeLoadException ex)
                {
                    types.AddRange(ex.Types.Where(t => t != null));
                }
            }
            var catalog = new TypeCatalog(types.Where(IsExtensionType));
            using (var container = new CompositionContainer(catalog))
            {
                Extensions.AddRange(container.GetExportedValues<IConnectionExtension>()
                    .Where(e => isExcel || (e.Type != CompatibleOfficeApplicationType.Excel && e.Type != CompatibleOfficeApplicationType.EXCEL)));
            }
        }

        // A type that exports itself as a connection extension, read from its attributes' metadata (as a MEF catalog reads
        // them: the other types are not loaded); a type that can't be loaded (a field of a type from an assembly the runtime
        // lacks) is left out, as a MEF catalog leaves it.
        private static bool IsExtensionType(System.Type type)
        {
            try
            {
                return System.Reflection.CustomAttributeData.GetCustomAttributes(type).Any(a => a.AttributeType == typeof(System.ComponentModel.Composition.ExportAttribute)
                        && a.ConstructorArguments.Any(c => Equals(c.Value, typeof(IConnectionExtension))))
                    && type.IsClass && !type.IsAbstract && typeof(IConnectionExtension).IsAssignableFrom(type);
            }
            catch (System.TypeLoadException)
            {
                return false;
            }
        }

        public bool HasExclusiveExtensions()
        {
            return Extensions.OfType<IExclusiveConnectionExtension>().Any();
        }

        public IConnectionExtension GetByUniqueId(string uniqueId)
        {
            return Extensions.FirstOrDefault(e => e.UniqueID == uniqueId);
        }

        private IConnectionExtension GetByClass(IUserConnection userConnection)
        {
            var descriptor = userConnection == null ? null : userConnection.ConnectionDescriptor as ConnectionDescriptor;
            return descriptor == null ? null : Extensions.FirstOrDefault(e => e.ConnectionType == descriptor.ConnClass);
        }

        /// <summary>The id of the exclusive extension that serves this connection, or null.</summary>
        public string GetExclusiveConnectionUniqueId(IUserConnection userConnection)
        {
            var extension = GetByClass(userConnection) as IExclusiveConnectionExtension;
            return extension == null ? null : extension.UniqueID;
        }

        public bool IsExclusive(IUserConnection userConnection)
        {
            return GetExclusiveConnectionUniqueId(userConnection) != null;
        }

        /// <summary>The extension's Type is a set of host flags: a connection fits the host whose flag it holds.</summary>
        public bool IsCompatible(IUserConnection userConnection, CompatibleOfficeApplicationType applicationType)
        {
            var extension = GetByClass(userConnection);
            return extension == null || (extension.Type & applicationType) != 0;
        }

        /// <summary>Without an exclusive extension every connection fits; with src's marker of the non-exclusive mode
        /// ("NonExclusiveConnectionId"), the connections that no exclusive extension serves; with an exclusive extension's id,
        /// only the connections it serves.</summary>
        public bool IsCompatible(IUserConnection userConnection, string exclusiveConnectionUniqueId)
        {
            if (exclusiveConnectionUniqueId == "NonExclusiveConnectionId")
                return !IsExclusive(userConnection);
            return string.IsNullOrEmpty(exclusiveConnectionUniqueId) || GetExclusiveConnectionUniqueId(userConnection) == exclusiveConnectionUniqueId;
        }

        /// <summary>A connection can be created (and edited) through the extension of its class when that extension is
        /// visible: the editor dialog offers the visible extensions only.</summary>
        public bool CanCreate(IUserConnection userConnection)
        {
            var extension = GetByClass(userConnection);
            return extension != null && extension.Visible;
        }

        public dynamic BuildConnectionDescriptorFromClass(ConnectionClass connectionClass)
        {
            var extension = Extensions.FirstOrDefault(e => e.ConnectionType == connectionClass);
            return extension == null ? null : extension.ConnectionDescriptorInstance;
        }
    }
}
