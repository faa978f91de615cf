/*
 * Holds two flags that SpaceRocket reads to judge landings and pick images.
 */
using UnityEngine;

public class PlanetController : MonoBehaviour {
    public bool goodPlanet;
    public bool isActive;
}
