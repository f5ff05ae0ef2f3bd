/*
 * Encrypts text with DES into an uppercase hex string and decrypts that string back, and
 * separately turns text into a SHA-512 digest written as decimal byte values. A value decrypts
 * only with the key it was encrypted with, because that key also supplies the IV. The one-argument
 * forms share one built-in key. Text and keys become bytes through Encoding.Default on both sides.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace CaldaRen
{
    /// <summary>
    /// 加密解密类
    /// </summary>
    public class DES
    {
        /// <summary>
        /// 加密（默认密钥）
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Encrypt(string text)
        {
            // Output from here decrypts only through the one-argument Decrypt or by passing the
            // same built-in key.
            return Encrypt(text, "DES_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="text">字符串</param>
        /// <param name="key">密钥</param>
        /// <returns>加密后的字符串</returns>
        public static string Encrypt(string text, string key)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // The key is padded with '@' or cut to 8 characters, e.g. "abc" becomes "abc@@@@@".
            // DES needs exactly 8 bytes, so characters that encode to several bytes make this
            // assignment throw, and so does a null key.
            des.Key = Encoding.Default.GetBytes(key.PadRight(8, '@').Substring(0, 8));
            des.IV = Encoding.Default.GetBytes(key.PadRight(8, '@').Substring(0, 8));
            byte[] tmp = Encoding.Default.GetBytes(text);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            cs.Write(tmp, 0, tmp.Length);
            // Writes the last, padded block, so the ciphertext is always a whole number of 8-byte
            // blocks, e.g. 5 bytes of text give 8.
            cs.FlushFinalBlock();


            StringBuilder sb = new StringBuilder();
            // Each byte becomes two uppercase hex digits, e.g. 8 bytes give 16 characters, which
            // Decrypt reads back in pairs.
            foreach (byte b in ms.ToArray()) sb.AppendFormat("{0:X2}", b);

            return sb.ToString();
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="text">要解密的字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string Decrypt(string text)
        {
            return Decrypt(text, "DES_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="text">要解密的字符串</param>
        /// <param name="key">密钥</param>
        /// <returns>解密后的字符串</returns>
        public static string Decrypt(string text, string key)
        {
            // Every failure returns "": null text, a non-hex pair, a wrong key or bad padding.
            // Decrypting an encrypted empty string also gives "", so the two cases look the same
            // to callers.
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Key = Encoding.Default.GetBytes(key.PadRight(8, '@').Substring(0, 8));
                des.IV = Encoding.Default.GetBytes(key.PadRight(8, '@').Substring(0, 8));
                // An odd-length input ignores its last digit, e.g. 17 characters give 8 bytes.
                int len = text.Length / 2;
                byte[] inputByteArray = new byte[len];
                int i = 0;
                int x = 0;
                for (; x < len; x++)
                {
                    i = Convert.ToInt32(text.Substring(x * 2, 2), 16);
                    inputByteArray[x] = (byte)i;
                }
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return Encoding.Default.GetString(ms.ToArray());
            }
            catch
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Hash加密类
    /// </summary>
    public class Hash
    {
        /// <summary>
        /// 哈希算法
        /// </summary>
        /// <param name="security"></param>
        /// <returns>哈希后加密值</returns>
        public static string HashEncoding(string security)
        {
            byte[] tmpByte;

            System.Text.UnicodeEncoding UnicodeEncoding = new UnicodeEncoding();
            // The text is hashed as UTF-16 little-endian bytes, so the digest differs from one
            // taken over the UTF-8 bytes of the same text.
            byte[] tmpArrayEncode = UnicodeEncoding.GetBytes(security);//把string 转byte[]

            SHA512Managed sha512 = new SHA512Managed();
            tmpByte = sha512.ComputeHash(tmpArrayEncode);
            security = "";

            foreach (Byte x in tmpByte)
            {
                // Each of the 64 digest bytes becomes its decimal value followed by the letter
                // 'O', e.g. 7 and 255 give "7O255O". The result is therefore 128 to 256 characters
                // long.
                security += (int)x + "O";
            }
            return security;
        }
    }
}
