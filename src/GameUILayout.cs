/*
 * Groups inspector references to the game screen's camera images, masks, similarity readouts,
 * progress bars, labels and status objects, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUILayout : MonoBehaviour {
	//相机组件
	public RawImage userCam;
	public RawImage otherUserCam;
	public RawImage camMask;
	public RawImage videoMask;
	//练习组件
	public Text similar;
	public Tip tip;
	//上角进度条
	public Image segmentTime;
	public Image[] realTimeSimilarRight;
	public GameObject[] SimilarRightGameObject;

	public Image goTutorial;
	public Text gameName;
	public Text time;
	//一些其他的东西
	public GameObject noBuy;
	public GameObject noCam;
	public GameObject title;
}
