// Stand-in for FPMXLClient.Common.Cryptography.StringEncryption, part of a library of the product that the repository does not hold.
// Encrypts a text for the clipboard (AES, with a key drawn from the user's and the machine's names and a fresh IV before
// the cipher text, all in Base64) and decrypts it again; a text that is not such a cipher decrypts to nothing.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FPMXLClient.Common.Cryptography
{
    public partial class StringEncryption
    {
        private static byte[] Key()
        {
            using (var derive = new Rfc2898DeriveBytes(Environment.UserName + "@" + Environment.MachineName, Encoding.UTF8.GetBytes(typeof(StringEncryption).FullName), 1000))
                return derive.GetBytes(32);
        }

        public static string Decrypt(object clipBoardData)
        {
            try
            {
                var data = Convert.FromBase64String(Convert.ToString(clipBoardData) ?? string.Empty);
                using (var aes = Aes.Create())
                {
                    aes.Key = Key();
                    var iv = new byte[aes.BlockSize / 8];
                    Array.Copy(data, iv, iv.Length);
                    aes.IV = iv;
                    using (var decryptor = aes.CreateDecryptor())
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
            catch (System.Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
            {
                return string.Empty;
            }
        }

        public static dynamic Encrypt(string datasToCopy)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key();
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                using (var stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    var plain = Encoding.UTF8.GetBytes(datasToCopy ?? string.Empty);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    stream.Write(cipher, 0, cipher.Length);
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }
    }
}
