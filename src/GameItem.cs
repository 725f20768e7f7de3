/*
 * Shows one downloadable game in the lobby and acts on it. SetGame decides whether the user can
 * play, download, buy or update the game, starts loading its icon, and sets a matching label.
 * Select then acts on that status: it either moves the lobby on or asks for confirmation through a
 * message box before buying or downloading. While a download runs, the item's button stays
 * disabled, and progress arrives through OnInstall, which turns the button back on after success
 * or failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GameItem : MonoBehaviour {
	public enum ItemStatus {
		Unknown,
		CanPlay,
		NeedDownload,
		NeedBuy,
		NeedUpdate
	};

	public Lobby lobby;

	public UITexture gameIcon;
	public UILabel status;

	public string 	gameCode = string.Empty;
	public ItemStatus gameStatus;
	
	/// <summary>
	/// Loads the icon from cache or network; the callback only sets the texture on success, so a
	/// failed load leaves the current icon.
	/// </summary>
	IEnumerator setImage(DownloadableGame g){

		NWWW.NAsyncCallback c = (success, data, extra)=>{
			if(success){
				NWWW w = extra as NWWW;
				gameIcon.mainTexture = w.texture;
				Debug.Log("here");
			}
		};

		yield return StartCoroutine(NWWW.LoadFromCacheOrDownload(g.imageUrl, g.imageVersion,0, c, this));
	}


	///<summary>
	/// set game and decide game status
	///</summary>
	public void SetGame(DownloadableGame g){
		gameCode = g.code;
		bool 	installed = GameManager.IsInstalled(gameCode);

		StartCoroutine(setImage(g));

		// Free games (price 0) or ones already in the user's game list count as owned; any other
		// game needs buying whether or not it is installed.
		if(g.price == 0 || BrarezaSetting.currUser.userGames.IndexOf(gameCode) >= 0){
			if(installed){
				gameStatus = ItemStatus.CanPlay;
			}else {
				gameStatus = ItemStatus.NeedDownload;
			}
		}else {
			gameStatus = ItemStatus.NeedBuy;
		}		

		// Only an installed, owned game is compared with its installed copy; any version
		// difference, not just a newer one, marks it for update.
		if(gameStatus == ItemStatus.CanPlay){
			// new version
			var g2 = GameManager.getInstallGame(g.code);
			if(g2.version != g.version){
				gameStatus = ItemStatus.NeedUpdate;
			}	
		}


		
		switch(gameStatus){
		case ItemStatus.NeedUpdate:
			status.text = "需要更新";
			break;
		case ItemStatus.CanPlay:
			status.text = "已安装";
			break;
		case ItemStatus.NeedBuy:
			status.text =g.price+"元";
			break;
		case ItemStatus.NeedDownload:
			status.text = "未安装";
			break;
		}
	}

	public void Select(){
		switch(gameStatus){
		case ItemStatus.CanPlay:
			DoPlay();
			break;
		case ItemStatus.NeedBuy:
			MessageBox.instance.ShowOkCancel("是否要购买此项目" ,"是","否",DoBuy, null);
			break;
		case ItemStatus.NeedDownload:
			MessageBox.instance.ShowOkCancel("是否要下载并安装此项目" ,"是","否",DoDownload, null);
			break;
		case ItemStatus.NeedUpdate:
			MessageBox.instance.ShowOkCancel("是否要下载并安装此更新" ,"是","否",DoDownload, null);
			break;
		}
	}

	void DoBuy(){
		Debug.Log("DoBuy");
	}

	void OnInstall(GameManager.InstallEvent evt, object paream){
		// Unity's bool check on the component: it stops label updates once this item has been
		// destroyed while installation continues.
		if(! this){
			return;
		}

		if(evt == GameManager.InstallEvent.StartDownload){
			status.text = "下载中 " ;	
		}else if(evt == GameManager.InstallEvent.Download){			
			NWWW www = paream as NWWW;
			// Avoids dividing by zero when the size is unknown; for example, 300 of 1200 bytes
			// gives 0.25, shown as 25%.
			float p = www.dataSize > 0 ? (float)www.downloadedSize/(float)www.dataSize : 0;
			status.text = "下载中 "  + (int)(p*100)+"%";	
		}else if(evt == GameManager.InstallEvent.EndDownload){
			status.text = "安装中 " ;
		}else if(evt == GameManager.InstallEvent.EndInstall){
			status.text = "安装成功 " ;
			gameStatus = ItemStatus.CanPlay;
			UIButton btn = GetComponent<UIButton>();
			btn.isEnabled = true;
		}else if(evt == GameManager.InstallEvent.DownloadFail || evt == GameManager.InstallEvent.InstallFail){
			// A failed download or install is treated as needing an update, so Select offers the
			// download again.
			status.text = "需要更新 " ;
			gameStatus = ItemStatus.NeedUpdate;
			UIButton btn = GetComponent<UIButton>();
			btn.isEnabled = true;
		}
	}

	void DoDownload(){		
		UIButton btn = GetComponent<UIButton>();
		// Stays disabled until OnInstall reports that installation ended or failed.
		btn.isEnabled = false;

		status.text = "等待下载中 " ;


		DownloadableGame g = GameManager.GetGameInfo(gameCode);
		GameManager.InstallGame(g, OnInstall);
	}

	void DoPlay(){
		GameInformation.currGame = GameInformation.GetGameInfo(gameCode);
		Debug.Log("DoPlay "+GameInformation.currGame);
		lobby.GoNext();
	}

}
