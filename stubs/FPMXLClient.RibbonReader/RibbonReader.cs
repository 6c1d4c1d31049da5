// Stand-in for FPMXLClient.RibbonReader.RibbonReader, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. Extensions are the ribbon
// plug-ins: the IEpmRibbonExtensibility exports (MEF) of the assemblies in the add-in's folder, composed on first use
// (the add-in's start). A plug-in names the controls of its ribbon part, whose commands it serves, in its export's
// metadata "Commands" (ids separated by spaces): [ExportMetadata("Commands", "MyButton MyMenu")]; GetCustomCommands
// hands them to the add-in's command table.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.RibbonReader
{
    public partial class RibbonReader
    {
        // The plug-ins' command ids, read with their exports (before Extensions, which composes them).
        private static readonly List<string> PlugInCommandIds = new List<string>();
        public static List<IEpmRibbonExtensibility> Extensions { get; set; } = ComposeExtensions();
        public static List<global::FPMXLClient.Logging.AddInCommand> GetCustomCommands() =>
            PlugInCommandIds.Distinct().Select(id => new global::FPMXLClient.Logging.AddInCommand(id)).ToList();
        public static bool ShouldDisplayEpmTab { get; set; }

        // Only an assembly that references the one declaring IEpmRibbonExtensibility can implement it; the types that
        // export it ([Export(typeof(IEpmRibbonExtensibility))]) are composed.
        private static List<IEpmRibbonExtensibility> ComposeExtensions()
        {
            string contract = typeof(IEpmRibbonExtensibility).Assembly.GetName().Name;
            var types = new List<Type>();
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(typeof(RibbonReader).Assembly.Location), "*.dll"))
            {
                try
                {
                    Assembly assembly = Assembly.LoadFrom(file);
                    if (assembly.GetName().Name == contract || assembly.GetReferencedAssemblies().Any(a => a.Name == contract))
                        types.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types.AddRange(ex.Types.Where(t => t != null));
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is FileLoadException)
                {
                    // not an assembly of this runtime
                }
            }
            var catalog = new TypeCatalog(types.Where(IsExtension));
            var exports = new CompositionContainer(catalog).GetExports<IEpmRibbonExtensibility, IDictionary<string, object>>().ToList();
            foreach (var export in exports)
                if (export.Metadata.TryGetValue("Commands", out object ids) && ids is string text)
                    PlugInCommandIds.AddRange(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            return exports.Select(e => e.Value).ToList();
        }

        // Read from the metadata alone: asking a type that names an assembly the runtime lacks (WPF on Mono) whether it
        // implements the interface makes the runtime mark it as failed, and a later call of one of its static members fails too.
        private static bool IsExtension(Type type) =>
            CustomAttributeData.GetCustomAttributes(type).Any(a => a.AttributeType == typeof(ExportAttribute) && a.ConstructorArguments.Any(c => Equals(c.Value, typeof(IEpmRibbonExtensibility))));
    }
}
