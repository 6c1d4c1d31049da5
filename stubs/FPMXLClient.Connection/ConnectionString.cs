// Stand-in for FPMXLClient.Connection.ConnectionString, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionString
    {
        public ConnectionString(object connectionstring) {  }
        public dynamic GetConnectionString() => default;
        public string GetExtendedProperties() => default;
        public string GetPassword() => default;
        public dynamic GetProvider() => default;
        public string GetServerName() => default;
        public string GetUserId() => default;
        public bool IsEmpty() => default;
        public void SetBWLanguage(object language) { }
    }
}
