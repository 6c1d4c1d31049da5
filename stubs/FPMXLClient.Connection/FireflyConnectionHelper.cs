// Stand-in for FPMXLClient.Connection.FireflyConnectionHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public static partial class FireflyConnectionHelper
    {
        public static void GetPropertiesFromFullyQualifiedQueryName(string fullyQualifiedQueryName, ref string queryName, ref string queryInstance) { }
        // A BW query's name is its technical name; the fully qualified name of a query (FireflyConnection.bw.cs) is its name and
        // carries no variables id.
        public static string GetQueryNameFromTechnicalName(this string query, bool arg1) => query;
        public static string GetVariablesIdFromFullyQualifiedQueryName(this string applicationName) => null;
    }
}
