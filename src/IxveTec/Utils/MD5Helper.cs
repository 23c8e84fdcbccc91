using System.Security.Cryptography;
using System.Text;

namespace IxveTec.Utils
{
    public static class MD5Helper
    {
        /// <summary>
        /// The MD5 digest of the text's UTF-8 bytes in upper-case hex.
        /// </summary>
        public static string CreateMD5(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var result = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    result.Append(b.ToString("X2"));
                }
                return result.ToString();
            }
        }
    }
}
