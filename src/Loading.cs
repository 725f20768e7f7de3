/*
 * Carries a game choice from one scene to the next. Callers set static fields such as nextLevel,
 * gameMD5 and loadGameCode, and LoadLevel switches to the Loading scene, whose Loading component
 * starts DoLoading on Start. DoLoading branches on nextLevel: Main is simply loaded, and Game
 * first reads the installed package and leaves it in GameStart.currPackage. Exercise, General and
 * any other name read the game's parameter string through CheckParam, load scenes additively, some
 * from asset bundles in the install folder, and then set static switches on the shared game UI
 * classes. Afterwards the component destroys its own object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
public class Loading : MonoBehaviour
{
    /// <summary>
    /// One row of the built-in game table, looked up by shortName through GetGameInfo.
    /// </summary>
    [Serializable]
    public class FitnessGameInfo
    {
        public string gameCategoryName = string.Empty;
        //used for load fitness game's scene, and indicate the game bundle name
        public string shortName;
        public string gameName;//used to load the full name prefab from assetbundle
        public string gameNameCHS;
        public int gameTime;//unit minute
        public int gameCategory;
        public bool isCollection;
        public bool isMintue;
        public float perfectCalorie;
        public bool enableLevelSetting = false;
        public bool enableExerciseMode = false;

    };


    /// <summary>
    /// Scene request read by DoLoading; when it is empty, DoLoading loads nothing and only destroys
    /// itself.
    /// </summary>
    public static string nextLevel = string.Empty;
    public static int nextLevelversion = 0;
    /// <summary>
    /// Names the install folder under persistentDataPath/GameInstall/ from which packages and scene
    /// bundles are read.
    /// </summary>
    public static string gameMD5 = string.Empty;
    /// <summary>
    /// Compared with BrarezaSetting.CurrentVesion; in the General and default branches a game whose
    /// version is above that value is not loaded.
    /// </summary>
    public static float gameLocalVersion = 0;
    public static string fitnessGameName = string.Empty;
    //used to cache local package's string which was download.
    public static string myGameCode = string.Empty;

    /// <summary>
    /// Game code used by CheckParam to find the parameter string and by GameStart to check payment.
    /// </summary>
    public static string loadGameCode = string.Empty;
    
    /// <summary>
    /// Set by DoLoading to the loaded game's name: Exercise for the exercise scene, or the name of
    /// the WebCamera object's parent for bundled fitness games.
    /// </summary>
    public static string gameName = string.Empty;
    
    

    /// <summary>
    /// Play time in minutes; DoLoading multiplies it by 60 for the countdown, so the default 6
    /// gives 360 seconds, and a time parameter replaces it.
    /// </summary>
    public static int mGametime = 6;//游戏时间
    /// <summary>
    /// The shown entries have distinct short names; the last one sets isMintue and no gameTime, so
    /// its gameTime stays 0.
    /// </summary>
    public static FitnessGameInfo[] gGameNameTbl = new FitnessGameInfo[] {
        new FitnessGameInfo(){
            shortName = "R3",
            gameName = "equilibrium",
            gameTime = 8,
            gameNameCHS = "平衡",
            gameCategory = 4,
            gameCategoryName = "女性瘦身",
            perfectCalorie = 16.0f
        },
        new FitnessGameInfo(){
            shortName = "S6",
            gameName = "wildfire",
            gameTime = 3,
            gameNameCHS = "突变",
            gameCategory = 2,
            gameCategoryName = "儿童娱乐",
            perfectCalorie = 49.0f
        },
        new FitnessGameInfo(){
            shortName = "S5",
            gameName = "trespass",
            gameTime = 3,
            gameNameCHS = "拦截",
            gameCategory = 2,
            gameCategoryName = "儿童娱乐",
            perfectCalorie = 47.6f
        },
        new FitnessGameInfo(){
            shortName = "S3",
            gameName = "precisio",
            gameTime = 3,
            gameNameCHS = "轮胎",
            gameCategory = 3,
            gameCategoryName = "男性健身",
            perfectCalorie = 51.4f
        },
        new FitnessGameInfo(){
            shortName = "C2",
            gameName = "ricochet",
            gameTime = 10,
            gameNameCHS = "弹跳",
            gameCategory = 2,
            gameCategoryName = "儿童娱乐",
            perfectCalorie = 185.33f
        },
        new FitnessGameInfo()
        {
            shortName = "C3",
            gameName = "pulsate",
            gameTime = 10,
            gameNameCHS = "定位",
            gameCategory = 2,
            gameCategoryName = "儿童娱乐",
            perfectCalorie = 152.67f
        },
        new FitnessGameInfo(){
            shortName = "S2",
            gameName = "reflex",
            gameTime = 3,
            gameNameCHS = "反射",
            gameCategory = 1,
            gameCategoryName = "老年康体",
            perfectCalorie = 39.2f
        },
        new FitnessGameInfo(){
            shortName = "S1",
            gameName = "breakspeed",
            gameTime = 3,
            gameNameCHS = "砖头",
            gameCategory = 2,
            gameCategoryName = "儿童娱乐",
            perfectCalorie = 50.2f
        },
        new FitnessGameInfo(){
            shortName = "S4",
            gameName = "sidewinder",
            gameTime = 3,
            gameNameCHS = "老鹰",
            gameCategory = 3,
            gameCategoryName = "男性健身",
            perfectCalorie = 45.6f
        },
        new FitnessGameInfo()
        {
            shortName = "C1",
            gameName = "cascade",
            gameTime = 2,
            gameNameCHS = "瀑布",
            gameCategory = 1,
            gameCategoryName = "老年康体",
            perfectCalorie = 136.0f
        },
        new FitnessGameInfo()
        {
            shortName = "C4",
            gameName = "hitcon",
            gameTime = 10,
            gameNameCHS = "连击",
            gameCategory = 1,
            gameCategoryName = "老年康体",
            perfectCalorie = 152.67f
        },
        new FitnessGameInfo(){
            shortName = "S7",
            gameName = "gravityball",
            gameTime = 2,
            gameNameCHS = "引力",
            gameCategory = 2,
            gameCategoryName = "儿童娱乐",
            perfectCalorie = 49f
        },
        new FitnessGameInfo()
        {
            shortName = "S8",
            gameName = "boxing",
            gameTime = 3,
            gameNameCHS = "拳击",
            gameCategory = 2,
            gameCategoryName = "儿童娱乐",
            perfectCalorie = 49.0f
        },
        new FitnessGameInfo(){
            shortName = "R1",
            gameName = "energyflow",
            gameTime = 8,
            gameNameCHS = "太极",
            gameCategory = 6,
            gameCategoryName = "柔韧平衡",
            perfectCalorie = 20.27f
        },
        new FitnessGameInfo(){
            shortName = "R2",
            gameName = "outbreak",
            gameTime = 8,
            gameNameCHS = "感应",
            gameCategory = 1,
            gameCategoryName = "老年康体",
            perfectCalorie = 17.60f
        },
        new FitnessGameInfo()
        {
            shortName = "A1",
            gameName = "Exercise",
            isMintue = true,
            gameNameCHS = "健身操",
            gameCategory = 8,
            gameCategoryName = "娱乐健身",
            perfectCalorie = 200.0f,
        }

    };
    public static void LoadLevel(string level)
    {
        // Hides the status overlay and restores a time scale of 1 so that any other scale does not
        // carry into the next scene.
        AppStatus.instance.Hide();
        Time.timeScale = 1;
        // nextLevel has to be set before the Loading scene starts, since its DoLoading reads it.
        nextLevel = level;
        //if background and foreground colors are different , we'll see a full-screen flick
        //because loading a new level and init some resource costs a very lengthy time, here it seems nothing happened
        SceneManager.LoadScene("Loading");
        //clear all when load other scene
        Resources.UnloadUnusedAssets();
        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        GC.Collect();
        
    }
    static public FitnessGameInfo GetGameInfo(string shortName)
    {
        // Linear scan that returns the first row whose shortName matches exactly, or null when
        // none does.
        foreach (var pair in gGameNameTbl)
        {
            if (pair.shortName == shortName)
                return pair;
        }
        return null;
    }

    void Start()
    {
        StartCoroutine(DoLoading());
    }

    IEnumerator DoLoading()
    {
        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        // Waits 0.2 s after a forced collection before any scene work begins.
        yield return new WaitForSeconds(0.2f);

        // Restores standard downward gravity of 9.8 for every target scene.
        Physics.gravity = Vector3.down * 9.8f;
        // Created in every branch but filled only by the Game branch.
        GamePackage pack = new GamePackage();
        if (nextLevel == "Main")
        {
            AsyncOperation
            async = SceneManager.LoadSceneAsync(nextLevel);
            yield return async;
            yield return Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.2f);

        }
        else if (nextLevel == "Game")
        {
            string root = GameManager.GetGameRootPath(Loading.gameMD5);

            // Waits for GameManager.LoadGame to fill pack from the install folder before checking
            // it.
            yield return StartCoroutine(GameManager.LoadGame(root, pack, this));

            // A package with a training front video is handed over as is. Otherwise a new package,
            // whose tutorial front points at tutorial.mp4 in the install folder, is handed over.
            // GameStart.OnEnter takes it from currPackage once the Game scene starts.
            if (!string.IsNullOrEmpty(pack.training.front))
            {
                GameStart.currPackage = pack;
            }
            else
            {
                GameStart.currPackage = new GamePackage();
                GameStart.currPackage.tutorial.front = Application.persistentDataPath + "/GameInstall/" + gameMD5 + "/tutorial.mp4";
            }

            AsyncOperation async = SceneManager.LoadSceneAsync(nextLevel);
            yield return async;
            yield return Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.2f);
        }
        else if (nextLevel == "Exercise")
        {
            Debug.Log("Exercise" );
            // CheckParam runs before the scene loads so that mGametime and the exercise mode are
            // set when the countdown below reads them.
            CheckParam();
            string scenePath = Application.persistentDataPath + "/GameInstall/" + gameMD5 + "/ExerciseGame.unity3d";
            Debug.Log("ExercisescenePath" + scenePath );
            // Loading the bundle makes the scene inside it available to LoadSceneAsync by name.
            AssetBundle plugin = AssetBundle.LoadFromFile(scenePath);

            AsyncOperation async = SceneManager.LoadSceneAsync("ExerciseGame", LoadSceneMode.Additive);
            yield return async;

            // Unload(false) frees the bundle data but keeps the objects already loaded from it, so
            // the scene stays intact.
            plugin.Unload(false);
            yield return Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.2f);

            gameName = "Exercise";

            // With the default 6 minutes the countdown is 360 seconds.
            FitnessGameLogical.instance.SetGameTime(mGametime * 60, Refactoring.uiControl.TimingType.countdown);

            yield return Resources.UnloadUnusedAssets();
            FitnessGaming.instance.showMainUI = false;

            // In the exercise scene the main UI is hidden, Escape is disabled, and the adjust step
            // reports finishAdjust to the Exercise_UI object.
            GameObject control = GameObject.Find("Exercise_UI");
            AdjustLeft.disableMainUIElements = false;
            AdjustLeft.useMainUIElementsInGame = false;
            AdjustRight.adjustEndEventTarget = control;
            AdjustRight.message = "finishAdjust";
            FitnessGaming.disableESC = true;
            FitnessGameLogical.instance.InitGame();
        }
        else if (nextLevel == "General")
        {
            CheckParam();

            AsyncOperation
            async = SceneManager.LoadSceneAsync("NewGameUI", LoadSceneMode.Additive);
            yield return async;
            // When the installed game's version is above the current one, nothing beyond NewGameUI
            // is loaded.
            if (gameLocalVersion <= BrarezaSetting.CurrentVesion)
            {
                string scenePath = Application.persistentDataPath + "/GameInstall/" + gameMD5;
                Debug.Log("GeneralscenePath:"+ scenePath);
                AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("General", LoadSceneMode.Additive);
                // A null operation means the scene could not be started; the message box's single
                // button returns to the lobby through BackToLobby.
                if (asyncLoadLevel == null)
                {
                    MessageBox.instance.ShowOK("游戏包上传错误", "返回大厅", BackToLobby);
                    yield return null;
                }
                else
                {
                    yield return asyncLoadLevel;
                    yield return Resources.UnloadUnusedAssets();
                    yield return new WaitForSeconds(0.2f);

                    // Unlike Exercise, this branch enables Escape, shows the main UI and clears
                    // the adjust step's message and target.
                    FitnessGaming.disableESC = false;

                    FitnessGaming.instance.showMainUI = true;

                    AdjustLeft.disableMainUIElements = true;
                    AdjustLeft.useMainUIElementsInGame = true;
					
                    AdjustRight.adjustEndEventTarget = null;
                    AdjustLeft.useCameraTexture = false;

                    AdjustRight.message = string.Empty;

                    Refactoring.uiControl myUiControl = Refactoring.uiControl.instance;

                    Debug.Log("myUiControl");

                    // Ten score thresholds, passed to the UI together with the countdown in
                    // seconds.
                    int[] scoreTbl = new int[]{
                    1000,
                    2000,
                    3000,
                    4000,
                    5000,
                    6000,
                    7000,
                    8000,
                    9000,
                    11000
                };

                    myUiControl.gameLevel = 1;
                    myUiControl.MyUI_init(mGametime * 60, Refactoring.uiControl.ScoreType.score, Refactoring.uiControl.LevelType.unable,
                                                Refactoring.uiControl.LevelMode.normal, Refactoring.uiControl.TimingType.countdown,
                                                Refactoring.uiControl.AddMode.smooth, scoreTbl);
                    FitnessGameLogical.instance.gameObject.SetActive(false);

                    // In this branch StartHelp receives the install folder path as its argument.
                    GameObject.Find("MainControl").SendMessage("StartHelp", scenePath);
                }

            }
        }
        else if (nextLevel.Length > 0)
        {
            CheckParam();

            AsyncOperation
                async = SceneManager.LoadSceneAsync("NewGameUI", LoadSceneMode.Additive);
            yield return async;
            if (gameLocalVersion <= BrarezaSetting.CurrentVesion)
            {
                // The bundle is loaded from the install folder unless _isLoadScene is set; in that
                // case LoadSceneAsync is called without a bundle and plugin stays null.
                string scenePath = Application.persistentDataPath + "/GameInstall/" + gameMD5 + "/FitnessGame.unity3d";
                AssetBundle plugin = null;
                if (!BrarezaSetting._isLoadScene )
                {
                    plugin = AssetBundle.LoadFromFile(scenePath);
                }
                AsyncOperation asyncLoadLevel;
                asyncLoadLevel = SceneManager.LoadSceneAsync("FitnessGame", LoadSceneMode.Additive);
                if (asyncLoadLevel == null)
                {
                    MessageBox.instance.ShowOK("游戏包上传错误", "返回大厅", BackToLobby);
                    yield return null;
                }
                else
                {
                    yield return asyncLoadLevel;
                    // Only a bundle that was actually loaded is unloaded.
                    if (plugin != null)
                    {
                        plugin.Unload(false);
                    }
                    yield return Resources.UnloadUnusedAssets();
                    yield return new WaitForSeconds(0.5f);

                    FitnessGaming.disableESC = false;

                    FitnessGaming.instance.showMainUI = true;

                    AdjustLeft.disableMainUIElements = true;
                    AdjustLeft.useMainUIElementsInGame = true;

                    AdjustRight.adjustEndEventTarget = null;
                    AdjustLeft.useCameraTexture = false;

                    AdjustRight.message = string.Empty;

                    Refactoring.uiControl myUiControl = Refactoring.uiControl.instance;

                    Debug.Log("myUiControl");
                    // The game's name comes from the scene hierarchy as the parent of the
                    // WebCamera object, and that name is looked up again below to reach the game's
                    // root.
                    gameName = GameObject.Find("WebCamera").transform.parent.name;
                    fitnessGameName = gameName;
                    Debug.Log("LoadScenegameName" + gameName);

                    int[] scoreTbl = new int[]{
                    1000,
                    2000,
                    3000,
                    4000,
                    5000,
                    6000,
                    7000,
                    8000,
                    9000,
                    11000
                    };

                    myUiControl.gameLevel = 1;
                    myUiControl.MyUI_init(mGametime * 60, Refactoring.uiControl.ScoreType.score, Refactoring.uiControl.LevelType.unable,
                                            Refactoring.uiControl.LevelMode.normal, Refactoring.uiControl.TimingType.countdown,
                                            Refactoring.uiControl.AddMode.smooth, scoreTbl);


                    GameObject tempTran = GameObject.Find(gameName);
                    // Every direct child of that root object is activated.
                    for (int i = 0; i < tempTran.transform.childCount; i++)
                    {
                        tempTran.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    FitnessGameLogical.instance.gameObject.SetActive(false);
                    
                    GameObject.Find("soundControl").SendMessage("playback1");
                    GameObject.Find("MainControl").SendMessage("StartHelp");
                }
            }
        }

        GC.Collect();
        // The loader object is removed 0.1 s after the branch finishes; this also runs when no
        // branch matched.
        Invoke("DestroySelf", 0.1f);
    }
    void BackToLobby()
    {
        LoadLevel("Main");
    }
    void CheckParam()
    {
        // The parameter string holds key=value pairs joined by '&'. For example,
        // time=5&fitnessType=x sets mGametime to 5 (a 300-second countdown) and the exercise mode
        // to x.
        string param = GameManager.GetGameInfo(loadGameCode).param;
        string[] s1 = param.Split('&');
        foreach (string s in s1)
        {
            string[] s2 = s.Split('=');
            // Pieces without '=' are skipped, and only the text between the first and second '='
            // is used as the value.
            if (s2.Length > 1)
            {
                string paramType = s2[0];
                string paramValue = s2[1];
                // Keys other than time and fitnessType are ignored.
                switch (paramType)
                {
                    case "time":
                        // Int32.Parse throws FormatException for a non-numeric value.
                        mGametime = System.Int32.Parse(paramValue);
                        Debug.Log("RealTime" + mGametime);
                        break;
                    case "fitnessType":
                        FitnessGameLogical.exerciseMode = paramValue;
                        break;
                }

            }
        }
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }

}
