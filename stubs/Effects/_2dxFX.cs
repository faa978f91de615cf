// Stand-ins for the asset-store 2DxFX sprite effects (_2dxFX_*): plain components with the fields src/ uses; they draw nothing.
using UnityEngine;

// Greys the sprite in the game; here it only marks the object.
public class _2dxFX_GrayScale : MonoBehaviour
{
}

// Tints the sprite in the game; here it only marks the object.
public class _2dxFX_Color : MonoBehaviour
{
}

// Shifts the sprite's red, green and blue by these amounts (-1 to 1) in the game; 0 leaves it as it is.
public class _2dxFX_ColorRGB : MonoBehaviour
{
	public float _ColorR = 0f;
	public float _ColorG = 0f;
	public float _ColorB = 0f;
}

// Burning outline highlight in the game; src/ only turns it on and off with enabled.
public class _2dxFX_BurningFX : MonoBehaviour
{
}
