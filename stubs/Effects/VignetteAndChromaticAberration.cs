// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration: a plain camera component with the field src/ uses; it draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	// A darkening of the screen edges in the game; src/ raises intensity to black the screen out.
	public class VignetteAndChromaticAberration : MonoBehaviour
	{
		public float intensity = 0f;
	}
}
