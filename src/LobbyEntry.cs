using System.Collections;
using UnityEngine;

public class LobbyEntry : LogicalFlowAction
{
    public bool uninstall;

    public LobbyEntry()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        this.clearPlayerPrefs();
        // -1 keeps the screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = -1;
        NWWW.Init();
        GameManager.Init();
        ResultCommiter.instance.BeginCommit();
        ConfigDialog.instance.Init();
        ADmoviectrl.instance.init();
        base.StartCoroutine(this.GoLobby());
    }

    private IEnumerator GoLobby()
    {
        // The half-second wait lets the services started above settle before the flow advances.
        yield return new WaitForSeconds(0.5f);
        GoNext();
    }

    private void GoNextPhase()
    {
        StartCoroutine(this.GoLobby());
    }

    private void clearPlayerPrefs()
    {
        int num = PlayerPrefs.GetInt("needclear", 1);
        if (num == 1)
        {
            // DeleteAll also erases the "needclear" flag, so it must be rewritten afterwards;
            // otherwise the default of 1 would clear settings again on every launch.
            string alreadydl = PlayerPrefs.GetString("alreadydl", "no");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("needclear", 0);
            // Logo's first-install clean-ups ran just before this step; their flags must outlive the reset.
            PlayerPrefs.SetInt("FirstTimeInstall3.0", 1);
            PlayerPrefs.SetInt("FirstTimeInstall3.2", 1);
            // So does the device's account token (slot 0, as userNumber is reset), or the next start is a new user.
            PlayerPrefs.SetString("token0", BrarezaSetting.currUser.token);
            // So does ProcessResource's flag (the first Windows run fetched the program data just before), or the next start fetches it again.
            PlayerPrefs.SetString("alreadydl", alreadydl);
        }
    }
}
