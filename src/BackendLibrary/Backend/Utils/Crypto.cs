/*
 * Encrypts and decrypts byte arrays and strings with AES-CBC under one fixed key, gzipping before
 * encryption, and adds helpers for integers, a device identifier hash and a URL-ready token. The
 * byte methods do the work. The string and integer methods only add UTF-8 and Base64 conversion
 * around them, so text from LpEncryptString is read back with LpDecryptString.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BackendLibrary.Backend.Utils
{
    /// <summary>
    /// Encryption of the LP protocol bodies, cached files and secured values.
    /// Text form: Base64( IV[16] + AES-256-CBC/PKCS7( gzip( UTF-8 text ) ) ), key = SHA-256 of the protocol secret.
    /// </summary>
    public static class Crypto
    {
        private const string ProtocolSecret = "LorsaTra~LpProtocol~9";
        /// <summary>
        /// The 32-byte SHA-256 of the constant gives an AES-256 key, computed once when the class
        /// is first used.
        /// </summary>
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes(ProtocolSecret));

        public static byte[] LpEncryptBytes(byte[] bytes)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                // A new random IV per call makes the same input encrypt differently each time, and
                // it is stored as the first 16 bytes so decryption can recover it. For example, 20
                // compressed bytes pad to 32, giving 48 bytes in all.
                aes.GenerateIV();
                var encrypted = aes.EncryptCbc(Gzip.Compress(bytes), aes.IV, PaddingMode.PKCS7);
                return aes.IV.Concat(encrypted).ToArray();
            }
        }

        public static byte[] LpDecryptBytes(byte[] bytes)
        {
            // 32 bytes is the IV plus one cipher block, the least a CBC/PKCS7 output can have.
            if (bytes == null || bytes.Length < 32)
            {
                throw new CryptographicException("Too short encrypted data");
            }
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var iv = bytes.Take(16).ToArray();
                var decrypted = aes.DecryptCbc(bytes.Skip(16).ToArray(), iv, PaddingMode.PKCS7);
                // Data that is not gzip after decryption is returned as it is, so uncompressed
                // payloads are accepted too.
                return Gzip.IsGzipped(decrypted) ? Gzip.Decompress(decrypted) : decrypted;
            }
        }

        public static string LpEncryptString(this string text)
        {
            // A null string is encrypted as an empty one.
            return Convert.ToBase64String(LpEncryptBytes(Encoding.UTF8.GetBytes(text ?? "")));
        }

        public static string LpDecryptString(this string text)
        {
            return Encoding.UTF8.GetString(LpDecryptBytes(Convert.FromBase64String(text.Trim())));
        }

        public static string LpEncryptInt(int value)
        {
            return LpEncryptString(value.ToString(CultureInfo.InvariantCulture));
        }

        public static int LpDecryptInt(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            return int.Parse(LpDecryptString(value), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unique device identifier: MD5 (hex) of the known identifiers of the device
        /// </summary>
        public static string GenerateUdi(params string[] identifiers)
        {
            // Empty identifiers are dropped before joining, so ("a", "", "b") hashes "a|b"; the
            // result is 32 lowercase hex characters.
            var source = string.Join("|", identifiers.Where(id => !string.IsNullOrEmpty(id)));
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(source)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Best2Pay token to put into the payment page url
        /// </summary>
        public static string GetBest2PayEncryptedToken(string token)
        {
            // Base64 may contain '+', '/' and '=', which are percent-escaped so the value survives
            // inside a URL.
            return Uri.EscapeDataString(LpEncryptString(token));
        }
    }
}
