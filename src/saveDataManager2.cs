/*
 * Same save and load flow as saveDataManager, with the same two file names and length-prefixed
 * string layout, but encryption goes through Crypto.Encrypt and Crypto.Decrypt with no password
 * argument. Because the paths are shared, a file written by one manager is read by whichever load
 * is called, so saving and loading have to use matching encryption.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class saveDataManager2 : MonoBehaviour {
	
	public static void saveItemData(List<itemSaveData> gameData) {
		string jsonString = JsonMapper.ToJson(gameData);
		string cryptString = Crypto.Encrypt(jsonString);

		string path = Application.persistentDataPath + "/itemSaveData";
		FileStream fs = new FileStream(path, FileMode.Create ,FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(fs);
		// Length-prefixed string, read back by ReadString in the load methods.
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
			string decryptedString = Crypto.Decrypt(encryptedString);
			saveDataList = JsonMapper.ToObject<List<itemSaveData>>(decryptedString);
			reader.Close();
		}
		return saveDataList;
	}

	public static void saveOtherData(otherSaveData gameData) {
		string jsonString = JsonMapper.ToJson(gameData);
		string cryptString = Crypto.Encrypt(jsonString);
		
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
			string decryptedString = Crypto.Decrypt(encryptedString);
			saveDataList = JsonMapper.ToObject<otherSaveData>(decryptedString);
			reader.Close();
		}
		return saveDataList;
	}
}
