using UnityEngine;
using RenderHeads.Media.AVProVideo;

/// <summary>
/// The training scene's UI: one train layout per screen mode, one tutorial UI per screen shape, the
/// purchase panel, the panels of the session's parts and the video players.
/// </summary>
public class MainGameUI : MonoBehaviour
{
	public PurchaseUI purchaseUI;

	/// <summary>Train layouts by GameConfig.ScreenMode.</summary>
	public GameUILayout[] trainLayouts;
	public GameUILayout currentTrainLayout;
	/// <summary>Tutorial UIs, each laid out for the screen aspect (width / height) at the same index.</summary>
	public TutorialUI[] tutorialUIs;
	public float[] tutorialAspects;
	public TutorialUI currentTutorialUI;

	public GameObject traning;
	public GameObject help;
	public GameObject LoadingObj;

	public MediaPlayer frontVideo;
	public MediaPlayer sideVideo;
	public MediaPlayer tutorialVideo;
	public MediaPlayer helpVideo;

	/// <summary>Chooses the layout of the screen mode and hides the others; the caller shows it.</summary>
	public void ActiveLayout(int screenMode)
	{
		for (int i = 0; i < trainLayouts.Length; i++)
		{
			if (i != screenMode)
				trainLayouts[i].gameObject.SetActive(false);
		}
		currentTrainLayout = trainLayouts[screenMode];
	}

	/// <summary>Chooses the tutorial UI made for the nearest aspect and hides the others.</summary>
	public void ActiveTutorial(float aspect)
	{
		int best = 0;
		for (int i = 1; i < tutorialUIs.Length; i++)
		{
			if (Mathf.Abs(tutorialAspects[i] - aspect) < Mathf.Abs(tutorialAspects[best] - aspect))
				best = i;
		}
		for (int i = 0; i < tutorialUIs.Length; i++)
		{
			if (i != best)
				tutorialUIs[i].gameObject.SetActive(false);
		}
		currentTutorialUI = tutorialUIs[best];
	}

	/// <summary>Hides every part of the session's UI.</summary>
	public void Hide()
	{
		traning.SetActive(false);
		help.SetActive(false);
		LoadingObj.SetActive(false);
		purchaseUI.gameObject.SetActive(false);
		if (currentTrainLayout)
			currentTrainLayout.gameObject.SetActive(false);
		if (currentTutorialUI)
			currentTutorialUI.gameObject.SetActive(false);
	}
}
