/*
 * Turns a Base64, AES-encrypted chat message back into UTF-8 text. GetMessage decodes the Base64,
 * gets an AES object keyed from the hash id through the nested factory, decrypts, and falls back
 * to the unchanged input whenever a step fails.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GaldaLia {
    public static class ChatUtils {
        /// <summary>
        /// Get decoded message in the text
        /// </summary>
        /// <param name="text">message</param>
        /// <param name="p">message_hash_id</param>
        /// <returns>string</returns>
        public static string GetMessage(string text, string p) {
            // Null or empty input in either argument returns text as it is, so a null message
            // stays null.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(p)) {
                return text;
            }

            try {
                var cipher = Convert.FromBase64String(text);
                var bytes = AesCipherFactory.CreateCipher(p).CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(bytes);
            }
            catch {
                // Bad Base64, a padding mismatch or a null cipher from the factory all land here,
                // so text that was never encrypted passes through.
                return text;
            }
        }

        private static class AesCipherFactory {
            internal static Aes CreateCipher(string hashId) {
                try {
                    // The key is the UTF-8 bytes of hashId, cut or zero-padded to 16 bytes; a
                    // 5-byte id fills bytes 0-4 and leaves 11 zeros.
                    var encIv = new byte[16];
                    var ivEncoded = Encoding.UTF8.GetBytes(hashId);
                    Array.Copy(ivEncoded, encIv, Math.Min(encIv.Length, ivEncoded.Length));

                    var cryptoProvider = Aes.Create();
                    cryptoProvider.Mode = CipherMode.ECB;
                    // KeySize is set before Key because changing the size afterwards would replace
                    // the assigned key.
                    cryptoProvider.KeySize = 128;
                    cryptoProvider.Padding = PaddingMode.PKCS7;
                    cryptoProvider.Key = encIv;
                    cryptoProvider.IV = encIv;

                    return cryptoProvider;
                }
                catch (Exception e) {
                    // Returning null makes the caller's CreateDecryptor call throw, which
                    // GetMessage catches.
                    Console.WriteLine(e);
                    return null;
                }
            }
        }
    }
}
