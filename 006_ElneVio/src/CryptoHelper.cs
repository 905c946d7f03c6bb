/*
 * Encrypts and decrypts with TripleDES in ECB mode with PKCS7 padding, using one static key read
 * from a resource string. It offers a raw byte entry point and Base64 string entry points. It also
 * builds a tag from an MD5 hash of a text: the hash is formatted, XORed with a looked-up key, cut
 * and turned into character codes. The string-returning methods catch every exception and return
 * its message in place of a result, so a failure looks like ordinary string output to the caller.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

internal sealed class CryptoHelper
{
    /// <summary>
    /// The key is the UTF-8 bytes of a looked-up string, read once when the class is first used.
    /// The byte length decides whether TripleDES accepts it as a key.
    /// </summary>
    private static readonly byte[] Key = Encoding.UTF8.GetBytes(ResourceStrings.Lookup(-1508967408));

    private static string ToCharCodes(string text)
    {
        char[] characters = text.ToCharArray();
        StringBuilder stringBuilder = new StringBuilder();
        foreach (char c in characters)
        {
            // Each character is appended as its 16-bit code, formatted with a looked-up format
            // string, so the output is longer than the input.
            stringBuilder.Append(((short)c).ToString(ResourceStrings.Lookup(-1508967369)));
        }
        return stringBuilder.ToString();
    }

    internal static string ComputeMd5Tag(string text)
    {
        string result;
        try
        {
            MD5 md = MD5.Create();
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            byte[] hash = md.ComputeHash(bytes);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                stringBuilder.Append(hash[i].ToString(ResourceStrings.Lookup(-1508967361)));
            }
            // The formatted hash is XORed with a looked-up key, and 15 characters starting at
            // index 5 are kept. If the formatted text is shorter than 20 characters, Substring
            // throws and the catch below returns the exception message instead.
            result = CryptoHelper.ToCharCodes(XorWithKey(stringBuilder.ToString(), ResourceStrings.Lookup(-1508967392)).Substring(5, 15));
        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        return result;
    }

    private static string XorWithKey(string text, string key)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // The key repeats cyclically; for example, with a 3-character key, position 4 uses
            // key[1]. An empty key makes the modulo throw.
            int keyIndex = i % key.Length;
            uint keyChar = (uint)key[keyIndex];
            // XOR is its own inverse, so applying this twice with the same key restores the
            // original text.
            char value = (char)(c ^ keyChar);
            stringBuilder.Append(value);
        }
        return stringBuilder.ToString();
    }

    public static byte[] DecryptBytes(byte[] data)
    {
        TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
        tripleDESCryptoServiceProvider.Key = CryptoHelper.Key;
        tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
        tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
        // Unlike DecryptBase64, this method has no catch, so bad padding or a wrong key propagates
        // as an exception to the caller.
        byte[] result = tripleDESCryptoServiceProvider.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
        tripleDESCryptoServiceProvider.Clear();
        return result;
    }

    public static string EncryptToBase64(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
        tripleDESCryptoServiceProvider.Key = CryptoHelper.Key;
        tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
        tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
        byte[] encrypted = tripleDESCryptoServiceProvider.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
        tripleDESCryptoServiceProvider.Clear();
        // Base64 lets the ciphertext travel as text; DecryptBase64 reverses both the encoding and
        // the encryption.
        return Convert.ToBase64String(encrypted, 0, encrypted.Length);
    }

    public static string DecryptBase64(string encoded)
    {
        string result;
        try
        {
            // Malformed Base64, bad padding and invalid UTF-8 handling all end in the catch below,
            // which returns the exception message as if it were the decrypted text.
            byte[] data = Convert.FromBase64String(encoded);
            TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
            tripleDESCryptoServiceProvider.Key = CryptoHelper.Key;
            tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
            tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
            byte[] bytes = tripleDESCryptoServiceProvider.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
            tripleDESCryptoServiceProvider.Clear();
            result = Encoding.UTF8.GetString(bytes);
        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
        return result;
    }
}
