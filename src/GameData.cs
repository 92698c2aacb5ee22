/*
 * Keeps the player's progress, selection and settings in one PlayerData object, stored with
 * BinaryFormatter in playerInfo.dat under the persistent data path. Every setter calls
 * savingPartOne, which truncates the file and rebuilds data from the cached fields. It then
 * changes data and calls savingPartTwo to serialize and close the file, so the two calls must come
 * in that order. Getters call loading, which re-reads the file into data and first writes a
 * default file if none exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GameData : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; any later copy finds it non-null and destroys itself.
	/// </summary>
	private static GameData instance;

	/// <summary>
	/// Cached save values; savingPartOne builds each save from these, so scalar setters update both
	/// data and the cache, or the next save would restore the old value.
	/// </summary>
	private int[] levelStars = new int[1000];
	private bool[] unlockedLevel = new bool[1000];
	private int player;
	private int aura;
	private bool[] unlockedPlayer = new bool[10];
	private bool[] unlockedAura = new bool[100];
	private bool adsOff;
	private int starsSpent;
	private int gems;
	private bool musicOff;
	private int lastLevelPlayed;

	BinaryFormatter bf;
	FileStream file;
	PlayerData data;

	/// <summary>
	/// Limits what deserialization may build to PlayerData, primitives and arrays of primitives;
	/// any other type name aborts the load with a SerializationException.
	/// </summary>
	sealed class PlayerDataBinder : SerializationBinder {
		public override System.Type BindToType(string assemblyName, string typeName) {
			if (typeName == typeof(PlayerData).FullName) {
				return typeof(PlayerData);
			}
			System.Type type = System.Type.GetType(typeName);
			if (type != null && (type.IsPrimitive || (type.IsArray && type.GetElementType().IsPrimitive))) {
				return type;
			}
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}

	/// <summary>
	/// The first instance loads the save and survives scene changes; any later instance is
	/// destroyed here without loading.
	/// </summary>
	void Awake () {
		if(instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;

		// Loading must come before playerIsNotNull, because setPlayer saves from the cached fields
		// and would otherwise write defaults over the stored progress.
		firstLoadingData();
		DontDestroyOnLoad (gameObject);
		playerIsNotNull();
	}

	/// <summary>
	/// loading runs outside the try, so read errors reach Awake; only exceptions while copying are
	/// logged here.
	/// </summary>
	void firstLoadingData() {
		loading();
		try {
			levelStars = data.levelStars;
			unlockedLevel = data.unlockedLevel;
			player = data.player;
			aura = data.aura;
			unlockedPlayer = data.unlockedPlayer;
			unlockedAura = data.unlockedAura;
			starsSpent = data.starsSpent;
			gems = data.gems;
			adsOff = data.adsOff;
			musicOff = data.musicOff;
			lastLevelPlayed = data.lastLevelPlayed;
		}	
		catch(System.Exception) {
			Debug.LogError("First loading variables error");
		}
	}

	void playerIsNotNull() {
		// A stored player of 0 becomes 1, which also rewrites the file.
		if (getPlayer() == 0) {
			setPlayer (1);
		}
	}

	public void saveStarsCollected(int levelNumber, int amountOfStars) {
		savingPartOne ();
		// Level numbers are one-based here: level 1 is stored at index 0, so levelNumber 0 throws
		// IndexOutOfRangeException.
		data.levelStars [levelNumber - 1] = amountOfStars;
		savingPartTwo ();
	}

	public int getStarsCollected(int levelNumber) {
		loading ();
		return data.levelStars [levelNumber - 1];
	}

	public int getAmountOfPotetialLevels() {
		return levelStars.Length;
	}

	public void unlockLevel(int levelNumber) {
		savingPartOne ();
		// Unlike the star methods, the level number is the index itself, so level 1 maps to index
		// 1.
		data.unlockedLevel [levelNumber] = true;
		savingPartTwo ();
	}

	public bool isLevelUnlocked(int levelNumber) {
		loading ();
		return data.unlockedLevel [levelNumber];
	}

	/// <summary>
	/// Clears the level, player and aura unlock flags but keeps stars, gems, selection and
	/// settings.
	/// </summary>
	public void lockAll() {
		savingPartOne ();
		for (int i = 0; i < unlockedLevel.Length; i++) {
			data.unlockedLevel [i] = false;
		}
		for (int i = 0; i < unlockedPlayer.Length; i++) {
			data.unlockedPlayer [i] = false;
		}
		for (int i = 0; i < unlockedAura.Length; i++) {
			data.unlockedAura [i] = false;
		}
		savingPartTwo ();
	}

	public void setPlayer(int playerNumber) {
		savingPartOne ();
		data.player = playerNumber;
		player = playerNumber;
		savingPartTwo ();
	}

	public int getPlayer() {
		loading ();
		return data.player;
	}

	public void setAura(int auraNumber) {
		savingPartOne ();
		data.aura = auraNumber;
		aura = auraNumber;
		savingPartTwo ();
	}

	public int getAura() {
		loading ();
		return data.aura;
	}

	public int getLastLevelPlayed() {
		loading ();
		return data.lastLevelPlayed;
	}

	public void setLastLevelPlayed(int lastLevelPlayed) {
		savingPartOne ();
		data.lastLevelPlayed = lastLevelPlayed;
		this.lastLevelPlayed = lastLevelPlayed;
		savingPartTwo ();
	}

	public int getStarsSpent() {
		loading ();
		return data.starsSpent;
	}

	public void increaseStarsSpent(int starsAmount) {
		savingPartOne ();
		data.starsSpent += starsAmount;
		starsSpent += starsAmount;
		savingPartTwo ();
	}

	public int getGems() {
		loading ();
		return data.gems;
	}

	public void addGems(int gemsAmount) {
		savingPartOne ();
		data.gems += gemsAmount;
		gems += gemsAmount;
		savingPartTwo ();
	}

	public void removeGems(int gemsAmount) {
		savingPartOne ();
		data.gems -= gemsAmount;
		gems -= gemsAmount;
		savingPartTwo ();
	}

	public bool areAdsOff() {
		loading ();
		return data.adsOff;
	}

	public void setAdsOff(bool value) {
		savingPartOne ();
		data.adsOff = value;
		adsOff = value;
		savingPartTwo ();
	}

	public void unlockPlayer(int playerNumber) {
		savingPartOne ();
		data.unlockedPlayer [playerNumber] = true;
		savingPartTwo ();
	}

	public bool isPlayerUnlocked(int playerNumber) {
		loading ();
		return data.unlockedPlayer [playerNumber];
	}

	public void unlockAura(int auraNumber) {
		savingPartOne ();
		data.unlockedAura [auraNumber] = true;
		savingPartTwo ();
	}

	public bool isAuraUnlocked(int auraNumber) {
		loading ();
		return data.unlockedAura [auraNumber];
	}

	public void setMusicOff(bool value) {
		savingPartOne ();
		data.musicOff = value;
		musicOff = value;
		savingPartTwo ();
	}

	public bool isMusicOff() {
		loading ();
		return data.musicOff;
	}

	void savingPartOne() {
		bf = new BinaryFormatter();
		// File.Create empties an existing save at once, so its contents are gone until
		// savingPartTwo writes the new object.
		file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
		data = new PlayerData();
		// Arrays are shared by reference, so index writes on data's arrays also change the cached
		// arrays.
		data.levelStars = levelStars;
		data.unlockedLevel = unlockedLevel;
		data.player = player;
		data.aura = aura;
		data.unlockedPlayer = unlockedPlayer;
		data.unlockedAura = unlockedAura;
		data.adsOff = adsOff;
		data.starsSpent = starsSpent;
		data.gems = gems;
		data.musicOff = musicOff;
		data.lastLevelPlayed = lastLevelPlayed;
	}

	void savingPartTwo() {
		bf.Serialize(file, data);
		file.Close();
	}

	void loading() {
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat")) {
			bf = new BinaryFormatter();
			bf.Binder = new PlayerDataBinder();
			file = File.Open (Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
			try {
				// The finally closes the stream even when the binder rejects a type.
				data = (PlayerData)bf.Deserialize(file);
			} finally {
				file.Close();
			}

		} else {
			Debug.Log("File does not exist: " + Application.persistentDataPath + "/playerInfo.dat");
			fileCreation ();
			// With the default file now written, this second call finds it and deserializes it.
			loading ();
		}
	}

	void fileCreation() {
		bf = new BinaryFormatter();
		file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
		data = new PlayerData();
		// New saves start with player 1; other fields stay as PlayerData is constructed.
		data.player = 1;
		bf.Serialize(file, data);
		file.Close();
	}

}
