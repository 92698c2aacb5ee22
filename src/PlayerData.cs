/// <summary>
/// What playerInfo.dat holds. The arrays start at the sizes of GameData's fields, which a new file
/// hands on to them.
/// </summary>
[System.Serializable]
public class PlayerData {
	public int[] levelStars = new int[1000];
	public bool[] unlockedLevel = new bool[1000];
	public int player;
	public int aura;
	public bool[] unlockedPlayer = new bool[10];
	public bool[] unlockedAura = new bool[100];
	public bool adsOff;
	public int starsSpent;
	public int gems;
	public bool musicOff;
	public int lastLevelPlayed;
}
