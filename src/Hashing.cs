/*
 * Encrypts and decrypts short strings with Triple DES in ECB mode and PKCS7 padding, exchanging
 * them as Base64 text. Both directions build the key the same way, so text can be read back only
 * with the same Key and useHashing flag.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class Hashing
{
    private static string Key = "REPLACE_WITH_SECRET_KEY";

    public static string Decrypt(string cipherString, bool useHashing)
    {
        byte[] keyArray;
        byte[] toEncryptArray = Convert.FromBase64String(cipherString);

        if (useHashing)
        {
            MD5CryptoServiceProvider Md5 = new MD5CryptoServiceProvider();
            // MD5 of the key text gives 16 bytes, which Triple DES accepts as a two-part key;
            // without hashing, the raw UTF-8 bytes must already have a valid key length.
            keyArray = Md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(Key));

            Md5.Clear();
        }
        else
            keyArray = UTF8Encoding.UTF8.GetBytes(Key);

        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = tdes.CreateDecryptor();
        // Bad Base64 throws FormatException earlier, and a wrong key or damaged text usually
        // throws CryptographicException on the padding.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        tdes.Clear();
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    public static string Encrypt(string toEncrypt, bool useHashing)
    {

        byte[] keyArray;
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

        if (useHashing)
        {
            MD5CryptoServiceProvider Md5 = new MD5CryptoServiceProvider();
            keyArray = Md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(Key));

            Md5.Clear();
        }
        else
            keyArray = UTF8Encoding.UTF8.GetBytes(Key);

        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = tdes.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        tdes.Clear();
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);

    }
}
