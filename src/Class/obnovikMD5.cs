/*
 * Turns text into the raw 16-byte MD5 digest of its UTF-8 bytes, the form in which notebook keys
 * are kept in books.lock_key.
 */
using System.Security.Cryptography;
using System.Text;

namespace ElroTo.Class
{
    class obnovikMD5
    {
        public static byte[] md5rawUTF8(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            }
        }
    }
}
