// Plays the engine's part: creates the scripts' components, loads each scene named on the command
// line, runs one second of frames in it, and quits.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

Directory.CreateDirectory(Application.persistentDataPath);
new GameObject("GameData").AddComponent<GameData>();
GameObject ads = new GameObject("AdMob");
ads.AddComponent<AdMobTop>(top => top.bannerTopID = "top-banner-id");
ads.AddComponent<AdMobBottom>(bottom => bottom.bannerBottomID = "bottom-banner-id");
GameObject star = new GameObject("Star");
star.AddComponent<StarRotation>();

foreach (string sceneName in args) {
	SceneManager.LoadScene(sceneName);
	for (int frame = 0; frame < 30; frame++) {
		Application.RunFrame(1f / 30);
	}
	Console.WriteLine(sceneName + ": star z = " + star.transform.eulerAngles.z);
}
Application.Quit();
