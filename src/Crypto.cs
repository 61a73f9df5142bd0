/*
 * Converts strings to and from Base64 text using DES in ECB mode with PKCS7 padding. Both
 * directions build the same provider and key, so Decrypt only recovers text that Encrypt produced
 * with that key.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography; 
using System;
using System.IO;

public class Crypto : MonoBehaviour {

  public static string Decrypt(string encryptedString) {

    DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
    cryptoProvider.Mode = CipherMode.ECB;
    cryptoProvider.Padding = PaddingMode.PKCS7;
    cryptoProvider.Key = Encoding.ASCII.GetBytes( "CHANGEME" );

    // The input must be valid Base64, or Convert.FromBase64String throws FormatException; data
    // that does not decrypt to correct padding makes the read throw CryptographicException.
    using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(encryptedString))) {
      using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(),CryptoStreamMode.Read)) {
        using (StreamReader reader = new StreamReader(cryptoStream, Encoding.ASCII)) {
          return reader.ReadToEnd();
        }
      }
    }
  }

  public static string Encrypt(string decryptedString)
  {

    DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
    cryptoProvider.Mode = CipherMode.ECB;
    cryptoProvider.Padding = PaddingMode.PKCS7;
    cryptoProvider.Key = Encoding.ASCII.GetBytes( "CHANGEME" );
    using (MemoryStream memoryStream = new MemoryStream()) {
      using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(),CryptoStreamMode.Write)) {
        byte[] bytes = Encoding.Default.GetBytes(decryptedString);
        cryptoStream.Write(bytes, 0, bytes.Length);
        // FlushFinalBlock pads and writes the last block before ToArray is read, so the returned
        // Base64 holds the complete ciphertext.
        cryptoStream.FlushFinalBlock();
        return Convert.ToBase64String(memoryStream.ToArray());
      }
    }

  }

}
