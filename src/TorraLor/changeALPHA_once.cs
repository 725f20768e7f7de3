/*
 * Animates the alpha of the instance material's `_TintColor` along the `offsetX` curve while
 * keeping its RGB. `Start` begins playback when `PlayOnEnable` is set. `run` loops the curve,
 * while `runonce` clamps it and stops after the last key. `clear` stops playback and rewinds, so
 * callers call `clear` before `runonce` to restart from time 0.
 */
using UnityEngine;

namespace TorraLor{
public class changeALPHA_once : MonoBehaviour
{
    public AnimationCurve offsetX = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);

    private Material myMaterial;
    public string color = null;

    private float timeX = 0.0f;
    private bool canRun = false;
    private bool runOnce = false;

    public bool PlayOnEnable = true;

    // Use this for initialization
    void Start()
    {
        // `myMaterial` is the renderer's per-instance material taken at `Start`. A material
        // assigned to the renderer later is not picked up.
        myMaterial = GetComponent<Renderer>().material;
        if (PlayOnEnable)
        {
            canRun = true;
            timeX = 0.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (canRun)
        {
            timeX += Time.deltaTime;
            // The curve writes alpha only when `color` is null or empty.
            if (color == null || color.CompareTo(string.Empty) == 0)
            {
                Color _tmpOffset = new Color(myMaterial.GetColor("_TintColor").r, myMaterial.GetColor("_TintColor").g, myMaterial.GetColor("_TintColor").b, offsetX.Evaluate(timeX));
                myMaterial.SetColor("_TintColor", _tmpOffset);
            }
            else
            {
            }
            // Worked example: with a last key at time 1.0, one-shot playback stops on the first
            // frame where `timeX` exceeds 1.0. An empty curve stops on the first frame.
            if (runOnce && timeX > (offsetX.length > 0 ? offsetX[offsetX.length - 1].time : 0.0f))
            {
                canRun = false;
            }
        }
    }

    public void pause()
    {
        canRun = false;
    }

    public void run()
    {
        canRun = true;
        runOnce = false;
        offsetX.postWrapMode = WrapMode.Loop;
    }

    public void clear()
    {
        canRun = false;
        timeX = 0.0f;
    }

    public void runonce()
    {
        canRun = true;
        runOnce = true;
        offsetX.postWrapMode = WrapMode.ClampForever;
        offsetX.preWrapMode = WrapMode.ClampForever;
    }
}
}
