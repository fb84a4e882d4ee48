/*
 * Gives data classes a shared way to store themselves as JSON. The target file name comes from a
 * STORAGE_FILE entry in the object's own serialized form, and that name drives local,
 * backup-folder and cloud reads and writes through ContextWriter and the platform service.
 * Consoles skip backup, cloud save and delete. CrafterLevel tracks experience and level for one
 * crafter.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using LitJson;
using UnityEngine;


public class LocalDataObject {
	protected string jm = "NOT_DEFINED";

	public LocalDataObject() {}

	/// <summary>
	/// Serializes the whole object and reads its STORAGE_FILE entry, so a subclass must expose that
	/// member in a form JsonMapper writes; NOT_DEFINED is the value that the load and save methods
	/// refuse.
	/// </summary>
	public string getStorageFileOfChild() {
		JsonData data = JsonMapper.ToObject(JsonMapper.ToJson(this));
		return (string)data["STORAGE_FILE"];
	}

	/// <summary>
	/// A missing or empty file is first written from the current in-memory state and the fresh
	/// content is returned; an undefined file name returns the text error.
	/// </summary>
	public string Load() {
		string storageFile = getStorageFileOfChild();
		if(storageFile == "NOT_DEFINED") {
			Debug.LogError("Storage file == NOT_DEFINED for the domain : " + (this.GetType()));
			return "error";
		}

		string data = ContextWriter.ReadFile(storageFile);
		if(data == null || data.Equals("")) {
			Debug.LogError("File not exist : " + storageFile);
			Save();
			return ContextWriter.ReadFile(storageFile);
		}

		return data;
	}

	public string LoadFromBackup() {
		if(DevUtils.isConsole()) {
			Debug.LogError("no backup in console");
			return string.Empty;
		}

		// Same as Load but under a backup/ prefix, creating the backup copy from the current state
		// when it is absent.
		string storageFile = "backup/" + getStorageFileOfChild();
		if(storageFile == "backup/NOT_DEFINED") {
			Debug.LogError("Storage file == NOT_DEFINED for the domain : " + (this.GetType()));
			return "error";
		}

		string data = ContextWriter.ReadFile(storageFile);
		if(data == null || data.Equals("")) {
			Debug.LogError("File not exist : " + storageFile);
			SaveInBackup();
			return ContextWriter.ReadFile(storageFile);
		}

		return data;
	}
	public string LoadFromCloud() {
		return PlatformIntegrationManager.Instance.platformService.LoadFromCloud(getStorageFileOfChild());
	}

	public string GetObjectInJson() {
		return JsonMapper.ToJson(this);
	}

	public void Save() {
		string storageFile = getStorageFileOfChild();
		if(storageFile.Equals("NOT_DEFINED")) {
			Debug.LogError("Storage file isn't define for the domain : " + (this.GetType()));
			return;
		}
		ContextWriter.SaveJsonInFile(GetObjectInJson(), storageFile);
	}

	public void SaveInBackup() {
		if(DevUtils.isConsole()) {
			Debug.LogError("no backup in console");
			return;
		}

		string storageFile = getStorageFileOfChild();
		if(storageFile.Equals("NOT_DEFINED")) {
			Debug.LogError("Storage file isn't define for the domain : " + (this.GetType()));
			return;
		}
		ContextWriter.SaveJsonInFile(GetObjectInJson(), "backup/" + storageFile);
	}

	public void SaveInCloud() {
		if(DevUtils.isConsole()) {
			Debug.LogError("consoles don't save in cloud");
			return;
		}
		PlatformIntegrationManager.Instance.platformService.SaveInCloud(GetObjectInJson(), getStorageFileOfChild());
	}

	public void Delete() {

		if(DevUtils.isConsole()) {
			Debug.LogError("don't delete file on consoles");
			return;
		}

		string storageFile = getStorageFileOfChild();
		ContextWriter.DeleteFile(storageFile);
	}

	public string ToJSON() {
		return JsonMapper.ToJson(this);
	}

}

public class CrafterLevel {
	public int crafterId;
	public int level;
	public int exp;

	public CrafterLevel() {
		level = 1;
	}

	/// <summary>
	/// Experience accumulates without reset and is compared with
	/// ExpCalculator.getCrafterExpForLevel for the current level, so one call raises at most one
	/// level; nothing is gained once MAX_CRAFT_LEVEL is reached.
	/// </summary>
	public void winExp(int expWin) {
		if(level >= ExpCalculator.MAX_CRAFT_LEVEL) {
			return;
		}
		exp += expWin;
		if(exp >= ExpCalculator.getCrafterExpForLevel(level)) {
			SoundHelper.Instance.play("exploration/level_up");
			level++;
		}
	}
}
