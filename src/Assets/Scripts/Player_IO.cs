/*
 * Saves and loads the global Data.pData. Save increments the data version, serializes PlayerData
 * with DataContractSerializer, turns the bytes into a string with Level_IO and stores it under the
 * PlayerPrefs key "PlayerData". Load reads that key back and replaces Data.pData with the
 * deserialized object.
 */
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts
{
	public class Player_IO
	{
		public static void Save()
		{
			Data.pData.UpdateDataVersion();
			MemoryStream mem = new MemoryStream();
			DataContractSerializer ds = new DataContractSerializer(typeof(PlayerData));
			ds.WriteObject(mem, Data.pData);
			string serializedString = Level_IO.UTF8ByteArrayToString(mem.ToArray());

			PlayerPrefs.SetString("PlayerData", serializedString);
			PlayerPrefs.Save();

		}

		public static void Load()
		{
			string input = PlayerPrefs.GetString("PlayerData");
			MemoryStream mem = new MemoryStream(Level_IO.StringToUTF8ByteArray(input));
			DataContractSerializer ds = new DataContractSerializer(typeof(PlayerData));
			Data.pData = (PlayerData)ds.ReadObject(mem);

		}
		/// <summary>
		/// XORs each character with the key character at index i modulo the key length.
		/// </summary>
		private static string Encrypt(string sData)
		{
			string sKey = "PLACEHOLDER_KEY";
			string result = string.Empty;
			for(int i = 0; i < sData.Length; i++)
			{
				char c = (char)(sData[i] ^ sKey[i % sKey.Length]);
				result += c;
			}
			return result;
		}
		/// <summary>
		/// Reverses the same XOR, but only for the first n characters, where n is read from the
		/// PlayerPrefs key "SEC".
		/// </summary>
		private static string Decrypt(string sData)
		{
			int sec = PlayerPrefs.GetInt("SEC");
			string sKey = "PLACEHOLDER_KEY";
			string result = string.Empty;
			for (int i = 0; i < sec; i++)
			{
				char c = (char)(sData[i] ^ sKey[i % sKey.Length]);
				result += c;
			}
			return result;

		}
	}
}
