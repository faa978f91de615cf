/*
 * A road without obstacles: each call returns a new empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleRoad : Road
{
    public override List<GameObject> getObstacles()
    {
        return new List<GameObject>();
    }
}
