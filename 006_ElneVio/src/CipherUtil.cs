/*
 * Encrypts and decrypts byte arrays with AES in CBC mode, and checks a password against the owner
 * or user validation string of an encrypted PDF. The random-IV encryptors put a fresh IV in front
 * of the plaintext before encrypting it. The IV-prefix decryptors use the first 16 input bytes as
 * the chaining value, so DecryptAes with the matching key size returns the encryptors' original
 * input. VerifyToken drives the password check: DeriveKey hashes the password, BytesMatch compares
 * the result, and DecryptRaw unwraps first the file key and then the permission block. Each
 * DeriveKey round calls EncryptRaw and ComputeModulo3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Security.
    Cryptography.X509Certificates;

/// <summary>
/// Holds only static helpers; an instance carries no state of its own.
/// </summary>
internal sealed class CipherUtil
{
    public CipherUtil() { }

    public static Random Rng = new Random();

    // default salt-value
    public static readonly Byte[] FallbackKey = new Byte[] {
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
    };

    /// <summary>
    /// Encrypt data with AES-CBC
    /// A random IV will be generated and used for AES-CBC.
    /// </summary>
    /// <param name="data">binary data</param>
    /// <param name="key">Key (16 byte length)</param>
    /// <returns>encrypted data</returns>
    public static byte[] EncryptAes128(byte[] data, byte[] key)
    {
        // The output is the CBC encryption of a random block followed by data, with the provider's
        // default PKCS7 padding, and neither random value is written in clear. For 20 data bytes,
        // the 36-byte buffer pads to 48 output bytes. DecryptAes can still read it, because under
        // CBC the first ciphertext block serves as the chaining value for the second.
        byte[] result = null;
        byte[] iv = new byte[16];
        byte[] buffer = new byte[iv.Length + data.Length];

        using (MemoryStream output = new MemoryStream())
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.KeySize = 128;
                aes.BlockSize = 128;
                aes.Key = key;
                // GenerateIV fills aes.IV with random bytes, so two calls on the same data and key
                // give different output.
                aes.GenerateIV();
                iv = aes.IV;
                aes.Mode = CipherMode.CBC;

                // the random IV is put in front of the data before it is encrypted
                Array.Copy(iv, 0, buffer, 0, iv.Length);
                // buffer now holds the 16 IV bytes and then data, 16 + data.Length bytes in all.
                Array.Copy(data, 0, buffer, iv.Length, data.Length);
                // a second random IV chains the encryption, so the first block is not the encryption of zero
                aes.GenerateIV();

                // start encryption
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(buffer, 0, buffer.Length);
                    // Closing the CryptoStream writes the final padded block into output; reading
                    // output before this would miss that block. ToArray still works after the
                    // MemoryStream has been closed along with it.
                    crypto.Close();
                }

                result = output.ToArray();
            }
        }

        return result;
    }

    /// <summary>
    /// Encrypt data with AES-CBC
    /// </summary>
    /// <param name="data">binary data</param>
    /// <param name="key">Key (16, 24 or 32 byte length)</param>
    /// <param name="iv">IV (16 byte length)</param>
    /// <returns>encrypted data</returns>
    public static byte[] EncryptRaw(byte[] data, byte[] key, byte[] iv)
    {
        // Padding is None, so data length must be a multiple of 16 and the output has the same
        // length as data, which DeriveKey relies on. The key size follows the key: 16 bytes gives
        // AES-128 and 32 bytes gives AES-256.
        byte[] result = null;

        using (MemoryStream output = new MemoryStream())
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.KeySize = key.Length * 8;
                aes.BlockSize = 128;
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.None;

                // start encryption
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                    crypto.Close();
                }

                result = output.ToArray();
            }
        }

        return result;
    }

    /// <summary>
    /// Encrypt data with AES-CBC-256
    /// A random IV will be generated and used for AES-CBC.
    /// </summary>
    /// <param name="data">binary data</param>
    /// <param name="key">Key (32 byte length)</param>
    /// <returns>encrypted data</returns>
    public static byte[] EncryptAes256(byte[] data, byte[] key)
    {
        // Same layout and IV handling as EncryptAes128, but with a 256-bit key, so key must be 32
        // bytes.
        byte[] result = null;
        byte[] iv = new byte[16];
        byte[] buffer = new byte[iv.Length + data.Length];

        using (MemoryStream output = new MemoryStream())
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Key = key;
                aes.GenerateIV();
                iv = aes.IV;
                aes.Mode = CipherMode.CBC;

                // the random IV is put in front of the data before it is encrypted
                Array.Copy(iv, 0, buffer, 0, iv.Length);
                Array.Copy(data, 0, buffer, iv.Length, data.Length);
                // a second random IV chains the encryption, so the first block is not the encryption of zero
                aes.GenerateIV();

                // start encryption
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(buffer, 0, buffer.Length);
                    crypto.Close();
                }

                result = output.ToArray();
            }
        }

        return result;
    }

    /// <summary>
    /// decrypt data with AES-CBC
    /// the first 16 bytes are expected to be the IV.
    /// </summary>
    /// <param name="data">encrypted data</param>
    /// <param name="key">Key</param>
    /// <param name="keySize">key size in bits</param>
    /// <returns>decrypted data</returns>
    public static byte[] DecryptAes(byte[] data, byte[] key, int keySize)
    {
        // Uses the first 16 bytes of data as the IV and decrypts the rest, removing the default
        // PKCS7 padding. data must hold 16 bytes plus a whole number of blocks. For output of
        // EncryptAes128 or EncryptAes256, the first block is the encrypted IV, so decrypting from
        // the second block gives back exactly the original data.
        byte[] result = null;
        using (MemoryStream output = new MemoryStream())
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                /*
					    * Use the first 16 bytes for the IV.
					    * The remaining bytes are used for data.
					    */
                aes.KeySize = keySize;
                aes.BlockSize = 128;
                aes.Key = key;

                byte[] iv = new byte[16];
                // Array.Copy throws when data is shorter than 16 bytes.
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                byte[] cipherText = new byte[data.Length - aes.IV.Length];
                Array.Copy(data, 0, aes.IV, 0, aes.IV.Length);
                Array.Copy(data, 16, cipherText, 0, cipherText.Length);
                aes.Mode = CipherMode.CBC;

                // start decryption
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(cipherText, 0, cipherText.Length);
                    // Close decrypts the final block and strips its padding; a wrong key or
                    // damaged input usually shows up here as a CryptographicException about
                    // invalid padding.
                    crypto.Close();
                }
                result = output.ToArray();
            }
        }
        return result;
    }

    /// <summary>
    /// decrypt data with AES-CBC
    /// the first 16 bytes are expected to be the IV.
    /// </summary>
    /// <param name="data">encrypted data</param>
    /// <param name="key">Key (32 byte length)</param>
    /// <returns>decrypted data</returns>
    public static byte[] DecryptAes256(byte[] data, byte[] key)
    {
        // Same as DecryptAes with keySize fixed at 256, so key must be 32 bytes.
        byte[] result = null;
        using (MemoryStream output = new MemoryStream())
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                /*
					    * Use the first 16 bytes for the IV.
					    * The remaining bytes are used for data.
					    */
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Key = key;

                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                byte[] cipherText = new byte[data.Length - aes.IV.Length];
                Array.Copy(data, 0, aes.IV, 0, aes.IV.Length);
                Array.Copy(data, 16, cipherText, 0, cipherText.Length);
                aes.Mode = CipherMode.CBC;

                // start decryption
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(cipherText, 0, cipherText.Length);
                    crypto.Close();
                }
                result = output.ToArray();
            }
        }
        return result;
    }

    /// <summary>
    /// decrypt data with AES-CBC
    /// </summary>
    /// <param name="data">encrypted data</param>
    /// <param name="key">Key (16, 24 or 32 byte length)</param>
    /// <param name="iv">IV (16 byte length)</param>
    /// <returns>decrypted data</returns>
    public static byte[] DecryptRaw(byte[] data, byte[] key, byte[] iv)
    {
        // Decrypts data in one TransformFinalBlock call. The last Padding assignment is the one in
        // effect, so nothing is stripped: data must be whole 16-byte blocks and the result has the
        // same length. VerifyToken uses this to unwrap the 32-byte file key and the 16-byte
        // permission block.
        byte[] result = null;
        using (MemoryStream output = new MemoryStream())
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.KeySize = key.Length * 8;
                aes.BlockSize = 128;
                aes.Key = key;
                aes.IV = iv;
                aes.Padding = PaddingMode.PKCS7;
                aes.Padding = PaddingMode.None;
                aes.Mode = CipherMode.CBC;

                result = aes.CreateDecryptor(aes.Key, aes.IV).TransformFinalBlock(data, 0, data.Length);
            }
        }
        return result;
    }

    /// <summary>
    /// decrypt data with AES-CBC block by block
    /// the first 16 bytes are expected to be the IV.
    /// </summary>
    /// <param name="data">encrypted data</param>
    /// <param name="key">Key (16, 24 or 32 byte length)</param>
    /// <returns>decrypted data</returns>
    public static byte[] DecryptCbcChain(byte[] data, byte[] key)
    {
        // Uses the first 16 bytes as the IV and decrypts each later 16-byte block in order through
        // one decryptor, so the CBC chain carries over from call to call. data must be 16 plus a
        // multiple of 16 bytes. With exactly 16 bytes the loop never runs and the result is empty.
        byte[] result = null;
        //Use the first 16 bytes for the IV.

        byte[] iv = new byte[16];
        Array.Copy(data, 0, iv, 0, 16);
        List<byte> plain = new List<byte>();
        byte[] block = new byte[16];
        using (MemoryStream output = new MemoryStream())
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.KeySize = key.Length * 8;
                aes.BlockSize = 128;
                aes.Key = key;
                aes.IV = iv;
                aes.Padding = PaddingMode.PKCS7;
                aes.Padding = PaddingMode.None;
                aes.Mode = CipherMode.CBC;
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                for (int offset = 16; offset < data.Length; offset += 16)
                {
                    Array.Copy(data, offset, block, 0, 16);
                    byte[] decrypted = new byte[16];
                    // The last block is treated as padded: its final byte says how many trailing
                    // bytes to drop. A final byte of 4 keeps 12 bytes and 16 keeps none. If that
                    // byte is over 16, the whole last block is left out.
                    if (offset == data.Length - 16)
                    {
                        decrypted = decryptor.TransformFinalBlock(block, 0, 16);
                        if (decrypted[15] <= 16)
                        {
                            for (int index = 0; index < 16 - decrypted[15]; index++)
                            {
                                plain.Add(decrypted[index]);
                            }
                        }
                    }
                    else
                    {
                        // Middle blocks go through TransformBlock, so the decryptor keeps the
                        // chaining state it needs for the next block.
                        decryptor.TransformBlock(block, 0, 16, decrypted, 0);
                        foreach (byte value in decrypted)
                        {
                            plain.Add(value);
                        }
                    }
                }
                result = plain.ToArray();
            }
        }
        return result;
    }

    /// <summary>
    /// Reads four bytes from offset as a big-endian unsigned value, so bytes 01 02 03 04 give
    /// 0x01020304.
    /// </summary>
    private static UInt32 ReadUInt32BigEndian(byte[] bytes, int offset)
    {
        return (UInt32)(
          (UInt32)bytes[offset + 0] << 24 |
          (UInt32)bytes[offset + 1] << 16 |
          (UInt32)bytes[offset + 2] << 8 |
          (UInt32)bytes[offset + 3]);
    }

    /// <summary>
    /// Reads bytes 0 to 3 as little-endian, so bytes 01 02 03 04 give 0x04030201. VerifyToken
    /// applies it to the decrypted permission block.
    /// </summary>
    private static UInt32 ReadUInt32LittleEndian(byte[] bytes)
    {
        return (UInt32)(
          (UInt32)bytes[3] << 24 |
          (UInt32)bytes[2] << 16 |
          (UInt32)bytes[1] << 8 |
          (UInt32)bytes[0]);
    }

    /// <summary>
    /// Returns the first 16 bytes, read as one big-endian 128-bit number, modulo 3. Reducing after
    /// every 32-bit word keeps value below 3 before each shift, so the shifted value stays under
    /// 2^34 and cannot overflow. Its low 32 bits are zero after the shift, so OR-ing in the word
    /// equals adding it. For words 0, 0, 0, 5 the result is 2.
    /// </summary>
    public static int ComputeModulo3(byte[] bytes)
    {
        UInt64 value = 0;

        for (int index = 0; index < 4; index++)
        {
            UInt32 word = ReadUInt32BigEndian(bytes, 4 * index);
            value <<= 32;
            value |= word;
            value %= 3;
        }

        return (int)value;
    }
    /// <returns>32byte hash value</returns>
    public static byte[] DeriveKey(String password, byte[] salt, byte[] userKey)
    {
        // Hashes a password in rounds. It starts with SHA-256 over the ASCII password, 8 salt
        // bytes and, when userKey is given, 48 userKey bytes, then repeats AES-128-CBC and a SHA-2
        // hash until the stop rule holds. It returns the first 32 bytes of the final K. Only
        // salt[0..7] is read, userKey needs at least 48 bytes, and non-ASCII characters are
        // encoded as '?'.
        byte[] hashK = null;
        byte[] result = new byte[32];
        //default length of hash value is 32 byte

        //form K value according to following algorithm
        byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(password);
        SHA256 sha = SHA256.Create();
        sha.TransformBlock(passwordBytes, 0, passwordBytes.Length, passwordBytes, 0);
        if (userKey == null)
        {
            sha.TransformFinalBlock(salt, 0, 8);
        }
        else
        {
            sha.TransformBlock(salt, 0, 8, salt, 0);
            sha.TransformFinalBlock(userKey, 0, 48);
        }
        // Hash only becomes available after TransformFinalBlock, so the last piece of input always
        // goes through that call.
        byte[] initialHash = sha.Hash;
        hashK = new byte[initialHash.Length];

        int encryptedLength, round;
        int hashLength;
        byte[] encrypted;

        byte[] aesKey = new byte[16];
        byte[] aesIv = new byte[16];
        // K starts as the initial hash: its first 16 bytes become the AES key and the next 16 the
        // IV for the first round.
        Array.Copy(initialHash, hashK, initialHash.Length);
        Array.Copy(initialHash, 0, aesKey, 0, 16);
        Array.Copy(initialHash, 16, aesIv, 0, 16);

        round = 0;
        hashLength = 32;
        encryptedLength = 0;
        encrypted = new byte[encryptedLength];
        // At least 64 rounds run. After that, the loop goes on while round is below the last byte
        // of the newest E plus 32; if E ends in 40 after round 64, a 65th round runs and the test
        // repeats with each new E. The right-hand test is only reached once round is 64, so the
        // empty starting array is never indexed.
        while (round < 64 || round < (encrypted[encryptedLength - 1] + 32))
        {
            //form byte sequence [password + K + user key] * 64
            //48: user key length
            int partLength = password.Length + hashLength;
            if (userKey != null) partLength += 48;
            int totalLength = partLength * 64;
            encryptedLength = totalLength;
            encrypted = new byte[encryptedLength];
            byte[] sequence = new byte[encryptedLength];
            //form K1
            for (int repeat = 0; repeat < 64; repeat++)
            {
                Array.Copy(passwordBytes, 0, sequence, repeat * partLength, passwordBytes.Length);
                Array.Copy(hashK, 0, sequence, repeat * partLength + passwordBytes.Length, hashK.Length);
                if (userKey != null) Array.Copy(userKey, 0, sequence, repeat * partLength + passwordBytes.Length + hashK.Length, 48);
            }
            //form E
            encrypted = CipherUtil.EncryptRaw(sequence, aesKey, aesIv);
            //determine the next hash function
            int hashKind = 0;
            // The first 16 bytes of E modulo 3 choose the next hash: 0 gives SHA-256, 1 SHA-384
            // and 2 SHA-512. hashLength records that K size for the next round's sequence.
            switch (CipherUtil.ComputeModulo3(encrypted))
            {
                case 0:
                    hashKind = 0;
                    hashLength = 32;
                    break;
                case 1:
                    hashKind = 1;
                    hashLength = 48;
                    break;
                default:
                    hashKind = 2;
                    hashLength = 64;
                    break;
            }
            //form the new K
            hashK = new byte[hashLength];
            if (hashKind == 0)
            {
                SHA256 sha256 = SHA256.Create();
                sha256.TransformFinalBlock(encrypted, 0, encryptedLength);
                hashK = sha256.Hash;
            }
            else
            {
                if (hashKind == 1)
                {
                    SHA384 sha384 = SHA384.Create();
                    sha384.TransformFinalBlock(encrypted, 0, encryptedLength);
                    hashK = sha384.Hash;
                }
                else
                {
                    if (hashKind == 2)
                    {
                        SHA512 sha512 = SHA512.Create();
                        sha512.TransformFinalBlock(encrypted, 0, encryptedLength);
                        hashK = sha512.Hash;
                    }
                }
            }
            // Every hash choice yields at least 32 bytes, so the next round's AES key and IV can
            // always be taken from K.
            Array.Copy(hashK, 0, aesKey, 0, 16);
            Array.Copy(hashK, 16, aesIv, 0, 16);
            round++;
        }
        // Only the first 32 bytes of the last K are returned, even when it came from SHA-384 or
        // SHA-512.
        Array.Copy(hashK, result, 32);

        return result;
    }

    /// <summary>
    /// Get the 32 byte password.
    /// if the given password is less than 32 byte, it is padded with the default salt to make 32 byte length
    /// </summary>
    /// <param name="password">given string</param>
    /// <returns>password with 32byte length</returns>
    public static byte[] PadKey(String password)
    {
        // A null password gives a copy of FallbackKey. Otherwise up to 32 encoded bytes come first
        // and the rest is filled from the start of FallbackKey: a 6-character password gives its 6
        // bytes followed by FallbackKey bytes 0 to 25. The copy length is the character count, so
        // the encoding must give at least one byte per character.
        byte[] result = new byte[32];
        if (password == null)
        {
            Array.Copy(FallbackKey, 0, result, 0, 32);
        }
        else
        {
            int length = password.Length;
            //get the first 32 char of the password
            Array.Copy(EncodingProvider.GetLatin1().GetBytes(password), 0, result, 0, Math.Min(length, 32));

            if (length < 32)
            {
                Array.Copy(FallbackKey, 0, result, length, 32 - length);
            }
        }
        return result;
    }

    public static bool BytesMatch(byte[] first, byte[] second, int count)
    {
        // A negative count compares all of first, so second must be at least as long. The loop
        // stops at the first byte that differs.
        int length = count > -1 ? count : first.Length;
        for (int index = 0; index < length; index++)
        {
            if (first[index] != second[index])
            {
                return false;
            }
        }
        return true;
    }

    public static byte[] CreateRandomBytes(int count)
    {
        byte[] result = new byte[count];
        // Fills result from the platform's cryptographic random generator; a count of zero gives
        // an empty array.
        using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
        {
            generator.GetBytes(result);
        }
        return result;
    }

    /// <summary>
    /// Returns true only when the password matches the chosen validation string and the file key
    /// and permission block decode consistently. fileKey is supplied by the caller with at least 32
    /// bytes and receives the decrypted file key; it is written before the permission checks, so it
    /// can be filled even when they fail. Both key strings need 48 bytes: a 32-byte hash, an 8-byte
    /// validation salt and an 8-byte key salt.
    /// </summary>
    public static bool VerifyToken(String password, byte[] ownerKey, byte[] userKey, bool checkOwner, byte[] fileKey, byte[] encryptedFileKey, byte[] encodedPermissions, UInt32 permissions, bool encryptMetadata)
    {
        if (ownerKey.Length < 48)
        {
            return false;	//key values length < 48 is invalide key
        }

        if (userKey.Length < 48)
        {
            return false;	//key values length < 48 is invalide key
        }

        // according to Algorithm 2.A: Retrieving the file encryption key 
        // from an Encrypt dictionary in Revions 5 and 6 in ISO 32000-2)

        byte[] decodedPermissions;
        byte[] salt, hash;

        // Compare the computed hash to the first 32 bytes
        // of the validation string. If it matches, the password is correct.
        byte[] validation = checkOwner ? ownerKey : userKey;
        unchecked
        {
            byte[] permissionBlock;
            // An owner check mixes the 48-byte user key into every hash; a user check hashes only
            // the password and the salt.
            byte[] extraKey = checkOwner ? userKey : null;
            // take the salt bytes that follow the 32 byte hash for the validation test
            salt = new byte[16];
            // Copies bytes 32 to 47, but DeriveKey reads only salt[0..7], so the validation salt
            // is bytes 32 to 39.
            Array.Copy(validation, 32, salt, 0, 16);
            hash = CipherUtil.DeriveKey(password, salt, extraKey);

            byte[] expected = new byte[32];
            Array.Copy(validation, 0, expected, 0, 32);
            if (!CipherUtil.BytesMatch(expected, hash, -1))
            {
                return false;
            }

            //form the intermediate hash with the key salt
            Array.Copy(validation, 40, salt, 0, 8);
            // Bytes 40 to 47 overwrite the first 8 salt bytes to form the key salt; the hash made
            // from it is the AES-256 key for unwrapping the file key.
            hash = CipherUtil.DeriveKey(password, salt, extraKey);

            //Take the encrypted 32-byte file key.
            //Using the intermediate hash as key and a zero IV (16-byte null string),
            //decrypt the file encryption key using AES-256 in CBC mode without padding.
            if (encryptedFileKey.Length < 32)
            {
                return false; //invalide owner encrypted key length < 32
            }

            byte[] aesKey = new byte[32];
            byte[] zeroIv = new byte[16];
            Array.Copy(hash, 0, aesKey, 0, 32);

            byte[] encryptedKey = new byte[32];
            Array.Copy(encryptedFileKey, 0, encryptedKey, 0, 32);
            // 32 bytes are two whole blocks with no padding, so decryptedKey is 32 bytes and also
            // serves as the AES-256 key for the permission block.
            byte[] decryptedKey = CipherUtil.DecryptRaw(encryptedKey, aesKey, zeroIv);
            Array.Copy(decryptedKey, 0, fileKey, 0, 32);

            if (encodedPermissions == null)
            {
                return false; //invalid encoded permissions key 
            }

            permissionBlock = new byte[16];
            Int32 length;
            // A shorter encoded block is copied to the front and the rest of the 16 bytes keep
            // their default; a longer one has only its first 16 bytes used.
            length = Math.Min(permissionBlock.Length, encodedPermissions.Length);
            Array.Copy(encodedPermissions, 0, permissionBlock, 0, length);
            decodedPermissions = CipherUtil.DecryptRaw(permissionBlock, decryptedKey, zeroIv);

            // data-bytes 0-3 hold the permissions
            // data-byte 8 holds the EncryptMetaData flag
            // data-bytes 9,10,11 must be 'a','d','b'

            if ((decodedPermissions[9] != 0x61) || (decodedPermissions[10] != 0x64) || (decodedPermissions[11] != 0x62)) //'a','d','b'
            {
                return false; //permissions does not valide
            }

            //permission values shall match with the value set in the P key of the Encrypt dictionary.	
            if (CipherUtil.ReadUInt32LittleEndian(decodedPermissions) != permissions)
            {
                // Bytes 0 to 3, read little-endian, must equal permissions exactly; both are
                // unsigned 32-bit values, so the high bits are compared too.
                return false;
            }

            //byte[8] that indicates the value of EncryptMetaData.
            //if T, then permission must set EncryptMetaData is true.
            if (((decodedPermissions[8] == 0x54) && (!encryptMetadata)) ||
                 ((decodedPermissions[8] == 0x46) && (encryptMetadata)))
            {
                // A byte 8 that is neither of the two tested values leaves the metadata flag
                // unchecked.
                return false; //not matched with EncryptMetaData
            }
        }

        return true;
    }
}
