/*
 * Test component: on Start it loads the voice clips through the GameAudiomanager instance and
 * plays a Fail tip whenever V is pressed. Call asks for webcam permission and shows the first
 * camera on RawImage; Load plays one fixed voice file through this object's AudioSource.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TestOPenCam : MonoBehaviour
{
    public RawImage RawImage;
    // Start is called before the first frame update
    void Start()
    {
        // Relies on GameAudiomanager.Awake having set Instacne first; Unity runs Awake on scene
        // objects before any Start.
        GameAudiomanager.Instacne.LoadAllFile(Application.persistentDataPath+"/GameInstall/0e24911cc3ecf9ff4d1f9ac5f1f9ba87/VoiceComment");
    }

    public IEnumerator Call()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam); //获取授权
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (WebCamTexture.devices.Length > 0) //检查相机设备
            {
              // Screen size and 60 fps are requested values; the device may deliver others.
              var webCamTexture = new WebCamTexture(WebCamTexture.devices[0].name, Screen.width, Screen.height, 60);  //打开相机
              RawImage.texture = webCamTexture;  //将相机传的画面赋值为纹理
              webCamTexture.Play();   //将画面实时传入设备
              // Rotates the image by the negative of the camera's reported rotation so the picture
              // appears upright.
              RawImage.rectTransform.localEulerAngles = new Vector3(0, 0, -webCamTexture.videoRotationAngle);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            GameAudiomanager.Instacne.PlayClip(GameAudiomanager.TipVoiceType.Fail);
        }
    }
    IEnumerator Load()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/GameInstall/0e24911cc3ecf9ff4d1f9ac5f1f9ba87/VoiceComment/excellent/优秀M.ogg"))
        {
            string path = "file:///" + Application.persistentDataPath + "/GameInstall/0e24911cc3ecf9ff4d1f9ac5f1f9ba87/VoiceComment/excellent/优秀M.ogg"; //只能识别 ogg格式的声音文件   通过www类得到的 WWW类针对于文件操作需要 添加“file://” 头才能运行
            WWW ww = new WWW(path); //创建www对象
            yield return ww; //等待下载音乐
            // Plays only when the load finished without an error; otherwise the error is logged.
            if (ww.error == null && ww.isDone == true) { //判断是否有问题或者下载完成
                AudioClip backgroundMusic = ww.GetAudioClip(); //获得www中的音效
                // Needs an AudioSource on this same GameObject.
                transform.GetComponent<AudioSource>().clip = backgroundMusic; //附加音乐到player
                transform.GetComponent<AudioSource>().Play(); //开始播放
            } else { //如果有问题弹出输出Log
                Debug.Log(ww.error);
            }
        }

    }
}
