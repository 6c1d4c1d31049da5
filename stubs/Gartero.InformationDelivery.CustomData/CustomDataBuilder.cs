// Stand-in for Gartero.InformationDelivery.CustomData.CustomDataBuilder, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace Gartero.InformationDelivery.CustomData
{
    public partial class CustomDataBuilder
    {
        public static dynamic GetSecurityTokenStringRepresentation(object boeSsoToken) => default;
        public static dynamic GetSecurityTokenStringRepresentation(object securityToken, bool arg1) => default;
    }
}
