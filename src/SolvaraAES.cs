/*
 * Encrypts strings with AES-CBC into Base64 and decrypts them back; both directions need the same
 * vector, and one key serves every call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// The server protocol and the PlayerPrefs backups; the iv is a 16-character string sent with the data.
public class SolvaraAES
{
    public static string EncryptionKey = "BattleLocalKey-0123456789abcdefg";
    public static string DefaultVector = "LocalVector01234";

    const string VECTOR_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    static SolvaraAES _instance;

    public static SolvaraAES Instance
    {
        get
        {
            if (_instance == null)
                _instance = new SolvaraAES();
            return _instance;
        }
    }

    public string GenerateEncryptionVectorString()
    {
        var chars = new char[16];
        for (int i = 0; i < chars.Length; i++)
            chars[i] = VECTOR_CHARS[RandomNumberGenerator.GetInt32(VECTOR_CHARS.Length)];
        return new string(chars);
    }

    // Without an iv the build's default vector is used (the device-side backups).
    public string Encrypt(string text, string iv = null)
    {
        using (var aes = CreateAes())
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Vector(iv)));
    }

    public string Decrypt(string text, string iv = null)
    {
        using (var aes = CreateAes())
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), Vector(iv)));
    }

    static Aes CreateAes()
    {
        var aes = Aes.Create();
        // The key is the UTF-8 bytes of EncryptionKey, which must come to 16, 24 or 32 bytes, or
        // setting Key throws.
        aes.Key = Encoding.UTF8.GetBytes(EncryptionKey);
        return aes;
    }

    static byte[] Vector(string iv)
    {
        // The vector string must encode to exactly 16 bytes, the AES block size.
        return Encoding.UTF8.GetBytes(iv ?? DefaultVector);
    }
}
