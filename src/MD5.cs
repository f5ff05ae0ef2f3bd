/*
 * Computes a file's MD5 digest as a 32-character lowercase hex string, or logs the exception to
 * the given log path and returns null.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace CaldaRen
{
    public class MD5
    {
        #region 获取文件的MD5码
        public static string GetMD5HashFromFile(string filename,string logPadth)
        {
            try
            {
                // FileShare.ReadWrite lets the hash be read while another process holds the file
                // open for writing.
                FileStream file = new FileStream(filename, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // The x2 format writes each of the 16 digest bytes as two lowercase hex
                    // digits.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                Log.Log2File(DateTime.Now, ex.ToString(), "ERROR", logPadth);
                return null;
            }
        }
        #endregion
  }
}
