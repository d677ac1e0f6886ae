/*
 * Encrypts strings with DES and decrypts them again, using a key and IV built from fixed strings,
 * and carries ciphertext as Base64 text. Both methods UTF-8 encode their input, write it through a
 * CryptoStream into a MemoryStream, and return null instead of throwing when the cryptographic
 * step fails. DESDecrypt only reverses output that DESEncrypt produced with the same key and IV.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Cryptography
{
    /// <summary>
    /// DES加密/解密类。
    /// </summary>
    public class DES
    {
        public DES()
        {
        }

        /// <summary>
        /// Read again on every call and turned into bytes with UTF-8, so the string must encode to
        /// the 8-byte key DES takes. Changing Key or IV means strings encrypted earlier no longer
        /// decrypt to their original text.
        /// </summary>
        private static string Key
        {
            get 
            {
                return "CHANGEME";
            }
        }

        private static string IV
        {
            get
            {
                return "CHANGEME_IV_0000";
            }
        }

        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="plainStr">待加密字符串</param>
        /// <returns>加密成功返回加密后的字符串，失败返回null</returns>
        public static string DESEncrypt(string plainStr)
        {
            byte[] bKey = Encoding.UTF8.GetBytes(Key);
            byte[] bIV = Encoding.UTF8.GetBytes(IV);
            // A null plainStr throws here, before the try, so the exception reaches the caller.
            byte[] byteArray = Encoding.UTF8.GetBytes(plainStr);

            string encrypt = null;
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            try
            {
                using (MemoryStream mStream = new MemoryStream())
                {
                    using (CryptoStream cStream = new CryptoStream(mStream,des.CreateEncryptor(bKey, bIV),CryptoStreamMode.Write))
                    {
                        cStream.Write(byteArray, 0, byteArray.Length);
                        // FlushFinalBlock pads and writes the last block, and mStream must not be
                        // read before it. An empty string still yields one full block of padding.
                        cStream.FlushFinalBlock();
                        encrypt = System.Convert.ToBase64String(mStream.ToArray());
                    }
                }
            }
            catch { }
            // Runs on both the success and the failure path, because the catch above swallows the
            // error.
            des.Clear();
            return encrypt;
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="encryptStr">待解密字符串</param>
        /// <returns>解密成功返回解密后的字符串，失败返回null</returns>
        public static string DESDecrypt(string encryptStr)
        {
            byte[] bKey = Encoding.UTF8.GetBytes(Key);
            byte[] bIV = Encoding.UTF8.GetBytes(IV);
            // Sits outside the try, so malformed Base64 throws FormatException to the caller
            // instead of returning null.
            byte[] byteArray = System.Convert.FromBase64String(encryptStr);

            string decrypt = null;
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            try
            {
                using (MemoryStream mStream = new MemoryStream())
                {
                    using (CryptoStream cStream = new CryptoStream(mStream, des.CreateDecryptor(bKey, bIV), CryptoStreamMode.Write))
                    {
                        cStream.Write(byteArray, 0, byteArray.Length);
                        // Bad padding from a wrong key or damaged data surfaces here as a
                        // CryptographicException, which the empty catch turns into a null result.
                        cStream.FlushFinalBlock();
                        decrypt = Encoding.UTF8.GetString(mStream.ToArray());
                    }
                }
            }
            catch { }
            des.Clear();
            return decrypt;
        }

    }
}
