/*
 * Shows the shared web camera's material on this object's mesh, tinted with c. Start also sets the
 * camera state to NC_OPEN, and Update reapplies the tint and material every frame so that changes
 * to c take effect.
 */
using UnityEngine;
using static TortaLinCamera;

public class OpenCamera : MonoBehaviour
{
    public Color c;
    private MeshRenderer meshRenderer;
    void Start()
    {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_OPEN;
        TortaLinManager.instance.webCamera.cameraMaterial.color = c;
        meshRenderer.material = TortaLinManager.instance.webCamera.cameraMaterial;
    }
    // Update is called once per frame
    void Update()
    {
        TortaLinManager.instance.webCamera.cameraMaterial.color = c;
        meshRenderer.material = TortaLinManager.instance.webCamera.cameraMaterial;
    }
}
