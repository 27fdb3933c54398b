/// <summary>
/// Whether the level is still being played or has ended.
/// </summary>
public enum GameState
{
	Playing,
	Finished
}
