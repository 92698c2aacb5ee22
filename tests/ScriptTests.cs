using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the scripts as the example does, in a fresh persistentDataPath, and quits at the end.
/// </summary>
public class ScriptTests : IDisposable {
	readonly string folder = Directory.CreateTempSubdirectory().FullName;

	public ScriptTests() {
		// Application.persistentDataPath reads this variable on every access, so the scripts'
		// playerInfo.dat lands in this test's folder.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
		// Clears the private static field named instance on each ad script, which an earlier test
		// in this process may have set.
		ForgetInstance<AdMobTop>();
		ForgetInstance<AdMobBottom>();
	}

	public void Dispose() {
		// Quit sends OnApplicationQuit, OnDisable and OnDestroy to every live component and
		// empties the list, so nothing carries over into the next test.
		Application.Quit();
		Directory.Delete(folder, true);
	}

	static void ForgetInstance<T>() {
		typeof(T).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	static GameData Restart() {
		// Quit first ends the old components. Clearing GameData's instance then lets a fresh one
		// run its Awake inside AddComponent.
		Application.Quit();
		ForgetInstance<GameData>();
		return new GameObject("GameData").AddComponent<GameData>();
	}

	static string Logged(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Debug.Log writes to Console.Out, so the banner stub's messages go to this writer.
		Console.SetOut(log);
		try {
			action();
		} finally {
			// Restores the real console even when the action throws.
			Console.SetOut(console);
		}
		// Trim drops WriteLine's trailing newline, so a single message can be checked with
		// Assert.Equal.
		return log.ToString().Trim();
	}

	static string Load(string sceneName) {
		return Logged(() => SceneManager.LoadScene(sceneName));
	}

	[Fact]
	public void StartUpCreatesTheSaveAndMendsAnUnsetPlayer() {
		GameData gameData = Restart();
		string save = Path.Combine(folder, "playerInfo.dat");
		Assert.True(File.Exists(save));
		Assert.Equal(1, gameData.getPlayer());
		Assert.Equal(1000, gameData.getAmountOfPotetialLevels());

		// A later GameData, added after the save is deleted, must not write it again.
		File.Delete(save);
		new GameObject("Second").AddComponent<GameData>();
		Assert.False(File.Exists(save));

		// A saved player of 0 is expected to come back as 1.
		gameData.setPlayer(0);
		Assert.Equal(1, Restart().getPlayer());
	}

	[Fact]
	public void LevelProgressIsKeptAndLockAllClearsOnlyUnlocks() {
		GameData gameData = Restart();
		gameData.saveStarsCollected(1000, 3);
		gameData.unlockLevel(2);
		gameData.unlockPlayer(2);
		gameData.unlockAura(3);
		gameData.addGems(5);
		gameData.setPlayer(2);
		gameData.setAura(3);
		gameData = Restart();
		gameData.setMusicOff(true);
		Assert.Equal(3, gameData.getStarsCollected(1000));
		Assert.True(gameData.isLevelUnlocked(2));
		Assert.False(gameData.isLevelUnlocked(1));

		// lockAll must clear the level, player and aura unlocks but keep stars, gems and the
		// chosen player and aura.
		gameData.lockAll();
		Assert.False(gameData.isLevelUnlocked(2));
		Assert.False(gameData.isPlayerUnlocked(2));
		Assert.False(gameData.isAuraUnlocked(3));
		Assert.Equal(3, gameData.getStarsCollected(1000));
		Assert.Equal(5, gameData.getGems());
		Assert.Equal(2, gameData.getPlayer());
		Assert.Equal(3, gameData.getAura());
	}

	[Fact]
	public void CharactersAndAurasAreKept() {
		GameData gameData = Restart();
		gameData.setPlayer(4);
		gameData.setAura(7);
		gameData.unlockPlayer(9);
		gameData.unlockAura(99);
		gameData = Restart();
		gameData.addGems(1);
		Assert.Equal(4, gameData.getPlayer());
		Assert.Equal(7, gameData.getAura());
		Assert.True(gameData.isPlayerUnlocked(9));
		Assert.False(gameData.isPlayerUnlocked(8));
		Assert.True(gameData.isAuraUnlocked(99));
	}

	[Fact]
	public void GemsMayGoBelowZeroAndStarsSpentAddUp() {
		GameData gameData = Restart();
		gameData.addGems(5);
		// 5 - 8 gives -3, so removeGems is expected not to clamp at zero.
		gameData.removeGems(8);
		gameData.increaseStarsSpent(2);
		gameData.increaseStarsSpent(3);
		gameData = Restart();
		gameData.setAura(1);
		Assert.Equal(-3, gameData.getGems());
		Assert.Equal(5, gameData.getStarsSpent());
	}

	[Fact]
	public void SettingsAndLastLevelAreKept() {
		GameData gameData = Restart();
		gameData.setAdsOff(true);
		gameData.setMusicOff(true);
		gameData.setLastLevelPlayed(12);
		gameData = Restart();
		gameData.addGems(1);
		Assert.True(gameData.areAdsOff());
		Assert.True(gameData.isMusicOff());
		Assert.Equal(12, gameData.getLastLevelPlayed());
	}

	[Fact]
	public void ASaveOfAnotherTypeStopsTheStart() {
		using (FileStream file = File.Create(Path.Combine(folder, "playerInfo.dat"))) {
			new BinaryFormatter().Serialize(file, new List<int>());
		}
		// Send invokes Awake with DoNotWrapExceptions, so the SerializationException reaches
		// Assert.Throws without a TargetInvocationException around it.
		Assert.Throws<SerializationException>(() => Restart());
	}

	void AssertBanner<T>(string banner, string onLevel, string offLevel) where T : Component, new() {
		// EndsWith allows earlier lines, such as the "shown" that the stub's LoadAd logs before
		// any Hide.
		Assert.EndsWith(banner + offLevel + ":", Logged(() => new GameObject("AdMob").AddComponent<T>()));
		Assert.Equal(banner + onLevel + ":", Load("Level3"));
		Assert.Equal(banner + offLevel + ":", Load("ChooseLevel"));
		Assert.Equal(banner + onLevel + ":", Load("Level3"));
		// Loading the same level twice must log nothing the second time.
		Assert.Equal("", Load("Level3"));
		Assert.Equal(banner + offLevel + ":", Load("MainMenu"));
		Assert.Equal("", Logged(() => {
			// The scene that holds the ad object loads again and brings a second one.
			new GameObject("AdMob").AddComponent<T>();
			SceneManager.LoadScene("MainMenu");
			Application.RunFrame(1f / 30);
		}));
		// After Quit, the last line logged must be the banner's destruction.
		Assert.EndsWith(banner + "destroyed:", Logged(Application.Quit));
	}

	[Fact]
	public void TopBannerShowsOnGameplayLevelsOnly() {
		AssertBanner<AdMobTop>("Top banner ", "shown", "hidden");
	}

	[Fact]
	public void BottomBannerHidesOnGameplayLevelsOnly() {
		AssertBanner<AdMobBottom>("Bottom banner ", "hidden", "shown");
	}

	[Fact]
	public void StarTurnsNinetyDegreesASecond() {
		Transform star = new GameObject("Star").AddComponent<StarRotation>().transform;
		for (int frame = 0; frame < 30; frame++) {
			Application.RunFrame(1f / 30);
		}
		// Thirty frames of 1/30 s add up to one second. Abs accepts either direction of turn,
		// checked to three decimal places.
		Assert.Equal(90, Math.Abs(star.eulerAngles.z), 3);
	}
}
