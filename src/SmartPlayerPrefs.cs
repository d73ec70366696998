/*
 * Wraps PlayerPrefs so that, in crypto mode, both the key name and the value are stored as Base64
 * AES ciphertext. The AES key is derived once from a fixed secret by SHA-256. Because the IV is
 * fixed too, the same name always maps to the same stored key, which is how HasKey and the getters
 * find what the setters wrote. The mode is only a flag, so data written in one mode is not found
 * under the other. A stored value that fails to decrypt reads as the caller's default.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs whose keys and values are stored encrypted once Init(true) has run; before that, or
/// after Init(false), it is plain PlayerPrefs. Integers are stored as encrypted strings.
/// </summary>
public static class SmartPlayerPrefs
{
    // The app's fixed secret: the same input always encrypts to the same text.
    const string APP_SECRET = "dodge.smartplayerprefs.v1";

    static bool m_useCrypto = false;
    static byte[] m_key;
    static byte[] m_iv;

    public static void Init(bool _useCrypto)
    {
        m_useCrypto = _useCrypto;
        // The key is made only once; later Init calls only switch the mode.
        if (m_key == null)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(APP_SECRET));
                m_key = hash;
                // The 32-byte hash is used as an AES-256 key, and the IV is the first 16 bytes of
                // the hash of that hash, one AES block.
                m_iv = new byte[16];
                Array.Copy(sha.ComputeHash(hash), m_iv, 16);
            }
        }
    }

    /// <summary>
    /// Deterministic encryption of _str (AES with the app key), as Base64.
    /// </summary>
    public static string Crypto(string _str)
    {
        // Crypto may be called before Init; the key is then derived without changing the current
        // mode.
        if (m_key == null)
            Init(m_useCrypto);

        byte[] plain = Encoding.UTF8.GetBytes(_str ?? string.Empty);
        using (Aes aes = Aes.Create())
        {
            aes.Key = m_key;
            aes.IV = m_iv;
            using (ICryptoTransform enc = aes.CreateEncryptor())
            {
                byte[] cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(cipher);
            }
        }
    }

    // Null when _str is not a value this class encrypted.
    static string Decrypt(string _str)
    {
        try
        {
            byte[] cipher = Convert.FromBase64String(_str);
            using (Aes aes = Aes.Create())
            {
                // This is only reached in crypto mode, which only Init sets, so the key already
                // exists.
                aes.Key = m_key;
                aes.IV = m_iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] plain = dec.TransformFinalBlock(cipher, 0, cipher.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
        catch (Exception)
        {
            // Text that is not Base64, or that does not decrypt with valid padding, ends up here.
            return null;
        }
    }

    static string StoreKey(string _key)
    {
        // Encrypting the name gives the same stored key each time, so SetString and GetString with
        // the same name meet at one PlayerPrefs entry.
        return m_useCrypto ? Crypto(_key) : _key;
    }

    public static bool HasKey(string _key)
    {
        return PlayerPrefs.HasKey(StoreKey(_key));
    }

    public static void SetString(string _key, string _value)
    {
        if (m_useCrypto)
            PlayerPrefs.SetString(StoreKey(_key), Crypto(_value));
        else
            PlayerPrefs.SetString(_key, _value);
    }

    public static string GetString(string _key)
    {
        return GetString(_key, string.Empty);
    }

    public static string GetString(string _key, string _default)
    {
        string key = StoreKey(_key);
        // This check lets a null default come back unchanged; GetInt relies on that to spot a
        // missing entry.
        if (!PlayerPrefs.HasKey(key))
            return _default;

        string value = PlayerPrefs.GetString(key, _default);
        if (!m_useCrypto)
            return value;

        // A stored value that is not this class's ciphertext, for example one written before
        // crypto was on, gives the default.
        string plain = Decrypt(value);
        return plain ?? _default;
    }

    public static void SetInt(string _key, int _value)
    {
        // In crypto mode an int is saved as its decimal text, so 42 is stored as the encrypted
        // string of "42", and PlayerPrefs.GetInt cannot read it back.
        if (m_useCrypto)
            SetString(_key, _value.ToString());
        else
            PlayerPrefs.SetInt(_key, _value);
    }

    public static int GetInt(string _key)
    {
        return GetInt(_key, 0);
    }

    public static int GetInt(string _key, int _default)
    {
        if (!m_useCrypto)
            return PlayerPrefs.GetInt(_key, _default);

        int value;
        // A missing or undecryptable entry gives null here, and int.TryParse(null) fails, so the
        // default is returned.
        if (int.TryParse(GetString(_key, null), out value))
            return value;
        return _default;
    }
}
