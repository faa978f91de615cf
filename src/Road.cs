/*
 * Base for road components that report a list of obstacle objects.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Road : MonoBehaviour
{
    public abstract List<GameObject> getObstacles();
}
