/*
 * Saves and loads the item list and the other game data as encrypted files under
 * persistentDataPath. Saving turns the data into JSON with JsonMapper, encrypts it with the nested
 * Crypt class and writes the Base64 result through a BinaryWriter. Loading reads that string back,
 * decrypts it with the same password and rebuilds the object. Each kind of data has its own file,
 * and each save replaces that file.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System;
using System.IO;
using System.Collections.Generic;

public class saveDataManager {
	
	public static void saveItemData(List<itemSaveData> gameData) {
		string jsonString = JsonMapper.ToJson(gameData);
		string cryptString = Crypt.Encrypt(jsonString,"YOUR_SAVE_PASSWORD");
		
		string path = Application.persistentDataPath + "/itemSaveData";
		FileStream fs = new FileStream(path, FileMode.Create ,FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(fs);
		// BinaryWriter stores the string with a length prefix, which ReadString in the load
		// methods relies on, so the file is not plain Base64 text.
		writer.Write(cryptString);
		writer.Close();
	}
	
	public static List<itemSaveData> loadItemData() {
		string path = Application.persistentDataPath + "/itemSaveData";
		using FileStream fs = new FileStream(path, FileMode.Open , FileAccess.Read);
		BinaryReader reader = new BinaryReader(fs);
		List<itemSaveData> saveDataList= new List<itemSaveData> ();
		if(reader != null){
			string encryptedString = reader.ReadString();
			string decryptedString = Crypt.Decrypt(encryptedString,"YOUR_SAVE_PASSWORD");
			saveDataList = JsonMapper.ToObject<List<itemSaveData>>(decryptedString);
			reader.Close();
		}
		return saveDataList;
	}

	public static void saveOtherData(otherSaveData gameData) {
		string jsonString = JsonMapper.ToJson(gameData);
		string cryptString = Crypt.Encrypt(jsonString,"YOUR_SAVE_PASSWORD");
		
		string path = Application.persistentDataPath + "/otherSaveData";
		FileStream fs = new FileStream(path, FileMode.Create ,FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(fs);
		writer.Write(cryptString);
		writer.Close();
	}
	
	public static otherSaveData loadOtherData() {
		string path = Application.persistentDataPath + "/otherSaveData";
		using FileStream fs = new FileStream(path, FileMode.Open , FileAccess.Read);
		BinaryReader reader = new BinaryReader(fs);
		otherSaveData saveDataList= new otherSaveData ();
		if(reader != null){
			string encryptedString = reader.ReadString();
			string decryptedString = Crypt.Decrypt(encryptedString,"YOUR_SAVE_PASSWORD");
			saveDataList = JsonMapper.ToObject<otherSaveData>(decryptedString);
			reader.Close();
		}
		return saveDataList;
	}

	
	private class Crypt
	{
		/// <summary>
		/// Its UTF-8 bytes are the Rfc2898 salt rather than the IV. Changing it, the password or
		/// the iteration count changes the derived key, and files written before would no longer
		/// decrypt.
		/// </summary>
		private static readonly string _initVector = "YOUR_SALT_VALUE_HERE";
		
		///<summary>
		/// パスワードを渡してEncrypt/Decrypt実行の際の引数（byte配列）の内容を作る
		///</summary>
		private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
		{
			// _initVectorをbyteにしてrandomSaltに入れる
			var randomSalt = Encoding.UTF8.GetBytes(_initVector);
			
			// randomSaltとパスワードからRFC2898に基づいてデータを作成
			var pdb = new Rfc2898DeriveBytes(password, randomSalt);
			pdb.IterationCount = 1000;
			
			// byte列で出力
			key = pdb.GetBytes(@keySize / 8);
			// Both arrays come from one derivation stream, so the IV is the bytes that follow the
			// key; with RijndaelManaged defaults that is 256/8 = 32 key bytes and 128/8 = 16 IV
			// bytes.
			iv = pdb.GetBytes(blockSize / 8);
		}
		
		///<summary>
		/// Rijndael方式で暗号化を行う
		///</summary>
		///<param name="text">元データ</param>
		///<param name="password">キー</param>
		///<returns>暗号化されたBase64文字列</returns>
		public static string Encrypt(string text, string password)
		{
			var rijndael = new RijndaelManaged();
			
			// パスワードからデータを作成（GenerateKeyFromPassword内でも_initVectorを使っていることに注意）
			byte[] key;
			byte[] iv;
			GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
			rijndael.Key = key;
			rijndael.IV = iv;
			
			// 元データをbyteに変換
			var plain = Encoding.UTF8.GetBytes(text);
			
			// Encrypto実行
			var encryptor = rijndael.CreateEncryptor();
			var encBytes = encryptor.TransformFinalBlock(plain, 0, plain.Length);
			encryptor.Dispose();
			
			// Base64で取り出し
			return Convert.ToBase64String(encBytes);
		}
		
		///<summary>
		/// Rijndael方式で復号を行う
		///</summary>
		///<param name="cryptText">暗号化された文字列</param>
		///<param name="password">キー</param>
		///<returns>元データ</returns>
		public static string Decrypt(string cryptText, string password)
		{
			var rijndael = new RijndaelManaged();
			
			// Decrypto実行時に必要なbyte配列を取得
			byte[] key;
			byte[] iv;
			// Repeats Encrypt's derivation, and the same password and salt give the same key and
			// IV, which is what lets a saved file be read back.
			GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
			rijndael.Key = key;
			rijndael.IV = iv;
			
			// 暗号化された文字列をBase64でcryptBytesに取り出し
			var cryptBytes = Convert.FromBase64String(cryptText);
			
			// Decrypto実行
			var decryptor = rijndael.CreateDecryptor();
			var plain = decryptor.TransformFinalBlock(cryptBytes, 0, cryptBytes.Length);
			decryptor.Dispose();
			
			// 取り出し
			return Encoding.UTF8.GetString(plain);
		}
	}
}
