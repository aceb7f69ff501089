/*
 * Decrypts Base64 AES-CBC text with a fixed key taken from ResourceStringTable, and checks a
 * string against a fixed list of twelve looked-up values. Neither method catches errors, so bad
 * Base64 or bad padding reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static class SkuFilter
{
    internal static string DecryptText(string a)
    {
        var cipherBytes = Convert.FromBase64String(a);
        // A fresh Aes is built on every call, and TransformFinalBlock removes the PKCS7 padding.
        var plainBytes = CreateAes().CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
        return System.Text.Encoding.UTF8.GetString(plainBytes);
    }

    internal static System.Security.Cryptography.Aes CreateAes()
    {
        // The looked-up string's UTF-8 bytes are cut or zero-padded to 16 bytes, and the same
        // array also serves as the IV.
        var key = new byte[16];
        var bytes = System.Text.Encoding.UTF8.GetBytes(ResourceStringTable.Lookup("", 57758));
        Array.Copy(bytes, key, Math.Min(key.Length, bytes.Length));
        var aesManaged = System.Security.Cryptography.Aes.Create();
        aesManaged.Mode = System.Security.Cryptography.CipherMode.CBC;
        aesManaged.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        aesManaged.KeySize = 128;
        aesManaged.Key = key;
        aesManaged.IV = key;
        return aesManaged;
    }

    internal static bool IsNotInBlockedList(string a)
    {
        // True only when a matches none of the entries; List.Contains compares exactly, so a
        // difference in case counts as no match.
        return !new List<string>
        {
            ResourceStringTable.Lookup("", 60942),
            ResourceStringTable.Lookup("", 63105),
            ResourceStringTable.Lookup("", 63222),
            ResourceStringTable.Lookup("", 60561),
            ResourceStringTable.Lookup("", 60967),
            ResourceStringTable.Lookup("", 61906),
            ResourceStringTable.Lookup("", 60846),
            ResourceStringTable.Lookup("", 57936),
            ResourceStringTable.Lookup("", 57899),
            ResourceStringTable.Lookup("", 62068),
            ResourceStringTable.Lookup("", 57404),
            ResourceStringTable.Lookup("", 59369)
        }.Contains(a);
    }
}
