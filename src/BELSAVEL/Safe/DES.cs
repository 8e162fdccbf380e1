/*
 * Encrypts UTF-8 text with DES in CBC mode into a Base64 string, and turns such a string back into
 * text. Both methods use the ASCII bytes of one key string as both key and IV, so Decode must get
 * the same key that Encode used. Neither method catches errors.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BELSAVEL.Safe
{
    public static class DES
    {
        /// <summary>
        /// DES 加密
        /// </summary>
        /// <param name="source">加密的字符</param>
        /// <param name="_DESKey">密钥</param>
        /// <returns></returns>
        public static string Encode(string source, string _DESKey)
        {
            using (DESCryptoServiceProvider desprovider = new DESCryptoServiceProvider())
            {
                // DES needs an 8-byte key, so the key string must be eight ASCII characters; any
                // other length makes the Key setter throw.
                byte[] Key = Encoding.ASCII.GetBytes(_DESKey);
                byte[] IV = Encoding.ASCII.GetBytes(_DESKey);
                byte[] dataByteArray = Encoding.UTF8.GetBytes(source);

                // CBC is also the provider default, and Decode relies on that by not setting Mode.
                desprovider.Mode = CipherMode.CBC;
                desprovider.Key = Key;
                desprovider.IV = IV;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms,
                        desprovider.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(dataByteArray, 0, dataByteArray.Length);
                        // FlushFinalBlock pads and writes the final partial block; reading ms
                        // before it would give a shortened ciphertext.
                        cs.FlushFinalBlock();
                        return Convert.ToBase64String(ms.ToArray());
                    }
                }

            }
        }

        /// <summary>
        /// DES 解密
        /// </summary>
        /// <param name="source">源字符串</param>
        /// <param name="sKey">密钥</param>
        /// <returns></returns>
        public static string Decode(string source, string sKey)
        {

            // Throws FormatException if source is not valid Base64; a wrong key or damaged data
            // can make FlushFinalBlock throw on bad padding.
            byte[] inputByteArray = Convert.FromBase64String(source);

            using (DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider())
            {
                dCSP.Key = Encoding.ASCII.GetBytes(sKey);
                dCSP.IV = Encoding.ASCII.GetBytes(sKey);


                MemoryStream mStream = new MemoryStream();
                using (CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    //将字节流数据转换成实际字符
                    cStream.Write(inputByteArray, 0, inputByteArray.Length);
                    cStream.FlushFinalBlock();

                    cStream.Close();
                }
                string str = Encoding.UTF8.GetString(mStream.ToArray());
                mStream.Close();
                return str;
            }
        }
    }
}
