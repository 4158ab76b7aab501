using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace onlineClass
{
    //保存密码的 DES 加解密, 登录密码和文件的 MD5
    public class RSEncryption
    {
        private static readonly byte[] m_DesKey = Encoding.ASCII.GetBytes("RSonline");
        private static readonly byte[] m_DesIV = Encoding.ASCII.GetBytes("RSclass8");

        public static string DesEncrypt(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform enc = des.CreateEncryptor(m_DesKey, m_DesIV))
            {
                byte[] data = Encoding.UTF8.GetBytes(str);
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DesDecrypt(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            try
            {
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (ICryptoTransform dec = des.CreateDecryptor(m_DesKey, m_DesIV))
                {
                    byte[] data = Convert.FromBase64String(str);
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string EncryptMd5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")));
            }
        }

        public static string GetMD5HashFromFile(string fileName)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return ToHex(md5.ComputeHash(file));
            }
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
