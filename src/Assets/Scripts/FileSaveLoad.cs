/*
 * Stores game data as strings in .dat files under SavePath. Each Save_ helper builds a file name
 * from its arguments, encrypts the text with csKey and writes it through BinaryFormatter. The
 * matching Load_ helper reads the string back and decrypts it. Tutorial flags are kept as
 * slash-separated 0/1 lists split across two TutoInfo files, and GetSaveString builds such lists.
 * The folder must exist before any write, which Awake ensures through CreateSaveDir.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;

public class FileSaveLoad : MonoBehaviour
{
	public static string SavePath = Application.persistentDataPath + "/ZStory/";

	public static string SaveAstarPath = Application.persistentDataPath;

	/// <summary>
	/// Refuses every type the formatter asks it to resolve, so Load_Binary accepts only a payload
	/// that needs no type lookup, such as the bare string Save_Binary writes; anything else throws
	/// SerializationException.
	/// </summary>
	private sealed class StringOnlyBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}

	private void Awake()
	{
		FileSaveLoad.CreateSaveDir();
	}

	public static void GetDirFileList(out string[] _list)
	{
		// The returned names keep the .dat extension, while GetFileExists and the loaders append
		// it themselves, so strip it before passing a name back.
		_list = Directory.GetFiles(FileSaveLoad.SavePath, "*.dat");
		for (int i = 0; i < _list.Length; i++)
		{
			FileInfo fileInfo = new FileInfo(_list[i]);
			_list[i] = fileInfo.Name;
		}
	}

	public static bool GetFileExists(string _name)
	{
		return File.Exists(FileSaveLoad.SavePath + _name + ".dat");
	}

	public static void DelAllFile()
	{
		// Deletes every file in the folder, not only .dat files, and leaves subfolders alone.
		DirectoryInfo directoryInfo = new DirectoryInfo(FileSaveLoad.SavePath);
		foreach (FileInfo fileInfo in directoryInfo.GetFiles())
		{
			fileInfo.Delete();
		}
	}

	public static void CreateSaveDir()
	{
		DirectoryInfo directoryInfo = new DirectoryInfo(FileSaveLoad.SavePath);
		Debug.Log(FileSaveLoad.SavePath);
		if (!directoryInfo.Exists)
		{
			directoryInfo.Create();
		}
	}

	public static string Load_Binary(string _path, string _name)
	{
		// A missing file gives null rather than an exception.
		if (!File.Exists(_path + _name + ".dat"))
		{
			return null;
		}
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Binder = new StringOnlyBinder();
		FileStream fileStream = File.Open(_path + _name + ".dat", FileMode.Open);
		try
		{
			return (string)binaryFormatter.Deserialize(fileStream);
		}
		finally
		{
			fileStream.Close();
		}
	}

	public static string Load_Binary(string _name)
	{
		return FileSaveLoad.Load_Binary(FileSaveLoad.SavePath, _name);
	}

	public static void Save_Binary(string _path, string _name, string _data)
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		// File.Create overwrites an existing file and fails if the folder is missing.
		FileStream fileStream = File.Create(_path + _name + ".dat");
		binaryFormatter.Serialize(fileStream, _data);
		fileStream.Close();
	}

	public static void Save_Binary(string _name, string _data)
	{
		FileSaveLoad.Save_Binary(FileSaveLoad.SavePath, _name, _data);
	}

	public static bool GetFileExists_StageStar(int _num, int _lv, int _block)
	{
		// For example, 3, 2, 5 checks for ChrStar_3_lv2_block5.dat.
		return FileSaveLoad.GetFileExists("ChrStar_" + _num + "_lv" + _lv + "_block" + _block);
	}

	public static string Load_StageStar(int _num, int _lv, int _block)
	{
		return csKey.decrypt(FileSaveLoad.Load_Binary("ChrStar_" + _num + "_lv" + _lv + "_block" + _block));
	}

	public static void Save_StageStar(int _chrNuum, int _lv, int _block, string _saveData)
	{
		FileSaveLoad.Save_Binary("ChrStar_" + _chrNuum + "_lv" + _lv + "_block" + _block, csKey.encrypt(_saveData));
	}

	public static bool GetFileExists_ItemInfo(int _num)
	{
		return FileSaveLoad.GetFileExists("ChrEquipInfo_" + _num);
	}

	public static string Load_EquipInfo(int _num)
	{
		return csKey.decrypt(FileSaveLoad.Load_Binary("ChrEquipInfo_" + _num));
	}

	public static void Save_EquipInfo(int _num, string _saveData)
	{
		FileSaveLoad.Save_Binary("ChrEquipInfo_" + _num, csKey.encrypt(_saveData));
	}

	public static bool GetFileExists_Inventory(int _chrNum, int _type, int _num)
	{
		return FileSaveLoad.GetFileExists("ChrItemInfo_" + _chrNum + "_" + _type + "_" + _num);
	}

	public static string Load_Inventory(int _chrNum, int _type, int _num)
	{
		return csKey.decrypt(FileSaveLoad.Load_Binary("ChrItemInfo_" + _chrNum + "_" + _type + "_" + _num));
	}

	public static void Save_Inventory(int _chrNum, int _type, int _num, string _saveData)
	{
		FileSaveLoad.Save_Binary("ChrItemInfo_" + _chrNum + "_" + _type + "_" + _num, csKey.encrypt(_saveData));
	}

	public static bool GetFileExists_ChrBaseInfo()
	{
		return FileSaveLoad.GetFileExists("BaseInfo");
	}

	public static string Load_ChrBaseInfo()
	{
		return csKey.decrypt(FileSaveLoad.Load_Binary("BaseInfo"));
	}

	public static void Save_ChrBaseInfo(string _saveData)
	{
		FileSaveLoad.Save_Binary("BaseInfo", csKey.encrypt(_saveData));
	}

	public static bool GetFileExists_TutoInfo(int _num)
	{
		return FileSaveLoad.GetFileExists("TutoInfo" + _num);
	}

	public static string Load_TutoInfo(int _num)
	{
		return csKey.decrypt(FileSaveLoad.Load_Binary("TutoInfo" + _num));
	}

	public static void Save_TutoInfo(int _num, string _saveData)
	{
		FileSaveLoad.Save_Binary("TutoInfo" + _num, csKey.encrypt(_saveData));
	}

	public static bool GetTuto(EnumList.TUTOLIST _type)
	{
		int tutoIndex = (int)_type;
		// Flags 0–9 live in TutoInfo0, and flags from 10 up live in TutoInfo1 offset by ten: flag
		// 12 is entry 2 of TutoInfo1.
		int fileIndex = (tutoIndex >= 10) ? 1 : 0;
		string[] values = FileSaveLoad.Load_TutoInfo(fileIndex).Split('/');
		// Any nonzero entry counts as set. The file must already hold enough entries, since the
		// index is not range-checked.
		return int.Parse(values[tutoIndex - fileIndex * 10]) != 0;
	}

	public static void SetTuto(EnumList.TUTOLIST _type, bool _state)
	{
		int tutoIndex = (int)_type;
		int fileIndex = (tutoIndex >= 10) ? 1 : 0;
		// Reads the whole list, changes one entry and rewrites the file, so all other flags stay
		// as they were.
		string[] values = FileSaveLoad.Load_TutoInfo(fileIndex).Split('/');
		string saveText = string.Empty;
		if (_state)
		{
			values[tutoIndex - fileIndex * 10] = "1";
		}
		else
		{
			values[tutoIndex - fileIndex * 10] = "0";
		}
		for (int i = 0; i < values.Length; i++)
		{
			saveText += values[i];
			if (i < values.Length - 1)
			{
				saveText += "/";
			}
		}
		FileSaveLoad.Save_TutoInfo(fileIndex, saveText);
	}

	/// <summary>
	/// Joins with "/" and no trailing separator: {"a","b"} gives "a/b", and an empty array gives an
	/// empty string.
	/// </summary>
	public static string GetSaveString(string[] _data)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < _data.Length; i++)
		{
			stringBuilder.Append(_data[i]);
			if (i < _data.Length - 1)
			{
				stringBuilder.Append("/");
			}
		}
		return stringBuilder.ToString();
	}

	public static string GetSaveString(int[] _data)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < _data.Length; i++)
		{
			stringBuilder.Append(_data[i]);
			if (i < _data.Length - 1)
			{
				stringBuilder.Append("/");
			}
		}
		return stringBuilder.ToString();
	}
}
