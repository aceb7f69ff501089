using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// A simple AEAD (Authenticated Encryption with Associated Data) library.
/// Uses AES in CBC mode, with HMAC-SHA256 for message authentication.
/// The Decrypt methods provide symmetric decryption
/// based on a shared secret key.
/// </summary>
internal static class PayloadCodec
{
    internal static readonly System.Security.Cryptography.RandomNumberGenerator RandomGenerator = System.Security.Cryptography.RandomNumberGenerator.Create();

    internal static readonly int BlockSizeBits = 128;
    internal static readonly int KeySizeBits = 256;
    internal static readonly int SaltSizeBits = 64;
    internal static readonly int Pbkdf2Iterations = 10000;
    internal static readonly int MinPasswordLength = 12;

    internal static byte[] GenerateRandomBytes()
    {
        var key = new byte[KeySizeBits / 8];
        RandomGenerator.GetBytes(key);
        return key;
    }

    /// <summary>
    /// Simple Authentication (HMAC) and then Decryption (AES) for a Base64 message.
    /// </summary>
    /// <param name="encryptedMessage"> The encrypted message.</param>
    /// <param name="cryptKey">The crypt key.</param>
    /// <param name="authKey"> The auth key.</param>
    /// <param name="nonSecretPayloadLength">Length of the non secret payload.</param>
    /// <returns></returns>
    internal static string DecryptTextWithKeys(string encryptedMessage, byte[] cryptKey, byte[] authKey,
        int nonSecretPayloadLength = 0)
    {
        if (string.IsNullOrWhiteSpace(encryptedMessage))
        {
            throw new ArgumentException("Encrypted Message Required!", nameof(encryptedMessage));
        }

        var cipherText = DecryptBytesWithKeys(Convert.FromBase64String(encryptedMessage), cryptKey, authKey, nonSecretPayloadLength);
        return cipherText == null ? null : Encoding.UTF8.GetString(cipherText);            
    }

    /// <summary>
    /// Simple Authentication (HMAC) and then Decryption (AES) for a UTF8 Message.
    /// </summary>
    /// <param name="encryptedMessage">The encrypted message.</param>
    /// <param name="password">The password.</param>
    /// <param name="nonSecretPayloadLength">The non secret payload length.</param>
    /// <returns>
    /// Decrypted Message
    /// </returns>
    internal static string DecryptTextWithPassword(string encryptedMessage, string password, int nonSecretPayloadLength = 0)
    {
        if (string.IsNullOrWhiteSpace(encryptedMessage))
        {
            throw new ArgumentException("Encrypted Message Required!", nameof(encryptedMessage));
        }

        var cipherText = DecryptBytesWithPassword(Convert.FromBase64String(encryptedMessage), password, nonSecretPayloadLength);
        return cipherText == null ? null : Encoding.UTF8.GetString(cipherText);             
    }

    /// <summary>
    /// Simple Authentication (HMAC) and then Descryption (AES).
    /// </summary>
    /// <param name="encryptedMessage">The encrypted message.</param>
    /// <param name="cryptKey">The crypt key.</param>
    /// <param name="authKey">The auth key.</param>
    /// <param name="nonSecretPayloadLength">Length of the non secret payload.</param>
    /// <returns>Decrypted Message</returns>
#pragma warning restore 1572, 1573
    internal static byte[] DecryptBytesWithKeys(byte[] encryptedMessage, byte[] cryptKey, byte[] authKey,
        int nonSecretPayloadLength = 0)
    {
        try
        {
            //User Error Checks
            if (cryptKey == null || cryptKey.Length != KeySizeBits / 8)
            {
                throw new ArgumentException($"Key needs to be {KeySizeBits} bit!", nameof(cryptKey));
            }

            if (authKey == null || authKey.Length != KeySizeBits / 8)
            {
                throw new ArgumentException($"Key needs to be {KeySizeBits} bit!", nameof(authKey));
            }

            if (encryptedMessage == null || encryptedMessage.Length == 0)
            {
                throw new ArgumentException("Encrypted Message Required!", nameof(encryptedMessage));
            }

            using (var hmac = new HMACSHA256(authKey))
            {

                var sentTag = new byte[hmac.HashSize / 8];
                //Calculate Tag
                var calcTag = hmac.ComputeHash(encryptedMessage, 0, encryptedMessage.Length - sentTag.Length);
                var ivLength = BlockSizeBits / 8;

                //if message length is to small just return null
                if (encryptedMessage.Length < sentTag.Length + nonSecretPayloadLength + ivLength)
                {
                    return null;
                }

                //Grab Sent Tag
                Array.Copy(encryptedMessage, encryptedMessage.Length - sentTag.Length, sentTag, 0, sentTag.Length);

                //Compare Tag
                var compare = 0;
                for (var i = 0; i < sentTag.Length; i++)
                {
                    compare |= sentTag[i] ^ calcTag[i];
                }

                if (compare != 0)
                {
                    return null;
                }

                using (var aes = Aes.Create())
                {
                    aes.KeySize = KeySizeBits;
                    aes.BlockSize = BlockSizeBits;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;


                    // Grab IV from message
                    var iv = new byte[ivLength];
                    Array.Copy(encryptedMessage, nonSecretPayloadLength, iv, 0, iv.Length);

                    using (var decrypter = aes.CreateDecryptor(cryptKey, iv))
                    {
                        using (var plainTextStream = new MemoryStream())
                        {
                            using (var decrypterStream = new CryptoStream(plainTextStream, decrypter, CryptoStreamMode.Write))
                            {
                                using (var binaryWriter = new BinaryWriter(decrypterStream))
                                {
                                    binaryWriter.Write(encryptedMessage,
                                        nonSecretPayloadLength + iv.Length,
                                        encryptedMessage.Length - nonSecretPayloadLength - iv.Length - calcTag.Length);
                                }
                            }
                            return plainTextStream.ToArray();
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            return null;
        }
    }

    /// <summary>
    /// Simple Authentication (HMAC) and then Descryption (AES).
    /// </summary>
    /// <param name="encryptedMessage">The encrypted message.</param>
    /// <param name="password">The password.</param>
    /// <param name="nonSecretPayloadLength">Length of the non secret payload.</param>
    /// <returns>
    /// Decrypted Message
    /// </returns>
        
    internal static byte[] DecryptBytesWithPassword(byte[] encryptedMessage, string password,
        int nonSecretPayloadLength = 0)
    {
        //User Error Checks
        if (string.IsNullOrWhiteSpace(password) || password.Length < MinPasswordLength)
        {
            throw new ArgumentException($"Must have a password of at least {MinPasswordLength} characters!", nameof(password));
        }

        if (encryptedMessage == null || encryptedMessage.Length == 0)
        {
            throw new ArgumentException("Encrypted Message Required!", nameof(encryptedMessage));
        }
        var cryptSalt = new byte[SaltSizeBits / 8];
        var authSalt = new byte[SaltSizeBits / 8];

        //Grab Salt from Non-Secret Payload
        Array.Copy(encryptedMessage, nonSecretPayloadLength, cryptSalt, 0, cryptSalt.Length);
        Array.Copy(encryptedMessage, nonSecretPayloadLength + cryptSalt.Length, authSalt, 0, authSalt.Length);

        byte[] cryptKey;
        byte[] authKey;
        //Generate crypt key
        using (var generator = new Rfc2898DeriveBytes(password, cryptSalt, Pbkdf2Iterations, HashAlgorithmName.SHA1))
        {
            cryptKey = generator.GetBytes(KeySizeBits / 8);
        }
        //Generate auth key
        using (var generator = new Rfc2898DeriveBytes(password, authSalt, Pbkdf2Iterations, HashAlgorithmName.SHA1))
        {
            authKey = generator.GetBytes(KeySizeBits / 8);
        }

        return DecryptBytesWithKeys(encryptedMessage, cryptKey, authKey, cryptSalt.Length + authSalt.Length + nonSecretPayloadLength);
    }
}
