/*
 * Encrypts strings with DES: the text's UTF-16 bytes go through a CryptoStream into memory and
 * come back as Base64, and Decrypt reverses those steps. Both methods use the same key field, so
 * text decrypts only with the key it was encrypted with.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace WordAddInBase.Util
{
    class EncryptUtil
    {

        /// <summary>
        /// Its UTF-16 bytes serve as both key and IV in both methods; changing it leaves earlier
        /// ciphertext unreadable.
        /// </summary>
        private static string encryptKey = "XXXX";

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="str">传入明文</param>
        /// <returns>返回密文</returns>
        public static string Encrypt(string str)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider(); 
            byte[] key = Encoding.Unicode.GetBytes(encryptKey);

            byte[] data = Encoding.Unicode.GetBytes(str);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, provider.CreateEncryptor(key, key), CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            cs.FlushFinalBlock();
            return Convert.ToBase64String(ms.ToArray());
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="str">传入密文</param>
        /// <returns>返回明文</returns>
        public static string Decrypt(string str)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            byte[] key = Encoding.Unicode.GetBytes(encryptKey);

            // Input must be Base64; a wrong key or damaged data usually fails at FlushFinalBlock
            // with a CryptographicException.
            byte[] data = Convert.FromBase64String(str);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, provider.CreateDecryptor(key, key), CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            cs.FlushFinalBlock();
            return Encoding.Unicode.GetString(ms.ToArray());
        }
    }
}
