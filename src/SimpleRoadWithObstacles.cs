/*
 * Returns the obstacles field itself, so changes made by callers alter it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleRoadWithObstacles : Road
{
    public List<GameObject> obstacles;

    public override List<GameObject> getObstacles()
    {
        return obstacles;
    }
}
