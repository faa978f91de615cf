/*
 * Declares two enums and exposes one public array of each for the Unity inspector; the class has
 * no behaviour of its own.
 */
using UnityEngine;

public class KidController : MonoBehaviour {
    public enum KidPosition { Stanga, Dreapta, Sub, Pe, In, Intre }

    public enum PlaygroundObject { Masa, Topogan, Pom, Hinta, Rotitor, MasaSiTopogan, MasaSiPom, MasaSiHinta, MasaSiRotitor, TopoganSiPom, TopoganSiHinta, TopoganSiRotitor, PomSiHinta, PomSiRotitor, HintaSiRotitor }
    public KidPosition[] kidPosition;
    public PlaygroundObject[] playgroundObject;
}
