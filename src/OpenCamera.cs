using UnityEngine;
using MotionTekCamera;
using SuperMotioner.Flow;

/// <summary>
/// Shows the shared webcam material tinted with c, and reapplies the tint every frame.
/// </summary>
public class OpenCamera : MonoBehaviour
{
    public Color c;
    private MeshRenderer meshRenderer;
    void Start()
    {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        // Sets the shared camera state to open when this object starts.
        MotionTekManager.instance.webCamera.currentState = MotionTekCamera.State.NC_OPEN;
        MotionTekManager.instance.webCamera.cameraMaterial.color = c;
        meshRenderer.material = MotionTekManager.instance.webCamera.cameraMaterial;
    }
    // Update is called once per frame
    void Update()
    {
        MotionTekManager.instance.webCamera.cameraMaterial.color = c;
        meshRenderer.material = MotionTekManager.instance.webCamera.cameraMaterial;
    }
}
