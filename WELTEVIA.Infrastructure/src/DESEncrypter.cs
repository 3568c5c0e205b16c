using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WELTEVIA.Infrastructure
{
    /// <summary>
    /// DES encoding of the passwords kept in the local settings file: the text's UTF-8 bytes are
    /// DES-encrypted (CBC, PKCS7) with a fixed key and IV and written as Base64.
    /// </summary>
    public static class DESEncrypter
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("WeLtVia8");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("WeLtVia8");

        public static string DesEncrypt(string text)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string DesDecrypt(string text)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                {
                    byte[] data = Convert.FromBase64String(text);
                    cs.Write(data, 0, data.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
