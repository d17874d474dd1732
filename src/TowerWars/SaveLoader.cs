/*
 * Persists the player profile in an encrypted file. Save serializes ProfileService.instance with
 * DataContractSerializer, encrypts the resulting XML text and writes it to save.dat under
 * Application.persistentDataPath. Load reverses those steps and hands the result to
 * ProfileService.Load. Both methods catch any exception and only log its message.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace TowerWars
{
	class SaveLoader
	{
		static string fileName = "save.dat";
        static string _encryptionPass = "ENCRYPTION_PASSWORD_PLACEHOLDER";

		public static void Save()
		{
		    try
		    {
		        MemoryStream stream = new MemoryStream();
		        DataContractSerializer ser = new DataContractSerializer(typeof (ProfileService));
		        ser.WriteObject(stream, (ProfileService.instance));

		        // The stream is rewound before reading; otherwise the reader starts at the end of
		        // the written data and returns an empty string.
		        stream.Position = 0;
		        StreamReader sr = new StreamReader(stream);
		        string scene = sr.ReadToEnd();

		        File.WriteAllText(FileNameInit(fileName), Utils.Encrypt(scene, _encryptionPass, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 256));
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

		public static void Load()
		{
			string filename = FileNameInit(fileName);
			// With no save file, Load does nothing and the current profile stays as it is.
			if (File.Exists(filename))
			{
				try
				{
                    string data = File.ReadAllText(filename);
				    // Every argument must match the ones used in Save, or the text cannot be
				    // decrypted.
				    string decryptedData = Utils.Decrypt(data, _encryptionPass, "SALT_PLACEHOLDER", "SHA1", 2,
				        "IV_PLACEHOLDER16", 256);

                    Stream sw = Utils.GenerateStreamFromString(decryptedData);

                    DataContractSerializer ser = new DataContractSerializer(typeof(ProfileService));
                    ProfileService.Load(ser.ReadObject(sw) as ProfileService);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.Message);
                }
            }
		}

		static string FileNameInit(string fileName)
		{
			return Application.persistentDataPath + "/" + fileName;
		}
	}
}
