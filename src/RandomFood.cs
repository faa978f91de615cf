/*
 * Shows a random child in each ObjectSequence under this object, with the draw range taken from
 * the first sequence's child count.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class RandomFood : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        ObjectSequence[] seq = gameObject.GetComponentsInChildren<ObjectSequence>();
        Randomizer randomizer = new Randomizer(1, seq[0].children.Length, true);
        foreach (ObjectSequence s in seq)
        {
            s.setCurrentChildIndex(randomizer.getRandom(false) - 1);
        }
    }
}
