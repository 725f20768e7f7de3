/*
 * Holds a result photo's image, its selection toggle, its texture and its Base64 PNG.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultPhotoButton : MonoBehaviour {
    public RawImage photo;
    public Toggle select;
    public Texture texture;
    public string encodeStr;
}
