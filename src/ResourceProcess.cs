using UnityEngine;
using System.Collections;

public class ProcessResource : MonoBehaviour 
{
	public bool test;
	public UILabel uiText;
	public UISlider progressBar;
	/// <summary>
	/// Shared between the coroutine and Update. It is null until the first download starts, then
	/// replaced by each new request.
	/// </summary>
	WWW  download = null;
	/// <summary>
	/// Base folder for the bundles, built from BrarezaSetting.CurrStaticHost when the component is
	/// constructed.
	/// </summary>
	private string PathURL=BrarezaSetting.CurrStaticHost+"/zy/pcresource/";
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(doProcessShader());
	}
	
	// Update is called once per frame
	void Update () 
	{
		// progressBar may be null, and the check also leaves the slider untouched before the first
		// request and after a request completes.
		if(download!=null && progressBar!= null && !download.isDone)
			progressBar.value = download.progress;
	}
	
	IEnumerator doProcessShader()
	{
		// Clearing the cache first means every bundle below is fetched from the server again
		// instead of being served from a previous run's cache.
		Caching.ClearCache();
		yield return new WaitForSeconds(3);
		progressBar.transform.gameObject.SetActive(true);
		uiText.text = "正在下载程序数据文件 1/18";
		// 0 is the cache version passed to LoadFromCacheOrDownload. Each step shows its index out
		// of 18 in uiText before starting the request, and yield return download suspends until
		// that request completes.
		download = WWW.LoadFromCacheOrDownload(PathURL + "breakspeed.unity3d", 0);
		yield return download;
		// Unload(true) also destroys any objects loaded from the bundle, so the bundle remains
		// only in the cache. The same three steps repeat for every file below.
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 2/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "boxing.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 3/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "cascade.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 4/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "wildfire.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 5/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "energyflow.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 6/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "equilibrium.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 7/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "gravityball.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 8/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "hitcon.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 9/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "outbreak.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 10/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "precisio.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 11/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "pulsate.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 12/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "reflex.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 13/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "ricochet.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 14/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "sidewinder.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 15/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "taiji.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 16/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "trespass.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 17/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "xiaopingguo.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		uiText.text = "正在下载程序数据文件 18/18";
		download = WWW.LoadFromCacheOrDownload(PathURL + "Exercise.unity3d", 0);
		yield return download;
		if (download.assetBundle != null) download.assetBundle.Unload(true);
		progressBar.transform.gameObject.SetActive(false);
		// Typed asynchronous load of the holder from Resources; its allShaders array references
		// shaders, and the coroutine waits for the load before WarmupAllShaders.
		ResourceRequest rq = Resources.LoadAsync("ProcessResourceHolder",typeof(ProcessResourceHolder));
		yield return rq;
		Shader.WarmupAllShaders();
		// Reached only after every step above has finished.
		PlayerPrefs.SetString("alreadydl","yes");
		uiText.text = "现在我们已经完成了准备，精彩的运动健身即将开始，请稍候";
		yield return new WaitForSeconds(3);
		
		// Loading the new scene ends this one, so the coroutine stops here.
		Application.LoadLevel("LobbyMain");
	}
}

/// <summary>
/// Component that only carries a serialized array of shaders; the coroutine above loads it by type
/// from Resources.
/// </summary>
public class ProcessResourceHolder:MonoBehaviour
{
	public Shader[] allShaders;
}
