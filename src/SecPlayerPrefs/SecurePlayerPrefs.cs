/*
 * Keeps values in PlayerPrefs encrypted: each key name is stored as a keyed hash and each value as
 * AES ciphertext, so the saved PlayerPrefs show neither in plain text. Every value is kept as
 * text; a key never set reads as 0, 0f, false or "".
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace SecPlayerPrefs
{
    public static class SecurePlayerPrefs
    {
        const string secret = "SecPlayerPrefs-7c1e94d2a5f0";
        /// <summary>
        /// SHA-256 turns the secret into 32 bytes. This one array is both the AES-256 key and the
        /// HMAC key for key names.
        /// </summary>
        static readonly byte[] secretBytes = SHA256.HashData(Encoding.UTF8.GetBytes(secret));
        /// <summary>
        /// A single Aes instance is built once and shared by every read and write.
        /// </summary>
        static readonly Aes aes = CreateAes();

        static Aes CreateAes()
        {
            Aes a = Aes.Create();
            a.Key = secretBytes;
            return a;
        }

        static string Hashed(string key)
        {
            // HMAC-SHA256 maps the same key to the same Base64 name every time, so lookups work,
            // but the name does not reveal the key.
            return Convert.ToBase64String(HMACSHA256.HashData(secretBytes, Encoding.UTF8.GetBytes(key)));
        }

        public static void SetString(string key, string value)
        {
            // A fresh random 16-byte IV is made on each write, so saving the same value twice
            // stores different text. The IV is stored in front of the ciphertext.
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), iv);
            byte[] stored = new byte[iv.Length + cipher.Length];
            iv.CopyTo(stored, 0);
            cipher.CopyTo(stored, iv.Length);
            PlayerPrefs.SetString(Hashed(key), Convert.ToBase64String(stored));
        }

        public static string GetString(string key)
        {
            string hashed = Hashed(key);
            // A key never set reads as "". GetInt and GetFloat then fall back to 0.
            if (!PlayerPrefs.HasKey(hashed)) return "";
            byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(hashed));
            // Bytes 0 to 15 are the IV and the rest is the ciphertext. Stored text that isn't
            // valid Base64, or that fails decryption, throws here.
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key)
        {
            int value;
            return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// The "R" round-trip format makes GetFloat read back the same float.
        /// </summary>
        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key)
        {
            float value;
            return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }

        /// <summary>
        /// Only a stored "1" reads as true. Any other value, or a missing key, gives false.
        /// </summary>
        public static bool GetBool(string key) { return GetInt(key) == 1; }

        /// <summary>
        /// HasKey and DeleteKey apply the same hash, so they only see keys written through this
        /// class.
        /// </summary>
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(Hashed(key)); }

        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Hashed(key)); }

        public static void Save() { PlayerPrefs.Save(); }
    }
}
