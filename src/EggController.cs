/*
 * Destroys an egg once it falls below y = -10, then re-enables clicking and resets the ropes on
 * the EggBalancing found on the object named SCRIPT.
 */
using UnityEngine;

public class EggController : MonoBehaviour
{
    EggBalancing mainScript;
    private Transform thisTransform;
    void Start()
    {
        thisTransform = transform;
        mainScript = GameObject.Find("SCRIPT").GetComponent<EggBalancing>();
    }

    // Update is called once per frame
    void Update()
    {
        if (thisTransform.position.y < -10f)
        {
            mainScript.canClick = true;
            Destroy(gameObject);
            mainScript.ResetRopes();
        }
    }
}
