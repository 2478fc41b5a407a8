/*
 * Holds fixed character pools and the symmetric ciphers built from them: AES-128 in CBC mode for
 * app data, per-user strings and DRM content, plus an ECB variant keyed by MD5 digests. Every CBC
 * key and IV is assembled by Parser, which picks pool characters by the digits at the end of a
 * token string. The same pool, token and method pair must therefore be used to decrypt what was
 * encrypted. DRM methods take their digits from App.Vdc_Token, the MASTER methods from the user id
 * padded with TokenKey, and the rest from TokenKey alone.
 */
namespace WelneNia {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using Newtonsoft.Json.Linq;

    public class Crypto {
        /// <summary>
        /// Key, IV, Key1 and IV1 are pools that Parser indexes by digit; changing any of them or
        /// TokenKey means existing ciphertext no longer decrypts with these methods.
        /// </summary>
        public static string Key = "KEY_PLACEHOLDER0";
        public static string TokenKey = "0123456789012345";
        public static string IV = "IV_PLACEHOLDER00";
        public static string Key1 = "KEY1_PLACEHOLDER";
        public static string IV1 = "IV1_PLACEHOLDER0";

        /// <summary>
        /// Key and IV come from Parser with TokenKey's digits, and RijndaelManaged's default PKCS7
        /// padding applies, so output is the input rounded up to the next multiple of 16 with at
        /// least one padding byte, e.g. 20 bytes in and 32 out.
        /// </summary>
        public static byte[] Encrypt(byte[] plainText) {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Key = Encoding.UTF8.GetBytes(Parser(Key, TokenKey));
            rijndaelCipher.IV = Encoding.UTF8.GetBytes(Parser(IV, TokenKey));
            ICryptoTransform transform = rijndaelCipher.CreateEncryptor();
            byte[] encryptedData = transform.TransformFinalBlock(plainText, 0, plainText.Length);
            return encryptedData;
        }

        /// <summary>
        /// Zero padding fills the last block with zero bytes and adds none when the input is
        /// already a multiple of 16, so DecryptDRM hands those trailing zeros back; a 10-byte input
        /// returns as 16 bytes.
        /// </summary>
        public static byte[] EncryptDRM(byte[] plainText) {
            byte[] encrypted = plainText;
            using (var aes = new AesCryptoServiceProvider()) {
                aes.BlockSize = 128;
                aes.KeySize = 128;
                // Each digit in the last underscore-separated segment of App.Vdc_Token adds one
                // byte, and the IV must be 16 bytes, so that segment needs 16 digits.
                aes.IV = Encoding.UTF8.GetBytes(Parser(IV1, App.Vdc_Token));
                aes.Key = Encoding.UTF8.GetBytes(Parser(Key1, App.Vdc_Token));
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.Zeros;
                using (var transform = aes.CreateEncryptor(aes.Key, aes.IV)) {
                    return transform.TransformFinalBlock(encrypted, 0, encrypted.Length);
                }
            }
        }

        /// <summary>
        /// Mirrors Encrypt with the same Key/IV derivation; the input must be whole 16-byte blocks
        /// ending in valid PKCS7 padding, otherwise TransformFinalBlock throws
        /// CryptographicException.
        /// </summary>
        public static byte[] Decrypt(byte[] cipherText) {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Key = Encoding.UTF8.GetBytes(Parser(Key, TokenKey));
            rijndaelCipher.IV = Encoding.UTF8.GetBytes(Parser(IV, TokenKey));
            ICryptoTransform transform = rijndaelCipher.CreateDecryptor();
            byte[] plainText = transform.TransformFinalBlock(cipherText, 0, cipherText.Length);
            return plainText;
        }

        /// <summary>
        /// Reverses EncryptDRM with the same token-derived key and IV; the zero padding is not
        /// stripped.
        /// </summary>
        public static byte[] DecryptDRM(byte[] cipherText) {
            byte[] encrypted = cipherText;
            using (var aes = new AesCryptoServiceProvider()) {
                aes.BlockSize = 128;
                aes.KeySize = 128;
                aes.IV = Encoding.UTF8.GetBytes(Parser(IV1, App.Vdc_Token));
                aes.Key = Encoding.UTF8.GetBytes(Parser(Key1, App.Vdc_Token));
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.Zeros;
                using (var transform = aes.CreateDecryptor(aes.Key, aes.IV)) {
                    return transform.TransformFinalBlock(encrypted, 0, encrypted.Length);
                }
            }
        }

        /// <summary>
        /// encrypt ANY DATA USE THIS FUNCTION
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string AES_ENCRYPT_MASTER(string data, string userId) {
            // Example: userId "42" gives "42" followed by the first 14 characters of TokenKey,
            // while an id of 16 or more characters is cut to its first 16. Parser reads only what
            // follows the last underscore, so the token must end in 16 digits for a 16-byte IV.
            string token = userId + TokenKey;
            token = token.Substring(0, 16);
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Key = Encoding.UTF8.GetBytes(Parser(Key, token));
            rijndaelCipher.IV = Encoding.UTF8.GetBytes(Parser(IV, token));
            var transform = rijndaelCipher.CreateEncryptor();
            var Data = Encoding.UTF8.GetBytes(data);
            byte[] encryptedData = transform.TransformFinalBlock(Data, 0, Data.Length);
            // Base64 keeps the ciphertext printable so AES_DECRYPT_MASTER can take it back as a
            // string together with the same userId.
            var encrypted = Convert.ToBase64String(encryptedData);
            return encrypted;
        }
        /// <summary>
        /// decrypt ANY DATA USE THIS FUNCTION
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string AES_DECRYPT_MASTER(string data, string userId) {
            string token = userId + TokenKey;
            token = token.Substring(0, 16);
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Key = Encoding.UTF8.GetBytes(Parser(Key, token));
            rijndaelCipher.IV = Encoding.UTF8.GetBytes(Parser(IV, token));
            // PKCS7 matches the default padding used by AES_ENCRYPT_MASTER; a different userId
            // yields a different key and IV.
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            var transform = rijndaelCipher.CreateDecryptor();
            byte[] Data = Convert.FromBase64String(data);
            byte[] decryptedData = transform.TransformFinalBlock(Data, 0, Data.Length);
            return Encoding.UTF8.GetString(decryptedData);
        }

        /// <summary>
        /// base64-encode param for payment
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string AES_ENCRYPT_FOR_PAYMENT(string data) {
            // No cipher is applied: the result is the Base64 of the UTF-8 bytes, reversible with
            // Convert.FromBase64String.
            var plainBytes = Encoding.UTF8.GetBytes(data);

            return Convert.ToBase64String(plainBytes);
        }

        /// <summary>
        /// Returns the 16-byte MD5 hash of the UTF-8 encoding of text.
        /// </summary>
        public static byte[] encodeDigest(string text) {
            MD5CryptoServiceProvider cryptoProvider = new MD5CryptoServiceProvider();
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] hash = cryptoProvider.ComputeHash(data);
            return hash;
        }

        /// <summary>
        /// Takes the part of Token after its last underscore, or the whole token if it has none,
        /// and uses each character as a decimal index into Key. Example: Key "ABCDEFGHIJ" and Token
        /// "u_2031" give "CADB". Only the first ten characters of Key are reachable, and a
        /// non-digit throws FormatException from Convert.ToInt32.
        /// </summary>
        private static string Parser(string Key, string Token) {
            char[] Keys = Key.ToCharArray();
            char[] Arr = Token.Split('_').Last().ToCharArray();
            List<char> nwR = new List<char>();
            foreach (char element in Arr) {
                int i = Convert.ToInt32(element.ToString());
                nwR.Add(Keys[i]);
            }
            return new string(nwR.ToArray());
        }
        static string passphrase1 = "PASSPHRASE_PLACEHOLDER";
        static string vector = "VECTOR_PLACEHOLDER";
        public static byte[] Encrypt1(byte[] plainText) {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            // ECB encrypts each 16-byte block on its own with zero padding; the key is the MD5
            // digest of passphrase1, which is exactly 16 bytes for the 128-bit key size.
            rijndaelCipher.Mode = CipherMode.ECB;
            rijndaelCipher.Padding = PaddingMode.Zeros;
            byte[] keyBytes = encodeDigest1(passphrase1);
            byte[] keyVectortBytes = encodeDigest1(vector);
            ICryptoTransform encryptor = rijndaelCipher.CreateEncryptor(keyBytes, keyVectortBytes);
            byte[] encryptedData = encryptor.TransformFinalBlock(plainText, 0, plainText.Length);
            return encryptedData;
        }
        /// <summary>
        /// Reverses Encrypt1 with the same digests and leaves any trailing zero padding in place.
        /// </summary>
        public static byte[] Decrypt1(byte[] encryptedData) {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            rijndaelCipher.Mode = CipherMode.ECB;
            rijndaelCipher.Padding = PaddingMode.Zeros;
            byte[] keyBytes = encodeDigest1(passphrase1);
            byte[] keyVectortBytes = encodeDigest1(vector);
            ICryptoTransform decryptor = rijndaelCipher.CreateDecryptor(keyBytes, keyVectortBytes);
            byte[] plainText = decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
            return plainText;
        }

        /// <summary>
        /// Same MD5 digest as encodeDigest, used here for the ECB key and vector.
        /// </summary>
        public static byte[] encodeDigest1(string text) {
            MD5CryptoServiceProvider cryptoProvider = new MD5CryptoServiceProvider();
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] hash = cryptoProvider.ComputeHash(data);
            return hash;
        }

    }
}
