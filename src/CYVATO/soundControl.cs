/*
 * Plays the game's audio. Background music goes through the AudioSource on this GameObject, voice
 * lines through AtGameAudioSource and BeforeGameAudioSource, and effects through two further
 * sources. Start registers the static instance, fits the cameras to 16:9 and applies the volume
 * switches, which RestoreSetting can load from PlayerPrefs. PlayBeforeGameAudio either hands over
 * to the tutorial or hides parts of the game UI, moves the scene camera and starts a clip
 * sequence. Update advances that sequence until the clips run out or a key skips it; stopCoroutine
 * then restores the scene and sends the adjust message to MainControl.
 */
using UnityEngine;
using System.Collections;

namespace CYVATO
{
    public class soundControl : MonoBehaviour
    {
        /// <summary>
        /// Set in Start and cleared in OnDestroy; ApplySetting does nothing while it is null.
        /// </summary>
        public static soundControl instance;
        /// <summary>
        /// Background clips for this GameObject's own AudioSource, chosen by playBgSound(int) and
        /// playback1/playback2.
        /// </summary>
        public AudioClip[] sound;
        /// <summary>
        /// Played one after another: PlayBeforeGameAudio starts index 0 and Update plays the rest.
        /// </summary>
        public AudioClip[] BeforeGameSound;
        public AudioClip[] AtGameSound;
        public AudioClip[] EffectSound;
        public AudioSource AtGameAudioSource;
        public AudioSource BeforeGameAudioSource;
        public AudioSource EffectAudioSource;
        /// <summary>
        /// Holds a looping effect, so stopContinuedEffectSound ends it without touching the
        /// one-shots on EffectAudioSource.
        /// </summary>
        public AudioSource EffectContinueAudioSource;        

        [System.NonSerialized]
        public Transform sceneCamera;
        [System.NonSerialized]
        public Vector3[] sceneCameraData=new Vector3[] { new Vector3(0.6843712f, -1.053032f, -3.31346f), new Vector3(-0.534773f, -0.1870522f, 2.168661f) };
        [System.NonSerialized]
        public GameObject control;
        [System.NonSerialized]
        public GameObject[] HelpCloseObject = new GameObject[7];

        public string movie_name = "MovieSamples/RocketBunnies.ogg";
        public string call_adjust = "call_adjust";

        // Its own flags (Config.txt's lines, read after the preferences); a switch sets GameConfig's too,
        // which the players read, while ConfigDialog's first load sets only GameConfig's.
        static bool se = true, voice = true, bgm = true;
        public static bool enableSE { get { return se; } set { se = GameConfig.enableSE = value; } }
        public static bool enableVoice { get { return voice; } set { voice = GameConfig.enableVoice = value; } }
        public static bool enableBGM { get { return bgm; } set { bgm = GameConfig.enableBGM = value; } }

        /// <summary>
        /// While true, Update drives the pre-game sequence; at all other times Update does nothing.
        /// </summary>
        bool BeforeGameFlag = false;
        /// <summary>
        /// Index of the next BeforeGameSound clip to play.
        /// </summary>
        int BeforeGameIndex = 0;
        /// <summary>
        /// Seconds counted since the current pre-game clip ended.
        /// </summary>
        float waitTime = 0;

        /// <summary>
        /// Each index names the AtGameSound clip that its play method uses next, and each call
        /// swaps it. For example, TouchHeadIndex gives 1, then 10, then 2, 10, 2 and so on.
        /// </summary>
        int TouchHeadIndex = 1;
        int TogetherLongIndex = 2;
        int TouchLowIndex = 5;

        void Start ()
        {            
            // Set before ApplySetting below, which reads instance and would otherwise skip
            // everything.
            instance = this;
            // Reuses an existing AutoAdjustCameraAspect or adds one, then fits every camera to a
            // 16:9 target.
            AutoAdjustCameraAspect ad= this.gameObject.GetComponent<AutoAdjustCameraAspect>();
            if (ad == null)
            {
                ad = this.gameObject.AddComponent<AutoAdjustCameraAspect>();
            }
            ad.targetAspect = new Vector2(16.0f, 9.0f);
            ad.AdjustAllCamera();
            ApplySetting();
        }

        void OnDestroy()
        {
            instance = null;
        }

        /// <summary>
        /// Missing keys default to 1, and any nonzero stored value counts as on. The properties
        /// also update GameConfig, but the volumes change only at the next ApplySetting.
        /// </summary>
        public static void RestoreSetting()
        {            
            enableSE = (PlayerPrefs.GetInt("enableSE", 1) != 0);
            enableVoice = (PlayerPrefs.GetInt("enableVoice", 1) != 0);
            enableBGM = (PlayerPrefs.GetInt("enableBGM", 1) != 0);
        }
        /// <summary>
        /// Volumes follow the settings; a null instance or an unassigned source is skipped, not an
        /// error.
        /// </summary>
        public static void ApplySetting()
        {
            if (instance)
            {
                // The voice switch drives both voice sources. A volume of 0 mutes a source without
                // stopping playback, so turning the switch back on resumes audibly mid-clip.
                if (instance.AtGameAudioSource)
                    instance.AtGameAudioSource.volume = GameConfig.enableVoice ? 1.0f : 0.0f;
                if (instance.BeforeGameAudioSource)
                    instance.BeforeGameAudioSource.volume = GameConfig.enableVoice ? 1.0f : 0.0f;

                if (instance.EffectAudioSource)
                    instance.EffectAudioSource.volume = GameConfig.enableSE ? 1.0f : 0.0f;
                if (instance.EffectContinueAudioSource)
                    instance.EffectContinueAudioSource.volume = GameConfig.enableSE ? 1.0f : 0.0f;

                // The BGM source is the AudioSource on this same GameObject.
                if (instance.GetComponent<AudioSource>())
                    instance.GetComponent<AudioSource>().volume = GameConfig.enableBGM ? 1.0f : 0.0f;               
            }
        }

        void Update()
        {
            if (BeforeGameFlag)
            {
                // The next clip starts only after the current one has finished and another 0.2 s
                // has passed. With three clips, PlayBeforeGameAudio plays index 0, Update plays 1
                // and then 2, and the following pass stops the sequence.
                if (!BeforeGameAudioSource.isPlaying)
                {
                    if (waitTime < 0.2f)
                    {
                        waitTime += Time.deltaTime;
                    }
                    else if (BeforeGameIndex < BeforeGameSound.Length)
                    {
                        BeforeGameAudioSource.clip = BeforeGameSound[BeforeGameIndex++];
                        BeforeGameAudioSource.Play();
                        waitTime = 0;
                    }
                    else
                    {
                        // stopCoroutine clears BeforeGameFlag before its first yield, so the
                        // sequence is ended only once.
                        StopBeforeGameSound();
                    }
                }

                // Enter, Escape or joystick button 0 or 1 skips the rest of the sequence.
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1))
                {
                    StopBeforeGameSound();
                }
            }            
        }


        /// <summary>
        /// An out-of-range index is logged and ignored; otherwise the clip loops until it is paused
        /// or replaced.
        /// </summary>
        public void playBgSound(int index)
        {
            if (index < 0 || index >= sound.Length)
            {
                Debug.LogError("playBgSound index out of range");
                return;
            }
            
            GetComponent<AudioSource>().clip = sound[index];
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }

        public void playBgSound(AudioClip clip)
        {
            GetComponent<AudioSource>().clip = clip;
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }

        public void ResumeBGM()
        {
            GetComponent<AudioSource>().Play();
        }
        public void PauseBGM()
        {

            GetComponent<AudioSource>().Pause();
        }

        /// <summary>
        /// Pauses rather than stops, so ResumeBGM continues from the same position.
        /// </summary>
        public void stopBgSound()
        {

            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Pause();
            }
        }

        /// <summary>
        /// PlayOneShot lets effects overlap on one source without replacing its clip.
        /// </summary>
        public void playEffectSound(int index)
        {

            if (index < 0 || index >= EffectSound.Length)
            {
                Debug.LogError("playEffectSound index out of range");
                return;
            }
            EffectAudioSource.PlayOneShot(EffectSound[index]);                             
            
        }
        public void playEffectSound(AudioClip a)
        {            
            EffectAudioSource.PlayOneShot(a);
        }

        public void stopEffectSound()
        {
            if (EffectAudioSource.isPlaying)
            {
                EffectAudioSource.Stop();
            }
        }
        /// <summary>
        /// Loops on the separate continue source until stopContinuedEffectSound; the index is
        /// checked against EffectSound as in playEffectSound.
        /// </summary>
        public void playContinuedEffectSound(int index)
        {
            if (index < 0 || index >= EffectSound.Length)
            {
                Debug.LogError("playEffectSound index out of range");
                return;
            }            
            EffectContinueAudioSource.loop = true; //循環します。
            EffectContinueAudioSource.clip = EffectSound[index]; //Serial音声を再生
            EffectContinueAudioSource.Play(); //再生開始

        }

        public void stopContinuedEffectSound()
        {
            if (EffectContinueAudioSource.isPlaying)
            {
                EffectContinueAudioSource.Stop();
            }
        }

        /// <summary>
        /// Replacing the clip cuts off whatever voice line was playing on this source.
        /// </summary>
        public void playAtGameSound(int index)
        {
            if (index < 0 || index >= AtGameSound.Length)
            {
                Debug.LogError("playBgSound index out of range");
                return;
            }
            AtGameAudioSource.clip = AtGameSound[index];
            AtGameAudioSource.Play();
        }

        public void playAtGameSound(AudioClip a)
        {            
            AtGameAudioSource.clip = a;
            AtGameAudioSource.Play();
        }


        /// <summary>
        /// Same as playBgSound(0); playback2 is the same for index 1.
        /// </summary>
        public void playback1()
        {
            GetComponent<AudioSource>().clip = sound[0];
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }

        public void playback2()
        {
            GetComponent<AudioSource>().clip = sound[1];
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }
       /// <summary>
       /// Activates the FitnessGameLogical object, then waits until the end of the frame before
       /// finding MainControl and sending it the message named in call_adjust.
       /// </summary>
       private IEnumerator gotoAdjust()
        {
            FitnessGameLogical.instance.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            control = GameObject.Find("MainControl");
            control.SendMessage(call_adjust);
            Debug.Log("here<<<<<<<<<============");
            yield return new WaitForEndOfFrame();

        }
        public void PlayBeforeGameAudio()
        {
            // When a Tutorial exists, this sequence is skipped: the tutorial is shown if enabled,
            // and otherwise the game goes straight to adjustment.
            if (Tutorial.instance)
            {
                if (SettingDialog.enableTutorial)
                {
                    Tutorial.instance.soundControl = this;
                    Tutorial.instance.Show();
                }
                else
                {
                    StartCoroutine(gotoAdjust());
                }
                return;
            }
            // GameObject.Find only returns active objects, so entries 0–3 may be null, which the
            // loops allow. Entries 4–6 are reached from "myscene" through Transform.Find, which
            // also finds inactive children.
            HelpCloseObject[0] = GameObject.Find("WebCamera");
            HelpCloseObject[1] = GameObject.Find("Circle");
            HelpCloseObject[2] = GameObject.Find("gameUI");
            HelpCloseObject[3] = GameObject.Find("UILine");
            HelpCloseObject[4] = GameObject.Find("myscene").transform.Find("firstCamera").Find("camera_bord").Find("video").gameObject;
            HelpCloseObject[5] = GameObject.Find("myscene").transform.Find("female_speed").gameObject;
            HelpCloseObject[6] = GameObject.Find("myscene").transform.Find("firstCamera").Find("camera_bord").gameObject;
 
            // "Main Camera" is looked up under firstCamera, the camera board's parent, and moved
            // to the pre-game position.
            sceneCamera = HelpCloseObject[6].transform.parent.Find("Main Camera");
            sceneCamera.localPosition = sceneCameraData[1];
            // Only entries 0–3 are deactivated; 4 and 5 are handled one by one below.
            for (int i = 0; i < 4; ++i)
            {
                if (HelpCloseObject[i] != null)
                {
                    HelpCloseObject[i].SetActive(false);
                }
            }
            HelpCloseObject[4].GetComponent<Renderer>().enabled = true;

            // Each clip's wrap mode is set just before it is played: "start" uses the default and
            // "loop" repeats.
            HelpCloseObject[5].GetComponent<Animation>()["start"].wrapMode = WrapMode.Default;
            HelpCloseObject[5].GetComponent<Animation>().Play("start");
            HelpCloseObject[5].GetComponent<Animation>()["loop"].wrapMode = WrapMode.Loop;
            HelpCloseObject[5].GetComponent<Animation>().Play("loop");

            // BeforeGameSound must hold at least one clip, because index 0 is played here without
            // a check.
            BeforeGameIndex = 0;
            BeforeGameAudioSource.clip = BeforeGameSound[BeforeGameIndex++];
            BeforeGameAudioSource.Play();
            BeforeGameFlag = true;
            waitTime = 0;

        }
        /// <summary>
        /// Always plays AtGameSound[0], unlike the alternating methods below.
        /// </summary>
        public void playRelaxYourSelf()
        {
            AtGameAudioSource.clip = AtGameSound[0];
            AtGameAudioSource.Play();
        }
        public void playTouchHead()
        {
            AtGameAudioSource.clip = AtGameSound[TouchHeadIndex];
            AtGameAudioSource.Play();
            if (TouchHeadIndex == 1)
            {
                TouchHeadIndex = 10;
            }
            else
            {
                TouchHeadIndex = 2;
            }
        }
        public void playTogetherLong()
        {
            AtGameAudioSource.clip = AtGameSound[TogetherLongIndex];
            AtGameAudioSource.Play();
            if (TogetherLongIndex == 2)
            {
                TogetherLongIndex = 4;
            }
            else
            {
                TogetherLongIndex = 2;
            }
        }
        public void playTouchLow()
        {
            AtGameAudioSource.clip = AtGameSound[TouchLowIndex];
            AtGameAudioSource.Play();
            if(TouchLowIndex==5){
                TouchLowIndex = 6;
            }
            else
            {
                TouchLowIndex = 5;
            }
        }
        /// <summary>
        /// Runs as a coroutine: the scene is restored at once, while the MainControl message and
        /// the camera reset wait until the end of the frame.
        /// </summary>
        public void StopBeforeGameSound()
        {
            StartCoroutine(stopCoroutine());
        }

        System.Collections.IEnumerator stopCoroutine()
        {
            BeforeGameFlag = false;
            BeforeGameAudioSource.Stop();         
            // Undoes PlayBeforeGameAudio by index, skipping any entry that was never found.
            for (int i = 0; i < 7; ++i)
            {
                if (HelpCloseObject[i] != null)
                {
                    if (i < 4)
                    {
                        HelpCloseObject[i].SetActive(true);

                    }
                    else
                        if (i == 4)
                        {
                            HelpCloseObject[i].GetComponent<Renderer>().enabled = false;
                        }
                    else
                    {
                        HelpCloseObject[i].SetActive(false);
                    }
                }
            }
            // MainControl is looked up only after this wait, and the camera goes back to
            // sceneCameraData[0] last.
            yield return new WaitForEndOfFrame();
            control = GameObject.Find("MainControl");
            control.SendMessage(call_adjust);
            sceneCamera.localPosition = sceneCameraData[0];

        }
    }
}
