/*
 * When ChestAnimDone is called, it spawns a good-effect particle system at the chest. Once that
 * system reports done, the main Crush script hides the chest animation.
 */
using UnityEngine;
using EduUtils.Visual;

public class ChestAnimController : MonoBehaviour
{
	public ParticleSystemCleaner goodEffectPrefab;
	public Transform chest;
	public Crush mainScript;

	public void ChestAnimDone()
	{
		ParticleSystemCleaner particle_cleaner = Instantiate(goodEffectPrefab, chest.position, Quaternion.identity);
		particle_cleaner.ParticleSystemDone += GoodEffectDone;
	}

	void GoodEffectDone(EduUtils.Events.ParticleSystemEvent target)
	{
		mainScript.HideChestAnimation();
	}

}
