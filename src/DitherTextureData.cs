/*
 * Holds an inspector-set list of textures and has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class DitherTextureData : MonoBehaviour {

	public List<Texture> textures = new List<Texture>();
}
