/// <summary>
/// What the training scene plays: the tutorial video, the scored training, or the help video.
/// Set before the course is loaded.
/// </summary>
public static class GameMode
{
	public enum GameModeType { Tutorial, Train, Help }

	public static GameModeType gameMode;
}
