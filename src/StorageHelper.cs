using UnityEngine;

using System.IO;

public class StorageHelper : Singleton < StorageHelper >
{

		// Use this for initialization
		void Start ()
		{
		}

		// write data to file, to Persistent Data folder of game
		public static void writeStringToFile (string fileName, string stringToSave)
		{
				writeStringToFile (string.Empty, fileName, stringToSave);
		}

		// read data from file to set to value to run game, the path is Persistent Data folder of game
		public static string readStringFromFile (string fileName)
		{
				return readStringFromFile (string.Empty, fileName);
		}

		// write data to file, to Persistent Data folder of game
		public static void writeStringToFile (string path, string fileName, string stringToSave)
		{
				// An empty path saves straight into the persistent data folder. Otherwise it adds
				// one subfolder, made when missing, e.g. path "saves" and file "a.txt" give
				// "<persistent>/saves/a.txt".
				string tempPath = Application.persistentDataPath + "/";

				if (path.Length > 0) {
						tempPath = tempPath + path + "/";
						Directory.CreateDirectory (tempPath);
				}
				string filePath = tempPath + fileName;

				// Replaces any existing contents of the file.
				File.WriteAllText (filePath, stringToSave);
		}

		// read data from file to set to value to run game, the path is Persistent Data folder of game
		public static string readStringFromFile (string path, string fileName)
		{
				string tempPath = Application.persistentDataPath + "/";
		
				if (path.Length > 0) {
						tempPath = tempPath + path + "/";
				}
				string filePath = tempPath + fileName;

				string stringFromfile = null;

				// A missing file returns null, not an empty string.
				if (File.Exists (filePath)) {
						stringFromfile = File.ReadAllText (filePath);
				}

				return stringFromfile;
		}

		// user default
		public static string getStringForKey (string key)
		{
				return PlayerPrefs.GetString (key);
		}

		/// <summary>
		/// The value comes before the key here, the reverse of PlayerPrefs.
		/// </summary>
		public static void setStringForKey (string value, string key)
		{
				PlayerPrefs.SetString (key, value);
		}

		public static int getIntForKey (string key)
		{
				// A missing key reads as 0.
				return PlayerPrefs.GetInt (key);
		}
	
		public static void setIntForKey (int value, string key)
		{
				PlayerPrefs.SetInt (key, value);
		}

}
