/// <summary>
/// Levels 1 to unlockedLevels of levelCount can be played.
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
	public int levelCount = 100;
	public int unlockedLevels = 1;

	public void UnlockAllLevels()
	{
		unlockedLevels = levelCount;
	}
}
