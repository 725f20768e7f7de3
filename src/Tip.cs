/*
 * Shows a feedback image for a TipInfo value and hides it again. The image comes from tex when
 * detector or shake similarity is above 90, otherwise from FightingTexture2Ds. Both arrays are
 * indexed by the enum value, Improve = 0 to NeedMotion = 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tip : MonoBehaviour {

    public enum TipInfo
    {
        NoResult = -1,
        Improve = 0,
        Normal,
        Good,
        Excellent,
        NeedStop,
        NeedMotion,
    }

    public MotionDetector detector;
    public VEShakeCompare VeShakeCompare; 
    public GameObject fsm;
    public RawImage texture;
    public Texture2D [] tex;
    public Texture2D[] FightingTexture2Ds;


    public void Show(TipInfo i)
    {
        if (detector.totalSimilar > 90|| VeShakeCompare.currentScore > 90)
        {
            texture.texture = tex[(int)i];
        }
        else
        {
            texture.texture = FightingTexture2Ds[(int)i];
        }
        fsm.gameObject.SetActive(true);
    }
    public void Close()
    {
        fsm.gameObject.SetActive(false);
    }
}
