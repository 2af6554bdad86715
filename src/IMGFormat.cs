/*
 * Picks between the two image file formats, TGA and JPEG.
 */
using UnityEngine;

public enum IMGFormat
{
	Tga,
	Jpg
}
