/*
 * Makes Base64 RSA signatures with MD5 as the digest using BouncyCastle, from a Base64-encoded
 * key.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using System;
using System.Text;

namespace CaldaRen
{
    /**
     * 签名验签工具类
     */
    public class SignUtil
    {

        /// <summary>
        /// 签名字符串
        /// </summary>
        private const String MD5withRSA = "MD5withRSA";

        /// <summary>
        /// 创建密钥
        /// </summary>
        private static AsymmetricKeyParameter CreateKEY(Boolean isPrivate, String key)
        {
            // key is Base64 of a DER key structure: PKCS#8 PrivateKeyInfo for a private key,
            // SubjectPublicKeyInfo for a public one.
            byte[] keyBytes = Convert.FromBase64String(key);
            if (isPrivate)
                return PrivateKeyFactory.CreateKey(keyBytes);
            else
                return PublicKeyFactory.CreateKey(keyBytes);
        }

        /**
         * 签名
         *
         * @param content
         * @param privatekey
         * @return
         */

        public static String Sign(String content, String privatekey)
        {
            String result = "";
            try
            {
                ISigner sinnner = SignerUtilities.GetSigner(MD5withRSA);
                sinnner.Init(true, CreateKEY(true, privatekey));
                // Content is signed as UTF-8 bytes, so a verifier must hash the same encoding.
                byte[] data = Encoding.GetEncoding("utf-8").GetBytes(content);
                sinnner.BlockUpdate(data, 0, data.Length);
                byte[] sign = sinnner.GenerateSignature();
                result = Convert.ToBase64String(sign);
            }
            catch (Exception)
            {
                // Any failure, such as a malformed key or invalid Base64, yields an empty string,
                // so callers must check for it.
                result = "";
                return result;
            }
            return result;
        }

    }
}
