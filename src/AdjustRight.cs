/*
 * The right-hand counterpart of AdjustLeft. It reuses the webcam's first shake area, moves it to x
 * 410, and fills the ring with the same threshold, grace-time and fill-rate rules. When the ring
 * fills or TortaLinCamera.disable is set, it plays the finish effect once and schedules GoNext
 * 0.75 s later. FitnessGameLogical forwards updateRight, disappearRight and endDisappearRight
 * here. endDisappearRight hides the calibration visuals and delivers a one-shot message.
 */
using CYVATO;
using UnityEngine;
using UnityEngine.UI;

public class AdjustRight : LogicalFlowAction
{
    public GameObject circle;
    public GameObject mainUI;
    public Image peopleAniLeftHand;
    public Image peopleAniRightHand;
    public GameObject CircleParticle2;
    /// <summary>
    /// One-shot callback: endDisappearRight sends the message name to this target with
    /// DontRequireReceiver, then clears both.
    /// </summary>
    public static GameObject adjustEndEventTarget;
    public static string message;

    public UITexture cameraTexture;

    public Image right;

    /// <summary>
    /// Same size as AdjustLeft's region, but at x 410 instead of 110.
    /// </summary>
    Rect leftShakeArea = new Rect(410, 125, 74, 74);
    public int shakeValue;
    public Image circleCircle;
    public Transform arrow;
    public float circleAmount = 0f;
    public float fillTime = 2f;
    public float failTime = 0.2f;
	private float delta = 1;
	private float currFailTime = 0;
    /// <summary>
    /// Set by fireFinishParticle, so the effect and the GoNext scheduling do not repeat on later
    /// frames.
    /// </summary>
    private bool isFire;
    public override void OnEnter()
    {
        base.OnEnter();
        circle.SetActive(true);
        mainUI.SetActive(true);
        right.gameObject.SetActive(true);
        TortaLinCamera camera = TortaLinManager.instance.webCamera;

        // Reuses an existing area, such as the one AdjustLeft set up, and adds one only when the
        // list is empty; index 0 therefore exists for OnUpdate.
        if(camera.shakeAreas.Count == 0)
            camera.shakeAreas.Add(new TortaLinCamera.ShakeArea());
        camera.shakeAreas[0].position = leftShakeArea;
        peopleAniLeftHand.enabled = false;
        peopleAniRightHand.enabled = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        if (FitnessGameLogical.instance.isDoPauseNow)
        {
            return;
        }
    }

    public void updateRight()
    {
        right.gameObject.SetActive(true);
        right.raycastTarget = true;
    }

    public void disappearRight()
    {
        right.raycastTarget = true;
    }

    public void endDisappearRight()
    {
        peopleAniLeftHand.enabled = false;
        peopleAniRightHand.enabled = false;
        circle.SetActive(false);
        if (adjustEndEventTarget)
        {
            adjustEndEventTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            adjustEndEventTarget = null;
            message = string.Empty;
        }
        cameraTexture.enabled = false;
    }

    public override void OnUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            FitnessGameLogical.instance.Pause();
        }

        if (TortaLinManager.instance.webCamera.shakeAreas[0].shake > shakeValue)
        {
            delta = 1;
            currFailTime = failTime;
        }
        else if (currFailTime <= 0)
        {
            delta = -1;
        }
        else
        {
            currFailTime -= Time.deltaTime;
        }
        circleAmount += Time.deltaTime * (1f / fillTime) * delta;
        // Reaching 1 and the disable flag both finish the step; the isFire latch limits this to
        // one finish.
        if (circleAmount >= 1f || TortaLinCamera.disable)
        {
            if (!isFire)
            {
                fireFinishParticle();
            }
        }
        circleAmount = Mathf.Clamp01 (circleAmount);
        circleCircle.fillAmount = circleAmount;
        float radius = 33.9f;
        // x is negated compared with AdjustLeft, so the arrow starts at the top and travels
        // counterclockwise. Its rotation of 180 + fill*360 turns the opposite way.
        float x = -radius * Mathf.Sin(circleCircle.fillAmount * 2 * Mathf.PI);
        float y = radius * Mathf.Cos(circleCircle.fillAmount * 2 * Mathf.PI);
        arrow.localPosition = new Vector3(x, y, 0);
        arrow.localEulerAngles = new Vector3(0, 0, 180 + circleCircle.fillAmount * 360);
    }

    void fireFinishParticle()
    {
        Debug.Log("FinishRight");
        isFire = true;
        Transform effect = Instantiate(CircleParticle2).transform;
        effect.SetParent(circleCircle.transform.parent);
        effect.position = circleCircle.transform.position;
        effect.gameObject.SetActive(true);
        // The top UI is shown only when AdjustLeft's flag is set, and the flag is consumed either
        // way.
        if (AdjustLeft.useMainUIElementsInGame)
        {
            FitnessGaming.instance.ShowTopUI();
        }
        AdjustLeft.useMainUIElementsInGame = false;
        // GoNext runs 0.75 s later through Invoke. Until then OnUpdate keeps running with the ring
        // clamped at 1.
        Invoke("GoNext", 0.75f);
    }


}
