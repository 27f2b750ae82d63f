/*
 * Encrypts and decrypts strings with DES, deriving both the key and the IV from the same UTF-8 key
 * string, and carries the ciphertext as Base64. A round trip needs the same key string on both
 * sides. DecryptString logs any failure and returns an empty string, while EncryptString lets
 * exceptions reach its caller.
 */
using Serilog;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Cydevex.JukeDoX;

namespace Cydevex.Activation {
    class Cipher {
        public static string DecryptString(string str, string key) {
            try {
                var des = new DESCryptoServiceProvider();
                var keyBytes = Encoding.UTF8.GetBytes(key);

                // Key and IV are cut from the same key bytes, fitted to the provider's lengths (8
                // bytes each for DES) by ResizeBytesArray.
                des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
                des.IV = ResizeBytesArray(keyBytes, des.IV.Length);

                var ms = new MemoryStream(Convert.FromBase64String(str));
                var desDecrypt = des.CreateDecryptor();

                // Errors from Base64 decoding or from decryption land in the catch below, so
                // callers get an empty string instead of an exception.
                using (var cryptoStreamReader = new StreamReader(new CryptoStream(ms, desDecrypt, CryptoStreamMode.Read), Encoding.UTF8)) {
                    return cryptoStreamReader.ReadToEnd();
                }
            } catch (Exception e) {
                Log.Logger.Here().Error(e, "");
                return string.Empty;
            }
        }

        public static string EncryptString(string str, string key) {
            var bytes = Encoding.UTF8.GetBytes(str);

            var des = new DESCryptoServiceProvider();
            var keyBytes = Encoding.UTF8.GetBytes(key);

            des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
            des.IV  = ResizeBytesArray(keyBytes, des.IV.Length);

            var desEncrypt = des.CreateEncryptor();

            var ms = new MemoryStream();
            using (var cs = new CryptoStream(ms, desEncrypt, CryptoStreamMode.Write)) {
                cs.Write(bytes, 0, bytes.Length);
                // FlushFinalBlock writes the padded last block; reading ms before this would lose
                // the tail of the data.
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        static byte[] ResizeBytesArray(byte[] bytes, int newSize) {
            var newBytes = new byte[newSize];

            // A shorter key is padded with zeros: a 5-byte key gives its 5 bytes followed by three
            // zero bytes.
            if (bytes.Length <= newSize) {
                for (int i = 0; i < bytes.Length; i++) {
                    newBytes[i] = bytes[i];
                }
            } else {
                // A longer key is folded in with XOR, cycling through the output. With size 8, a
                // 10-byte key XORs byte 8 into slot 0 and byte 9 into slot 1.
                int j = 0;
                for (int i = 0; i < bytes.Length; i++) {
                    newBytes[j++] ^= bytes[i];
                    if (j >= newBytes.Length) {
                        j = 0;
                    }
                }
            }
            return newBytes;
        }
    }
}
