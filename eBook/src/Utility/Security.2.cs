/*
 * Wraps AES-256 string encryption: the static Aes class derives a key and IV from a password and
 * salt with PBKDF2 (Rfc2898DeriveBytes), encrypts UTF-8 text to Base64 and reverses it. Security's
 * methods call Aes with a fixed literal salt and either a fixed literal or a caller-supplied
 * password, and turn every exception into an empty string. Text decrypts only with the same salt
 * and password pair it was encrypted with.
 */
using System.Windows;
using System.IO;
using System.IO.IsolatedStorage;
using System.Diagnostics;
using System;
using System.Security.Cryptography;
using System.Text;


namespace eBook.Utility
{
    public class Security
    {
        /// <summary>
        /// Uses the same literal as both salt and password, so only the one-argument Decrypt
        /// reverses it; any failure, including null input, yields an empty string.
        /// </summary>
        public string Encrypt(string original)
        {
            string sKey = string.Empty;
            try
            {
                sKey = Aes.Encrypt(original, "SALT_PLACEHOLDER", "SALT_PLACEHOLDER");
            }
            catch (Exception)
            {
                sKey = string.Empty;
            }
            return sKey;
        }

        public string Decrypt(string original)
        {
            string sKey = string.Empty;
            try
            {
                sKey = Aes.Decrypt(original, "SALT_PLACEHOLDER", "SALT_PLACEHOLDER");
            }
            catch (Exception)
            {
                sKey = string.Empty;
            }
            return sKey;
        }

        public string Encrypt(string original, string pwkey)
        {
            string sKey = string.Empty;
            try
            {
                sKey = Aes.Encrypt(original, "SALT_PLACEHOLDER", pwkey);
            }
            catch (Exception)
            {
                sKey = string.Empty;
            }
            return sKey;
        }


        /// <summary>
        /// Returns false and sets the output to empty when decryption throws, for example on bad
        /// Base64 or a wrong key; unlike Decrypt, this lets the caller tell an encrypted empty
        /// string from a failure.
        /// </summary>
        public bool TryDecrypt(string original, string pwkey, out string ouput)
        {
            string sKey = string.Empty;
            bool bResult = false;
            try
            {
                bResult = true;
                sKey = Aes.Decrypt(original, "SALT_PLACEHOLDER", pwkey);
            }
            catch (Exception)
            {
                sKey = string.Empty;
                bResult = false;
            }
            ouput = sKey;

            return bResult;
        }
    }


    public static class Aes
    {
        /// <summary>
        /// Encrypt AES
        /// </summary>
        /// <param name="input">Text</param>
        /// <param name="key">Salt</param>
        /// <param name="iv">Password</param>
        /// <returns>AES encrypted base64</returns>
        public static string Encrypt(string input, string key, string iv)
        {
            string output = input;
            byte[] inputBytes = Encoding.UTF8.GetBytes(output);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            AesManaged AES = new AesManaged();
            // The UTF-8 bytes of the key argument are the salt and iv is the password, despite the
            // parameter names; Rfc2898DeriveBytes rejects salts shorter than 8 bytes.
            Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(iv, keyBytes);
            // AesManaged allows only a 128-bit block and keys up to 256 bits, so this yields a
            // 32-byte key and then a 16-byte IV taken next from the same derived stream; Decrypt
            // must draw them in the same order to agree.
            AES.BlockSize = AES.LegalBlockSizes[0].MaxSize;
            AES.KeySize = AES.LegalKeySizes[0].MaxSize;
            AES.Key = rfc.GetBytes(AES.KeySize / 8);
            AES.IV = rfc.GetBytes(AES.BlockSize / 8);
            ICryptoTransform encryptor = AES.CreateEncryptor();
            MemoryStream memoryStrem = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStrem, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(inputBytes, 0, inputBytes.Length);
            cryptoStream.Flush();
            // Closing, not Flush, writes the final padded block; with the default PKCS7 padding a
            // 5-byte input becomes 16 bytes (24 Base64 characters) and a 16-byte input becomes 32.
            // ToArray still works after the MemoryStream is closed.
            cryptoStream.Close();
            byte[] outputBytes = memoryStrem.ToArray();
            string base64 = System.Convert.ToBase64String(outputBytes);
            Debug.WriteLine(base64);
            return base64;
        }

        /// <summary>
        /// Decrypt AES
        /// </summary>
        /// <param name="base64Input">AES encrypted base64 (see encrypt method)</param>
        /// <param name="key">Salt</param>
        /// <param name="iv">Password. Must be the same as in the encrypt method</param>
        /// <returns>Original text</returns>
        public static string Decrypt(string base64Input, string key, string iv)
        {
            byte[] encryptBytes = System.Convert.FromBase64String(base64Input);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            AesManaged AES = new AesManaged();
            Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(iv, keyBytes);
            AES.BlockSize = AES.LegalBlockSizes[0].MaxSize;
            AES.KeySize = AES.LegalKeySizes[0].MaxSize;
            AES.Key = rfc.GetBytes(AES.KeySize / 8);
            AES.IV = rfc.GetBytes(AES.BlockSize / 8);
            ICryptoTransform decryptor = AES.CreateDecryptor();
            MemoryStream memoryStrem = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStrem, decryptor, CryptoStreamMode.Write);
            cryptoStream.Write(encryptBytes, 0, encryptBytes.Length);
            cryptoStream.Flush();
            // Close removes and checks the padding, so a wrong password or salt usually throws
            // here rather than returning garbage.
            cryptoStream.Close();
            byte[] outputBytes = memoryStrem.ToArray();
            string output = Encoding.UTF8.GetString(outputBytes, 0, outputBytes.Length);
            return output;
        }
    }
}
