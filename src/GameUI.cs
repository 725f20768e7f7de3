/*
 * Holds references to the main game screen and the result screen.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;

public class GameUI:MonoBehaviour
{
	public MainGameUI mainGameUI;
	public ResultUI resultUI;
}
