/*
 * Test loader that puts the game in Train mode, adds the NewGameUI and general scenes, and applies
 * the same UI switches as the General branch of Loading, with a fixed countdown, before sending
 * StartHelp to MainControl.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using UnityEngine;
using Microsoft.CSharp;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Object = System.Object;
using UnityEngine.UI;//Introduce the names of the namespaces to be used
using System.Collections;



using UnityEngine.SceneManagement;

public class testloading : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(DoLoading());
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator DoLoading()
    {
        GameMode.gameMode = GameMode.GameModeType.Train;

        AsyncOperation a = SceneManager.LoadSceneAsync("NewGameUI", LoadSceneMode.Additive);
        yield return a;

        // This operation is not awaited; only the asset unload and the 0.2 s wait run before the
        // setup below.
        AsyncOperation general = SceneManager.LoadSceneAsync("general", LoadSceneMode.Additive);


         yield return Resources.UnloadUnusedAssets();

        yield return new WaitForSeconds(0.2f);

        FitnessGaming.disableESC = false;
        FitnessGaming.instance.showMainUI = true;

        AdjustLeft.disableMainUIElements = true;
        AdjustLeft.useMainUIElementsInGame = true;
        AdjustRight.adjustEndEventTarget = null;
        AdjustLeft.useCameraTexture = false;

        AdjustRight.message = string.Empty;

        Refactoring.uiControl myUiControl = Refactoring.uiControl.instance;

        Debug.Log("myUiControl");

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
        // 120 seconds is a fixed two-minute countdown, used in place of the time parameter that
        // Loading reads.
        myUiControl.MyUI_init(120, Refactoring.uiControl.ScoreType.score, Refactoring.uiControl.LevelType.unable,
                                    Refactoring.uiControl.LevelMode.normal, Refactoring.uiControl.TimingType.countdown,
                                    Refactoring.uiControl.AddMode.smooth, scoreTbl);
        FitnessGameLogical.instance.gameObject.SetActive(false);

        // Unlike Loading's General branch, StartHelp is sent here without an install path.
        GameObject.Find("MainControl").SendMessage("StartHelp");

    }


}
