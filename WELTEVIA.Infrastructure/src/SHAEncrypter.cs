using System.Security.Cryptography;
using System.Text;

namespace WELTEVIA.Infrastructure
{
    /// <summary>
    /// SHA-256 digest of the device account passwords: the text's UTF-8 bytes are hashed and the
    /// digest is written as lower-case hex, which is what the device parameter pages send.
    /// </summary>
    public static class SHAEncrypter
    {
        public static string SHA256Fun(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
