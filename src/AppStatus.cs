using UnityEngine;

/// <summary>
/// Overlay that shows what the client is busy with ("正在加载中"...). Shown until Hide; there is one,
/// made on first use, that lives across scenes.
/// </summary>
public class AppStatus : MonoBehaviour
{
	public UILabel msg;

	static AppStatus _instance;
	public static AppStatus instance
	{
		get
		{
			if (!_instance)
			{
				GameObject go = new GameObject("AppStatus");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AppStatus>();
				GameObject label = new GameObject("msg");
				label.transform.parent = go.transform;
				_instance.msg = label.AddComponent<UILabel>();
			}
			return _instance;
		}
	}

	public void Show(string message)
	{
		Debug.Log("AppStatus: " + message);
		msg.text = message;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
