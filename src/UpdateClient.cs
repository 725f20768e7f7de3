/*
 * Downloads a new Android package and hands it to the system installer. DownloadNewVersion shows
 * the prefab's progress UI and starts Dodownload, which saves updateUrl to
 * persistentDataPath/update/newversion.apk while updating the percentage label. On success
 * StartInstallProgram launches the install and quits after half a second; a download or install
 * failure offers a retry through MessageBox that restarts the whole download.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class UpdateClient : MonoBehaviour {
	static UpdateClient _instance;
	public static UpdateClient Instance{
		get{
			// Instantiated once from the "UpdateClient" prefab in Resources and kept across scene
			// loads.
			if(_instance == null)
			{
				GameObject go = Instantiate(Resources.Load("UpdateClient")) as GameObject;
				_instance = go.GetComponent<UpdateClient>();
				go.SetActive (true);
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
	public UILabel progressNum;
	public string updateUrl;
	private string mFileName;
	private string  filepath;
	private string tmpDownloadPath;

	public void DownloadNewVersion(){
		Show ();
		StartCoroutine(Dodownload());
	}


	private IEnumerator Dodownload()
	{
		tmpDownloadPath = Application.persistentDataPath + "/update";
		mFileName = "newversion.apk";

		// Creates the update folder on first use; every attempt reuses the same file name.
		if (!Directory.Exists(tmpDownloadPath))
		{
			Directory.CreateDirectory(tmpDownloadPath);
		}
		filepath = tmpDownloadPath + "/" + mFileName;

		//设置下载完群后的回调
		NWWW.NAsyncCallback onFileDownload = delegate(bool success, object data, object extra)
		{
			if (success)
			{
				Debug.Log("new version download success");
				StartInstallProgram();
			}
			else
			{
				MessageBox.instance.ShowOK("下载失败, 请稍候再试", "确定", DownloadNewVersion);
			}
		};

		//跟新下载状态的回调
		WWWDisposer.OnDownload onDownload = delegate(NWWW www)
		{
			// A total size of 0 shows 0%; 512 of 2048 bytes shows "25.00%".
			float p = www.dataSize > 0 ? ((float)www.downloadedSize) / ((float)www.dataSize) : 0;
			progressNum.text = "下载中  "+string.Format("{0:F2}%", p * 100);
		};

		//开始下载
		yield return StartCoroutine(NWWW.Download(updateUrl, filepath, onFileDownload, this, onDownload));

	}

	public void Hide(){
		gameObject.SetActive (false);
	}

	void Show(){
		UICamera.PushSelection (gameObject);
		gameObject.SetActive (true);
	}

	void QuitClient(){
		Application.Quit ();
	}

	void StartInstallProgram(){
		if (InstallAPK (filepath))
			Invoke ("QuitClient",0.5f);
		else
			MessageBox.instance.ShowOK("安装失败, 请稍候再试", "确定", DownloadNewVersion);
	}

	/// <summary>
	/// Builds an ACTION_VIEW intent with the file's Uri and the Android package MIME type and
	/// starts it from the current Unity activity; any exception is logged and reported as false.
	/// </summary>
	public bool InstallAPK(string path)
	{
		try
		{
			AndroidJavaClass intent = new AndroidJavaClass("android.content.Intent");    
			string ACTION_VIEW = intent.GetStatic<string>("ACTION_VIEW");  
			int FLAG_ACTIVITY_NEW_TASK = intent.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");  
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent",ACTION_VIEW);
			AndroidJavaObject file = new AndroidJavaObject("java.io.File",path);  
			AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");  
			AndroidJavaObject jo = uri.CallStatic<AndroidJavaObject>("fromFile",file); 
			intentObject.Call<AndroidJavaObject>("setDataAndType", jo, "application/vnd.android.package-archive");  
			AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			AndroidJavaObject jo1 = jc.GetStatic<AndroidJavaObject>("currentActivity");  
			jo1.Call("startActivity",intentObject); 
			return true;
		}catch (System.Exception e)
		{
			string content = "Error:" + e.Message + " -- " + e.StackTrace;
			Debug.LogError(content);
			return false;
		}
	}
}
