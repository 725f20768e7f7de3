/*
 * Shows the current user's head image: on each enable it reads the user data and, when the image
 * URL is non-empty, downloads it and stores the texture both on the user data and on the big image
 * widget.
 */
using UnityEngine;
using System.Collections;


public class MyInfoUI : MonoBehaviour {
	public UITexture myHeadBigImage;
	UserData currData;

	public  UILabel Companyname;
	public  UILabel Nickname;
	public  UISprite Activetime;
	public UILabel ProgressNumberLabel;
	public GameObject[] LastGameObjects;

	void OnEnable(){
		currData = BrarezaSetting.currUser.data;
		StartCoroutine(loadHeadImage());
	}

	IEnumerator loadHeadImage(){
		NWWW.NAsyncCallback onLoadImage = (success,data,extra)=>{
		
			if(success){
				NWWW www = extra as NWWW;
				currData.headImage = www.texture as Texture2D;
				myHeadBigImage.mainTexture = currData.headImage;

			}

		};

		string imageURL = currData.headImageURL;
		if(!string.IsNullOrEmpty(imageURL)){

			yield return StartCoroutine(NWWW.doWebAsyncAccess(imageURL,onLoadImage,null,this));
		}
	}
}
