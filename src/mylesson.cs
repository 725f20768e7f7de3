/*
 * Manages two lesson list pages, my lessons and delete lessons, through one shared path.
 * activepage picks the mode from the list's parent object name, pushes selection to that page and
 * rebuilds the list from the games tagged as my lessons. Escape closes whichever page is the
 * current dialog, and closing the delete page rebuilds the my lessons list so removals show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;


public class mylesson : MonoBehaviour {
	public UIGameList myLessonPage;
	public GameObject activeMyLessonPage;
	public GameObject activeDeleteLessonPage;
	public GameObject DeleteButton;
	UIGameList mPage;
	public UIKeyNavigation deletKeyNavigation;
	bool isMyLesson;
	void Start(){
		UIEventListener.Get(DeleteButton).onClick = (go)=>{
			activepage(activeDeleteLessonPage.GetComponentInChildren<UIGameList>(true));
		};
	}

	void Update(){
	
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(activeMyLessonPage != null && UICamera.IsCurrentDialog(activeMyLessonPage))
			{
				closepage(activeMyLessonPage);
			}	
			else if(activeDeleteLessonPage != null && UICamera.IsCurrentDialog(activeDeleteLessonPage))
			{
				closepage(activeDeleteLessonPage);
				isMyLesson = true;
				RefreshLesson(myLessonPage);
			}
		}
	}

	public void activepage(UIGameList page) {
		mPage = page;
		
		// Only the my lessons page first syncs installed games into the tag list; the delete page
		// shows the list as it stands.
		if(page.transform.parent.gameObject.name == "mylesson")
		{
			SetMyLesson();
			UICamera.PushSelection(activeMyLessonPage);
			isMyLesson = true;
		}
		else
		{
			UICamera.PushSelection(activeDeleteLessonPage);
			isMyLesson = false;
		}
		page.transform.parent.gameObject.SetActive(true);
		RefreshLesson(page);
	}

	void RefreshLesson(UIGameList page){

		page.Clear();
		List<DownloadableGame> games = GameManager.GetGameListWithTag("我的课程");
		for(int i = 0;i < games.Count;i++)
			page.Add(games[i],false);
		
		page.SetupLessonButtonKey(deletKeyNavigation,isMyLesson);
		if(page.items.Count > 0)
		{
			// Pressing down from the delete navigation item lands on the first lesson.
			deletKeyNavigation.onDown = page.items[0].gameObject;
		}
		if(isMyLesson)
			page.transform.parent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "我的课程（" + page.items.Count + "）";
		else
			page.transform.parent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "删除课程（" + page.items.Count + "）";
		
		page.root.repositionNow = true;
		page.root.Reposition();
		page.root.transform.localPosition = Vector3.zero;
		page.uianchor.enabled = true;

		deletKeyNavigation.gameObject.SetActive(page.items.Count > 0);

		if(GameConfig.enableKeboard)
		{
			if(page.items.Count > 0)
				page.items[0].GetComponent<UIKeyNavigation>().startsSelected = true;
		}

		// Example: 3500 gives 3500 / 1024 = 3, shown as "3GB"; 800 gives 0, so the raw value is
		// shown as "800MB".
		int remain = SimpleDiskUtils.DiskUtils.CheckAvailableSpace(true);
		if(remain / 1024 > 0)
			page.transform.parent.transform.Find("TopPanel/text/DiskLabel").GetComponent<UILabel>().text = "剩余空间：" + remain / 1024 + "GB";
		else
			page.transform.parent.transform.Find("TopPanel/text/DiskLabel").GetComponent<UILabel>().text = "剩余空间：" + remain + "MB";
		page.transform.parent.transform.Find("TopPanel/text/DiskBar").GetComponent<UISprite>().fillAmount = (float)SimpleDiskUtils.DiskUtils.CheckBusySpace(true)/(float)SimpleDiskUtils.DiskUtils.CheckTotalSpace(true);
		// Waits 0.2 s before resetting the scroll of the page last passed to activepage.
		this.Invoke("AdjustPosition",0.2f);
	}

	void CheckAvilableSpace(){

	}

	void AdjustPosition(){

		mPage.GetComponent<UIScrollView>().ResetPosition();

	}

	public void closepage(GameObject g){
		g.SetActive(false);
		UICamera.PopSelection();
	}

	/// <summary>
	/// Adds the info of every installed game ID not yet in mygamelist to the tag list and records
	/// the ID, so repeated calls add no duplicates; IDs with no game info stay unrecorded and are
	/// retried on the next call.
	/// </summary>
	void SetMyLesson(){
		
		foreach(string sig in GameManager.installGames.Keys)
		{
			foreach(string haha in GameManager.installGames[sig].gameID)
			{
				if(!GameManager.mygamelist.Contains(haha))
				{	
					DownloadableGame look = GameManager.GetGameInfo(haha);
					if(look != null)
					{	
						GameManager.gamelist["我的课程"].Add(look);
						GameManager.mygamelist.Add(haha);
					}
				}
			}
		}
	}
}
