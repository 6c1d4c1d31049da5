// Stand-in for FPMXLClient.Common.IeHelper.CookieEngine, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.IeHelper
{
    public partial class CookieEngine
    {
        public static dynamic GetWebBrowserCookies(System.Uri arg0, bool arg1) => default;
    }
}
