/*
 * Holds the app's settings as static fields with in-code defaults that any code can read or change
 * directly. Save writes them to Unity's PlayerPrefs under keys spelled like the fields: enums as
 * their int values and bools as 1 or 0. It then writes the firstRun key as 0, flushes to storage
 * and logs some of the values. currCameraIndex turns the stored camera name into a device index
 * through ConfigDialog.
 */
using UnityEngine;

public class GameConfig
{
    #region config function
    /// <summary>
    /// 提示模式
    /// </summary>
    public enum TipMode : int
    {
        [System.ComponentModel.Description("智能")]
        Smart = 0,
        [System.ComponentModel.Description("打开")]
        On = 1,
        [System.ComponentModel.Description("关闭")]
        Off = 2

    };

    /// <summary>
    /// Defaults to Smart, which Save stores as 0. On is stored as 1 and Off as 2.
    /// </summary>
    public static TipMode tipMode = TipMode.Smart;

    /// <summary>
    /// 动作检测
    /// </summary>
    /// 
    public enum MotionCheck : int
    {
        [System.ComponentModel.Description("无")]
        None = -2,
        [System.ComponentModel.Description("粗略")]
        Low = -1,
        [System.ComponentModel.Description("一般")]
        Normal = 0,
        [System.ComponentModel.Description("精准")]
        High = 1
    };

    public static MotionCheck motionCheck = MotionCheck.High;
    /// <summary>
    /// Save never writes this field, so it keeps its default unless other code sets it.
    /// </summary>
    public static MotionCheck TempMotionCheck = MotionCheck.High;
    public static bool enableUpload = true;
    public static string defaultCamera = string.Empty;

    /// <summary>
    /// 屏幕排列模式
    /// </summary>
    public enum ScreenMode : int
    {
        [System.ComponentModel.Description("单屏")]
        One = 0,
        [System.ComponentModel.Description("双屏")]
        Two = 1,
        [System.ComponentModel.Description("三屏")]
        Three = 2
    };
    /// <summary>
    /// Defaults to Two, which Save stores as the int 1 rather than 2.
    /// </summary>
    public static ScreenMode screenMode = ScreenMode.Two;
    public static bool firstRun = true;
    /// <summary>
    /// 摄像头清晰度
    /// </summary>
    public enum Camerasize : int
    {
        [System.ComponentModel.Description("标清")]
        low = 0,
        [System.ComponentModel.Description("高清")]
        high = 1
    };
    /// <summary>
    /// Kept as a plain int rather than a Camerasize, so any int can be assigned; 0 matches low and
    /// 1 matches high.
    /// </summary>
    public static int camerasize = 0;

    public static bool usegif = false;
    public static bool enableSE = true;
    public static bool enableVoice = true;
    public static bool enableBGM = true;
    public static bool enableSaveLesson = true;
    public static bool enableUseGif = false;
    public static bool enableCreateNewUser = true;
    public static bool enableAutoLogin = true;
    public static bool enableKeboard = false;
    public static bool enableHighShowBox = false;

    public static bool enableShowFps = false;
    public static bool enablePreVoice = true;

    public static void Save()
    {
        // Each key repeats its field's name, so code that reads these keys back must use the same
        // spelling, including enableKeboard.
        PlayerPrefs.SetInt("tipMode", (int)tipMode);
        PlayerPrefs.SetInt("motionCheck", (int)motionCheck);
        PlayerPrefs.SetInt("enableUpload", enableUpload ? 1 : 0);
        PlayerPrefs.SetString("defaultCamera", defaultCamera);
        PlayerPrefs.SetInt("screenMode", (int)screenMode);
        PlayerPrefs.SetInt("camerasize", (int)camerasize);
        PlayerPrefs.SetInt("usegif", (int)(usegif ? 1 : 0));
        PlayerPrefs.SetInt("enableSE", (int)(enableSE ? 1 : 0));
        PlayerPrefs.SetInt("enableVoice", (int)(enableVoice ? 1 : 0));
        PlayerPrefs.SetInt("enableBGM", (int)(enableBGM ? 1 : 0));
        PlayerPrefs.SetInt("enablePreVoice", (int)(enablePreVoice ? 1 : 0));
        PlayerPrefs.SetInt("enableSaveLesson", (int)(enableSaveLesson ? 1 : 0));
        PlayerPrefs.SetInt("enableUseGif", (int)(enableUseGif ? 1 : 0));
        PlayerPrefs.SetInt("enableCreateNewUser", (int)(enableCreateNewUser ? 1 : 0));
        PlayerPrefs.SetInt("enableAutoLogin", (int)(enableAutoLogin ? 1 : 0));
        PlayerPrefs.SetInt("enableHighShowBox", (int)(enableHighShowBox ? 1 : 0));
        PlayerPrefs.SetInt("enableShowFps", (int)(enableShowFps ? 1 : 0));
        PlayerPrefs.SetInt("enableKeboard", (int)(enableKeboard ? 1 : 0));

      
        // The key is set to 0 on every save, whatever the firstRun field holds.
        PlayerPrefs.SetInt("firstRun", 0);

        // Flushes the values set above to persistent storage at once instead of waiting for Unity
        // to write them later.
        PlayerPrefs.Save();

       
        Debug.Log("Save GameConfig ===== tipMode=" + tipMode
            + " motionCheck=" + motionCheck
            + " enableUpload=" + enableUpload
            + " defaultCamera=" + defaultCamera
            + " screenMode=" + screenMode
            + " enableSE=" + enableSE
            + " enableVoice=" + enableVoice
            + " enableBGM=" + enableBGM 
            +"enableAutoLogin="+enableAutoLogin
            + "useGif=" + usegif+"enableUseGif ="+enableUseGif);
    }

    #endregion
   

    public enum TurnONOff : int
    {
        [System.ComponentModel.Description("关闭")]
        close = 0,
        [System.ComponentModel.Description("打开")]
        open = 1

    };

    public enum GifPhoto : int
    {
        [System.ComponentModel.Description("照片")]
        photo = 0,
        [System.ComponentModel.Description("视频")]
        gif = 1
    }

    /// <summary>
    /// Recomputed on each read by looking up defaultCamera, so it follows the latest camera name
    /// and device list.
    /// </summary>
    public static int currCameraIndex
    {
        get
        {
            int res = ConfigDialog.getDeviceIndex(defaultCamera);
            // A negative lookup result means no match; for example, -1 becomes 0 and selects the
            // first camera.
            if (res < 0)
            {
                res = 0; //出错了--默认为首个摄像头
            }
            return res;
        }
    }
}
