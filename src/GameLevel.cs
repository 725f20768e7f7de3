/// <summary>
/// Difficulty of a game in the fitness game queue.
/// </summary>
public enum GameLevel
{
	Normal
}
