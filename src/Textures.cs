/*
 * Judges a texture by size alone: any 8x8 texture, even a real 8x8 image, is reported invalid.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Textures : MonoBehaviour
{
	/************************************************************
	A download that is not an image still gives a texture: an 8x8 one. Any other size is a
	real image.
	************************************************************/
	static public bool IsTextureValid(Texture2D texture) {
		return !(texture.width == 8 && texture.height == 8);
	}
}
