/*
 * Encrypts and decrypts strings with AES, using Base64 text as the ciphertext form. Security wraps
 * the static Aes helpers, fixes the salt string and turns any exception into an empty result.
 * Aes.Encrypt and DecryptStream derive both the key and the IV from a passphrase and a salt with
 * PBKDF2, so a string only decrypts with the same pair it was encrypted with.
 * ResourceDecryptStream instead uses the UTF-8 bytes of the supplied strings directly as the key
 * and IV.
 */
using System;
using System.IO;
using System.Net.Browser;
using System.Security.Cryptography;
using System.Text;
namespace eBook.Utility
{
    public class Security
    {
        /// <summary>
        /// Uses the same constant string as both PBKDF2 salt and passphrase. Any failure, including
        /// a null input, yields an empty string instead of an exception.
        /// </summary>
        public string Encrypt(string original)
        {
            string ret = string.Empty;
            try
            {
                ret= Aes.Encrypt(original, "YOUR_KEY_HERE", "YOUR_KEY_HERE");
            }
            catch (Exception)
            {
                ret = string.Empty;
            }
           return ret;
        }
        /// <summary>
        /// Reverses the one-argument Encrypt with the same constant pair. Bad Base64 or a wrong key
        /// gives an empty string, which looks the same as decrypting an empty plaintext.
        /// </summary>
        public string Decrypt(string original)
        {
            string ret = string.Empty;
            try
            {
                ret = Aes.Decrypt(original, "YOUR_KEY_HERE", "YOUR_KEY_HERE");
            }
            catch (Exception)
            {
                ret = string.Empty;
            }
            return ret;
        }
        /// <summary>
        /// pwkey becomes the PBKDF2 passphrase while the salt stays constant, so this output only
        /// decrypts through TryDecrypt with the same pwkey.
        /// </summary>
        public string Encrypt(string original,string pwkey)
        {
            string ret = string.Empty;
            try
            {
                ret = Aes.Encrypt(original, "YOUR_KEY_HERE", pwkey);
            }
            catch (Exception)
            {
                ret = string.Empty;
            }
            return ret;
        }
        public bool TryDecrypt(string original,string pwkey, out string ouput)
        {
            string ret = string.Empty;
            bool isSuccess = false;
            try
            {
                // The flag is set before the call so that an exception from Decrypt resets it to
                // false in the catch, and ouput is then empty.
                isSuccess = true;
                ret = Aes.Decrypt(original, "YOUR_KEY_HERE", pwkey);
            }
            catch (Exception)
            {
                ret = string.Empty;
                isSuccess = false;
            }
            ouput = ret;
            return isSuccess;
        }
    }
    public static class Aes
    {
        /// <summary>
        /// Use for Encryption between Client/Server
        /// </summary>
        public static string Encrypt(string input, string key, string iv)
        {
            var s = input;
            byte[] inputBytes = Encoding.UTF8.GetBytes(s);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);

            AesManaged aes = new AesManaged();
            // The iv argument is the PBKDF2 passphrase and the UTF-8 key bytes are the salt. The
            // salt must be at least 8 bytes or the constructor throws.
            Rfc2898DeriveBytes aesIV = new Rfc2898DeriveBytes(iv, keyBytes);
            // For AES these limits give 128-bit blocks and 256-bit keys. GetBytes therefore takes
            // 32 key bytes and then the next 16 as the IV from one derivation stream, and
            // DecryptStream must take them in the same order.
            aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
            aes.KeySize = aes.LegalKeySizes[0].MaxSize;
            aes.Key = aesIV.GetBytes(aes.KeySize / 8);
            aes.IV = aesIV.GetBytes(aes.BlockSize / 8);

            ICryptoTransform cryptoTransform = aes.CreateEncryptor();
            MemoryStream msEncrypt = new MemoryStream();
            var encrypt = new CryptoStream(msEncrypt, cryptoTransform, CryptoStreamMode.Write);
            encrypt.Write(inputBytes, 0, inputBytes.Length);
            encrypt.Flush();
            // Close writes the final padded block, which Flush does not. With PKCS7 padding, a
            // 5-byte input becomes 16 cipher bytes (24 Base64 chars), and a 16-byte input becomes
            // 32 bytes.
            encrypt.Close();
            // ToArray still works after Close has closed the MemoryStream.
            byte[] encryptbytes = msEncrypt.ToArray();
            string encryStr = Convert.ToBase64String(encryptbytes);
            System.Diagnostics.Debug.WriteLine(encryStr);
            return encryStr;
        }

        /// <summary>
        /// Use for Decryption
        /// </summary>
        public static string Decrypt(string base64Input, string key, string iv)
        {
            MemoryStream msDecrypt = DecryptStream(base64Input, key, iv);
            byte[] DecryptBytes = msDecrypt.ToArray();
            string DecryStr = Encoding.UTF8.GetString(DecryptBytes, 0, DecryptBytes.Length);
            System.Diagnostics.Debug.WriteLine(DecryStr);
            return DecryStr;
        }
        public static MemoryStream DecryptStream(string base64Input, string key, string iv)
        {
            // Throws FormatException if the input is not Base64.
            byte[] base64InputBytes = Convert.FromBase64String(base64Input);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);

            AesManaged aes = new AesManaged();
            Rfc2898DeriveBytes aesIV = new Rfc2898DeriveBytes(iv, keyBytes);
            aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
            aes.KeySize = aes.LegalKeySizes[0].MaxSize;
            aes.Key = aesIV.GetBytes(aes.KeySize / 8);
            aes.IV = aesIV.GetBytes(aes.BlockSize / 8);

            ICryptoTransform cryptoTransform = aes.CreateDecryptor();
            MemoryStream msDecrypt = new MemoryStream();
            var decrypt = new CryptoStream(msDecrypt, cryptoTransform, CryptoStreamMode.Write);
            decrypt.Write(base64InputBytes, 0, base64InputBytes.Length);
            decrypt.Flush();
            // Close strips the padding, and a wrong key or passphrase usually fails here with a
            // CryptographicException. The returned stream is already closed, so callers use
            // ToArray.
            decrypt.Close();
            return msDecrypt;
        }

        /// <summary>
        /// Use for Resource Decryption
        /// </summary>
        public static string ResourceDecrypt(string base64Input, string key, string iv)
        {
            MemoryStream msDecrypt = ResourceDecryptStream(base64Input, key, iv);
            byte[] DecryptBytes = msDecrypt.ToArray();
            string DecryStr = Encoding.UTF8.GetString(DecryptBytes, 0, DecryptBytes.Length);
            System.Diagnostics.Debug.WriteLine(DecryStr);
            return DecryStr;
        }
        public static MemoryStream ResourceDecryptStream(string base64Input, string key, string iv)
        {
            byte[] base64InputBytes = Convert.FromBase64String(base64Input);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);

            AesManaged aes = new AesManaged();
            Rfc2898DeriveBytes aesIV = new Rfc2898DeriveBytes(iv, keyBytes);
            aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
            aes.KeySize = aes.LegalKeySizes[0].MaxSize;
            // Raw bytes are used here, so key must encode to 16, 24 or 32 bytes and iv to exactly
            // 16 bytes, or these setters throw. Setting Key also resets KeySize to its length.
            aes.Key = keyBytes;
            aes.IV = System.Text.Encoding.UTF8.GetBytes(iv);

            ICryptoTransform cryptoTransform = aes.CreateDecryptor();
            MemoryStream msDecrypt = new MemoryStream();
            var decrypt = new CryptoStream(msDecrypt, cryptoTransform, CryptoStreamMode.Write);
            decrypt.Write(base64InputBytes, 0, base64InputBytes.Length);
            decrypt.Flush();
            decrypt.Close();
            return msDecrypt;
        }
    }
}
