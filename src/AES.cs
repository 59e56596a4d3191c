using System;
using System.Security.Cryptography;

/// <summary>
/// The battle plate's frame cipher: a frame is 16 bytes written as 32 hex characters, encrypted
/// with AES-128 in ECB mode under the plate's key.
/// </summary>
public static class AES
{
    private static readonly byte[] key = Convert.FromHexString("3A7F1C9E5B2D8064A1F3C7E9B5D20864");

    public static string BleEncrypt(string hex)
    {
        return Convert.ToHexString(Cipher().EncryptEcb(Convert.FromHexString(hex), PaddingMode.None));
    }

    public static string BleDecrypt(string hex)
    {
        return Convert.ToHexString(Cipher().DecryptEcb(Convert.FromHexString(hex), PaddingMode.None));
    }

    private static Aes Cipher()
    {
        Aes aes = Aes.Create();
        aes.Key = key;
        return aes;
    }
}
