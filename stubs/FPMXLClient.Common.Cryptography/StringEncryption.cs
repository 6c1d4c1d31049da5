// Stand-in for FPMXLClient.Common.Cryptography.StringEncryption, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Cryptography
{
    public partial class StringEncryption
    {
        public static string Decrypt(object clipBoardData) => default;
        public static dynamic Encrypt(string datasToCopy) => default;
    }
}
