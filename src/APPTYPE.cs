/// <summary>
/// Kind of application the fitness client is built as; chosen on FitnessMain in the scene. No code
/// branches on it, so it names no kinds.
/// </summary>
public enum APPTYPE
{
}
