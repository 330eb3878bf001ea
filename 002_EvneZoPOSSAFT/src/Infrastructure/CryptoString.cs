/*
 * Decrypts a Base64 string whose first 16 bytes are the AES IV and whose remaining bytes are the
 * ciphertext, and returns the text read back. Null or empty input yields null, and on any
 * exception the input is returned unchanged, so plain text passes straight through.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EvneZo.POS.SAFT.Infrastructure
{
    public static class CryptoString
    {
        public static string Decrypt(string cipherText, string keyString)
        {
            if (string.IsNullOrEmpty(cipherText))
                return null;

            try
            {
                byte[] toBeDecypted, IV, cipherBytes;
                IV = new byte[16];
                toBeDecypted = Convert.FromBase64String(cipherText);
                // Fewer than 16 decoded bytes make this length negative, which throws and so
                // returns the input.
                cipherBytes = new byte[toBeDecypted.Length - IV.Length];

                Buffer.BlockCopy(toBeDecypted, 0, IV, 0, IV.Length);
                Buffer.BlockCopy(toBeDecypted, IV.Length, cipherBytes, 0, toBeDecypted.Length - IV.Length);

                // The key is the string's raw UTF-8 bytes, so it must encode to 16, 24 or 32 bytes
                // or the decryptor throws.
                byte[] keyBytes = Encoding.UTF8.GetBytes(keyString);

                // The default CBC mode and PKCS7 padding apply.
                using (Aes aes = Aes.Create())
                {
                    using (ICryptoTransform cryptoTransform = aes.CreateDecryptor(keyBytes, IV))
                    {
                        string plaintext;
                        using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                            {
                                using (StreamReader streamReader = new StreamReader(cryptoStream))
                                {
                                    plaintext = streamReader.ReadToEnd();
                                }
                            }
                        }
                        return plaintext;
                    }
                }
            }
            catch
            {
                return cipherText;
            }
        }
    }
}
