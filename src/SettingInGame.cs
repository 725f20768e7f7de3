/*
 * Sound settings panel shown in game. OnEnter colours three sprites from soundControl's switches
 * and applies the volumes. Each Toggle method flips one switch, recolours its sprite and reapplies
 * the volumes. Escape hides the panel and pops the UI selection.
 */
using UnityEngine;

public class SettingInGame : MonoBehaviour {
    public UISprite sound;
    public UISprite voice;
    public UISprite bgm;
    public Color enableColor;
    public Color disableColor;

    public void OnEnter()
    {
        // Shown as the dialog on top: its switches take the keys until Return.
        UICamera.PushSelection(gameObject);
        toggle(sound,CYVATO.soundControl.enableSE);
        toggle(voice, CYVATO.soundControl.enableVoice);        
        toggle(bgm, CYVATO.soundControl.enableBGM);
        CYVATO.soundControl.ApplySetting();
    }
    
    public void OnExit()
    {


    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Return();
        }
    }

    public void Return()
    {
        // Escape hides the switches; the selection goes back to the game's.
        gameObject.SetActive(false);
        UICamera.PopSelection();
    }

    /// <summary>
    /// The sprite colour alone shows the state: enableColor when on, disableColor when off.
    /// </summary>
    void toggle(UISprite s,bool isOn)
    {

        s.color = isOn ? enableColor : disableColor;
    }

    public void ToggleSound()
    {
        // The property also sets GameConfig, which ApplySetting reads, so the new volume is heard
        // immediately.
        CYVATO.soundControl.enableSE = !CYVATO.soundControl.enableSE;
        toggle(sound, CYVATO.soundControl.enableSE);
        CYVATO.soundControl.ApplySetting();
    }

    public void ToggleVoice()
    {
        CYVATO.soundControl.enableVoice = !CYVATO.soundControl.enableVoice;
        toggle(voice, CYVATO.soundControl.enableVoice);
        CYVATO.soundControl.ApplySetting();
    }

    public void ToggleBGM()
    {
        CYVATO.soundControl.enableBGM = !CYVATO.soundControl.enableBGM;
        toggle(bgm, CYVATO.soundControl.enableBGM);
        CYVATO.soundControl.ApplySetting();
    }
}
