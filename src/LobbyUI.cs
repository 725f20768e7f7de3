using UnityEngine;

/// <summary>
/// The lobby's UI (object "lobbyLandScape"): the user's name, picture, banner and membership badge,
/// the tab strip, the course list and the info panels, and the helpers that link the remote's keys
/// between them.
/// </summary>
public class LobbyUI : MonoBehaviour
{
	public UILabel nickname;
	public UITexture icon;
	public UITexture banner;
	public UISprite vipImg;
	public GameObject NGUIPanel;

	public UserDialog userDialog;
	public MyInfoUI MyInfoChallengeUI;
	public MyInfoUI MyInfoNormalUI;

	public UITagList tagList;
	public UIGameList gameListNormal;
	/// <summary>Key links around the tab strip (onUp: the user's picture above it).</summary>
	public UIKeyNavigation tagHelper;
	/// <summary>Key links of the course list (onLeft: the active tab, onRight: the first course).</summary>
	public UIKeyNavigation gameListHelper;
}
