// Stand-in for FPMXLClient.Common.BPC10ConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them.
using System;

namespace FPMXLClient.Common
{
    public partial class BPC10ConnectionDescriptor
    {
        // The address of the server: the descriptor's server URL, an http address when it names a host alone (local).
        public dynamic GetBaseUri()
        {
            var url = GetProperty(ConnectionProperty.ServerUrl) ?? GetProperty(ConnectionProperty.Server) ?? GetProperty(ConnectionProperty.Url);
            if (string.IsNullOrEmpty(url))
                return null;
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) ? uri : new Uri("http://" + url.TrimEnd('/') + "/");
        }
    }
}
