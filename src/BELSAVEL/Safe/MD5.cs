/*
 * Computes MD5 digests as 32-character lowercase hex strings from a byte array, a UTF-8 encoded
 * string or a file's contents. The string overload encodes the text and passes it to the byte
 * overload. Every method catches any exception and returns null instead of throwing.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BELSAVEL.Safe
{
    /// <summary>
    /// MD5 的摘要
    /// </summary>
    public static class MD5
    {
        public static string GetMD5Hash(byte[] bytedata)
        {
            try
            {
                MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
                byte[] arrbytHashValue = x.ComputeHash(bytedata);
                StringBuilder sbHashValue = new StringBuilder();
                for (int i = 0; i < arrbytHashValue.Length; i++)
                {
                    // The x2 format gives two lowercase hex digits per byte and keeps leading
                    // zeros, so 0x0A becomes 0a and 16 bytes give 32 characters.
                    sbHashValue.Append(arrbytHashValue[i].ToString("x2"));
                }
                return sbHashValue.ToString();
            }
            catch
            { return null; }
        }


        public static string GetMD5Hash(string stringdata)
        {
            try
            {
                //将字符编码为一个字节序列 
                byte[] bytedata = System.Text.Encoding.UTF8.GetBytes(stringdata);
                // A null stringdata makes GetBytes throw, so the caller gets null, not an
                // exception.
                return GetMD5Hash(bytedata);
            }
            catch { return null; }
        }

        ///  <summary>
        ///  获取文件的MD5摘要
        ///  </summary>
        ///  <param name="fileName">文件地址</param>
        ///  <returns> </returns>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                // FileShare.ReadWrite lets the file be hashed while another process still has it
                // open for writing.
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                // ComputeHash reads the stream to its end, so large files are hashed without being
                // loaded whole.
                byte[] md5Info = md5.ComputeHash(file);
                file.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < md5Info.Length; i++)
                {
                    sb.Append(md5Info[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch
            {
                return null;
            }
        }
    }
}
