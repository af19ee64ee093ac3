/*
 * Encrypts bytes or UTF-16 strings with AES and decrypts them again. The ciphertext, key and IV
 * travel together in an EnDeCryptData, so Decrypt gets exactly what Encrypt used. Encrypt either
 * takes the random key and IV of a new Aes instance or uses the ones the caller supplies.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Drarinia.Core.Model.Helpers
{
    /// <summary>
    /// Holds the plaintext before encryption and the ciphertext after it, together with the key and
    /// IV needed to reverse it.
    /// </summary>
    public class EnDeCryptData
    {
        private byte[] _content;
        private byte[] _rgbIV;
        private byte[] _rgbKey;

        public EnDeCryptData()
        {

        }
        public EnDeCryptData(byte[] content, byte[] rgbIV, byte[] rgbKey)
        {
            _content = content;
            _rgbIV = rgbIV;
            _rgbKey = rgbKey;
        }

        public byte[] Content { get => _content; set => _content = value; }
        public byte[] RgbIV { get => _rgbIV; set => _rgbIV = value; }
        public byte[] RgbKey { get => _rgbKey; set => _rgbKey = value; }
    }

    /// <summary>
    /// Key or IV cannot be asigned to special value, which leads randomly generation.
    /// </summary>
    public class AesHelper
    {
        public static byte[] GetBytes(string s)
        {
            // Uses UTF-16 little-endian, so GetString only restores text from bytes made this way.
            return Encoding.Unicode.GetBytes(s);
        }
        public static string GetString(byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes);
        }

        // string加密
        public static EnDeCryptData EncryptString(string input)
        {
            return Encrypt(AesHelper.GetBytes(input));
        }
        // string加密
        public static EnDeCryptData EncryptString(string input, byte[] rgbIV, byte[] rgbKey)
        {
            return Encrypt(new EnDeCryptData(AesHelper.GetBytes(input), rgbIV, rgbKey));
        }
        // byte[]加密
        public static EnDeCryptData Encrypt(byte[] input)
        {
            EnDeCryptData edc = new EnDeCryptData();
            edc.Content = input;
            // Aes.Create makes a new random key and IV on each call, so the returned object is the
            // only copy that can decrypt this ciphertext.
            using (Aes aes = Aes.Create())
            {
                edc.RgbIV = aes.IV;
                edc.RgbKey = aes.Key;
                var cryptor = aes.CreateEncryptor();
                edc.Content = cryptor.TransformFinalBlock(input, 0, input.Length);
            }
            return edc;
        }
        // byte[]加密
        public static EnDeCryptData Encrypt(EnDeCryptData edc)
        {
            using (Aes aes = Aes.Create())
            {
                // Changes the passed object in place and returns it. The key must be 16, 24 or 32
                // bytes and the IV 16 bytes, or this throws.
                var cryptor = aes.CreateEncryptor(edc.RgbKey, edc.RgbIV);
                edc.Content = cryptor.TransformFinalBlock(edc.Content, 0, edc.Content.Length);
            }
            return edc;
        }
        // byte[]解密
        public static byte[] Decrypt(EnDeCryptData edc)
        {
            using (Aes aes = Aes.Create())
            {
                // Needs the same key and IV that encryption used, and TransformFinalBlock removes
                // the padding.
                var cryptor = aes.CreateDecryptor(edc.RgbKey, edc.RgbIV);
                return cryptor.TransformFinalBlock(edc.Content, 0, edc.Content.Length);
            }
        }
    }
}
