using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptAndDecrypt
{
    /// <summary>
    /// Storage encoding of the DATA files: AES-256 in CBC mode with the key and IV held here, over
    /// UTF-8 text, written as Base64. The same text always gives the same ciphertext, because the
    /// DAOs find a record by encrypting its plain id and looking that up. Base64 is safe both as an
    /// attribute value and as InnerXml. A null string is stored as empty text.
    /// </summary>
    public class EncryptAndDecrypt
    {
        private static readonly byte[] key =
        {
            0x29, 0x87, 0x92, 0xA2, 0x07, 0xE7, 0x3E, 0x02, 0xFE, 0xAE, 0x5A, 0x0C, 0x7E, 0x9A, 0xCF, 0x4E,
            0x51, 0x5B, 0x5F, 0xAE, 0x2E, 0x4F, 0x9D, 0xE7, 0x9A, 0xFD, 0xE6, 0x2B, 0xD8, 0x8D, 0x7D, 0xA8
        };
        private static readonly byte[] iv =
        {
            0xC6, 0xEA, 0xD2, 0xD6, 0x21, 0x3A, 0x8D, 0x5F, 0xD7, 0xE5, 0x64, 0x31, 0xA0, 0xAB, 0x0A, 0x73
        };

        public static string EncryptString(string plainText)
        {
            if (plainText == null)
            {
                return string.Empty;
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), iv));
            }
        }

        /// <summary>
        /// Throws on text that is not Base64 of such ciphertext. Empty text, the stored form of
        /// null, gives empty text.
        /// </summary>
        public static string DecryptString(string cipherText)
        {
            if (cipherText == string.Empty)
            {
                return string.Empty;
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), iv));
            }
        }
    }
}
